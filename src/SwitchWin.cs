/*
 * While running, plays the SwitchWindow arrow button animations every two seconds if that window
 * exists.
 */
using UnityEngine;
using System.Collections;

public class SwitchWin : MonoBehaviour {

	IEnumerator PlayButtonEffect() {
		while(true){
			yield return new WaitForSeconds(2f);
			if(SingletonWindow<SwitchWindow>.Instance!=null){
				SingletonWindow<SwitchWindow>.Instance.PlayButtonEffect();
			}
		}
	}


}
