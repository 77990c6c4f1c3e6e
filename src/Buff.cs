/*
 * Shows one icon per active buff. ADD_BUFF and REMOVE_BUFF messages carry a skill name, and a
 * name-to-icon dictionary keeps at most one icon per name under this transform. The icon prefab is
 * loaded once in Awake, and each icon takes its sprite from the same-named child of skillIcons.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class Buff : MonoBehaviour {

	Transform myTransform;
	Object buffPrefab;
	public Transform skillIcons;
	/// <summary>
	/// Keyed by skill name; AddBuff and RemoveBuff keep it in step with the spawned icons.
	/// </summary>
	Dictionary<string,GameObject> buffList = new Dictionary<string, GameObject> ();
	
	void Awake()
	{
		buffPrefab = Resources.Load ("Prefab/battle/buff");
	}

	void OnDestroy()
	{
		buffPrefab = null;
		Resources.UnloadUnusedAssets ();
	}

	void OnEnable()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register ("ADD_BUFF",AddBuff);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("REMOVE_BUFF",RemoveBuff);
	}
	
	void OnDisable()
	{
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("ADD_BUFF",AddBuff);
		BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove ("REMOVE_BUFF",RemoveBuff);
	}

	void Start () {
		myTransform = transform;
}
	
	void Update ()
	{
	}
	
	void FixedUpdate()
	{
	}
	
	void LateUpdate()
	{
	}

	public void AddBuff(object data)
	{
		string skillname = (string)data;
		if(buffList.ContainsKey(skillname))
		{
			return;
		}

		GameObject buffObj = (GameObject)Instantiate(buffPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		buffObj.transform.SetParent(myTransform,false);
		transform.localScale = new Vector3(1,1,1);
				
		buffList.Add(skillname,buffObj);
		// The sprite is copied from a SpriteRenderer on the child of skillIcons named after the
		// skill.
		buffObj.GetComponent<Image>().sprite = skillIcons.FindChild(skillname).GetComponent<SpriteRenderer>().sprite;
	}

	public	void RemoveBuff(object data)
	{
		string skillname = (string)data;
		// The name "all" removes every icon; any other name not in the dictionary is ignored.
		if(skillname == "all")
		{
			int count = buffList.Count;
			foreach(KeyValuePair<string, GameObject> pair in buffList)
			{
				GameObject buffObj = pair.Value;
				// Deactivated first because Destroy only takes effect at the end of the frame.
				buffObj.SetActive(false);
				Destroy(buffObj);
			}

			buffList.Clear();
		}else
		{
			if(!buffList.ContainsKey(skillname))
			{
				return;
			}
			
			GameObject buffObj = buffList[skillname];
			buffList.Remove(skillname);
			buffObj.SetActive(false);
			Destroy(buffObj);
		}
	}
}
