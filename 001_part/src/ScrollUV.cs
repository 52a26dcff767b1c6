using System;
using UnityEngine;
[Serializable]
public partial class ScrollUV : MonoBehaviour
{
	public ScrollUV()
	{
		scrollSpeed_X = 0.5f;
		scrollSpeed_Y = 0.5f;
	}

	public virtual void Update()
	{
		// Offset grows with elapsed seconds: speed 0.5 gives 1.5 at 3 s.
		float num = Time.time * scrollSpeed_X;
		float num2 = Time.time * scrollSpeed_Y;
	}

	public virtual void Main()
	{
	}
}
