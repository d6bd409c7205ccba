using UnityEngine;

public static class TransformSearchExtensions
{
	/// <summary>
	/// Looks for a descendant with the given name, depth first in sibling order. Without recursive
	/// only the direct children are searched; without includeInactive inactive children are skipped.
	/// Returns null when nothing matches.
	/// </summary>
	public static Transform FindByName(this Transform parent, string name, bool recursive, bool includeInactive)
	{
		foreach (Transform child in parent)
		{
			if (!includeInactive && !child.gameObject.activeSelf)
				continue;

			if (child.name == name)
				return child;

			if (recursive)
			{
				Transform found = child.FindByName(name, true, includeInactive);
				if (found != null)
					return found;
			}
		}

		return null;
	}

	/// <summary>
	/// The component of the given type on the descendant found by FindByName, or null.
	/// </summary>
	public static T FindComponent<T>(this Transform parent, string name, bool recursive, bool includeInactive) where T : Component
	{
		Transform found = parent.FindByName(name, recursive, includeInactive);
		return found != null ? found.GetComponent<T>() : null;
	}
}
