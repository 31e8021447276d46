/// <summary>
/// GET request kinds passed to HttpGetInstruct and HttpMgr; none is used yet.
/// </summary>
public enum GetInstruct
{
}
