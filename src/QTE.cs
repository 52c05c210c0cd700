using System;
using UnityEngine;

/// <summary>
/// A timed prompt: Start restarts its timer; Update opens the answer window at the type's start time
/// and closes it at its end time. An answer given while open, or a miss, ends it through handleEnd.
/// </summary>
public class QTE
{
    public enum Types
    {
        Up,
        Down,
        Left,
        Right,
        Max, // 无方向，反击
    }

    public Action<Types> handleStart;
    public Action<Types, Types> handleEnd; // (expected, given)

    private float[] m_start = new float[(int)Types.Max + 1];
    private float[] m_end = new float[(int)Types.Max + 1];
    private float m_time;
    private bool m_running;
    private bool m_started;
    private Types m_type = Types.Max;

    public bool isStarted
    {
        get { return m_started; }
    }

    public Types type
    {
        get { return m_type; }
    }

    /// <summary>
    /// start and end are seconds of game time from Start.
    /// </summary>
    public void SetTime(Types type, float start, float end)
    {
        m_start[(int)type] = start;
        m_end[(int)type] = end;
    }

    public void Start(Types type)
    {
        m_type = type;
        m_time = 0;
        m_running = true;
        m_started = false;
    }

    public void Update()
    {
        if (!m_running)
        {
            return;
        }

        m_time += Time.deltaTime;

        if (!m_started && m_time >= m_start[(int)m_type])
        {
            m_started = true;
            if (handleStart != null)
            {
                handleStart(m_type);
            }
        }
        else if (m_started && m_time >= m_end[(int)m_type])
        {
            // A missed prompt is a failed one.
            Finish(m_type == Types.Max ? Types.Up : Types.Max);
        }
    }

    /// <summary>
    /// The player's answer; ignored unless the window is open.
    /// </summary>
    public void End(Types input)
    {
        if (m_started)
        {
            Finish(input);
        }
    }

    private void Finish(Types input)
    {
        m_running = false;
        m_started = false;
        if (handleEnd != null)
        {
            handleEnd(m_type, input);
        }
    }
}
