using DG.Tweening;
using UnityEngine;

/// <summary>
/// Glow on a tile: pulses once and destroys itself, or keeps pulsing when looped (a universal tile
/// keeps it until it is merged or destroyed).
/// </summary>
public class NewNumBtnEffectAction : MonoBehaviour
{
    //特效时间
    private float actionTime = 0.4f;

    public void Init(bool loop)
    {
        transform.DOScale(1.2f, actionTime).SetLoops(loop ? -1 : 1).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
