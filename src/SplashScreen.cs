/*
 * Fades a splash sprite in, holds it, fades it out and then loads sceneWaitLoad. Start builds the
 * sprite object only when showSplash is set. Update runs a FadeStatus state machine and writes the
 * alpha to the sprite's material every frame. A second sprite, if one is set, goes through the
 * same cycle once before the scene loads.
 */
using UnityEngine;

public class SplashScreen : MonoBehaviour
{
	
	public bool showSplash;
	public float fadeSpeed;
	public float waitTime;
	public bool waitForInput;
	public string sceneWaitLoad;
	public Sprite splashSprite;
	public Sprite secondSprite;
	private float _timeFadingInFinished = 0f;
	private float _alpha;
	private FadeStatus _status = FadeStatus.None;
	private SpriteRenderer _splashSpriteRenderer;
	
	private int index=0;

	void Start()
	{
		if (showSplash)
		{
			_alpha = 0f;
			_status = FadeStatus.FadeIn;
			GameObject splash = new GameObject("SplashSprite");
			_splashSpriteRenderer = splash.AddComponent<SpriteRenderer>();
			_splashSpriteRenderer.sprite = splashSprite;
			Transform tform = splash.transform;
			tform.position = Vector2.zero;
			tform.parent = transform;
			tform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
		}
	}
	
	
	void Update()
	{
		if (!showSplash)
		{
			return;
		}
		
		switch (_status)
		{
			case FadeStatus.FadeIn:
				// Alpha rises by fadeSpeed per second of TimeMgr time, so a fadeSpeed of 0.5
				// reaches full opacity in about two seconds.
				_alpha += fadeSpeed * TimeMgr.deltaTime;
				if (_alpha > 1f)
				{
					_status = FadeStatus.FadeWaiting;
					_timeFadingInFinished = TimeMgr.time;
					_alpha = 1f;
				}
				break; 
			case FadeStatus.FadeWaiting:
				// Because && binds tighter than ||, the fade-out starts after waitTime seconds at
				// full opacity when not waiting for input, or on any key when waitForInput is set.
				if (!waitForInput && TimeMgr.time >= _timeFadingInFinished + waitTime ||
					waitForInput && Input.anyKey)
				{
					_status = FadeStatus.FadeOut;
				}
				break; 
			case FadeStatus.FadeOut:
			
				
				_alpha -= fadeSpeed * TimeMgr.deltaTime;
				// The index check allows only one sprite swap, so the next fade-out loads the
				// scene.
				if (_alpha < 0f && sceneWaitLoad != string.Empty && secondSprite != null && index<1)
				{
					_splashSpriteRenderer.sprite = secondSprite;
					_status = FadeStatus.FadeIn;
					_alpha = 0f;
					index++;
				}
				else if (_alpha < 0f && sceneWaitLoad != string.Empty)
				{
					Application.LoadLevel(sceneWaitLoad);
		    		_status = FadeStatus.None;
						
				}
				break; 
		}

		if (_splashSpriteRenderer != null)
		{
			Color oldCol = _splashSpriteRenderer.material.color;
			oldCol.a = _alpha;
			_splashSpriteRenderer.material.color = oldCol;
		}
	}
	
}
