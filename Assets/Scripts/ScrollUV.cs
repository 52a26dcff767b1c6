/*
 * Scrolls this renderer's main texture every frame at separate X and Y speeds.
 */
using System;
using UnityEngine;
[Serializable]
public partial class ScrollUV : MonoBehaviour
{
	public float scrollSpeed_X;
	public float scrollSpeed_Y;

	public ScrollUV()
	{
		scrollSpeed_X = 0.5f;
		scrollSpeed_Y = 0.5f;
	}

	public virtual void Update()
	{
		// The offset grows with elapsed time: at 0.5, two seconds gives 1.0.
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(Time.time * scrollSpeed_X, Time.time * scrollSpeed_Y);
	}

	public virtual void Main()
	{
	}
}
