/*
 * Connects the game to native Android code: nearly every public method builds an AndroidJavaClass
 * for a Java class named by a string and calls one static method on it, passing ints or strings
 * or, in the merge-number getters, reading a string back. The instance registers itself as a
 * singleton in Awake. Start runs startup in a timed order: the init window at once, the TA
 * position after 0.5 s, then ad index 4 after 1 s. ShowAd and CloseAd gate native calls on
 * VivoAdMgr's ad switch, the isOppo flag and the CanShowDobber PlayerPrefs key. SetMaxMergeNum and
 * UpdateGameAd both read the stored maximum merge number.
 */
using UnityEngine;
using System;

public class AndroidStudioTest : MonoBehaviour
{
    /// <summary>
    /// Singleton slot, filled by the first instance whose Awake runs.
    /// </summary>
    private static AndroidStudioTest _instance;
    public static AndroidStudioTest _Instance {
        get {
            return _instance;
        }
    }

    //判断按钮点击间隔时间
    private bool judge;

    /// <summary>第一次合成数</summary>
    public string firstMergeNum;
    /// <summary>第二次合成数</summary>
    public string secondMergeNum;

    /// <summary>
    /// Seconds that ShowAd waits after showing ad index 2 before asking native code to switch the
    /// banner.
    /// </summary>
    private int bannerSwitchTime = 20;

    /// <summary>
    /// Reference point set in ChangeOppoState; only whole days since it are compared.
    /// </summary>
    public DateTime defaultTime;
    public GameObject videoBtn;
    public bool isOppo;
    public GameObject TAPosition;

    public UnityEngine.UI.Text text1;
    public UnityEngine.UI.Text text2;

    void Awake()
    {
        // A later instance leaves the first one registered and is not destroyed, so _Instance
        // keeps pointing at the first.
        if (_instance != null) {
            return;
        }
        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        ShowInitWindow();
        // Invoke finds methods by name, so renaming ShowInitAd, ShowDobberAd, UpdateJudge or
        // SwitchBannerAd means changing these strings too.
        Invoke("ShowInitAd", 0.5f);
        // With isOppo the video button stays hidden until CanShowDobber is 1. ChangeOppoState may
        // set it in this same call, before ShowDobberAd runs one second later, so ad 4 can already
        // pass the gate in ShowAd.
        if (isOppo) {
            if (PlayerPrefs.GetInt("CanShowDobber", 0) == 0) {
                videoBtn.SetActive(false);
            }
            ChangeOppoState();
        }
        Invoke("ShowDobberAd", 1f);
    }

    private void ShowDobberAd() {
        ShowAd(4);
    }

    private void ChangeOppoState() {
        defaultTime = new DateTime(2020, 10, 12, 16, 0, 0);
        // Days counts whole days, so this passes only after at least 24 hours since defaultTime.
        // Nothing in this class sets the flag back to 0, so it stays 1 in PlayerPrefs across
        // launches.
        if ((DateTime.Now.Subtract(defaultTime).Days >= 1)) {
            if (PlayerPrefs.GetInt("CanShowDobber", 0) == 0) {
                PlayerPrefs.SetInt("CanShowDobber", 1);
            }
            videoBtn.SetActive(true);
        }
    }

    private void ShowInitAd() {
        // The world position is truncated toward zero before it is sent, e.g. x 12.9 becomes 12.
        int x = (int)TAPosition.transform.position.x;
        int y = (int)TAPosition.transform.position.y;
        SetTAPosition(x, y);
    }



    /// <summary>
    /// Only activates the text; values other than 1 and 2 are ignored, and nothing here hides it
    /// again.
    /// </summary>
    public void ShowText(int i) {
        switch (i) {
            case 1 :
                text1.gameObject.SetActive(true);
                break;
            case 2:
                text2.gameObject.SetActive(true);
                break;
        }
    }

    //用于测试是否可以和java进行通讯
    public void AndroidStudioDebug() {
        // Only logs a test message through the Java side; the game flow in this class does not
        // call it.
        AndroidJavaClass jo = new AndroidJavaClass("com.DefaultCompany.AddUpTen.Test");
        jo.CallStatic("print", new object[]{"Hello", "World"});
    }

    public void GetDebug() {
        AndroidJavaClass jo = new AndroidJavaClass("com.DefaultCompany.AddUpTen.Test");
        string result = jo.CallStatic<string>("getStr", new object[]{"Hello", "World"});
        Debug.Log(result);
    }

    public void SetTAPosition(int x, int y) {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("setTAPosition", new object[]{x, y});
    }

