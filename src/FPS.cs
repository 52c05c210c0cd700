using UnityEngine;

public class FPS : MonoBehaviour
{
	public static FPS Instance;
	public UILabel InfoLabel;//String that will show the fps
	
	private float _lastInterval;//Last interval end time
	private int _frames;//Frames over current interval
	private float _updateInterval = 1;//How often the fps update should occur (in seconds)

	public void Show(bool show)
	{
		InfoLabel.enabled = show;
		this.enabled = show;
	}


	void Start()
	{
		Instance = this;
		// Without a label the component disables itself, so Update never writes to a missing
		// label.
		if (InfoLabel == null)
		{
			this.enabled = false;
		}
		else
		{
			_lastInterval = Time.realtimeSinceStartup;
			_frames = 0;
		}
	}
	
	void Update()
	{
		_frames++;
		float timeNow = Time.realtimeSinceStartup;
		// The values refresh once per interval of real time. For example, 60 frames in 1.02 s
		// gives 58.8 FPS and 17.0 ms.
		if (timeNow > _lastInterval + _updateInterval) 
		{
		    float fps = _frames / (timeNow - _lastInterval);
			// The floor on fps keeps the millisecond value finite when fps is zero.
			float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
			InfoLabel.text = string.Format("{0:f1}ms {1:f2}FPS",ms, fps);
		    _frames = 0;
		    _lastInterval = timeNow;
		}
	}
}
