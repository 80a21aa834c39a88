using UnityEngine;
using System;
public class ScreenShootTaker : MonoBehaviour
{
    // Use this for initialization
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
			Application.CaptureScreenshot (System.DateTime.Now.ToString ("yyyy-MM-dd HH-mm-ss") + ".png", 2);
        }
    }
}
