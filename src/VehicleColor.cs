using System;
using System.Collections.Generic;
using Fragment;
using UnityEngine;

[Serializable]
public class VehicleColor {
	/// <summary>
	/// Main vehicle color.
	/// </summary>
	[SerializeField]
	private Color _color;

	/// <summary>
	/// Color for GUI.
	/// </summary>
	[SerializeField]
	private Color _guiColor;

	/// <summary>
	/// Color for callsign.
	/// </summary>
	[SerializeField]
	private Color _callsignColor;

	/// <summary>
	/// Progression being more or equal to this parameter color will be unlocked.
	/// </summary>
	[SerializeField]
	private int _requiredProgression;

	/// <summary>
	/// Progression 0 leaves the colour unlocked from the start.
	/// </summary>
	public VehicleColor(Color color, Color guiColor, Color callsignColor, int requiredProgression = 0) {
		_color = color;
		_guiColor = guiColor;
		_callsignColor = callsignColor;
		_requiredProgression = requiredProgression;
	}

	/// <summary>
	/// Leaves all three colours at (0, 0, 0, 0) and progression at 0.
	/// </summary>
	private VehicleColor() { }

	public Color Color {
		get {
			return _color;
		}
		set {
			_color = value;
		}
	}

	public Color GUIColor {
		get {
			return _guiColor;
		}
		set {
			_guiColor = value;
		}
	}

	public Color CallsignColor {
		get {
			return _callsignColor;
		}
		set {
			_callsignColor = value;
		}
	}

	public int RequiredProgression {
		get {
			return _requiredProgression;
		}
		set {
			_requiredProgression = value;
		}
	}
}

/// <summary>
/// Container for vehicle colors. Scope: colors for callsign, colors for vehicle paint, and colors for lobby GUI.
/// It should store 1-by-1 colors for every selectable vehicle color for any GUI. So it should contain 3-tuples:
/// different colors whether it is callsign color, or vehicle color, or lobby GUI color.
/// </summary>
[Serializable]
public class VehicleColorContainer : ScriptableObject {
	/// <summary>
	/// Path inside a Resources folder without file extension, as Resources.Load expects.
	/// </summary>
	public const string ScriptableObjectPath = "Scriptable Objects/VehicleColorContainer";

	private static VehicleColorContainer _instance;

	[SerializeField]
	public List<VehicleColor> VehicleColors;

	public static VehicleColorContainer Instance {
		get {
			if (_instance == null) {
				// Loaded once and cached. A missing asset is only logged and null returned, and
				// every later access tries the load again.
				_instance = Resources.Load(ScriptableObjectPath, typeof (VehicleColorContainer)) as VehicleColorContainer;
				if (_instance == null) {
					Debug.LogError("Cannot load VehicleColorContainer from Scriptable Objects/VehicleColorContainer. Please create VehicleColorContainer ( Tools -> Create VehicleColorContainer )");
				}
			}

			return _instance;
		}
	}

	/// <summary>
	/// This will check if VehicleColors parameter is not initialized.
	/// If so it will be filled with default colors.
	/// </summary>
	public void Init() {
		// Only a null or empty list is filled; a list with at least one entry is left unchanged.
		if (VehicleColors == null || VehicleColors.Count == 0) {
			// Each default pairs paint and GUI colour with a contrasting callsign colour: white
			// paint gets dark (0.1, 0.1, 0.1, 0.9), the rest light grey at 0.3 alpha. All are
			// unlocked at progression 0.
			VehicleColors = new List<VehicleColor>() {
				new VehicleColor(Color.white, Color.white, new Color(0.1f, 0.1f, 0.1f, 0.9f), 0),
				new VehicleColor(Color.black, Color.black, new Color(0.75f, 0.75f, 0.75f, 0.3f), 0),
				new VehicleColor(Color.red, Color.red, new Color(0.75f, 0.75f, 0.75f, 0.3f), 0),
				new VehicleColor(Color.green, Color.green, new Color(0.75f, 0.75f, 0.75f, 0.3f), 0),
				new VehicleColor(Color.blue, Color.blue, new Color(0.75f, 0.75f, 0.75f, 0.3f), 0)
			};
		}
	}
}
