/*
 * Plays a short burst of small star images at a given position, using the sprite for a colour
 * index, and then hands its object back to the pool. The star images are created once, on the
 * first Init, and kept between reuses. Each Init resets their sprite, scale and alpha, starts a
 * fade and a curved fly-out, and schedules the return to the pool for when the move ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DestroyStarAction : MonoBehaviour
{
    //星星总个数
    int eStarNum = 5;

    //是否初始化
    public bool isInit;

    //特效物体
    public GameObject eStarPrefab;
    //特效物体集合
    List<Image> eStarList = new List<Image>();

    //特效持续时间
    float rotateActionTime = 10;
    /// <summary>
    /// The fade and the path move both last this long, and Init uses it as the delay before
    /// recycling, so all three end together.
    /// </summary>
    float moveActionTime = 2.5f;

    //初始化物体
    void InitObj()
    {
        float direction = 0;
        for (int i = 0; i < eStarNum; i++)
        {
            // Integer division: with five stars, indices 0 and 1 spin one way and 2 to 4 the
            // other. MoveEStar uses the same split to send them left or right.
            if (i < eStarNum / 2)
            {
                direction = -1;
            }
            else
            {
                direction = 1;
            }
            Image tempImg = Instantiate(eStarPrefab, transform).transform.GetComponent<Image>();
            Tweener tempTween = tempImg.transform.DORotate(new Vector3(0, 0, direction * -360), rotateActionTime, RotateMode.FastBeyond360);
            tempTween.SetEase(Ease.Linear);
            // A loop count of -1 repeats forever, so each spin keeps running across every reuse.
            // Only the fade and path are restarted by Init.
            tempTween.SetLoops(-1);
            eStarList.Add(tempImg);
        }
    }

    //初始化特效
    public void Init(Vector3 position, int colorIndex)
    {
        if (!isInit)
        {
            isInit = true;
            InitObj();
        }

        //初始化特效状态
        for (int i = 0; i < eStarList.Count; i++)
        {
            SetEStarState(eStarList[i], colorIndex);
            FadeEStar(eStarList[i]);
            MoveEStar(eStarList[i].gameObject, i);
        }
        transform.position = position;
        // Calls Destroy by name after the move time, which recycles the object through the pool.
        Invoke("Destroy", moveActionTime);
    }

    //改变特效状态
    void SetEStarState(Image img, int colorIndex)
    {
        float tempScale = 0;
        float tempAlpha = 0;
        // Random.Range with ints excludes the upper bound, so the scale is 0.5 or 0.6 and the
        // alpha is 0.7 to 1.0 in steps of 0.1.
        tempScale = Random.Range(5, 7) / 10.0f;
        tempAlpha = Random.Range(7, 11) / 10.0f;
        img.sprite = Resources.Load<Sprite>("Texture/DestroyStar/e" + colorIndex);
        // This reset matters on reuse, because the previous path left each star at its far end.
        img.transform.localPosition = Vector3.zero;
        img.transform.localScale = new Vector3(tempScale, tempScale, 1);
        img.color = new Color(1, 1, 1, tempAlpha);
    }
    //渐变特效透明度
    void FadeEStar(Image img)
    {
        Tweener tempFadeTween = img.DOFade(0, moveActionTime);
        tempFadeTween.SetEase(Ease.OutQuart);
    }
    //移动特效位置
    void MoveEStar(GameObject obj, int index)
    {
        Vector3[] vectorArr = new Vector3[3];
        Vector3 tempV1 = Vector3.zero;
        Vector3 tempV2 = Vector3.zero;

        float tempX = 0;
        float tempY = 0;
        float direction = 1;
        if (index < eStarNum / 2)
        {
            direction = -1;
        }
        tempX = Random.Range(150, 300);
        tempY = Random.Range(-300, -25);

        // The middle point is at half the horizontal distance and always above the origin. For
        // example, tempX 200 and tempY -100 on the left side give the path 0 → (-100, 50) → (-200,
        // -100).
        tempV1 = new Vector3(direction * (tempX / 2), Mathf.Abs(tempY * 0.5f));
        tempV2 = new Vector3(direction * tempX, tempY);
        vectorArr[0] = Vector3.zero;
        vectorArr[1] = tempV1;
        vectorArr[2] = tempV2;

        Tweener tempMoveTween = obj.transform.DOLocalPath(vectorArr, moveActionTime, PathType.CatmullRom, PathMode.Full3D);
        tempMoveTween.SetEase(Ease.OutQuart);

    }

    //销毁物体
    public void Destroy()
    {
        //销毁物体
        ObjectPool._Instance.RecycleObj(gameObject);
    }

}
