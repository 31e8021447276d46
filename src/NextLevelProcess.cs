/*
 * Runs the level-complete sequence as a chain of timed Invoke calls: cover the window, show the
 * pass tip after half the window's action time, play the link animation once the tip's
 * allActionTime has elapsed, then uncover the window after the link's allActionTime. Each delay is
 * read from the next component, so changing those durations retimes the chain.
 */
using UnityEngine;

/// <summary>
/// 下一关的流程动画
/// </summary>
public class NextLevelProcess : MonoBehaviour
{
    public GameObject passTip; //过关提示
    public GameObject nextLevelAction; //过关链接动画
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        //先遮挡玩家可以点击的部分，然后播放过关提示
        WindowAction._Instance.ShowWindowAction(transform);
        Invoke("ShowPassTip", WindowAction._Instance.actionTime / 2);
    }
    /// <summary>
    /// 播放过关提示
    /// </summary>
    void ShowPassTip()
    {
        passTip.GetComponent<PassTipAction>().Init("恭喜过关");
        Debug.Log("等待过关提示动画播放完毕后弹出红包");
        //播放过关链接
        Invoke("Hide", passTip.GetComponent<PassTipAction>().allActionTime);
    }
    /// <summary>
    /// 播放过关链接
    /// </summary>
    public void Hide()
    {
        //播放下一关的链接
        bool isSand = false;
        // The int overload of Random.Range excludes its upper bound, so this yields 0 or 1, giving
        // an even chance of the hourglass variant.
        if (Random.Range(0, 2) == 1)
        {
            isSand = true;
        }
        //连续三关沙漏强制不播放
        if (GameMgr._Instance.GetUniversalNumBtnNum() > 3)
        {
            // Any count above 3 overrides the random pick.
            isSand = false;
        }
        nextLevelAction.GetComponent<NextLevelAction>().Init(isSand);
        Invoke("ProcessOver", nextLevelAction.GetComponent<NextLevelAction>().allActionTime);
    }
    /// <summary>
    /// 过关动画链接播放完毕
    /// </summary>
    void ProcessOver()
    {
        WindowAction._Instance.HideWindowAction(transform);
    }

}
