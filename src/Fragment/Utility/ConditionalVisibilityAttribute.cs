/*
 * Holds the name of a controlling property and the value it must have, plus a settable indent, as
 * data for conditionally showing a field in the inspector.
 */
using UnityEngine;

namespace Fragment.Utility
{
	public class ConditionalVisibilityAttribute : PropertyAttribute
	{
		public ConditionalVisibilityAttribute(string controllingPropName, object expectedValue)
		{
			ControllingPropertyName = controllingPropName;
			ExpectedValue = expectedValue;
		}

		public string ControllingPropertyName { get; private set; }
		public object ExpectedValue { get; private set; }

		public float Indent { get; set; }
	}
}
