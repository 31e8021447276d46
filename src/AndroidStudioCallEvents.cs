/*
 * Links the Android Java layer and the game. At start it reads the user uid, then three package
 * values through static calls on a Java class; with isTest set it fills fixed values instead. Its
 * public methods pass incoming events and server replies on to the HttpPostInstruct, GameMgr,
 * AndroidStudioTest, ShowTipsMgr and RollInfo singletons.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 安卓与Unity交互数据处理
/// </summary>
public class AndroidStudioCallEvents : MonoBehaviour
{
    private static AndroidStudioCallEvents _instance;

    private string channel;
    private string version;
    private string chanpin_id;

    public GameObject signInBtn;

    public static AndroidStudioCallEvents _Instance
    {
        get { return _instance; }
    }

    public string Channel
    {
        get { return channel; }
    }

    public string Version
    {
        get { return version; }
    }

    public string Chanpin_id
    {
        get { return chanpin_id; }
    }

    public RollInfo rollInfo;

    public GameObject textTip;
    public GameObject noVideoTip;


    public bool isTest;

    public bool isWatchVideo;

    void Awake()
    {
        // Only the first instance becomes _Instance; any later one keeps running but cannot be
        // reached through it.
        if (_instance != null) return;

        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (isTest)
        {
            // In test mode no Java calls are made: fixed values and a test uid are used, and
            // textTip is shown.
            channel = "360_"; // 360 WDJ OPPO VIVO YINGYONGBAO
            version = "1";
            chanpin_id = "10000";
            UserInfo._Instance.SetUid("TEST_USER_UID");
            textTip.SetActive(true);
        }
        else
        {
            GetUserUid();

            // Invoke finds GetApkInfo by its name, so renaming the method silently stops this
            // read, which runs 0.5 s after the uid is set.
            Invoke("GetApkInfo", 0.5f);
        }
    }

    // 获取用户UID
    public void GetUserUid()
    {
        AndroidJavaClass myInfo = new AndroidJavaClass("com.numberpk.md.UnityInstruct");
        string uid = myInfo.CallStatic<string>("getUserUid");
        UserInfo._Instance.SetUid(uid);
    }

    // 获取XUTILS文件
    public void GetApkInfo()
    {
        // getApkInfo is called with an index: 0 fills channel, 1 version and 2 chanpin_id. The
        // getters return null until this has run.
        for (int i = 0; i < 3; i++)
        {
            AndroidJavaClass myInfo = new AndroidJavaClass("com.numberpk.md.UnityInstruct");

            switch (i)
            {
                case 0:
                    channel = myInfo.CallStatic<string>("getApkInfo", i);
                    break;
                case 1:
                    version = myInfo.CallStatic<string>("getApkInfo", i);
                    break;
                case 2:
                    chanpin_id = myInfo.CallStatic<string>("getApkInfo", i);
                    break;
            }
        }
    }

    // 看完视频之后回掉---> 发放红包
    public void AfterWatchVideoEvent()
    {
        // Only the first call sends a red-packet request with hongbao_type 1; later calls send
        // nothing while isWatchVideo stays true.
        if (!isWatchVideo)
        {
            isWatchVideo = true;

            HttpPostInstruct._Instance.hongbao_type = 1;
            HttpPostInstruct._Instance.SendPostInstruct(PostInstruct.Hongbao);
        }
    }

    // 设置签到按钮的显示/隐藏
    public void SetSignInBtnActive(string active)
    {
        // Any string other than "0" or "1" leaves the button as it is.
        switch (active)
        {
            case "0": // 关闭签到按钮
                signInBtn.SetActive(false);
                break;
            case "1": // 打开签到按钮
                signInBtn.SetActive(true);
                break;
        }
    }

    // 清除历史最大值
    public void ClearMaxMergeNum()
    {
        int maxNum = 5;
        // The stored max is saved as 5, encrypted, while the in-memory value is set to 0.
        string md5Str = EncryptionAndDecryption.MD5Encrypt(maxNum.ToString());

        PlayerPrefs.SetString("PlayerMaxNumBtnNum", md5Str);
        GameMgr._Instance.playerMaxNumBtnNum = 0;
    }

    // 从后台获取最高值
    public void GetMaxMergeNum()
    {
        AndroidStudioTest._Instance.SetMaxMergeNum();
    }

    // 提现返回数据处理
    public void CashOutEvent(string data)
    {
        // Splits data at the first "&*" pair: characters before it go to dataTop and characters
        // after it to dataBottom, e.g. "abc&*def" gives "abc" and "def". Any later "&*" is also
        // dropped, so "a&*b&*c" gives "a" and "bc". A trailing "&*" ends the loop, and empty data
        // gives two empty strings.
        string dataTop = "";
        string dataBottom = "";
        bool judge = true;
        for (int i = 0; i < data.Length; i++)
        {
            if (i < data.Length - 1)
            {
                if (data[i] == '&' && data[i + 1] == '*')
                {
                    judge = false;
                    i += 2;
                    if (i >= data.Length)
                    {
                        break;
                    }
                }
            }

            if (judge)
            {
                dataTop += data[i];
            }
            else
            {
                dataBottom += data[i];
            }
        }

        rollInfo.GetPlayerText(dataTop, dataBottom);
    }


    // 上传服务器银两 玩家信息
    public void GetUserInfo()
    {
        HttpPostInstruct._Instance.SendPostInstruct(PostInstruct.UserInfo);
    }

    // 设置userUID
    public void SetUserUid(string str)
    {
        UserInfo._Instance.SetUid(str);
    }


    public void NoRewardVideoCanPlay()
    {
        noVideoTip.SetActive(true);
        // The tip starts at y -167, rises to y 50 over 1 s, then hides itself.
        noVideoTip.transform.localPosition = new Vector3(0, -167, 0);
        noVideoTip.transform.DOLocalMove(new Vector3(0, 50, 0), 1).OnComplete(() => { noVideoTip.SetActive(false); });

    }

    // 设置提现玩家身上的进度
    public void GetReturnTextData()
    {
        AndroidStudioTest._Instance.SetReturnTextData();
    }

    // 显示每天第一次登录签到提示
    public void ShowSignTip()
    {
        ShowTipsMgr._Instance.showSgin = true;
    }

    // 复活游戏
    public void ReviveGame()
    {
        GameMgr._Instance.ReviveGame();
    }

    #region  返回真实服务器数据

    // 返回POST请求玩家信息数据
    public void RetrunPostUserInfo(string data)
    {
        // Each reply handler logs the raw data at error level and passes it to HttpPostInstruct
        // under the matching PostInstruct.
        Debug.LogError("返回POST请求玩家信息:");
        Debug.LogError(data);
        HttpPostInstruct._Instance.PostInstructEvent(PostInstruct.UserInfo, data);
    }

    // 返回POST请求判断是否发放红包数据
    public void RetrunPostProbability(string data)
    {
        Debug.LogError("返回POST请求是否发放红包:");
        Debug.LogError(data);
        HttpPostInstruct._Instance.PostInstructEvent(PostInstruct.Probability, data);
    }

    // 返回POST请求领取红包成功数据 --> 显示红包界面
    public void RetrunPostHongbao(string data)
    {
        Debug.LogError("返回POST请求领取红包接口:");
        Debug.LogError(data);
        HttpPostInstruct._Instance.PostInstructEvent(PostInstruct.Hongbao, data);
    }

    #endregion

    #region 二次审核判断（苹果）是否开始上传认为激活

    // 开始上传认为激活
    public void ImplementUpdateGameAd()
    {
        Debug.LogError("执行更新游戏ad");
        AndroidStudioTest._Instance.UpdateGameAd();
    }

    #endregion
}
