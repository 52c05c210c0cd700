/*
 * Plays "b_gongji" through SoundManager each time the private Attack runs.
 */
using UnityEngine;
using SharpZip = ICSharpCode.SharpZipLib;

public class BossGeckoSound : MonoBehaviour
{
    #region Unity

    private void Attack()
    {
        SoundManager.PlayAudio("b_gongji");
    }

    #endregion
}
