using UnityEngine;

/// <summary>
/// The guiding finger that points at a tile to tap.
/// </summary>
public class FingerTipAction : MonoBehaviour
{
    //在指定位置显示手指
    public void Init(Vector3 pos)
    {
        gameObject.SetActive(true);
        transform.position = pos;
    }

    //隐藏手指
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
