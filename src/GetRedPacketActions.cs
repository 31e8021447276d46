/*
 * Plays a coin sound and spawns ten GetRedPacketAction prefabs 0.05 s apart. One second later it
 * asks a parent to run UpdateRedPacletTargetNumText, which in GameWindow counts the red-packet
 * total up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetRedPacketActions : MonoBehaviour
{
    public GameObject prefab;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Init()
    {
        StartCoroutine(CreatePrefab());
    }

    IEnumerator CreatePrefab()
    {
        MusicMgr._Instance.PlaySoundEffect(SoundEffectList.getCoin);
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.05f);
            GameObject obj = Instantiate(prefab, transform);
            obj.GetComponent<GetRedPacketAction>().Init();
        }
        yield return new WaitForSeconds(1f);
        // SendMessageUpwards searches this object and its parents, so the counter starts rising
        // only after the coins have had a second to fly.
        SendMessageUpwards("UpdateRedPacletTargetNumText");
    }
}
