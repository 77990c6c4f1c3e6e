// Stand-in for Unity's native-to-script bridge: UnitySendMessage, and the answers of outside services, delivered on a later frame as a native plugin's are.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class NativeBridge
{
    private static NativeBridgeRunner _runner;

    /// <summary>
    /// What a native plugin calls to answer the game: finds the GameObject by name and sends it
    /// the message with the string argument, on a later frame.
    /// </summary>
    public static void UnitySendMessage(string objectName, string methodName, string message)
    {
        Later(() =>
        {
            GameObject go = GameObject.Find(objectName);
            if (go == null)
            {
                Debug.LogWarning("UnitySendMessage: object " + objectName + " not found for " + methodName);
                return;
            }
            go.SendMessage(methodName, message);
        });
    }

    /// <summary>Runs the action on a later frame, never inside the caller's own call.</summary>
    internal static void Later(Action action)
    {
        if (_runner == null)
        {
            GameObject go = new GameObject("NativeBridge");
            go.hideFlags = HideFlags.HideAndDontSave;
            UnityEngine.Object.DontDestroyOnLoad(go);
            _runner = go.AddComponent<NativeBridgeRunner>();
        }
        _runner.Enqueue(action);
    }
}

/// <summary>Runs the queued answers in its Update; answers queued while they run wait for the next frame.</summary>
public sealed class NativeBridgeRunner : MonoBehaviour
{
    private List<Action> _queue = new List<Action>();

    internal void Enqueue(Action action)
    {
        _queue.Add(action);
    }

    void Update()
    {
        if (_queue.Count == 0)
        {
            return;
        }
        List<Action> due = _queue;
        _queue = new List<Action>();
        foreach (Action action in due)
        {
            // Each answer is delivered on its own, as Unity does with native messages: one
            // that throws is logged and the others still arrive.
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
