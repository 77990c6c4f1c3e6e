/*
 * Moves an energy orb along a Bezier path in its parent's local space and credits its energy to
 * battle data once it comes within 0.3 units of the parent's origin. The curve is built on the
 * first Update after the object has a parent, and movement starts on the next frame.
 */
using System;
using UnityEngine;

public class EnergyTarget : MonoBehaviour
{
	private float counter;

	[HideInInspector]
	public int energy;

	private Bezier myBezier;

	private bool setParam;

	private bool isDie;

	private void Start()
	{
	}

	private void Update()
	{
		if (this.isDie)
		{
			return;
		}
		if (base.transform.parent == null)
		{
			return;
		}
		if (!this.setParam)
		{
			this.SetBezierParam();
			this.setParam = true;
		}
		else if (base.transform.parent != null)
		{
			this.BezeirMove();
		}
	}

	private void FixedUpdate()
	{
	}

	private void LateUpdate()
	{
	}

	public void SetBezierParam()
	{
		// The random control x normally ranges over -5 to 6; when the skill anchor is left of -3
		// it starts at 0 for orbs left of -2, otherwise at -3.
		float num = -5f;
		if (BattleData.GetInstance().SkillPos.position.x < -3f)
		{
			if (base.transform.position.x < -2f)
			{
				num = 0f;
			}
			else
			{
				num = -3f;
			}
		}
		float x = UnityEngine.Random.Range(num, 6f);
		float y = UnityEngine.Random.Range(-5f, 5f);
		this.myBezier = new Bezier(new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, -8f), new Vector3(0f, base.transform.localPosition.y, -8f) + new Vector3(x, y, 0f), Vector3.zero, Vector3.zero);
	}

	private void BezeirMove()
	{
		// counter runs up to 0.8 s and then wraps to 0, so counter/0.8 sweeps the curve parameter
		// from 0 to 1; counter 0.4 gives 0.5.
		if (this.counter < 0.8f)
		{
			this.counter += Time.deltaTime;
		}
		else
		{
			this.counter = 0f;
		}
		base.transform.localPosition = this.myBezier.GetPointAtTime(this.counter / 0.8f);
		Vector3 a = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, -8f);
		Vector3 b = new Vector3(0f, 0f, -8f);
		if (Vector3.Distance(a, b) < 0.3f)
		{
			BattleData.GetInstance().AddEnergy(this.energy);
			this.isDie = true;
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
