/*
 * Opens or closes the debug view by playing its DOTween animation forward for true and backward
 * for false.
 */
using UnityEngine;
using DG.Tweening;

public class DebugCtrl : MonoBehaviour
{
	public DOTweenAnimation m_doTweeenAni;

	//处理点击debug界面触发
	public void HandleClickBtDebug(bool bol)
	{
		if (bol)
		{
			m_doTweeenAni.DOPlayForward();
		}
		else
		{
			m_doTweeenAni.DOPlayBackwards();
		}
	}
}
