/*
 * Decides for each reward trigger which hongbao_type to send in a Probability POST, and turns the
 * server's answer into a GameMgr reward for the stored target object. A countdown in
 * redPacketSpace picks type 1 when it reaches zero and type 2 otherwise; during the novice
 * guidance type 2 is sent and the countdown is left alone. RewardRedPacketEvent and
 * RewardCoinEvent later use the object stored by CreateReward.
 */
using UnityEngine;

public class PropsReward : MonoBehaviour
{
    public GameObject rRedPacketWindow; //红包面板

    //道具奖励类型
    private RewardType rewardType;      //奖励类型

    private int redPacketSpace;         //红包奖励频次

    //奖励需要的对象
    private GameObject rewardTargetObj;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    //初始化
    public void Init()
    {
        // With a countdown of 1, the first trigger sends type 2 and the next sends type 1.
        redPacketSpace = 1;
    }

    //生成新按钮（偷吃步英雄）
    public void GetNewNumBtnReward(GameObject obj)
    {
        Debug.Log("暂未使用");
        bool isRedPacket = false;
        if (redPacketSpace == 0)
        {
            isRedPacket = true;
            Invoke("ShowRedPacketWindow", 1.2f);
            Init();
        }
        else
        {
            redPacketSpace--;
        }
        // Input is blocked while the universal button is created.
        GameMgr._Instance.canOnClick = false;
        GameMgr._Instance.CreateUniversalNumBtn(obj, isRedPacket);
    }

    //生成道具奖励
    public void CreateReward(GameObject obj)
    {
        rewardTargetObj = obj;

        if (GameMgr._Instance.isNoviceGuidance)
        {
            HttpPostInstruct._Instance.hongbao_type = 2;
            HttpPostInstruct._Instance.SendPostInstruct(PostInstruct.Probability);
            return;
        }

        if (redPacketSpace == 0)
        {
            HttpPostInstruct._Instance.hongbao_type = 1;
            HttpPostInstruct._Instance.SendPostInstruct(PostInstruct.Probability);
            // The countdown stays at 0 here, so every later trigger keeps sending type 1 until
            // RewardRedPacketEvent(true) resets it through Init.
            GameMgr._Instance.canOnClick = false;
        }
        else
        {
            redPacketSpace--;
            HttpPostInstruct._Instance.hongbao_type = 2;
            HttpPostInstruct._Instance.SendPostInstruct(PostInstruct.Probability);
        }
    }

    //红包奖励接口
    public void RewardRedPacketEvent(bool judge)
    {
        if (judge)
        {
            // The red-packet window opens 1.2 s after the reward object is created.
            Invoke("ShowRedPacketWindow", 1.2f);
            Init();
            GameMgr._Instance.canOnClick = false;
            GameMgr._Instance.CreateReward(rewardTargetObj, RewardType.RedPacket);
        }
    }

    public void RewardCoinEvent()
    {
        GameMgr._Instance.canOnClick = false;
        GameMgr._Instance.CreateReward(rewardTargetObj, RewardType.Coin);
    }

    //显示红包窗口
    private void ShowRedPacketWindow()
    {
        rRedPacketWindow.GetComponent<RedPacketWindowAction>().Show(0);
    }

    //得到奖励类型
    private RewardType GetRewardType()
    {
        return RewardType.UniversalNumBtn;
    }
}
