/*
 * Fills one achievement row for a merge target. Init picks the row's title from titleText. It then
 * compares the target with GameMgr's playerMaxNumBtnNum: an unreached target shows a locked icon
 * and the goal, while a reached one shows its own icon, a congratulation and, from 10 up, extra
 * text from targetText.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//成就栏信息类
public class Achievement : MonoBehaviour
{

    public Image icon;
    public Image target0;
    public Image target1;
    public Text text0;
    public Text text1;
    public GameObject isComplete; //完成情况

    public List<string> titleText;
    public List<string> targetText;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 进行初始化配置
    /// </summary>
    /// <param name="index"></param>
    public void Init(int index)
    {
        //设置标题，并判断当前玩家是否已合到index
        text0.text = titleText[index - 8];
        // The title above is read at an offset of 8, so index 8 reads titleText[0]. A target above
        // the best value reached shows as not yet complete.
        if (index > GameMgr._Instance.playerMaxNumBtnNum)
        {
            icon.sprite = Resources.Load<Sprite>("Texture/Achievement/Icon/-1");
            text1.text = "合到" + index;
            isComplete.SetActive(false);
        }
        else
        {
            icon.sprite = Resources.Load<Sprite>("Texture/Achievement/Icon/" + index);
            text1.text = "恭喜！你合到了" + index + "!";
            if (index >= 10)
            {
                // targetText is offset by 10, so index 12 appends targetText[2]; targets 8 and 9
                // get no extra line.
                text1.text += "\n" + targetText[index - 10];
            }
            isComplete.SetActive(true);
        }
    }
}
