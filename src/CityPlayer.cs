/*
 * Drives a city character through entry, exit, birth and idle animations with two Animators: one
 * on this object for movement states and one on its first child for body states. PlayIn, PlayOut,
 * PlayOut2 and PlayerBorn each start a sequence and clear or set the tracked idle. Update then
 * watches the body Animator, and each time the tracked idle state finishes, ChangeOtherIdle picks
 * the next idle and turns on that idle's effect objects. outEnd hands over to nextCityPlayer, and
 * inEnd tells the switch window that loading is done.
 */
using UnityEngine;
using System.Collections.Generic;

public class CityPlayer : MonoBehaviour
{
	private Animator animator;
	private Animator bodyAnimator;

	public static readonly string Born = "Base Layer.born";
	public static readonly string Idle = "Base Layer.idle";
	public static readonly string Run = "Base Layer.run";
	public static readonly string In = "Base Layer.in";
	public static readonly string Out = "Base Layer.out";
	public static readonly string Out2 = "Base Layer.out2";
	public static readonly string Stay = "Base Layer.stay";

	public CityPlayer nextCityPlayer;
	public GameObject shadow;

	private bool isStart = false;
	private List<string> idles = new List<string>();
	private string idle = string.Empty;

	public List<GameObject> idle01_effects = new List<GameObject>();
	public List<GameObject> idle02_effects = new List<GameObject>();
	public List<GameObject> other_effects = new List<GameObject>();
	public Animation idle02_animation = new Animation();


	private void Awake ()
	{
		animator = gameObject.GetComponent<Animator> ();
		// Body states (run, born, idles) play on the first child's Animator, so the child order in
		// the prefab matters.
		bodyAnimator = gameObject.transform.GetChild (0).gameObject.GetComponent<Animator> ();

		idles.Add ("Base Layer.idle_01");
		idles.Add ("Base Layer.idle_02");
	}

	private void Update ()
	{
		// An empty idle means a move animation is playing, and idle cycling is paused.
		if (!idle.Equals (string.Empty) && IsPlayFinished (idle)) {
			ChangeOtherIdle ();
		}
	}

	/// <summary>
	/// Because isStart is set, the ChangeOtherIdle call below always picks idle_02.
	/// </summary>
	private void inEnd ()
	{
		isStart = true;
		idle = idles [1];
		ChangeOtherIdle ();
		if (SingletonWindow<SwitchWindow>.Instance != null)
			SingletonWindow<SwitchWindow>.Instance.LoadDone = true;
	}

	private void outEnd ()
	{
		if (nextCityPlayer != null) {
			// Activating the object first lets Unity run the next player's Awake, which fetches
			// its Animators before PlayIn uses them.
			nextCityPlayer.gameObject.SetActive (true);
			nextCityPlayer.transform.localPosition = new Vector3 (999, 0, 0);
			nextCityPlayer.PlayIn ();
		}
		gameObject.SetActive (false);
	}

	public void PlayIn ()
	{
		animator.Play (In, 0, 0);
		bodyAnimator.Play (Run, 0, 0);
		HideAllEffect ();
		idle = string.Empty;

		//没有特效，先隐藏。
		Transform tLabour = transform.Find ("role_huluwalvup_effect01");
		if (tLabour != null) tLabour.gameObject.SetActive (false);
	}

	public void PlayOut ()
	{
		animator.Play (Out, 0, 0);
		bodyAnimator.Play (Run, 0, 0);
		HideAllEffect ();
		idle = string.Empty;
	}

	public void PlayOut2 ()
	{
		animator.Play (Out2, 0, 0);
		bodyAnimator.Play (Run, 0, 0);
		HideAllEffect ();
		idle = string.Empty;
	}

	private bool IsPlaying (string stateName)
	{
		return bodyAnimator.GetCurrentAnimatorStateInfo (0).IsName (stateName);
	}

