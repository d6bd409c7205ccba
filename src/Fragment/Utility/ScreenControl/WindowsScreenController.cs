using System;
using UnityEngine;

namespace Fragment.Utility.ScreenControl
{
	/// <summary>
	/// Sets the window through Unity's Screen; every mode but Windowed is full screen.
	/// </summary>
	public class WindowsScreenController : IScreenController
	{
		public event Action ScreenChanged;

		public Resolution Resolution
		{
			get { return new Resolution { width = Screen.width, height = Screen.height }; }
		}

		public ScreenModes CurrentMode { get; private set; }

		public void SetScreen(ScreenModes mode, int width, int height, int refreshRate)
		{
			Screen.SetResolution(width, height, mode != ScreenModes.Windowed);
			CurrentMode = mode;

			if (ScreenChanged != null)
				ScreenChanged();
		}
	}
}
