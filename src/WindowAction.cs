/*
 * Singleton that pops windows in by scaling them up from zero and shrinks them out, deactivating
 * each one when its shrink completes.
 */
using DG.Tweening;
using UnityEngine;

public class WindowAction : MonoBehaviour
{
    // 窗口动作时间
    public float actionTime = 0.2f;

    static WindowAction _instance;

    public static WindowAction _Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        if (_instance != null)
        {
            return; 
        }

        _instance = this;
    }

    public void ShowWindowAction(Transform t, float time = -1)
    {
        t.gameObject.SetActive(true);
        t.localScale = Vector3.zero;

        float time1 = actionTime;

        // -1 means use actionTime, so ShowWindowAction(t) takes 0.2 s by default.
        if (time != -1)
        {
            time1 = time;
        }

        // A window named NumberGame ends at scale 1.1 instead of 1.
        if (t.name == "NumberGame")
        {
            t.DOScale(1.1f, time1);
        }
        else
        {
            t.DOScale(1, time1);
        }
    }

    public void HideWindowAction(Transform t)
    {
        t.DOScale(0, actionTime).OnComplete(() => { t.gameObject.SetActive(false); });
    }
}
