/*
 * Runs the red-packet popup. Show(0) hides its parts, sets the title and brings the background in
 * either in place or flying, then makes the close button usable. Show(1) goes straight to Hide
 * with the reward flag set, so Hide plays GetRedPacketActions. Hide shows ad 4, counts closes for
 * interstitials, restores RollInfo, re-enables GameMgr clicks and scales the window away.
 * ShowRedPacketTip counts the coin reward up on screen.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RedPacketWindowAction : MonoBehaviour
{
    // 领取红包动作页面
    public GameObject getRedPacketAction;

    // 红包图片
    [Header("红包背景图片")] public GameObject redPacketBg;
    // 新玩家红包标题
    public Text newPlayerHongbaoTitle;
    // 标题图片
    [Header("标题")] public GameObject rpgTitle;

    // 领取红包
    [Header("领取红包按钮")] public GameObject rpbAcceptBtn;

    // 领取红包按钮光
    [Header("领取红包按钮光")] public GameObject rpbAcceptBtnLight;

    // 关闭红包按钮
    [Header("关闭按钮图片")] public Image rpbCloseBtn;
    public Sprite[] closeBtnSprites;
    
    // 红包奖励提示页面
    [Header("红包奖励提示页面")] public GameObject redPacketTip;
    public Text rptAddNum;
    public Text rptCoinNum;
    // 提现按钮
    public Button rptCashOutBtn;

    /// <summary>
    /// True only after Show(1); Hide uses it to choose between the reward animation and the
    /// interstitial counter.
    /// </summary>
    bool getrptAction;

    // 是否展示广告---> 1次展示一次
    int isShowAd;
    /// <summary>
    /// With a maximum of 1, the counter in Hide shows an interstitial on every second non-reward
    /// close.
    /// </summary>
    int showAdMaxNum = 1;

    void Start()
    {
        isShowAd = showAdMaxNum;
       InitAction();
    }

    // Update is called once per frame
    private void Update()
    {
    }

    #region 红包窗口动作

    // 红包窗口显示动作
    public void Show(int index)
    {
        // 隐藏幸运转盘信息
        RollInfo._Instance.SetPosition(-1);

        switch (index)
        {
            // 领取红包
            case 0:
                gameObject.SetActive(true);
                transform.localScale = new Vector3(1, 1, 1);
                // 关闭广告
                AndroidStudioTest._Instance.CloseAd(4);
                rpbCloseBtn.gameObject.SetActive(false);
                redPacketBg.SetActive(false);
                redPacketTip.SetActive(false);
                // gameIndex 0 shows the background in place and 1 flies it in; any other value
                // leaves it hidden by the line above.
                ShowRedPacket(GameMgr._Instance.gameIndex);
                getrptAction = false;
                rpbAcceptBtn.transform.GetComponent<Button>().interactable = true;
                rpbCloseBtn.transform.localPosition = new Vector3(0, -500, 0);
                break;
            // 领取红包奖励
            case 1:
                gameObject.SetActive(true);
                transform.localScale = new Vector3(1, 1, 1);
                redPacketBg.SetActive(false);
                redPacketTip.SetActive(false);
                rpbCloseBtn.gameObject.SetActive(false);
                getrptAction = true;
                Hide();
                break;
        }
    }

    void InitAction()
    {
        RpbAcceptBtnInitAction();
        RpbAcceptBtnLightInitAction();
    }

    // 领取红包按钮动作
    void RpbAcceptBtnInitAction()
    {
        // Squash-and-stretch loop of 0.4 s per cycle that runs for the whole life of the object;
        // it is built once from Start.
        Sequence redPacketBackground = DOTween.Sequence();
        Tweener scale1 = rpbAcceptBtn.transform.DOScale(new Vector3(.95f, 1.05f, 1f), 0.1f);
        Tweener scale2 = rpbAcceptBtn.transform.DOScale(new Vector3(1.05f, .95f, 1f), 0.2f);
        Tweener scale3 = rpbAcceptBtn.transform.DOScale(new Vector3(1f, 1f, 1f), 0.1f);
        redPacketBackground.Append(scale1);
        redPacketBackground.Append(scale2);
        redPacketBackground.Append(scale3);
        redPacketBackground.SetLoops(-1);
    }

    // 领取红包按钮点击领取动作
    public void RpbAcceptBtnOnClick()
    {
        rpbAcceptBtn.transform.GetComponent<Button>().interactable = false;
    }

    // 领取红包按钮光动作
    void RpbAcceptBtnLightInitAction()
    {
        // With DOTween's default loop type, the light jumps back to its start every second and
        // sweeps again.
        rpbAcceptBtnLight.transform.DOLocalMove(new Vector3(500, 0, 0), 1).SetLoops(-1);
    }

    // 标题动作
    void RpbTitleInitAction()
    {
        // Wobbles the title, then fades it out and back in, for a 1.6 s cycle that repeats
        // forever.
        Sequence mySequence = DOTween.Sequence();
        Tweener r1 = rpgTitle.transform.DOLocalRotate(new Vector3(0, 0, 8), .1f);
        Tweener r2 = rpgTitle.transform.DOLocalRotate(new Vector3(0, 0, -8), .2f);
        Tweener r3 = rpgTitle.transform.DOLocalRotate(new Vector3(0, 0, 4), .15f);
        Tweener r4 = rpgTitle.transform.DOLocalRotate(new Vector3(0, 0, -4), .10f);
        Tweener r5 = rpgTitle.transform.DOLocalRotate(new Vector3(0, 0, 0), .05f);
        Tweener r6 = rpgTitle.GetComponent<Image>().DOFade(0, .5f);
        Tweener r7 = rpgTitle.GetComponent<Image>().DOFade(1, .5f);
        mySequence.Append(r1);
        mySequence.Append(r2);
        mySequence.Append(r3);
        mySequence.Append(r4);
        mySequence.Append(r5);
        mySequence.Append(r6);
        mySequence.Append(r7);
        mySequence.SetLoops(-1);
    }

    // 关闭按钮动作
    void RpbCloseBtnInitAction()
    {
        Sequence mySequence = DOTween.Sequence();
        // Pulses the close button between 25% and full alpha, taking 1.6 s per cycle.
        Tweener r1 = rpbCloseBtn.DOFade(.25f, .8f);
        Tweener r2 = rpbCloseBtn.DOFade(1f, .8f);
        mySequence.Append(r1);
        mySequence.Append(r2);
        mySequence.SetLoops(-1);
    }

    // 显示红包动作
    public void ShowRedPacket(int num = 0)
    {


        // The flag is stored on the first show regardless of gold, so this branch runs only once.
        // When gold is above 20000 the title keeps whatever text it already had.
        if (PlayerPrefs.GetInt("getNewPlayerHongbao", 0) == 0)
        {
            PlayerPrefs.SetInt("getNewPlayerHongbao", 1);

            if (UserInfo._Instance.gold <= 20000)
            {   // 从未领取过新玩家红包领取红包余额小于等于2元---> 标题显示5元
                newPlayerHongbaoTitle.text = "最低5元起";

            }

        }
        else
        {
            newPlayerHongbaoTitle.text = "你获得了一个现金红包";
        }
        

        switch (num)
        {
            case 0:
                // 主页红包
                redPacketBg.SetActive(true);
                break;
            case 1:
                // 游戏内红包
                redPacketBg.SetActive(true);
                // The background starts at 5% scale near the top right (400, 570). It curves
                // through (100, 350) to (0, 150) in 0.2 s, then WindowAction pops it to full size.
                redPacketBg.transform.localScale = new Vector3(0.05f, 0.05f);
                redPacketBg.transform.localPosition = new Vector3(400f, 570f, 0);
                Vector3 point1 = new Vector3(100f, 350, 0);
                Vector3 point2 = new Vector3(0, 150, 0);
                Vector3[] roadPoints = {point1, point2};
                redPacketBg.transform.DOLocalPath(roadPoints, .2f, PathType.CatmullRom, PathMode.Full3D, 10)
                    .SetEase(Ease.Linear).OnComplete(() => { WindowAction._Instance.ShowWindowAction(redPacketBg.transform); });
                break;
        }

        rpgTitle.transform.localScale = Vector3.zero;
        rpgTitle.transform.DOScale(1f, .4f);
        // Passing false makes the close button usable at once, with closeBtnSprites[0] and no
        // countdown.
        RpbCloseBtnAction(false);
    }

    // 关闭按钮变化动作
    void RpbCloseBtnAction(bool countDown = true)
    {
        rpbCloseBtn.gameObject.SetActive(true);
        // Disabled first so that, on the countdown path, it cannot be tapped before reaching zero.
        rpbCloseBtn.GetComponent<Button>().interactable = false;

        if (countDown)
        {
            // 倒数3秒
            StartCoroutine(ChangeRpbCloseBtnImg(3));
        }
        else
        {
            rpbCloseBtn.sprite = closeBtnSprites[0];
            rpbCloseBtn.GetComponent<Button>().interactable = true;
        }
    }

    // 协程改变关闭按钮图片
    IEnumerator ChangeRpbCloseBtnImg(int num)
    {
        // With num 3, sprites 3, 2 and 1 show for 1 s each, then sprite 0 shows and the button is
        // enabled. closeBtnSprites needs at least num + 1 entries.
        for (int i = num; i >= 0; i--)
        {
            rpbCloseBtn.sprite = closeBtnSprites[i];

            if (i != 0)
            {
                yield return new WaitForSeconds(1.0f);
            }
            else
            {
                rpbCloseBtn.GetComponent<Button>().interactable = true;
            }
        }
    }

    // 红包窗口关闭动作
    public void Hide()
    {
        AndroidStudioTest._Instance.ShowAd(4);

        if (getrptAction)
        {
            getRedPacketAction.GetComponent<GetRedPacketActions>().Init();
        }
        else
        {
            // First non-reward close: 1 becomes 0. Second: the INSERT ad shows and the counter
            // resets to 1.
            if (isShowAd == 0)
            {
                isShowAd = showAdMaxNum;
                // 展示插屏广告
                AndroidStudioTest._Instance.ShowAd(AdType.INSERT);
            }
            else
            {
                isShowAd--;
            }
        }


        RollInfo._Instance.SetPosition(-2);

        // Game clicks are re-enabled at once, while the window is still scaling out.
        GameMgr._Instance.canOnClick = true;
        WindowAction._Instance.HideWindowAction(transform);
    }
    #endregion


    #region 红包提示动作

    // 显示红包提示
    public void ShowRedPacketTip()
    {
        redPacketTip.SetActive(true);

        rptAddNum.text = "0金币";

        StartCoroutine(UpdateRedPacketText());
    }

    IEnumerator UpdateRedPacketText()
    {
        // playSound starts at 15, so the coin sound plays on the first tick and then every 15
        // ticks.
        float playSound = 15;
        double addNum = 0;
        // The coin animation adds 1/50 of the total per tick, and at least 1 so a total under 50
        // still ends.
        int add = Mathf.Max(1, (int) (RedPacketMgr._Instance.RedPacketAddNum / 50.0));


        // Example: a total of 1000 gives add 20, so 50 ticks. The last tick clamps to the total,
        // calls RedPacketNumAddTest, writes the balance and enables the close button. With a total
        // of zero or less the loop never runs, and the balance text and close button stay as they
        // were.
        while (addNum < RedPacketMgr._Instance.RedPacketAddNum)
        {
            // WaitForSeconds resumes at most once per frame, so at low frame rates the count takes
            // longer than 0.01 s per tick.
            yield return new WaitForSeconds(0.01f);

            if (playSound == 15)
            {
                // 获取金币音效---> 每15帧播放一次
                MusicMgr._Instance.PlaySoundEffect(SoundEffectList.getCoin);
                playSound = 0;
            }

            playSound++;

            addNum += add;

            if (addNum >= RedPacketMgr._Instance.RedPacketAddNum)
            {
                addNum = RedPacketMgr._Instance.RedPacketAddNum;

                RedPacketMgr._Instance.RedPacketNumAddTest();

                rptCoinNum.text =
                    "我的钱币:$" + NumberConversion._Instance.ConversionNumber((int) RedPacketMgr._Instance.RedPacketNum) +
                    "≈" + RedPacketMgr._Instance.ConversionRptString()+"元";

                RpbCloseBtnAction(false);
              
            }

            rptAddNum.text = NumberConversion._Instance.ConversionNumber((int) addNum) + "金币";
        }
    }
    #endregion

    
}
