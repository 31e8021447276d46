using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One-shot burst where tiles merged: grows and fades out, then destroys itself.
/// </summary>
public class MergeEffect : MonoBehaviour
{
    public Image img;

    //特效时间
    private float actionTime = 0.3f;

    public void InitEffect(Vector3 pos)
    {
        transform.localPosition = pos;
        transform.localScale = Vector3.zero;
        transform.DOScale(1.5f, actionTime);
        img.DOFade(0, actionTime).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
