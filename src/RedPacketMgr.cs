/*
 * Holds the player's red packet balance and increment, copied from UserInfo by SetRedPacketValue,
 * and formats amounts for display by dividing them by proportion. The instance registers itself as
 * a singleton in Awake.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class RedPacketMgr : MonoBehaviour
{
    private static RedPacketMgr _instance;
    public static RedPacketMgr _Instance {
        get {
            return _instance;
        }
    }

    private double redPacketNum;
    public double RedPacketNum {
        get {
            return redPacketNum;
        }
    }

    private double redPacketAddNum;
    public double RedPacketAddNum {
        get {
            return redPacketAddNum;
        }
    }

    /// <summary>
    /// Stored amounts are in units of 1/10000, e.g. 12345 becomes 1.2345 before formatting.
    /// </summary>
    private int proportion = 10000;

    void Awake()
    {
        if (_instance != null) {
            return;
        }
        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetRedPacketValue() {
        // Before the first call both values read 0.
        redPacketNum = UserInfo._Instance.gold;
        redPacketAddNum = UserInfo._Instance.add_gold;
    }

    public string ConversionRptString() {
        double ret = redPacketNum / proportion;
        // {0:F} uses the current culture's default number of decimals, two under the invariant
        // culture, so 1.2345 shows as 1.23.
        return string.Format("{0:F}", ret);
    }

    public string ConversionRptString(double num) {
        double ret = num / proportion;
        return string.Format("{0:F}", ret);
    }

    public void RedPacketNumAddTest() {
    }
}
