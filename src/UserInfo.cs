/*
 * Holds the player's profile, withdrawal rules and daily sign-in state, reachable through the
 * _Instance singleton that the first instance to wake sets. SetUid stores the id and asks
 * HttpPostInstruct to send the UserInfo request. InitUserInfo takes a parsed JSON reply, fills the
 * fields, and updates the sign-in button, the red dot and the reward amounts before starting the
 * game. IntoGame is reached both from there and from a delayed call in Start, and whichever comes
 * first starts play. GetHongBao applies a red packet reply to the gold totals and opens the
 * matching reward view.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class UserInfo : MonoBehaviour
{
    private static UserInfo _instance; //静态公共的

    public string uid;
    public string id;
    public string uname;
    public string pic;
    public double gold;
    //添加金额
    public double add_gold;
    /// <summary>
    /// InitUserInfo resets each flag to true and sets it false only when withdraw_rule holds an
    /// entry with the matching id 1–4, so true means that tier had no rule.
    /// </summary>
    public bool withdraw1 = true;
    public bool withdraw2 = true;
    public bool withdraw3 = true;
    public bool withdraw4 = true;

    public RedPacketWindowAction redPacketWindowAction;//红包窗口

    public PropsReward propsReward;//道具奖励
    public GameWindow gameWindow;//游戏窗口

    public GameObject redPoint;//签到红点
    public GameObject siginInBtn;

    public bool isOldUser;

    //提现所需金额
    public double withdraw_money1;
    public double withdraw_money2;
    public double withdraw_money3;
    public double withdraw_money4;
    //所需合成数
    public int withdraw_merge1;
    public int withdraw_merge2;
    public int withdraw_merge3;
    public int withdraw_merge4;

    /// <summary>
    /// IntoGame sets this once, so GameMgr.PlayGame runs a single time whichever caller gets there
    /// first.
    /// </summary>
    private bool intoGame;

    public bool signed_finish;
    //是否签到
    public bool isSigned;
    public int todayHongBaoNum;//当前签到弹窗红包数
    /// <summary>
    /// Filled only when the user has already signed today; otherwise it keeps its earlier value.
    /// </summary>
    public int nextDayHongBaoNum;

    public static UserInfo _Instance //静态属性
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        // A later copy returns here and leaves _Instance pointing at the first one.
        if (_instance != null)
        {
            return;
        }
        _instance = this;
    }

    void Start()
    {
        // If InitUserInfo has already started the game, this delayed call does nothing.
        Invoke("IntoGame", 0.5f);
    }

    /// <summary>
    /// 保存唯一ID
    /// </summary>
    public void SetUid(string data)
    {
        uid = data;
        HttpPostInstruct._Instance.SendPostInstruct(PostInstruct.UserInfo);
    }

    /// <summary>
    /// 初始化用户信息
    /// </summary>
    /// <param name="data"></param>
    public void InitUserInfo(JsonData data)
    {
        id = data["id"].ToString();
        uname = data["uname"].ToString();
        pic = data["pic"].ToString();
        // A missing key or non-numeric text throws here and stops the rest of the setup, including
        // the final IntoGame call.
        gold = double.Parse(data["gold"].ToString());

        JsonData withdrawRule = data["withdraw_rule"];
        withdraw1 = true;
        withdraw2 = true;
        withdraw3 = true;
        withdraw4 = true;

        foreach (JsonData item in withdrawRule)
        {
            // Rules with ids other than 1–4 are ignored, and a repeated id overwrites the earlier
            // values; each tier's count comes from continue_login.
            if (item["id"].ToString() == "1")
            {
                withdraw1 = false;
                withdraw_money1 = double.Parse(item["money"].ToString());
                withdraw_merge1 = int.Parse(item["continue_login"].ToString());
            }
            else if (item["id"].ToString() == "2")
            {
                withdraw2 = false;
                withdraw_money2 = double.Parse(item["money"].ToString());
                withdraw_merge2 = int.Parse(item["continue_login"].ToString());
            }
            else if (item["id"].ToString() == "3")
            {
                withdraw3 = false;
                withdraw_money3 = double.Parse(item["money"].ToString());
                withdraw_merge3 = int.Parse(item["continue_login"].ToString());
            }
            else if (item["id"].ToString() == "4")
            {
                withdraw4 = false;
                withdraw_money4 = double.Parse(item["money"].ToString());
                withdraw_merge4 = int.Parse(item["continue_login"].ToString());
            }
        }
        isOldUser = bool.Parse(data["isOldUser"].ToString());

        // Red packet values are refreshed after gold is set, and the game window's target text is
        // updated only while that window is active.
        RedPacketMgr._Instance.SetRedPacketValue();
        if (gameWindow.gameObject.activeSelf)
        {
            gameWindow.UpdateRedPacletTargetNumText();
        }

        signed_finish = bool.Parse(data["signed_finish"].ToString());
        if (signed_finish == false)
        {
            siginInBtn.SetActive(true);
        }
        else
        {
            siginInBtn.SetActive(false);
        }

        isSigned = int.Parse(data["is_signed"].ToString()) == 1;
        if (isSigned)
        {
            //已经签到
            redPoint.SetActive(false);

            JsonData dailyGold = data["daily_gold"];
            // Walks daily_gold from the end to the last finished day; the next entry is tomorrow's
            // reward, wrapping to entry 0 after the final one. With seven entries and days 0–2
            // finished, i stops at 2 and entry 3 is used; with all seven finished, entry 0 is
            // used.
            for (int i = dailyGold.Count-1; i >= 0; i--)
            {
                if (dailyGold[i]["finish"].ToString() == "True")
                {
                    if (i == dailyGold.Count - 1)
                    {
                        nextDayHongBaoNum = int.Parse(dailyGold[0]["gold"].ToString());
                    }
                    else
                    {
                        nextDayHongBaoNum = int.Parse(dailyGold[i + 1]["gold"].ToString());
                    }
                    break;
                }         
            }
        }
        else
        {
            //没有签到
            redPoint.SetActive(true);
            JsonData dailyGold = data["daily_gold"];
            // Same backward search, but it gives today's reward; if no entry is finished, the loop
            // reaches i == 0 and takes entry 0.
            for (int i = dailyGold.Count-1; i >= 0; i--)
            {
                if (dailyGold[i]["finish"].ToString() == "True")
                {
                    if (i == dailyGold.Count - 1) //签到完成第七天
                    {
                        todayHongBaoNum = int.Parse(dailyGold[0]["gold"].ToString());
                    }
                    else
                    {
                        todayHongBaoNum = int.Parse(dailyGold[i + 1]["gold"].ToString());
                    }
                    break;
                }
                else if (i == 0)
                {
                    todayHongBaoNum = int.Parse(dailyGold[0]["gold"].ToString());
                }
            }
        }

        // The flag is cleared before ShowSignTips, so pending sign-in tips appear once per
        // request.
        if (ShowTipsMgr._Instance.showSgin)
        {
            ShowTipsMgr._Instance.showSgin = false;
            ShowTipsMgr._Instance.ShowSignTips();
        }

        //进入游戏
        IntoGame();
    }

    public void IntoGame()
    {
        if (!intoGame)
        {
            intoGame = true;
            GameMgr._Instance.PlayGame();
        }
    }

    public void GetHongBao(JsonData data, int type)
    {
        gold = double.Parse(data["user_gold"].ToString());
        add_gold = double.Parse(data["hongbao_gold"].ToString());

        RedPacketMgr._Instance.SetRedPacketValue();

        // Type 1 opens the red packet window and clears the watch-video flag; any other type goes
        // to the coin reward instead.
        if (type == 1)
        {
            redPacketWindowAction.Show(1);
            AndroidStudioCallEvents._Instance.isWatchVideo = false;
        }
        else
        {
            propsReward.RewardCoinEvent();
        }
    }
}
