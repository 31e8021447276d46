/*
 * Singleton audio manager with one source for background music and one shared source for short
 * effects. SetMute sets each channel's flag and its source's mute. PlaySoundEffect loads clips
 * from Resources by name, and most effects play on the shared source, which cuts off what it was
 * playing. getCoin, goodJob, destroyStar and the three clear sounds each get a fresh prefab
 * instance instead, so they can overlap. DestroyObj removes each instance two seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//音效控制类
public class MusicMgr : MonoBehaviour
{

    #region 单例模式

    private static MusicMgr _instance;

    public static MusicMgr _Instance
    {
        get
        {
            return _instance;
        }
    }

    #endregion

    public AudioSource bgm; //背景音乐音源播放
    public AudioSource soundEffect; //音效播放
    public GameObject soundEffectPrefab; //音效控制预设体
    /// <summary>
    /// Kept in step with bgm.mute; SetWindow reads it to decide the next toggle.
    /// </summary>
    public bool bgmMute = false; //背景音乐开关
    /// <summary>
    /// Kept in step with soundEffect.mute and also read by PlaySoundEffect.
    /// </summary>
    public bool effectMute = false; //音效开关

    #region 初始化

    private void Awake()
    {
        // A later instance leaves the first as the singleton and stays alive without being
        // reachable through _Instance.
        if (_instance != null)
        {

            return;
        }
        _instance = this;
    }

    #endregion

    // Use this for initialization
    void Start()
    {
        PlayBgm(BgmList.bgm);
    }

    #region 播放音乐

    /// <summary>
    /// 静音状态设定
    /// </summary>
    /// <param name="type"></param>
    /// <param name="m"></param>
    public void SetMute(int type, bool m)
    {

        // Type 0 is music and 1 is effects; any other value changes nothing.
        switch (type)
        {
            case (0):
                bgmMute = m;
                bgm.mute = bgmMute;
                break;
            case (1):
                effectMute = m;
                soundEffect.mute = effectMute;
                break;
        }
    }

    /// <summary>
    /// 播放背景音乐
    /// </summary>
    /// <param name="music"></param>
    public void PlayBgm(BgmList music)
    {
        // Only BgmList.bgm loads a clip; any other value assigns a null clip to the source.
        AudioClip ac = null;
        switch (music)
        {
            case BgmList.bgm:
                ac = Resources.Load<AudioClip>("Music/Bgm/bgm");
                break;
        }
        bgm.clip = ac;
        bgm.Play();
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="effect"></param>
    public void PlaySoundEffect(SoundEffectList effect)
    {
        // universalSound is skipped entirely while GameMgr.gameIndex is 1.
        if (effect == SoundEffectList.universalSound && GameMgr._Instance.gameIndex == 1)
        {
            return;
        }

        // Effects that play on their own instantiated source are not reached by the mute flag on
        // soundEffect, so none of them is instantiated while effects are off.
        bool ownSource = effect == SoundEffectList.getCoin
            || effect == SoundEffectList.goodJob
            || effect == SoundEffectList.destroyStar
            || effect == SoundEffectList.clear_10
            || effect == SoundEffectList.clear_11
            || effect == SoundEffectList.clear_12;
        if (ownSource && effectMute)
        {
            return;
        }

        // ac stays null for the own-source effects, which are played inside the switch instead.
        AudioClip ac = null;
        switch (effect)
        {
            // Shared-source cases only pick a clip here; playback follows after the switch.
            case SoundEffectList.buttonOnClick:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/buttonOnClick");
                break;
            case SoundEffectList.efx_combine_1:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/efx_combine_1");
                break;
            case SoundEffectList.efx_combine_2:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/efx_combine_2");
                break;
            case SoundEffectList.efx_combine_3:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/efx_combine_3");
                break;
            case SoundEffectList.efx_combine_4:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/efx_combine_4");
                break;
            case SoundEffectList.efx_combine_5:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/efx_combine_5");
                break;
            case SoundEffectList.efx_combine_6:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/efx_combine_6");
                break;
            case SoundEffectList.efx_combine_7:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/efx_combine_7");
                break;
            case SoundEffectList.efx_combine_8:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/efx_combine_8");
                break;
            case SoundEffectList.efx_combine_9:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/efx_combine_9");
                break;
            case SoundEffectList.gameOver:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/gameOver");
                break;
            case SoundEffectList.merger:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/merger");
                break;
            case SoundEffectList.noMerger:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/noMerger");
                break;
            case SoundEffectList.firstOnClick:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/firstOnClick");
                break;

            case SoundEffectList.universalSound:
                ac = Resources.Load<AudioClip>("Music/SoundEffect/universalSound");
                break;
            case SoundEffectList.getCoin:
                // The instance is parented under this manager. Its AudioSource gets the clip and
                // plays. DestroyObj removes the whole object after 2 s, so a longer clip is cut
                // off at that point.
                GameObject getCoinObj = Instantiate(soundEffectPrefab, transform);
                getCoinObj.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/SoundEffect/getCoin");
                getCoinObj.GetComponent<AudioSource>().Play();
                StartCoroutine(DestroyObj(getCoinObj));
                break;
            case SoundEffectList.goodJob:
                GameObject goodJobObj = Instantiate(soundEffectPrefab, transform);
                goodJobObj.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/SoundEffect/voicce_hit03_goodjob");
                goodJobObj.GetComponent<AudioSource>().Play();
                // goodJob plays at 0.2 volume; the other instances keep the prefab's volume.
                goodJobObj.GetComponent<AudioSource>().volume = 0.2f;
                StartCoroutine(DestroyObj(goodJobObj));
                break;
            case SoundEffectList.destroyStar:
                GameObject destroyStarObj = Instantiate(soundEffectPrefab, transform);
                destroyStarObj.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/SoundEffect/destroyStar");
                destroyStarObj.GetComponent<AudioSource>().Play();
                StartCoroutine(DestroyObj(destroyStarObj));
                break;
            case SoundEffectList.clear_10:
                GameObject clear10Obj = Instantiate(soundEffectPrefab, transform);
                clear10Obj.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/SoundEffect/clear_10");
                clear10Obj.GetComponent<AudioSource>().Play();
                StartCoroutine(DestroyObj(clear10Obj));
                break;
            case SoundEffectList.clear_11:
                GameObject clear11Obj = Instantiate(soundEffectPrefab, transform);
                clear11Obj.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/SoundEffect/clear_11");
                clear11Obj.GetComponent<AudioSource>().Play();
                StartCoroutine(DestroyObj(clear11Obj));
                break;
            case SoundEffectList.clear_12:
                GameObject clear12Obj = Instantiate(soundEffectPrefab, transform);
                clear12Obj.GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Music/SoundEffect/clear_12");
                clear12Obj.GetComponent<AudioSource>().Play();
                StartCoroutine(DestroyObj(clear12Obj));
                break;
        }
        // Effects that play on their own instantiated source leave the shared soundEffect alone.
        if (!ownSource)
        {
            // Assigning a clip and calling Play restarts the shared source, so a second shared
            // effect interrupts the first.
            soundEffect.clip = ac;
            soundEffect.Play();
        }
    }

    #endregion

    #region 按钮音效

    /// <summary>
    /// 按钮点击发出的声音
    /// </summary>
    public void ButtonOnClickSound()
    {
        // Goes through the shared source, so soundEffect.mute silences it.
        PlaySoundEffect(SoundEffectList.buttonOnClick);
    }

    #endregion

    IEnumerator DestroyObj(GameObject obj)
    {
        // The delay is a fixed 2 s, whatever the clip's length.
        yield return new WaitForSeconds(2);
        Destroy(obj);
    }


}
