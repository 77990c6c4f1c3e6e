/*
 * Builds a physics copy of this skeleton and makes it drive the original's bones. Start clones the
 * object and strips joints, rigidbodies and colliders from the original. It then maps each clone
 * bone that has a Rigidbody to the original bone with the same boneName. FixedUpdate moves the
 * clone root to the original's pose, then copies each clone bone's local position and rotation
 * onto its mapped original bone.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkeletonUtilityKinematicShadow : MonoBehaviour {
	public Transform parent;
	Dictionary<Transform, Transform> shadowTable;
	GameObject shadowRoot;

	public bool hideShadow = true;
	void Start () {
		shadowRoot = (GameObject)Instantiate(gameObject);
		if (hideShadow)
			shadowRoot.hideFlags = HideFlags.HideInHierarchy;

		if (parent == null)
			shadowRoot.transform.parent = transform.root;
		else
			shadowRoot.transform.parent = parent;

		shadowTable = new Dictionary<Transform, Transform>();		
		// The component is removed from the clone so the clone's own Start does not make yet
		// another clone.
		Destroy(shadowRoot.GetComponent<SkeletonUtilityKinematicShadow>());
		shadowRoot.transform.position = transform.position;
		shadowRoot.transform.rotation = transform.rotation;

		Vector3 rootLocalPos1 = transform.TransformPoint(Vector3.right);
		// This is the world length of one local x unit. For example, a scale of 2 yields 2, and a
		// connected anchor of (0.5,0,0) then becomes (1,0,0).
		float scale = Vector3.Distance(transform.position, rootLocalPos1);

		// correct scale.
		shadowRoot.transform.localScale = Vector3.one;

		Joint[] joints = shadowRoot.GetComponentsInChildren<Joint>();		
		foreach (Joint j in joints)
			j.connectedAnchor *= scale;
		
		/* Delete all unneeded components */
		Joint[] existingJoints = GetComponentsInChildren<Joint>();
		foreach (Joint j in existingJoints)
			Destroy(j);

		Rigidbody[] existingBody = GetComponentsInChildren<Rigidbody>();
		foreach (Rigidbody r in existingBody)
			Destroy(r);
		
		Collider[] existingColliders = GetComponentsInChildren<Collider>();
		foreach (Collider c in existingColliders)
			Destroy(c);
		
		/* Store transforms */
		SkeletonUtilityBone[] shadowBones = shadowRoot.GetComponentsInChildren<SkeletonUtilityBone>();
		SkeletonUtilityBone[] existingBones = GetComponentsInChildren<SkeletonUtilityBone>();
		foreach (SkeletonUtilityBone b in existingBones) {
			if (b.gameObject == gameObject)
				continue;

			foreach (SkeletonUtilityBone sb in shadowBones) {
				// Only clone bones with a Rigidbody are paired, and the first name match wins.
				if (sb.GetComponent<Rigidbody>() == null) continue;
				if (sb.boneName == b.boneName) {
					shadowTable.Add(sb.transform, b.transform);
					break;
				}
			}
		}

		foreach (SkeletonUtilityBone b in shadowBones)
			Destroy(b);
	}

	/* Apply shadow position */
	void FixedUpdate () {
		// The clone root must carry a Rigidbody for these moves.
		shadowRoot.GetComponent<Rigidbody>().MovePosition(transform.position);
		shadowRoot.GetComponent<Rigidbody>().MoveRotation(transform.rotation);

		foreach (KeyValuePair<Transform, Transform> pair in shadowTable) {
			pair.Value.localPosition = pair.Key.localPosition;
			pair.Value.localRotation = pair.Key.localRotation;
		}
	}
}