    /// <summary>
    /// When VivoAdMgr reports 0, nothing is shown and a pending banner switch is left untouched.
    /// </summary>
    public void ShowAd(int index) {
        //在这个段数则不广告
        if (VivoAdMgr._Instance.vivoShowAd == 0)
        {
            return;
        }

        // With isOppo and CanShowDobber still 0, indexes 2, 3 and 4 are dropped, while index 1 and
        // any other value still go through.
        if (isOppo && PlayerPrefs.GetInt("CanShowDobber", 0) == 0) {
            if (index == 2 || index == 3 || index == 4) {
                return;
            }
        }
        // Index 1 reaches native code at most once per 10 seconds: judge is set here and cleared
        // by UpdateJudge. Calls in between are ignored, but they still cancel a pending banner
        // switch below.
        if (index == 1)
        {
            if (judge == false)
            {
                judge = true;
                //10秒后可以重新点击免广告按钮
                Invoke("UpdateJudge", 10f);
                AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
                jo.CallStatic("ShowAd", new object[]{index});
            }
        }
        else {
            AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
            jo.CallStatic("ShowAd", new object[]{index});
        }
        // Each call that passes the gates cancels any pending switch, and only index 2 schedules a
        // new one. The switch therefore fires bannerSwitchTime seconds after the latest ShowAd(2),
        // unless another ad call comes first.
        CancelInvoke("SwitchBannerAd");
        if (index == 2) {
            //开启Banner广告的轮询功能
            Invoke("SwitchBannerAd", bannerSwitchTime);
        }
    }

    /// <summary>
    /// Run by the Invoke in ShowAd; it schedules nothing itself.
    /// </summary>
    private void SwitchBannerAd() {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("SwitchBannerAd");
    }

    private void UpdateJudge()
    {
        judge = false;
    }

    public void CloseAd(int index) {
        // With isOppo, index 4 is closed only once CanShowDobber is 1, matching the gate in
        // ShowAd. Every other index is always forwarded.
        if (index == 4 && isOppo) {
            if (PlayerPrefs.GetInt("CanShowDobber", 0) == 1) {
                AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
                jo.CallStatic("CloseAd", new object[]{index});
            }
        }else {
            AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
            jo.CallStatic("CloseAd", new object[]{index});
        }
    }

