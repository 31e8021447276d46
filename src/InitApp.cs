/*
 * On start, caps the frame rate at 60. One frame later, a coroutine calls the static initApp
 * method of an Android Java class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitApp : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
        StartCoroutine(AndroidStudioInitApp());
    }
    void Update()
    {


    }

    /// <summary>
    /// AndroidStudio进行初始化操作
    /// </summary>
    IEnumerator AndroidStudioInitApp()
    {
        yield return null;

        AndroidJavaClass jc = new AndroidJavaClass("com.midato.md.UnityInstruct");
        //调用UnityInstruct里面initApp方法执行初始化操作
        jc.CallStatic("initApp");
    }


}
