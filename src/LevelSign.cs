/*
 * Wraps an Animator and a DOTween move: plays the "play" or "stop" state when an animator is set,
 * and tweens the object to a point before running an optional callback.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class LevelSign : MonoBehaviour {

    public Animator m_upDonwAni;

    public void StopAni()
    {
        if (m_upDonwAni != null)
            m_upDonwAni.Play("stop");
    }

    public void PlayAni()
    {
        if (m_upDonwAni != null)
            m_upDonwAni.Play("play");
    }

    public void StartMove(Vector3 v3End, Action dgtEnd = null, float duration = 2)
    {
        transform.DOMove(v3End, duration).OnComplete(delegate { if (dgtEnd != null) dgtEnd(); });
    }
}
