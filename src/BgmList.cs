/// <summary>
/// Names the background music tracks; it holds a single entry, bgm.
/// </summary>
public enum BgmList
{
    bgm,
}
