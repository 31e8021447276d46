public enum RewardType
{
    /// <summary>
    /// Values start at 1, so default(RewardType), 0, matches none of them.
    /// </summary>
    RedPacket = 1,//红包
    UniversalNumBtn = 2,//数字
    Coin = 3,//金币
}