	private bool IsPlayFinished (string stateName)
	{
		AnimatorStateInfo info = bodyAnimator.GetCurrentAnimatorStateInfo (0);
		// normalizedTime passes 1 after the first full play of the state, so looping idles also
		// count as finished.
		return info.IsName (stateName) && (info.normalizedTime > 1.0f);
	}

	/// <summary>
	/// The first idle after start or birth is idle_02. idle_02 is always followed by idle_01, so it
	/// never plays twice in a row. Otherwise Random.Range(0, 100) yields 0 to 99: values 0 to 54
	/// (55%) pick idle_01 and values 55 to 99 (45%) pick idle_02.
	/// </summary>
	private void ChangeOtherIdle ()
	{
		if (isStart) {
			idle = idles [1];
			isStart = false;
		} else if (idle.Equals (idles [1])) {
			idle = idles [0];
		} else {
			int rate = Random.Range (0, 100);
			if (rate < 55) {
				idle = idles [0];
			} else {
				idle = idles [1];
			}
		}
		if (idle.Equals (idles [0])) {
			PlayIdle01Effect ();
		} else {
			PlayIdle02Effect ();
		}

		// A zero-length crossfade from normalized time 0 switches the body instantly and restarts
		// the idle, which IsPlayFinished then tracks.
		bodyAnimator.CrossFade (idle, 0f, 0, 0);
		animator.CrossFade (Stay, 0f, 0, 0);
	}

	public void PlayerBorn ()
	{
		transform.localPosition = Vector3.zero;
		transform.localRotation = Quaternion.identity;
		isStart = true;
		// isStart makes the idle chosen after Born finishes be idle_02.
		idle = Born;
		HideAllEffect ();
		bodyAnimator.CrossFade (idle, 0f, 0, 0);
		animator.CrossFade (Stay, 0f, 0, 0);
	}

	private void HideAllEffect ()
	{
		for (int i = 0; i < idle01_effects.Count; i++) {
			idle01_effects [i].SetActive (false);
		}
		for (int i = 0; i < idle02_effects.Count; i++) {
			idle02_effects [i].SetActive (false);
		}
		if (idle02_animation != null) {
			idle02_animation.Stop ();
		}
		bodyAnimator.transform.localScale = Vector3.one;
	}

	public void ActiveOtherEffect (bool active)
	{
		for (int i = 0; i < other_effects.Count; i++) {
			other_effects [i].SetActive (active);
		}
	}

	private void PlayIdle01Effect ()
	{
		for (int i = 0; i < idle01_effects.Count; i++) {
			idle01_effects [i].SetActive (true);
			ParticleSystem[] particles = idle01_effects [i].GetComponentsInChildren<ParticleSystem> ();
			for (int j = 0; j < particles.Length; j++) {
				// Calling Stop and then Play restarts each particle system from its beginning,
				// even if it was still playing.
				particles [j].Stop ();
				particles [j].Play ();
			}
		}
		for (int i = 0; i < idle02_effects.Count; i++) {
			idle02_effects [i].SetActive (false);
		}
		if (idle02_animation != null) {
			idle02_animation.Stop ();
		}
		bodyAnimator.transform.localScale = Vector3.one;
	}

	public void ShowShadow (bool show)
	{
		if (shadow != null) {
			shadow.SetActive (show);
		}
	}

	private void PlayIdle02Effect ()
	{
		for (int i = 0; i < idle01_effects.Count; i++) {
			idle01_effects [i].SetActive (false);
		}
		for (int i = 0; i < idle02_effects.Count; i++) {
			idle02_effects [i].SetActive (true);
			ParticleSystem[] particles = idle02_effects [i].GetComponentsInChildren<ParticleSystem> ();
			for (int j = 0; j < particles.Length; j++) {
				particles [j].Stop ();
				particles [j].Play ();
			}
		}
		if (idle02_animation != null) {
			idle02_animation.Stop ();
			idle02_animation.Play ();
		}
		bodyAnimator.transform.localScale = Vector3.one;
	}
}
