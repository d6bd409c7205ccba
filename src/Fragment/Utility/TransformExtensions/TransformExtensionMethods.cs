/*
 * Extension methods that reset, copy or preserve a transform's local position, rotation and scale,
 * and that remove every child.
 */
using UnityEngine;

namespace Fragment.Utility.TransformExtensions
{
	public static class TransformExtensionMethods
	{	
		public static void Reset(this Transform transform)
		{
			transform.localPosition = Vector3.zero;
			transform.localRotation = Quaternion.identity;
			transform.localScale = Vector3.one;
		}
		
		public static void CopyLocal(this Transform transform, Transform other)
		{
			transform.localPosition = other.localPosition;
			transform.localRotation = other.localRotation;
			transform.localScale = other.localScale;
		}
		
		/// <summary>
		/// Reparent a transform without losing its its values (for use with pooling).
		/// </summary>
		/// <param name="newParent"></param>
		public static void Reparent(this Transform transform, Transform newParent)
		{
			var currentPos = transform.localPosition;
			var currentScale = transform.localScale;
			var currentRotation = transform.localRotation;
			// Assigning parent directly keeps the world pose, so the saved local values are
			// written back afterwards to keep the same local offset under the new parent.
			transform.parent = newParent;
			transform.localPosition = currentPos;
			transform.localRotation = currentRotation;
			transform.localScale = currentScale;
		}
		
		public static void ClearAllChildren(this Transform transform)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				Object.Destroy(transform.GetChild(i).gameObject);
			}
			
			// Destroy is deferred until the end of the frame, so children are detached now to make
			// childCount zero at once.
			transform.DetachChildren();
		}
		
	}
}
