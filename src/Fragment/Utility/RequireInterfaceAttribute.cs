/*
 * Stores an interface Type given to the constructor; outside code can only read it.
 */
using UnityEngine;
using System;

namespace Fragment.Utility
{
	public class RequireInterfaceAttribute : PropertyAttribute
	{
		public RequireInterfaceAttribute(Type interfaceType)
		{
			InterfaceType = interfaceType;
		}

		public Type InterfaceType { get; private set; }
	}
}
