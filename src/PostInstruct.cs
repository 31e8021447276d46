/// <summary>
/// Request kinds passed to HttpPostInstruct. SetUid sends UserInfo.
/// </summary>
public enum PostInstruct
{
    AppConfig,//游戏配置表
    UserInfo,//获取用户详情
    Probability,//概率获取道具
    Hongbao,//红包相关
    MePageconfig,//我页面配置表
}
