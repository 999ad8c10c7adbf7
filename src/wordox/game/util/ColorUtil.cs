using System;
using System.Globalization;
using UnityEngine;
using wordox.globals;

namespace wordox.game.util
{
	/// <summary>
	/// Player colours (EPlayerColor names, as the server sends them) and hex colour strings
	/// ("RRGGBB" or "RRGGBBAA", with or without a leading '#' or "0x").
	/// </summary>
	public static class ColorUtil
	{
		/// <summary>
		/// A failed parse writes the enum default (GREY) into color.
		/// </summary>
		public static bool TryParse(string name, out EPlayerColor color)
		{
			return Enum.TryParse(name, out color);
		}

		public static EPlayerColor GetPlayerColor(string name)
		{
			EPlayerColor color;
			TryParse(name, out color);
			return color;
		}

		public static Color GetRealColor(string name)
		{
			return GetRealColor(GetPlayerColor(name));
		}

		public static Color GetRealColor(EPlayerColor color)
		{
			return HexToColor(GUIColors.PlayerColorsHex[color]);
		}

		public static Color HexToColor(string hex)
		{
			if (hex.StartsWith("#"))
				hex = hex.Substring(1);
			else if (hex.StartsWith("0x") || hex.StartsWith("0X"))
				hex = hex.Substring(2);
			byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
			byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
			byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
			byte a = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
			return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
		}

		public static Color ParseHex(this string hex)
		{
			return HexToColor(hex);
		}
	}
}