    /// <summary>签到按钮被点击</summary>
    public void SignInBtnOnClick()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("SignInBtnOnClick");
    }

    /// <summary>幸运大抽奖按钮被点击</summary>
    public void LuckSpinBtnOnClick()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("LuckSpinBtnOnClick");
    }

    /// <summary>猜成语按钮被点击</summary>
    public void GuessIdiomBtnOnClick()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("GuessIdiomBtnOnClick");
    }

    /// <summary>弹出提现界面</summary>
    public void ShowCashOutWindow()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("ShowCashOutWindow");
    }

    /// <summary>设置合成数字最大值</summary>
    public void SetMaxMergeNum()
    {
        int num = 5;
        string defaultNum = EncryptionAndDecryption.MD5Encrypt(num.ToString());
        // The stored maximum is saved encrypted; when nothing is stored, the default value 5
        // is used.
        int index = int.Parse(EncryptionAndDecryption.MD5Decrypt(PlayerPrefs.GetString("PlayerMaxNumBtnNum", defaultNum)));  

        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("SetMaxMergeNum", new object[]{index});
    }

    /// <summary>获取第一次合成的数</summary>
    public void GetFirstMergeNum()
    {
        // firstMergeNum and secondMergeNum hold whatever string native code returns, and they
        // change only when these getters are called.
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        //获取原生方法的返回值
        firstMergeNum = jo.CallStatic<string>("getFirstMergeNum");
    }

    /// <summary>获取第二次合成的数</summary>
    public void GetSecondMergeNum()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        //获取原生方法的返回值
        secondMergeNum = jo.CallStatic<string>("getSecondMergeNum");
    }

    /// <summary>用于发送合成了几次数字的统计指令</summary>
    /// <param name="num">合成了几次数字</param>
    public void UmMergeNum(int num)
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("umMergeNum", new object[] { num });
    }

    /// <summary>设置返回文本数据</summary>
    public void SetReturnTextData()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("setReturnTextData", new object[] { "YOUR_APP_ID", "YOUR_APP_KEY" });
    }

    /// <summary>弹出初始化小窗口</summary>
    public void ShowInitWindow()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("showInitWindow");
    }

    /// <summary>京东红包按钮被点击</summary>
    public void UmJdCardOnClick()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("umJdCard");
    }

    /// <summary>
    /// 显示视频小窗口
    /// </summary>
    public void ShowVideo()
    {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("magicbubble");
    }

    /// <summary>友盟统计--再来一局</summary>
    public void UmAgainGame() {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("umAgainGame");
    }

    /// <summary>友盟统计--消消乐通过了某一关</summary>
    public void UmXXLLevel(int level) {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("UmXXLLevel", new object[]{level});
    }

    /// <summary>友盟统计--xxl点击锤子</summary>
    public void UmXXLClick() {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("UmXXLClick");
    }

    /// <summary>友盟统计--xxl再来一局</summary>
    public void UmXXLChongLai() {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("UmXXLChongLai");
    }

    /// <summary>友盟统计--重来</summary>
    public void UmChongLai() {
        // gameIndex 0 reports through UmAgainGame and 1 through UmXXLChongLai; any other value
        // sends nothing.
        switch (GameMgr._Instance.gameIndex) {
            //数字消消乐游戏
            case 0:
                UmAgainGame();
                break;
            //消消乐游戏
            case 1:
                UmXXLChongLai();
                break;
        }
    }

    /// <summary>友盟统计--总合成数</summary>
    public void UmNumClick() {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("UmNumClick");
    }

    /// <summary>友盟统计--完成新手引导</summary>
    public void UmGuideFihish() {
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("UmGuideFihish");
    }

    /// <summary>提交用户信息，在进入游戏时获取新用户信息之后，请求POST接口提交用户信息</summary>
    public void PostUserInfo()
    {
        Debug.LogError("POST请求玩家信息");
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("postUserInfo");
    }

    /// <summary>
    /// 提交抢包的概率结果,用于能否抢到红包的判定
    ///  index 0: 代表手速检测
    ///  index 1: 代表游戏成功红包概率检测
    ///  index 2: 幸运宝箱红包概率检测
    /// </summary>
    public void PostProbability(int index)
    {
        Debug.LogError("POST请求是否发放红包");
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("postProbability", new object[]{index});
    }


    /// <summary>提交红包信息，在触发红包领取事件之后，请求POST接口提交红包相关信息</summary>
    public void PostHongbao(int index)
    {
        Debug.LogError("POST请求是否发放红包");
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("postHongbao", new object[]{index});
    }

    /// <summary>更新游戏广告，使用新手教程之后，修改广告注入策略文本编码传给原生,之后再调用自动获取数据接口进行广告注入</summary>
    public void UpdateGameAd()
    {
        // Reads the stored maximum the same way as SetMaxMergeNum, falling back to 5, and sends it
        // as a letter code: 5 becomes "D-L-N-K-J".
        int num = 5;
        string defaultNum = EncryptionAndDecryption.MD5Encrypt(num.ToString());
        int index = int.Parse(EncryptionAndDecryption.MD5Decrypt(PlayerPrefs.GetString("PlayerMaxNumBtnNum", defaultNum)));  
        string adStr = getUpdateGameAdStr(index);
        Debug.LogError("传输文本内容为:" + adStr);
        AndroidJavaClass jo = new AndroidJavaClass("com.midato.md.UnityInstruct");
        jo.CallStatic("updateGameAd", new object[]{adStr});
    }

    /// <summary>
    /// Joins switchData(1) through switchData(num) with "-", with no dash after the last one, e.g.
    /// num 3: "D-", then "D-L-", then "D-L-N".
    /// </summary>
    private string getUpdateGameAdStr(int num) {
        string result = "";
        for (int i = 1; i <= num; i++) {
            if (i < num) {
                result += switchData(i) + "-";
            }else {
                result += switchData(i);
            }
        }
        return result;
    }

    /// <summary>
    /// Maps each of 1 to 20 to one letter; any other value returns null.
    /// </summary>
    private string switchData(int num) {
        switch(num){
            case 1: return "D"; 
            case 2: return "L"; 
            case 3: return "N"; 
            case 4: return "K"; 
            case 5: return "J"; 
            case 6: return "M"; 
            case 7: return "W"; 
            case 8: return "P"; 
            case 9: return "Q"; 
            case 10: return "V"; 
            case 11: return "E"; 
            case 12: return "T"; 
            case 13: return "X"; 
            case 14: return "R"; 
            case 15: return "F"; 
            case 16: return "S"; 
            case 17: return "U"; 
            case 18: return "Z"; 
            case 19: return "Y"; 
            case 20: return "A"; 
            default: return null;
        }
    }
}
