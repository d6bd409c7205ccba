/*
 * Holds, as serializable inspector data, two sprites, a label and a localization key for one
 * tutorial step.
 */
using System;
using Fragment;
using Fragment.R2;
using Fragment.R2.GUI;
using UnityEngine;

namespace Fragment.R2.GUI
{
	[Serializable]
	public class StationTutorialStep
	{
		public UISprite TargetSprite;
		public UISprite ChildSprite;
		public UILabel ChildLabel;
		public string LocalizationKey = string.Empty;
	}
}
