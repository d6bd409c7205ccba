/*
 * Window modes; WindowsScreenController treats every mode except Windowed as full screen.
 */
namespace Fragment.Utility.ScreenControl
{
	public enum ScreenModes
	{
		Windowed,
		FullScreen
	}
}
