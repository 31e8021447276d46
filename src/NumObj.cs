/*
 * One numbered tile. Init stores its number and grid cell, loads the sprite named after the number
 * and places the tile. It then pops the tile in with a DOTween sequence, from zero scale to 1.1
 * and back to 1.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class NumObj : MonoBehaviour {

    float actionTime = 0.2f;

    public Image img;
    public int num;
    public Vector2 arrPosition;

    void Start () {

    }

    void Update () {

    }

    public void Init (int n, int x, int y) {

        num = n;
        arrPosition = new Vector2 (x, y);
        img.sprite = Resources.Load<Sprite> ("Texture/NumBtnNum/" + n);

        transform.localPosition = GetNumBtnPosition (x, y);

        PlayInitAction ();
    }

    void PlayInitAction () {
        transform.localScale = Vector3.zero;
        Sequence s = DOTween.Sequence ();
        Tween t1 = transform.DOScale (1.1f, actionTime);
        // The settle step takes a quarter of the 0.2 s grow, which is 0.05 s.
        Tween t2 = transform.DOScale (1f, actionTime / 4);
        s.Append (t1);
        s.Append (t2);
    }

    //获取数字块坐标
    public Vector3 GetNumBtnPosition (int x, int y) {
        // Cells are 180 units apart: x or y of 0 gives -360, 1 gives -180, and 2 gives 0.
        int width = x * 180 - 360;
        int height = y * 180 - 360;
        return new Vector3 (width, height, 0);
    }

}
