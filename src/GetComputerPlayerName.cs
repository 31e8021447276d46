using UnityEngine;

/// <summary>
/// Singleton that makes a random player name for the ticker: a surname and a masked given name.
/// </summary>
public class GetComputerPlayerName : MonoBehaviour
{
    private static GetComputerPlayerName _instance;
    public static GetComputerPlayerName _Instance
    {
        get
        {
            return _instance;
        }
    }

    //姓氏
    private string[] surnames = { "王", "李", "张", "刘", "陈", "杨", "黄", "赵", "吴", "周" };

    private void Awake()
    {
        if (_instance != null)
        {
            return;
        }

        _instance = this;
    }

    //得到随机玩家名
    public string GetName()
    {
        return surnames[Random.Range(0, surnames.Length)] + "**";
    }
}
