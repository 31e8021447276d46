/// <summary>
/// Ad indexes that AndroidStudioTest.ShowAd passes to the Android layer.
/// </summary>
public class AdType
{
    //插屏广告
    public const int INSERT = 1;
}
