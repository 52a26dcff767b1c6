/*
 * Destroys its game object a set number of seconds after it wakes, optionally detaching its
 * children first so they survive.
 */
using System;
using UnityEngine;
[Serializable]
public partial class TimedObjectDestructor : MonoBehaviour
{
	public float timeOut;
	public bool detachChildren;

	public TimedObjectDestructor()
	{
		timeOut = 1f;
	}

	public virtual void Awake()
	{
		Invoke("DestroyNow", timeOut);
	}

	public virtual void DestroyNow()
	{
		if (detachChildren)
		{
			transform.DetachChildren();
		}
		UnityEngine.Object.DestroyObject(gameObject);
	}

	public virtual void Main()
	{
	}
}
