namespace Fragment.Utility.RichTextExtensions
{
	/// <summary>
	/// The colour names that Unity's rich text understands; RichText writes them lower-cased.
	/// </summary>
	public enum TextColor
	{
		Aqua,
		Black,
		Blue,
		Brown,
		Cyan,
		Darkblue,
		Fuchsia,
		Green,
		Grey,
		Lightblue,
		Lime,
		Magenta,
		Maroon,
		Navy,
		Olive,
		Orange,
		Purple,
		Red,
		Silver,
		Teal,
		White,
		Yellow
	}
}
