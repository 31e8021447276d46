using DG.Tweening;
using UnityEngine;

/// <summary>
/// One flying red packet icon: starts near the middle of the window and flies to the coin label,
/// the same spot NumBtn's coin flies to, then destroys itself.
/// </summary>
public class GetRedPacketAction : MonoBehaviour
{
    //飞行时间
    private float moveTime = 0.5f;

    public void Init()
    {
        transform.localPosition = new Vector3(Random.Range(-200, 200), Random.Range(-200, 200), 0);
        transform.DOLocalMove(new Vector3(-160, 820, 0), moveTime).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }
}
