/*
 * A decorative flower spins about one randomly chosen axis. Once Init is called, it bursts
 * sideways to a random spot, then falls 360 units while fading out, and destroys itself when the
 * fall ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Flower : MonoBehaviour
{
    public Image img;

    private float x;
    private float y;
    private float z;

    // Start is called before the first frame update
    void Start()
    {
        // The integer Random.Range excludes its upper bound, so exactly one of x, y and z becomes
        // 1 and the other two stay 0.
        switch (Random.Range(0,3))
        {
            case 0:
                x = 1;
                break;
            case 1:
                y = 1;
                break;
            case 2:
                z = 1;
                break;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The turn is 20 degrees every frame, not scaled by time, so spin speed follows the frame
        // rate.
        transform.Rotate(new Vector3(x,y,z), 20);
    }

    public void Init(bool right)
    {
        int flag = 1;
        if (!right)
        {
            flag = -flag;
        }

        // The integer range excludes 11, so one of sprites 1 to 10 is loaded.
        int num = Random.Range(1,11);
        img.sprite = Resources.Load<Sprite>("Texture/Flower/" + num);

        // flag mirrors the sideways offset: right moves 0 to 699 units right, otherwise left; the
        // vertical offset is -300 to 899.
        Vector3 pos = transform.localPosition + new Vector3(flag * Random.Range(0,700),Random.Range(-300, 900),0);
        transform.DOLocalMove(pos, 0.5f).OnComplete(()=>
        {
            Vector3 pos1 = transform.localPosition + new Vector3(0, -360, 0);
            transform.DOLocalMove(pos1, 1.2f);
            img.DOFade(0f, 1.0f);
            // The 1.2 s delay matches the fall, so the object is destroyed just as the drop ends.
            Invoke("ActionOver", 1.2f);
        });
    }

    private void ActionOver()
    {
        Destroy(gameObject);
    }
}
