/*
 * Stores the name of a notify function, fixed once the constructor sets it.
 */
using UnityEngine;

namespace Fragment.Utility
{
	public class OnInspectorChangeAttribute : PropertyAttribute
	{
		public OnInspectorChangeAttribute(string notifyFunctionName) : base()
		{
			NotifyFunctionName = notifyFunctionName;
		}

		public string NotifyFunctionName { get; private set; }
	}
}
