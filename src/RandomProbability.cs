using UnityEngine;

/// <summary>
/// Singleton that draws the value of each new tile, from 1 up to the highest value unlocked in
/// this game (GameMgr.maxNumBtnNum, read again by UpdateRandom).
/// </summary>
public class RandomProbability : MonoBehaviour
{
    private static RandomProbability _instance;
    public static RandomProbability _Instance
    {
        get
        {
            return _instance;
        }
    }

    //可随机出的最大方块值
    private int maxNum;

    private void Awake()
    {
        if (_instance != null)
        {
            return;
        }

        _instance = this;
    }

    private void Start()
    {
        UpdateRandom();
    }

    //更新随机范围
    public void UpdateRandom()
    {
        maxNum = GameMgr._Instance.maxNumBtnNum;
    }

    //获取随机方块值
    public int GetRandom()
    {
        return Random.Range(1, maxNum + 1);
    }
}
