using UnityEngine;

/// <summary>
/// Card redemption window with a hint about the unlock condition.
/// </summary>
public class Jd : MonoBehaviour
{
    public GameObject jdWindow; //红包领取窗口

    // Start is called before the first frame update
    void Start()
    {
        
    }

    //京东卡按钮
    public void CardBtnOnClick()
    {
        WindowAction._Instance.ShowWindowAction(jdWindow.transform);
    }

    //隐藏京东窗口
    public void HideJdWindow()
    {
        WindowAction._Instance.HideWindowAction(jdWindow.transform);
    }

    //按钮被点击事件（点击调用）
    public void OnClickBtnEvent()
    {
        // Reminder text: the card can be claimed only after merging a 16.
        ShowTipsMgr._Instance.Show("合成数字16才可以领取哦！");
    }
}
