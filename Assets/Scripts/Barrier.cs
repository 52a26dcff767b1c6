/*
 * Smoothly turns this object by an Euler offset, relative to its current rotation, over a given
 * number of seconds.
 */
using System;
using System.Collections;
using UnityEngine;
[Serializable]
public class Barrier : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		yield break;
	}

	public virtual IEnumerator RotateDoor(Vector3 rotate, float time)
	{
		Quaternion initialRot = transform.rotation;
		Quaternion targetRot = transform.rotation * Quaternion.Euler(rotate);
		float t = 0f;
		while (t < 1f)
		{
			transform.rotation = Quaternion.Slerp(initialRot, targetRot, t);
			t += Time.deltaTime / time;
			yield return null;
		}
		// The loop exits before t reaches exactly 1, so this snaps onto the target.
		transform.rotation = targetRot;
	}

	public virtual void Main()
	{
	}
}
