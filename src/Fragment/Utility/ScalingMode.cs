namespace Fragment.Utility
{
	/// <summary>
	/// How a picture is fitted to the screen.
	/// </summary>
	public enum ScalingMode
	{
		StretchToFill,
		ScaleToFit,
		ScaleAndCrop
	}
}
