/*
 * Captures the game screen every period seconds as numbered PNGs in a Screens folder, stepping
 * past names already on disk.
 */
using UnityEngine;
using System.IO;

public class AutoScreenshotTaker : MonoBehaviour {
    int counter = 0;
    public float period = 2;
    private string savePath;

    void Start () {
        DontDestroyOnLoad (this.gameObject);
        savePath = Application.dataPath.Replace("Assets", string.Empty) + "Screens/";
        // Does nothing if the folder already exists.
        Directory.CreateDirectory (savePath);
        InvokeRepeating ("TakeScreenshot", period, period); // always call 
    }

    void TakeScreenshot () {
        string filename = "screen_" + counter + ".png";
        // If screen_0 and screen_1 exist, this saves screen_2.
        while (File.Exists(savePath + filename)) { counter++; filename = "screen_" + counter + ".png"; }
        Debug.Log("take shot " + filename);
        Application.CaptureScreenshot (savePath + filename);
    }
}
