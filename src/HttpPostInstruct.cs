/*
 * Singleton that sends the game's server requests through AndroidStudioTest and handles their JSON
 * replies. SendPostInstruct checks reachability and dispatches by PostInstruct. Replies come back
 * into PostInstructEvent, which ignores any status other than 200 and routes user info and packet
 * data into UserInfo. A Probability request arms a 0.85 s timer, and two wait flags decide whether
 * the timer or the reply reports the outcome to ProbabilityEvent. That method then either hands
 * the outcome to propsReward or requests the packet itself, depending on hongbao_type.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

//请求指令类
//网络连接代码
public class HttpPostInstruct : MonoBehaviour
{
    //单例模式

    private static HttpPostInstruct _instance;

    public static HttpPostInstruct _Instance
    {
        get
        {
            return _instance;
        }
    }

    //各指令的地址
    public Dictionary<PostInstruct, string> postInstruct = new Dictionary<PostInstruct, string>();

    //红包种类标记，与类型相关，为1时代表在游戏界面，为2时表示是在个人中心界面
    public int hongbao_type = -1;

    //奖励引用类，在游戏界面的红包应答后进行奖励处理
    public PropsReward propsReward;

    //调用红包奖品后的等待红包时间
    private float waitIntervalTime = 0.85f;
    /// <summary>
    /// Set when the timer fires before a Probability reply, so that the late reply is dropped.
    /// </summary>
    private bool isWaitTimeOut;
    /// <summary>
    /// Set when a Probability reply arrives in time, so the pending timer does nothing.
    /// </summary>
    private bool isNoWaitTimeOut;

    #region 初始化

    /// <summary>
    /// A second instance leaves the existing singleton in place and never fills its own route
    /// table.
    /// </summary>
    private void Awake()
    {
        if (_instance != null)
        {

            return;
        }
        _instance = this;

        InitInstruct();
    }

    private void InitInstruct()
    {
        //不可用
        postInstruct.Add(PostInstruct.AppConfig, "/Index/appConfig");

        postInstruct.Add(PostInstruct.UserInfo, "/Users/info");
        postInstruct.Add(PostInstruct.Probability, "/Users/probability");
        postInstruct.Add(PostInstruct.Hongbao, "/Users/hongbao");
        postInstruct.Add(PostInstruct.MePageconfig, "/Index/mePageconfig");
    }

    #endregion

    void Start()
    {
    }

    void Test()
    {
        hongbao_type = 1;
        ProbabilityEvent(true);
    }

    /// <summary>
    /// 发出指令请求 
    /// </summary>
    /// <param name="index"></param>
    public void SendPostInstruct(PostInstruct index)
    {
        // When offline, a Probability request is answered at once as a miss so the caller is not
        // left waiting; other requests are dropped silently.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            Debug.LogError("没有网络中...");
            if (index == PostInstruct.Probability)
            {
                ProbabilityEvent(false);
            }
            return;
        }

        switch (index)
        {
            case PostInstruct.AppConfig:
                break;
            case PostInstruct.UserInfo:
                //发射请求
                AndroidStudioTest._Instance.PostUserInfo();
                break;
            case PostInstruct.Probability:
                //发射请求
                AndroidStudioTest._Instance.PostProbability(hongbao_type);
                //等待应答，超时则视为红包无效
                CancelInvoke("WaitHongBaoTime");
                // With any earlier timer cancelled, both flags restart, so only this request's
                // timer and reply count.
                isWaitTimeOut = false;
                // A reply to an earlier request does not count for this one.
                isNoWaitTimeOut = false;
                Invoke("WaitHongBaoTime", waitIntervalTime);
                break;
            case PostInstruct.Hongbao:
                //发射请求
                AndroidStudioTest._Instance.PostHongbao(hongbao_type);
                break;
        }
    }

    //等待红包指令的响应时间，超出就默认红包无效
    void WaitHongBaoTime()
    {
        // No reply yet: report a miss and mark the timeout, so the reply is ignored if it still
        // comes.
        if (!isNoWaitTimeOut)
        {
            isWaitTimeOut = true;
            ProbabilityEvent(false);
        }
        else
        {
            // The reply already handled this request, so the timer only clears its mark.
            isNoWaitTimeOut = false;
        }
    }

    #region 指令事件处理操作

    /// <summary>
    /// 接受到的应答
    /// </summary>
    /// <param name="index"></param>
    ///  <param name="input"></param>
    public void PostInstructEvent(PostInstruct index, string input)
    {
        // A Probability reply with a non-200 status returns before marking itself arrived, so the
        // timer later reports a miss.
        JsonData response = JsonMapper.ToObject(input);
        //是否应答正常
        if (response["status"].ToString() != "200")
        {
            return;
        }
        switch (index)
        {
            case (PostInstruct.AppConfig):
                //转移到安卓
                Debug.LogError("这个方法禁用");

                break;
            case (PostInstruct.UserInfo):
                //配置完成（写入数据）
                JsonData userInfo = response["result"];
                UserInfo._Instance.InitUserInfo(userInfo);
                break;
            case (PostInstruct.Probability):
                // A reply after the 0.85 s timeout is dropped, as the caller already got "no
                // packet"; one in time marks itself arrived, so the pending timer only resets.
                if (isWaitTimeOut)
                {
                    isWaitTimeOut = false;
                    return;
                }
                isNoWaitTimeOut = true;
                //下发红包
                //是否可以发红包 不可以：fals 可以：true
                JsonData isSend = response["result"]["is_send"];

                // During novice guidance, is_send is ignored and a packet is requested straight
                // away as type 2.
                if (GameMgr._Instance.isNoviceGuidance)
                {
                    NoviceGuidanceHongbao();
                    return;
                }
                // is_send is compared as a string, so only a value that prints as 1 grants the
                // packet.
                ProbabilityEvent(isSend.ToString() == "1");
                break;
            case (PostInstruct.Hongbao):
                //触发收红包

                JsonData hongbao = response["result"];
                //写入数据
                UserInfo._Instance.GetHongBao(hongbao, hongbao_type);
                break;
            default:
                break;
        }
    }

    //新手教程界面，直接发送红包
    void NoviceGuidanceHongbao()
    {
        // The switch to 2 stays in the field, so later ProbabilityEvent calls also take the type-2
        // path.
        hongbao_type = 2;
        SendPostInstruct(PostInstruct.Hongbao);
    }

    /// <summary>
    /// 后台下发红包操作
    /// </summary>
    /// <param name="judge"></param>
    public void ProbabilityEvent(bool judge)
    {
        // When VivoAdMgr reports isVivo with vivoShowAd at 0, every outcome goes down the type-2
        // path, and hongbao_type keeps that value afterwards.
        if (VivoAdMgr._Instance.isVivo && VivoAdMgr._Instance.vivoShowAd == 0)
        {
            hongbao_type = 2;
        }

        // Type 1 passes either outcome to propsReward. Type 2 acts only on success, by requesting
        // the packet. Any other value, such as the initial -1, does nothing here.
        if (hongbao_type == 1)
        {
            propsReward.RewardRedPacketEvent(judge);
        }
        else if (hongbao_type == 2)
        {
            if (judge)
            {
                hongbao_type = 2;
                SendPostInstruct(PostInstruct.Hongbao);
            }
        }

        // After a miss, GameMgr.canOnClick is set back to true 0.4 s later; a success leaves that
        // to the reward path.
        if (!judge)
        {
            Invoke("WaitChangeCanOnClick", 0.4f);
        }
    }

    void WaitChangeCanOnClick()
    {
        GameMgr._Instance.canOnClick = true;
    }

    #endregion


}
