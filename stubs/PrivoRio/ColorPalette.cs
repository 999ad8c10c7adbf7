// Stand-in for PrivoRio's Color Palette asset: named palettes of named colours, and the component that paints a Graphic from the current palette.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace PrivoRio.ColorPalette
{
	[Serializable]
	public class ColorInfo
	{
		public string name;
		public Color color;
	}

	[Serializable]
	public class ColorPalette
	{
		public string name;
		public List<ColorInfo> colorInfoList = new List<ColorInfo>();

		/// <summary>The first colour of that name; null when the palette has none.</summary>
		public ColorInfo getColorFromName(string colorName)
		{
			return colorInfoList.Find(c => c.name == colorName);
		}
	}

	/// <summary>The palettes asset, loaded once from Resources/ColorPaletteData.</summary>
	public class ColorPaletteData : ScriptableObject
	{
		private static ColorPaletteData _singleton;

		public List<ColorPalette> palettes = new List<ColorPalette>();
		public int currentPaletteIndex;

		public static ColorPaletteData Singleton
		{
			get
			{
				if (_singleton == null)
				{
					_singleton = Resources.Load<ColorPaletteData>("ColorPaletteData") ?? CreateInstance<ColorPaletteData>();
				}
				return _singleton;
			}
		}

		/// <summary>The selected palette; an empty one when the asset has none.</summary>
		public ColorPalette getCurrentPalette()
		{
			return currentPaletteIndex >= 0 && currentPaletteIndex < palettes.Count ? palettes[currentPaletteIndex] : new ColorPalette();
		}
	}

	/// <summary>Paints the Graphic beside it with colour number colorIndex of the current palette.</summary>
	public class ColorPaletteObject : MonoBehaviour
	{
		public int colorIndex;

		public void updateColor()
		{
			List<ColorInfo> colors = ColorPaletteData.Singleton.getCurrentPalette().colorInfoList;
			Graphic graphic = GetComponent<Graphic>();
			if (graphic != null && colorIndex >= 0 && colorIndex < colors.Count)
			{
				graphic.color = colors[colorIndex].color;
			}
		}
	}
}
