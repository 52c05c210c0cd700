using System.Collections;
using UnityEngine;

/// <summary>
/// Delayed callbacks in game time, run by one object kept across level loads.
/// </summary>
public class Scheduler : MonoBehaviour
{
    private static Scheduler s_host;

    /// <summary>
    /// Runs fn once, ms milliseconds of game time from now.
    /// </summary>
    public static void RegisterEvent(int ms, FunctionPointer fn)
    {
        if (s_host == null)
        {
            GameObject go = new GameObject("Scheduler");
            DontDestroyOnLoad(go);
            s_host = go.AddComponent<Scheduler>();
        }
        s_host.StartCoroutine(Run(ms / 1000f, fn));
    }

    private static IEnumerator Run(float seconds, FunctionPointer fn)
    {
        yield return new WaitForSeconds(seconds);
        fn();
    }
}
