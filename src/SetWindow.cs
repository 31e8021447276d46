/*
 * Settings panel, shown and hidden through WindowAction. Each button reads MusicMgr's current mute
 * flag and sets its label and sprite to the state after the click. It then flips that flag with
 * SetMute, using type 0 for music and 1 for effects.
 */
using UnityEngine;
using UnityEngine.UI;

//设置窗口类
public class SetWindow : MonoBehaviour
{
    public Image bgmImg;
    public Image effectImg;
    public Text bgmBtnTxt;
    public Text effectBtnTxt;

    public Sprite bgmOpen;
    public Sprite bgmClose;
    public Sprite effectOpen;
    public Sprite effectClose;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// 显示
    /// </summary>
    public void Show()
    {
        WindowAction._Instance.ShowWindowAction(transform, -1);
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        WindowAction._Instance.HideWindowAction(transform);
    }


    //背景音乐开关操作
    public void BgmBtnOnClickEvent()
    {
        // The look is chosen from the state before the click: if music is muted now, the click
        // unmutes it, so the open sprite and label are shown.
        bool isMute = MusicMgr._Instance.bgmMute;
        if (isMute)
        {
            bgmBtnTxt.text = "音乐：开";
            bgmImg.sprite = bgmOpen;
        }
        else
        {
            bgmBtnTxt.text = "音乐：关";
            bgmImg.sprite = bgmClose;
        }
        MusicMgr._Instance.SetMute(0, !isMute);
    }

    //音效开关操作
    public void EffectBtnOnClickEvent()
    {
        // Same pattern for effects: the current flag picks the new look, then its negation goes to
        // SetMute type 1.
        bool isMute = MusicMgr._Instance.effectMute;
        if (isMute)
        {
            effectBtnTxt.text = "音效：开";
            effectImg.sprite = effectOpen;
        }
        else
        {
            effectBtnTxt.text = "音效：关";
            effectImg.sprite = effectClose;
        }
        MusicMgr._Instance.SetMute(1, !isMute);
    }

}
