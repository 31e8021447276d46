/*
 * Drives the in-game panel: the red-packet counter and its count-up, tips and progress text, the
 * pause and game-over windows, and replay or return to the main window. Results branch on
 * GameMgr's gameIndex: index 0 uses the best tile image and may offer revive, and index 1 shows
 * DestroyStarGameMgr's level. The game-over window hides the RollInfo ticker and spawns a flower
 * burst, and Show and AgainGame bring the ticker back. During a count-up the displayed text is
 * parsed back through NumberConversion, so the shown text holds the current value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameWindow : MonoBehaviour
{
    public GameObject mainWindow; //主页面
    public Text redPacketNumText; //红包数量
    public GameObject propsReward; //道具奖励
    public GameObject tipsTitle; //提示文字
    public Text addNumText; //数字变化文字
    public Text soundTipsTitle; //语音文字
    public GameObject fingerTip; //手指头
    public GameObject gameOverWindow; //游戏结束窗口
    public Button reviveBtn; //游戏复活按钮
    public GameObject maxLevel; //消灭星星游戏结算
    public GameObject overLight; //弧光
    public Text overScoreNum; //游戏结束得分
    public Image overNumBtnImg; //数字
    public Text gameOverWindowNum; //游戏结束奖励红包数量
    public GameObject overFlowerRect; //花朵生成位置
    public GameObject flowerPrefab; //花朵对象
    public GameObject stopWindow; //暂停窗口

    // Start is called before the first frame update
    void Start()
    {
        UpdateRedPacketNumText();
    }

    // Update is called once per frame
    void Update()
    {      
        // The light turns 15 degrees per second, scaled by deltaTime, so its speed does not depend
        // on frame rate.
        overLight.transform.Rotate(0f, 0f, -15 * Time.deltaTime);
    }

    //显示
    public void Show()
    {
        gameObject.SetActive(true);
        gameOverWindow.SetActive(false);
        stopWindow.SetActive(false);
        // -2 shows the ticker again that the game-over window hid.
        RollInfo._Instance.SetPosition(-2);

        // The remaining count is 9 minus soundNum; for example, a soundNum of 3 shows 6.
        soundTipsTitle.text = "还差合成" + (10 - 1 - GameMgr._Instance.soundNum) + "次，即可获得道具。";
    }

    //隐藏
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    //更新红包显示数量
    public void UpdateRedPacketNumText()
    {
        redPacketNumText.text = NumberConversion._Instance.ConversionNumber((int)RedPacketMgr._Instance.RedPacketNum);
    }

    //数字动态变化
    public void UpdateRedPacletTargetNumText()
    {
        StartCoroutine(UpdateTargetText());
    }

    IEnumerator UpdateTargetText()
    {
        // The start value is read from the displayed text, not from RedPacketMgr, so the animation
        // begins where the counter last stood.
        int nowNum = NumberConversion._Instance.GetNumber(redPacketNumText.text);
        int targetNum = (int)RedPacketMgr._Instance.RedPacketNum;

        int changeNum = targetNum - nowNum;

        if (changeNum > 0)
        {
            AddRedPacketNumText(changeNum);
            // Each step is about one fifteenth of the gain and at least 1. A gain of 300 steps by
            // 20 over 15 frames; a gain of 10 steps by 1 over 10 frames.
            int addNum = Mathf.Max(1, changeNum / 15);

            while (nowNum < targetNum)
            {
                yield return null;
                nowNum += addNum;
                // The last step is clamped to avoid overshoot: from 0 toward 130 in steps of 20,
                // the seventh step shows 130, not 140.
                if (nowNum >= targetNum)
                {
                    nowNum = targetNum;
                }

                redPacketNumText.text = NumberConversion._Instance.ConversionNumber(nowNum);

            }
        }
        else
        {
            // A drop or no change is shown at once, with no animation and no "+n" label.
            UpdateRedPacketNumText();
        }
    }

    //数字变化文字的上升动画
    private Tweener addNumTween;

    //显示红包增加图标
    private void AddRedPacketNumText(int num)
    {
        addNumText.gameObject.SetActive(true);
        addNumText.text = "+" + num;
        // The "+n" label is reset to its start each time so repeated gains replay the same 75-unit
        // rise; a rise still running is stopped, so its end does not hide the new one.
        addNumTween.Kill();
        addNumText.transform.localPosition = new Vector3(175, 0, 0);

        Vector3 pos = new Vector3(175, 75, 0);
        addNumTween = addNumText.transform.DOLocalMove(pos, 0.5f).OnComplete(()=>
        {
            addNumText.gameObject.SetActive(false);
        });
    }

    //显示提示文字
    public void ShowTipsTitle(int type)
    {
        tipsTitle.GetComponent<TipsTitleAction>().ChangeShowTitleInfo(type);
    }

    //显示语音文字进度
    public void ShowSoundTipsTitle()
    {
        soundTipsTitle.text = "还差合成" + (10 - 1 - GameMgr._Instance.soundNum) + "次，即可获得道具。";
    }

    //显示游戏结束窗口
    public void ShowGameOverWindow()
    {
        switch (GameMgr._Instance.gameIndex)
        {
            case 0:
                overNumBtnImg.gameObject.SetActive(true);
                maxLevel.SetActive(false);
                if (GameMgr._Instance.isCanRevive)
                {
                    reviveBtn.gameObject.SetActive(true);
                }
                else
                {
                    reviveBtn.gameObject.SetActive(false);
                }
                overNumBtnImg.sprite = Resources.Load<Sprite>("Texture/NumBtnNum/" + GameMgr._Instance.maxNumBtnNum);
                break;
            case 1:
                overNumBtnImg.gameObject.SetActive(false);
                maxLevel.SetActive(true);
                maxLevel.transform.GetComponent<Text>().text = DestroyStarGameMgr._Instance.level.ToString();
                reviveBtn.gameObject.SetActive(false);
                break;
        }
        // Ad slot 4 is closed while a window covers the game; HideStopWindow shows it again.
        AndroidStudioTest._Instance.CloseAd(4);
        gameOverWindow.SetActive(true);
        // -1 deactivates the ticker while the game-over window is up.
        RollInfo._Instance.SetPosition(-1);
        WindowAction._Instance.ShowWindowAction(gameOverWindow.transform);
        MusicMgr._Instance.PlaySoundEffect(SoundEffectList.gameOver);
        StartCoroutine(CreateFlowerAction());
    }

    //隐藏游戏结束窗口
    public void HideGameOverWindow()
    {
        WindowAction._Instance.HideWindowAction(gameOverWindow.transform);
    }

    //显示暂停游戏窗口
    public void ShowStopWindow()
    {
        // Pausing is ignored during the novice guidance.
        if (GameMgr._Instance.isNoviceGuidance)
        {
            return;
        }

        AndroidStudioTest._Instance.CloseAd(4);
        WindowAction._Instance.ShowWindowAction(stopWindow.transform);
    }

    //隐藏暂停窗口
    public void HideStopWindow()
    {
        AndroidStudioTest._Instance.ShowAd(4);
        WindowAction._Instance.HideWindowAction(stopWindow.transform);
    }

    //返回主菜单按钮
    public void ReturnMainWindow()
    {
        mainWindow.GetComponent<MainWindow>().Show();
        Hide();
    }

    //在玩一局
    public void AgainGame()
    {
        switch (GameMgr._Instance.gameIndex)
        {
            case 0:
                GameMgr._Instance.AgainGame();
                tipsTitle.GetComponent<TipsTitleAction>().PlayGameInit();
                break;
            case 1:
                DestroyStarGameMgr._Instance.AgainGame();
                break;
        }
        propsReward.GetComponent<PropsReward>().Init();
        // Both windows are hidden because a replay can start from either the pause window or the
        // game-over window.
        WindowAction._Instance.HideWindowAction(stopWindow.transform);
        WindowAction._Instance.HideWindowAction(gameOverWindow.transform);
        RollInfo._Instance.SetPosition(-2);
    }

    //生成花朵
    IEnumerator CreateFlowerAction()
    {
        // Thirty-six flowers alternate left and right. The coroutine yields only after odd
        // indices, so one left and one right flower appear each frame over 18 frames.
        for (int i = 0; i < 36; i++)
        {
            GameObject obj = Instantiate(flowerPrefab,overFlowerRect.transform);
            if (i % 2 == 0)
            {
                obj.GetComponent<Flower>().Init(false);
            }
            else
            {
                obj.GetComponent<Flower>().Init(true);
                yield return null;
            }
        }
    }

    //生成手指头
    public void CreateFingerTip(Vector3 pos)
    {
        fingerTip.GetComponent<FingerTipAction>().Init(pos);
    }

    //隐藏手指头
    public void CloseFingerTip()
    {
        fingerTip.GetComponent<FingerTipAction>().Hide();
    }

    //生成快速点击按钮
    public void GetNewNumBtnReward(GameObject obj)
    {
        propsReward.GetComponent<PropsReward>().CreateReward(obj);
    }
}
