using System;
using UnityEngine;

namespace Fragment.Utility.ScreenControl
{
	public interface IScreenController
	{
		/// <summary>
		/// Fires after SetScreen has changed the window.
		/// </summary>
		event Action ScreenChanged;

		Resolution Resolution { get; }

		ScreenModes CurrentMode { get; }

		void SetScreen(ScreenModes mode, int width, int height, int refreshRate);
	}
}
