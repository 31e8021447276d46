/*
 * A pause-window panel shows the best records of both games and switches between them with left
 * and right arrows. On each enable it reloads the best tile, stored through
 * EncryptionAndDecryption, and the star level from PlayerPrefs. Clicking an arrow slides the range
 * highlight with a short overshoot and leaves visible only the arrow pointing to the other side.
 * From Start, both arrows pulse their alpha forever.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class StopWindowAchievementModel : MonoBehaviour
{
    public GameObject leftBtn;
    public GameObject rightBtn;
    public GameObject range;

    public Text numberGameInfo;
    public Text destroyStarGameInfo;
    
    /// <summary>
    /// Starts at 0 and is never reset, so on each enable the arrows reflect the last clicked index.
    /// </summary>
    private int showGameIndex;

    //按钮的动作
    private float btnActionTime = 0.8f;

    //范围选择的时间
    private float rangeActionTime = 0.2f;

    private Sequence rangeSeq;

    // Start is called before the first frame update
    void Start()
    {
        InitBtnAction();
    }

    private void OnEnable()
    {
        UpdateGameInfo();
        UpdateBtnState();
    }

    void UpdateGameInfo()
    {
        // Defaults shown before any record is saved: tile 5 and level 1. The best tile is stored
        // encrypted, as GameMgr writes it.
        string defaultNum = EncryptionAndDecryption.MD5Encrypt("5");
        numberGameInfo.text = EncryptionAndDecryption.MD5Decrypt(PlayerPrefs.GetString("PlayerMaxNumBtnNum", defaultNum));
        destroyStarGameInfo.text = PlayerPrefs.GetInt("StarLevel",1).ToString();
    }

    void UpdateBtnState()
    {
        // Index 0 hides the left arrow and shows the right one, and index 1 does the reverse.
        switch (showGameIndex)
        {
            case 0:
                leftBtn.SetActive(false);
                rightBtn.SetActive(true);
                break;
            case 1:
                leftBtn.SetActive(true);
                rightBtn.SetActive(false);
                break;
        }
    }

    //初始化按钮动作
    void InitBtnAction()
    {
        Sequence seq = DOTween.Sequence();
        Tween twe = leftBtn.transform.GetComponent<Image>().DOFade(0f,btnActionTime);
        Tween twe1 = leftBtn.transform.GetComponent<Image>().DOFade(1f, btnActionTime);
        seq.Append(twe);
        seq.Append(twe1);
        seq.SetEase(Ease.Linear);
        // A loop count of -1 repeats forever; each cycle fades out and back in over 1.6 s.
        seq.SetLoops(-1);

        Sequence seq1 = DOTween.Sequence();
        Tween twe2 = rightBtn.transform.GetComponent<Image>().DOFade(0f, btnActionTime);
        Tween twe3 = rightBtn.transform.GetComponent<Image>().DOFade(1f, btnActionTime);
        seq1.Append(twe2);
        seq1.Append(twe3);
        seq1.SetEase(Ease.Linear);
        seq1.SetLoops(-1);
    }

    //按钮点击事件
    public void BtnOnClickEvent(int index)
    {
        // A slide still running is killed, so two sequences never move the range at once.
        rangeSeq.Kill();
        rangeSeq = DOTween.Sequence();

        float targetPos1 = 0;
        float targetPos2 = 0;


        switch (index)
        {
            case 0:
                // The range overshoots to ±375 and settles at ±300, each leg taking 0.2 s; index 0
                // goes right and index 1 goes left, and any other index moves it to 0.
                targetPos1 = 375;
                targetPos2 = 300;
                break;
            case 1:
                targetPos1 = -375;
                targetPos2 = -300;
                break;
        }


        Tween twe = range.transform.DOLocalMoveX(targetPos1,rangeActionTime);
        Tween twe1 = range.transform.DOLocalMoveX(targetPos2,rangeActionTime);
        rangeSeq.Append(twe);
        rangeSeq.Append(twe1);
        rangeSeq.SetEase(Ease.Linear);

        showGameIndex = index;
        UpdateBtnState();
    }
}
