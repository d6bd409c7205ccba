/*
 * String extensions that wrap text in Unity rich-text tags for color, bold and italics. Every
 * color overload ends in the string overload, which writes the color tag.
 */
using UnityEngine;
using System;

namespace Fragment.Utility.RichTextExtensions
{
	public static class RichText
	{
		public static string Color(this string str, TextColor color)
		{
			return str.Color(RichText.GetColorString(color));
		}

		public static string Color(this string str, string color)
		{
			return string.Format("<color={0}>{1}</color>", color, str);
		}

		public static string Color(this string str, byte red, byte green, byte blue, byte alpha = 255)
		{
			// Each byte becomes two lowercase hex digits, so red 255, green 0, blue 16 and the
			// default alpha give #ff0010ff.
			string hex = "#" + red.ToString("x2") + green.ToString("x2") + blue.ToString("x2") + alpha.ToString("x2");
			return str.Color(hex);
		}

		public static string Bold(this string str)
		{
			return "<b>" + str + "</b>";
		}

		public static string Italics(this string str)
		{
			return "<i>" + str + "</i>";
		}

		static string GetColorString(TextColor color)
		{
			return Enum.GetName(typeof(TextColor), color).ToLower();
		}
	}
}
