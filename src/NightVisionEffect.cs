/*
 * Full-screen image effect that also runs in the editor. Each frame it renders through
 * nightVisionShader, passing the hero's viewport position as _HeroPos and a radius as _XRadius.
 * Update sets that radius to 0.9 while hero.IsFogDefend() is true and to 0.25 otherwise. Start
 * disables the effect when image effects or the shader are unsupported. Without a shader the frame
 * is copied unchanged.
 */
using UnityEngine;

[ExecuteInEditMode]
public class NightVisionEffect : MonoBehaviour
{
	public Shader nightVisionShader;
	private Material curMaterial;
	/// <summary>
	/// The value 0.65 is used only until Update first finds a hero.
	/// </summary>
	private float xR = 0.65f;

	public Material material
	{
		get
		{
			if (curMaterial == null)
			{
				// The material is created on first use and destroyed in OnDisable, so re-enabling
				// the effect builds a fresh one.
				curMaterial = new Material(nightVisionShader);
				curMaterial.hideFlags = HideFlags.HideAndDontSave;
			}
			return curMaterial;
		}
	}

	void Start()
	{
		if (!SystemInfo.supportsImageEffects)
		{
			enabled = false;
			return;
		}
		if (nightVisionShader != null && nightVisionShader.isSupported == false)
		{
			enabled = false;
		}
    }

    void OnPreRender()
    {
        GL.Clear(false, false, Color.black);
    }

    void OnRenderImage(RenderTexture sourceTexture, RenderTexture destTexture)
	{
		if (nightVisionShader != null)
		{
			if (BattleData.GetInstance().hero != null)
			{
				material.SetVector("_HeroPos", TransformWorldCoordToUVCoord(BattleData.GetInstance().hero.transform.position));
				material.SetFloat("_XRadius", xR);
			}
			else
			{
				// With no hero, _HeroPos falls back to the screen center, and _XRadius keeps
				// whatever value was last set.
				material.SetVector("_HeroPos", new Vector4(0.5f, 0.5f, 0, 0));
			}
			Graphics.Blit(sourceTexture, destTexture, material);
		}
		else
		{
			Graphics.Blit(sourceTexture, destTexture);
		}
	}

	void Update()
	{
		if (BattleData.GetInstance().hero != null)
		{
			if (BattleData.GetInstance().hero.IsFogDefend())
			{
				xR = 0.9f;
			}
			else
			{
				xR = 0.25f;
			}
		}
	}

	void OnDisable()
	{
		if (curMaterial != null)
		{
			DestroyImmediate(curMaterial);
		}
	}

	Vector4 TransformWorldCoordToUVCoord(Vector3 v3PosInWorld)
	{
		Vector2 v2InUVPos = Camera.main.WorldToViewportPoint(v3PosInWorld);

		// Off Android, the viewport y is flipped; for example, 0.2 becomes 0.8.
		if (Application.platform == RuntimePlatform.Android)
			return new Vector4(v2InUVPos.x, v2InUVPos.y, 0, 0);
		else
			return new Vector4(v2InUVPos.x, 1.0f - v2InUVPos.y, 0, 0);
	}

}
