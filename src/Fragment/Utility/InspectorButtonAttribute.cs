/*
 * Records a method name, the arguments to pass to it, and an optional label, as data for an
 * inspector button.
 */
using UnityEngine;

namespace Fragment.Utility
{
	public class InspectorButtonAttribute : PropertyAttribute
	{
		public InspectorButtonAttribute(string methodName, params object[] arguments) : base()
		{
			Arguments = arguments;
			MethodName = methodName;
		}

		public string MethodName { get; private set;}
		public object[] Arguments { get; private set; }
		public string Label { get; set; } // Optional label
	}
}
