using UnityEngine;

namespace Fragment.Utility
{
	public static class GUITextureScaling
	{
		/// <summary>
		/// Centres the texture on the screen: stretched over it, or at its own aspect ratio either
		/// fitted inside (ScaleToFit) or covering it (ScaleAndCrop).
		/// </summary>
		public static void Scale(GUITexture guiTexture, ScalingMode mode)
		{
			float width = Screen.width;
			float height = Screen.height;
			Texture texture = guiTexture.texture;

			if (mode != ScalingMode.StretchToFill && texture != null && texture.width > 0 && texture.height > 0)
			{
				float widthScale = width / texture.width;
				float heightScale = height / texture.height;
				float scale = mode == ScalingMode.ScaleToFit ? Mathf.Min(widthScale, heightScale) : Mathf.Max(widthScale, heightScale);
				width = texture.width * scale;
				height = texture.height * scale;
			}

			guiTexture.pixelInset = new Rect(-width / 2f, -height / 2f, width, height);
		}
	}
}
