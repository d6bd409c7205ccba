/*
 * Two data-free PropertyAttribute markers, each tagging a serialized field so a property drawer
 * can draw it specially.
 */
using UnityEngine;

namespace Fragment.Editor
{
	public class LayerFieldAttribute : PropertyAttribute
	{
		public LayerFieldAttribute() : base()
		{

		}
	}

	public class NavMeshLayerMaskAttribute : PropertyAttribute
	{
		public NavMeshLayerMaskAttribute() : base()
		{

		}
	}
}
