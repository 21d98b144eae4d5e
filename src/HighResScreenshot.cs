/*
 * Captures a screenshot at four times the screen resolution when L is pressed, and pauses the
 * editor when O is pressed.
 */
using System;
using UnityEngine;

public class HighResScreenshot : MonoBehaviour
{
    public Camera cam;
    public static string GetScreenShotName(int width, int height)
    {
        // The file goes into a screenshots folder one level above the data folder, and its name
        // carries the size and the current time down to the second.
        return string.Format("{0}/../screenshots/screen_{1}x{2}_{3}.png", 
            Application.dataPath, 
            width, height, 
            System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }
 
    void LateUpdate()
    {
        
        if (Input.GetKeyDown("l"))
        {
            Application.CaptureScreenshot(GetScreenShotName(Screen.width * 4, Screen.height * 4), 4);
        }
        
        if(Input.GetKeyDown("o")) {
            Debug.Break();
        }
    }
}
