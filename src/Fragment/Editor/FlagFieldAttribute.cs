/*
 * Data-free PropertyAttribute that tags a serialized field for custom inspector drawing.
 */
using UnityEngine;

namespace Fragment.Editor
{
	public class FlagFieldAttribute : PropertyAttribute
	{
		public FlagFieldAttribute() : base()
		{

		}
	}
}
