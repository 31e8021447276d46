/*
 * Makes a video button breathe by looping a scale tween between 0.98 and 1 forever from Start.
 * PlayAction holds a one-shot hop of three coins.
 */
using UnityEngine;
using DG.Tweening;

public class VideoBtnCoinAction : MonoBehaviour
{
    public GameObject[] coins;


    // Start is called before the first frame update
    void Start()
    {
        ScaleAction();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //放大缩小动作
    void ScaleAction()
    {
        Sequence seq = DOTween.Sequence();

        // Each leg lasts 0.8 s, so one pulse takes 1.6 s; a loop count of -1 repeats it endlessly.
        Tween twe = gameObject.transform.DOScale(new Vector3(0.98f, 0.98f, 0.98f), 0.8f);
        Tween twe1 = gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.8f);
        seq.Append(twe);
        seq.Append(twe1);
        seq.SetEase(Ease.Linear);
        seq.SetLoops(-1);
    }

    void PlayAction()
    {
        Sequence seq = DOTween.Sequence();
        // The coins hop one after another, each 0.1 s up and 0.1 s down, for 0.6 s in all. Coins 0
        // and 2 rise to 30 and settle at -10, and coin 1 rises to 40 and returns to 0, so coins
        // needs at least three entries.
        Tween twe = coins[0].transform.DOLocalMoveY(30f,0.1f);
        Tween twe1 = coins[0].transform.DOLocalMoveY(-10f, 0.1f);
        Tween twe2 = coins[1].transform.DOLocalMoveY(40f, 0.1f);
        Tween twe3 = coins[1].transform.DOLocalMoveY(0f, 0.1f);
        Tween twe4 = coins[2].transform.DOLocalMoveY(30f, 0.1f);
        Tween twe5 = coins[2].transform.DOLocalMoveY(-10f, 0.1f);
        seq.Append(twe);
        seq.Append(twe1);
        seq.Append(twe2);
        seq.Append(twe3);
        seq.Append(twe4);
        seq.Append(twe5);
        seq.SetEase(Ease.Linear);
    }
}
