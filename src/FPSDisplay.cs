using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum = 0; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	private tk2dTextMesh uitext;
	
	// Use this for initialization
	void Start()
	{
		uitext = this.GetComponent<tk2dTextMesh>();
		timeleft = updateInterval;
		
	}
	
	// Update is called once per frame
	void Update()
	{
		timeleft -= Time.deltaTime;
		// The time scale divided by frame time gives instant FPS in scaled time, so a time scale
		// of 0 makes every sample zero.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended - update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			// display two fractional digits (f2 format)
			float fps = accum/frames;
			string format = System.String.Format("{0:F2} FPS",fps);
			uitext.text = format;
			// Below 10 FPS is red, below 30 is yellow, and 30 or more is green.
			if(fps < 10)
				uitext.color = Color.red;
			else if(fps < 30)
				uitext.color = Color.yellow;
			else
				uitext.color = Color.green;
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
	}
}
