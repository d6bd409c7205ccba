/*
 * Data-free PropertyAttribute marker that tags fields for a property drawer.
 */
using UnityEngine;

namespace Fragment.Utility
{
public class DebugInspectorOnlyAttribute : PropertyAttribute
{
	public DebugInspectorOnlyAttribute() : base()
	{
	}
}
}
