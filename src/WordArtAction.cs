using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class WordArtAction : MonoBehaviour
{
    public Image wordArt;
    public AudioSource source;

    // 字帖动作时间
    public float wordArtAllTime;

    private float wordArtTime;


    // Start is called before the first frame update
    void Start()
    {
        // The word art grows for 0.2 s and is hidden 0.8 s after it is shown.
        wordArtTime = 0.2f;
        // 字帖大动作时间
        wordArtAllTime = wordArtTime + 0.6f;
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ShowWordArt()
    {
        // A hide still pending from an earlier call is cancelled, so a quick second call is shown
        // for its full time.
        CancelInvoke("HideWordArt");
        gameObject.SetActive(true);
        wordArt.transform.localScale = Vector3.zero;
        wordArt.transform.localPosition = new Vector3(0, -75, 0);

        if (!MusicMgr._Instance.effectMute)
        {
            source.Play();
        }

        wordArt.transform.DOLocalMove(new Vector3(0, 45, 0), wordArtTime);
        wordArt.transform.DOScale(1.4f, wordArtTime);

        Invoke("HideWordArt", wordArtAllTime);
    }

    IEnumerator PlaySound()
    {
        yield return new WaitForSeconds(.1f);

        MusicMgr._Instance.PlaySoundEffect(SoundEffectList.goodJob);
    }

    void HideWordArt()
    {
        gameObject.SetActive(false);
    }
}
