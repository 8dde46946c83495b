/*
 * Averages frame-rate samples taken every updateInterval seconds. After more than 30 samples, an
 * average under 29 saves DenyRecord as 1 and logs an analytics event. Start removes the component
 * at once when that flag is already set.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChecksFpsOnDevice : MonoBehaviour {

	private float accum = 0;
	private int frames = 0; 
	private float timeleft; 
	
	public float updateInterval = 0.2F; //lower value = faster check

	private List<int> totalFrames = new List<int>();

	private void Start(){
		if (EncryptedPlayerPrefs.GetInt("DenyRecord") == 1)
		{
			Destroy(this);
			return;
		}
		timeleft = updateInterval; 
	}

	void Update () {       
	    timeleft -= Time.deltaTime;
	    // Time.timeScale divided by deltaTime is this frame's rate, and accum divided by frames is
	    // the window's mean.
	    accum += Time.timeScale/Time.deltaTime;
	    ++frames;
	   
	    if( timeleft <= 0.0 )
	    {

	        float fps = accum/frames;               
	        timeleft = updateInterval;
	        accum = 0.0F;
	        frames = 0;

	    	totalFrames.Add(Mathf.RoundToInt(fps));

	    	// With the default 0.2 s interval, 31 samples take about six seconds.
	    	if(totalFrames.Count > 30 )
	    	{
	    		Done();
	    	}
	    }
	}

	private void Done(){
		enabled = false;

		int total = 0;

		foreach (var item in totalFrames)
		{
			total += item;
		}

		int avarage = Mathf.RoundToInt(total / totalFrames.Count);
		Debug.Log("avarage frames: " + avarage);

		if(avarage < 29){
			Debug.Log("disable everyplay");
			EncryptedPlayerPrefs.SetInt("DenyRecord", 1);
			GoogleAnalytics.LogEvent("Disable EveryPlay", "EveryPlay", "device has low FPS: " + avarage);
		}

		totalFrames.Clear();
		Destroy(this);
	}
}
