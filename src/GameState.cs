/*
 * Keeps a process-wide stack of time scales so that nested pauses or slow-downs can be undone in
 * order. The first access through Instance or GetInstance seeds the stack with 1. ApplyTimeScale
 * pushes a value and sets Time.timeScale, RemoveTimeScale pops back to the previous value, and
 * RestoreTimeScale pops down to a depth saved earlier.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameState
{
    public GameState()
    {
    }

    private static GameState _instance = null;
    private static List<float> TimeScaleStack = new List<float>();
    public static GameState Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameState();
                TimeScaleStack.Add(1f);
            }

            return _instance;
        }
    }

    public static GameState GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameState();
            TimeScaleStack.Add(1f);
        }

        return _instance;
    }

    public void ApplyTimeScale(float scale)
    {
        float newScale = scale;

        TimeScaleStack.Add(newScale);
        Time.timeScale = newScale;
    }

    public void RemoveTimeScale()
    {
        // The seeded bottom entry is never removed, so the scale can go back no further than its
        // first value.
        if (TimeScaleStack.Count == 1)
        {
            return;
        }

        // Example: stack [1, 0.5, 0] sets timeScale to 0.5 and leaves [1, 0.5].
        Time.timeScale = TimeScaleStack[TimeScaleStack.Count - 2];
        TimeScaleStack.RemoveAt(TimeScaleStack.Count - 1);
    }

    /// <summary>
    /// The stack's depth now; RestoreTimeScale with it later drops every entry pushed since.
    /// </summary>
    public int GetTimeScaleDepth()
    {
        return TimeScaleStack.Count;
    }

    public void RestoreTimeScale(int depth)
    {
        while (TimeScaleStack.Count > depth)
        {
            RemoveTimeScale();
        }
    }

    public bool IsPause()
    {
        // Only the top entry counts; a zero below a nonzero top is not a pause.
        return TimeScaleStack[TimeScaleStack.Count - 1] == 0f;
    }
}
