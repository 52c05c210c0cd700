using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The run's camera: follows targetTransform and keeps a stack of named states.
/// </summary>
public class CameraController : MonoBehaviour
{
    public static CameraController Instance { get; private set; }

    public Transform targetTransform;

    private List<string> m_states = new List<string>();

    /// <summary>
    /// The state on top of the stack, null when there is none.
    /// </summary>
    public string state
    {
        get { return m_states.Count == 0 ? null : m_states[m_states.Count - 1]; }
    }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void PushState(string name)
    {
        m_states.Add(name);
    }

    /// <summary>
    /// Removes the latest push of name; does nothing when it is not there.
    /// </summary>
    public void PopState(string name)
    {
        int index = m_states.LastIndexOf(name);
        if (index >= 0)
        {
            m_states.RemoveAt(index);
        }
    }
}
