/*
 * Serializable snapshot of a transform's world position and rotation, with rotation kept as Euler
 * angles and rebuilt as a quaternion on load.
 */
using UnityEngine;
using System;

[Serializable]
public class TransformInfo{
	public Vector3 position;
	public Vector3 rotation;


	public void SaveInfo(Transform targetTransform)
	{
		this.position = targetTransform.position;
		this.rotation = targetTransform.rotation.eulerAngles;
	}

	public void LoadInfo(Transform targetTransform)
	{
		targetTransform.position = this.position;
		targetTransform.rotation = Quaternion.Euler(this.rotation);
	}
}
