/*
 * Central colour values: fixed hex strings for UI elements and per-player colours, plus a map from
 * league level to a palette colour name. Helpers resolve such names through the current palette
 * singleton into a Unity Color. getColorForLeague and the coin and joker getters all go through
 * getColorFromName. A missing palette entry therefore logs an error and yields white instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using PrivoRio.ColorPalette;
using UnityEngine;

namespace wordox.globals
{
    public static class GUIColors
    {
        /// <summary>
        /// Hex RGB strings without a leading "#" or an alpha part.
        /// </summary>
        public const string WHITE = "FFFFFF";
        public const string DISABLED_NUDGE = "18465A";
        public const string GRAY = "959595";
        public const string GREEN = "34CB6D";
        public const string BUTTON_BLUE = "71D4D4";
		public const string BUTTON_BLUE_2 = "7BBDCB";
        public const string FB_BLUE = "3F64A6";
        public const string RED = "E14141";

        public const string CHECKBOX_BG_ENABLED = "397798";
        public const string CHECKBOX_BG_DISABLED = "989898";

        public static readonly Dictionary<EPlayerColor, string> PlayerColorsHex = new Dictionary<EPlayerColor, string>
        {
            { EPlayerColor.GREY, "7F7F7F" },
            { EPlayerColor.PINK, "FE2164" },
            { EPlayerColor.BLUE, "389AC8" },
            { EPlayerColor.ORANGE, "F9BF3B" },
            { EPlayerColor.GREEN, "35CC6F" }
        };

        /// <summary>
        /// Keys are level numbers as strings, "0" to "4", matching MIN_LEAGUE_LEVEL and
        /// MAX_LEAGUE_LEVEL. The values are palette colour names.
        /// </summary>
        public static readonly Dictionary<string, string> LeagueColorNames = new Dictionary<string, string>
        {
            { "0", "bronze" },
            { "1", "silver" },
            { "2", "gold" },
            { "3", "platinium" },
            { "4", "diamond" }
        };

        /// <summary>
        /// Looks the name up in the palette that is current at call time. On a miss it logs and
        /// falls back to white.
        /// </summary>
        public static Color getColorFromName(string name) {
            ColorInfo colorinfo = ColorPaletteData.Singleton.getCurrentPalette().getColorFromName(name);
            if (colorinfo!=null)
                return colorinfo.color;
            Debug.LogError( String.Format("Fail to find color with name {0} in current palette",name));
            return Color.white;
        }

        public static Color getColorForLeague(int level) {
            // For example, level 2 gives "gold", which is then looked up in the palette. A level
            // outside 0 to 4 makes the dictionary indexer throw KeyNotFoundException before any
            // palette lookup happens.
            return getColorFromName(LeagueColorNames[level.ToString()]);
        }

		public static Color getCoinColor() {
			return getColorFromName("TextCoin");
		}

        public static Color getJokerColor() {
            return getColorFromName("TextJoker");
        }
    }
}
