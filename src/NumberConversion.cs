using System.Globalization;
using UnityEngine;

/// <summary>
/// Singleton that writes a coin count for a label with thousands separators ("12,345"), and reads
/// such a label back into the same number.
/// </summary>
public class NumberConversion : MonoBehaviour
{
    private static NumberConversion _instance;
    public static NumberConversion _Instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance != null)
        {
            return;
        }

        _instance = this;
    }

    //数字转换为显示文字
    public string ConversionNumber(int num)
    {
        return num.ToString("#,0", CultureInfo.InvariantCulture);
    }

    //显示文字转换为数字
    public int GetNumber(string str)
    {
        return int.Parse(str, NumberStyles.AllowThousands | NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
    }
}
