/*
 * Cycles a one-line tip. On enable it shows the start text and begins the cycle 1.25 s later. Each
 * cycle slides the text up and out, jumps it below, picks the next message, slides it back in and
 * waits 10 s. ChangeShowTitleInfo jumps to a given message; cancelling the pending Invoke first
 * keeps only one waiting cycle.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TipsTitleAction : MonoBehaviour {
    public Text text;
    int index;
    /// <summary>
    /// Set by ChangeShowTitleInfo so the next cycle shows the requested index instead of advancing
    /// past it.
    /// </summary>
    bool judge;

    void OnEnable()
    {
        // 恢复游戏
        PlayGameInit();
    }
    // Start is called before the first frame update
    void Start () {

    }

    // Update is called once per frame
    void Update () {

    }

    // 开始游戏
    public void PlayGameInit () 
    {
        CancelInvoke ("PlayChangeAction");
        text.text = "开始游戏！";
        StartCoroutine (Init ());
    }

    IEnumerator Init () {
        yield return new WaitForSeconds (1.25f);
        ChangeShowTitleInfo (0);
    }

    // 更新提示文字
    public void ChangeShowTitleInfo (int i) 
    {
        CancelInvoke ("PlayChangeAction");
        index = i;
        judge = true;
        PlayChangeAction ();
    }

    void PlayChangeAction () 
    {
        text.transform.localPosition = new Vector3 (text.transform.localPosition.x, 0, 0);
        text.transform.DOLocalMove (new Vector3 (text.transform.localPosition.x, 58, 0), .5f).OnComplete (() => {
            text.transform.localPosition = new Vector3 (text.transform.localPosition.x, -58, 0);
            if (!judge) 
            {

                // Index runs 0, 1, 2, 3, 0. A -1 set from outside is shown once, and the next
                // cycle moves it to 0.
                if (index < 3) 
                {
                    index++;
                } else 
                {
                    index = 0;
                }
            }
            else 
            {
                judge = false;
            }
            UpdateTitleInfo ();
            text.transform.DOLocalMove (new Vector3 (text.transform.localPosition.x, 0, 0), .5f).OnComplete(()=>{
                    // Invoke looks up PlayChangeAction by name, so renaming it ends the cycle.
                    Invoke("PlayChangeAction",10);
            });
        });
    }

    // 更新文字
    void UpdateTitleInfo () 
    {
        switch (index) 
        {
            case -1:
                text.text = "没有可合成的数字！游戏失败！";
                break;
            case 0:
                text.text = GetWithDrawText ();
                // "null" is the no-withdrawal marker from GetWithDrawText. The merge text is shown
                // instead, and index moves to 1 so the next cycle shows message 2 rather than
                // repeating it.
                if (text.text == "null") 
                {
                    // 没有还在提现，显示尝试数
                    if (GameMgr._Instance.maxNumBtnNum == 3) {
                        text.text = "尝试合成" + (GameMgr._Instance.maxNumBtnNum + 1) + "！";
                    } else {
                        text.text = "已合成" + GameMgr._Instance.maxNumBtnNum + "！尝试合成" + (GameMgr._Instance.maxNumBtnNum + 1) + "！";
                    }
                    index++;
                }
                break;
            case 1:
                if (GameMgr._Instance.maxNumBtnNum == 3) {
                    text.text = "尝试合成" + (GameMgr._Instance.maxNumBtnNum + 1) + "！";
                } else {
                    text.text = "已合成" + GameMgr._Instance.maxNumBtnNum + "！尝试合成" + (GameMgr._Instance.maxNumBtnNum + 1) + "！";
                }
                break;
            case 2:
                text.text = "看看最高能合成数字几？";
                break;
            case 3:
                text.text = "合并越多，金币越多";
                break;
        }
    }

    string GetWithDrawText () 
    {
        double moneyNum = 0;
        int num = 0;
        string str = "";
        // Tiers are checked in order, and the first one not yet withdrawn whose merge value the
        // player has not passed is used. Tier 1 uses <= and also excludes old users; tiers 2 and 3
        // use <; tier 4 has no merge check. Example: max 8, merge1 6, merge2 10 and withdraw2
        // false pick tier 2.
        if (GameMgr._Instance.playerMaxNumBtnNum <= UserInfo._Instance.withdraw_merge1 && !UserInfo._Instance.withdraw1 && !UserInfo._Instance.isOldUser) 
        {
            // 玩家最高值小于等于第一种提现，没有提现过，不是老玩家，展示可提现文字
            moneyNum = UserInfo._Instance.withdraw_money1;
            num = UserInfo._Instance.withdraw_merge1;
        } else if (GameMgr._Instance.playerMaxNumBtnNum < UserInfo._Instance.withdraw_merge2 && !UserInfo._Instance.withdraw2) 
        {
            // 玩家最高值小于第二种提现，没有提现过，展示可提现文字
            moneyNum = UserInfo._Instance.withdraw_money2;
            num = UserInfo._Instance.withdraw_merge2;
        } else if (GameMgr._Instance.playerMaxNumBtnNum < UserInfo._Instance.withdraw_merge3 && !UserInfo._Instance.withdraw3) 
        {
            // 玩家最高值小于第三种提现，没有提现过，展示可提现文字
            moneyNum = UserInfo._Instance.withdraw_money3;
            num = UserInfo._Instance.withdraw_merge3;
        } else if (!UserInfo._Instance.withdraw4) 
        {
            // 没有提现过，展示可提现文字
            moneyNum = UserInfo._Instance.withdraw_money4;
            num = UserInfo._Instance.withdraw_merge4;
        }

        // Also reached when no tier matched, since both values stay 0.
        if (moneyNum == 0 && num == 0) 
        { // 没有可提现文字
            str = "null";
        } else 
        {
            str = "合成" + num + "可以提现" + moneyNum + "元微信红包";
        }

        return str;
    }
}
