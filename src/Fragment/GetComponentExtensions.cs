/*
 * Extension methods for finding components on Unity objects. The includeInactive lookup overloads
 * on Component and GameObject forward to the Transform one. That overload either defers to Unity's
 * own child search, which skips inactive objects, or runs a recursive depth-first walk that also
 * visits inactive children. Interface lookups go through the non-generic GetComponent(Type), since
 * the generic form needs a Component type argument.
 */
using UnityEngine;

namespace Fragment
{
	public static class GetComponentExtensions
	{
		public static TComp GetComponentInChildren<TComp>(this Transform transform, bool includeInactive) where TComp : Component
		{
			if (includeInactive)
			{
				return DepthFirstSearch<TComp>(transform);
			}
			else
			{
				return transform.GetComponentInChildren<TComp>();
			}
		}

		public static TComp GetComponentInChildren<TComp>(this Component comp, bool includeInactive) where TComp : Component
		{
			return comp.transform.GetComponentInChildren<TComp>(includeInactive);
		}

		public static TComp GetComponentInChildren<TComp>(this GameObject go, bool includeInactive) where TComp : Component
		{
			return go.transform.GetComponentInChildren<TComp>(includeInactive);
		}

		/// <summary>
		/// Checks the transform itself first, then each child subtree in hierarchy order, and
		/// returns the first hit; null means no match anywhere below.
		/// </summary>
		static TComponent DepthFirstSearch<TComponent>(Transform transform) where TComponent : Component
		{
			TComponent result = transform.GetComponent<TComponent>();
			if (result != null)
			{
				return result; // found a component on self, return
			}
			foreach (Transform child in transform)
			{
				result = DepthFirstSearch<TComponent>(child); // recursive call to children
				if (result != null)
					return result;
			}
			return null;
		}

		public static TInterface GetComponentWithInterface<TInterface>(this GameObject go) where TInterface : class
		{
			// Casting with as yields null when no component implements the interface, instead of
			// throwing.
			return go.GetComponent(typeof(TInterface)) as TInterface;
		}

		public static TInterface GetComponentWithInterface<TInterface>(this Component comp) where TInterface : class
		{
			return comp.GetComponent(typeof(TInterface)) as TInterface;
		}

		/// <summary>
		/// The component on the object, added first when the object has none.
		/// </summary>
		public static TComp GetOrAddComponent<TComp>(this GameObject go) where TComp : Component
		{
			TComp component = go.GetComponent<TComp>();
			return component != null ? component : go.AddComponent<TComp>();
		}
	}
}
