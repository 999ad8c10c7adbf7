using UnityEngine;

namespace PrivoRio.ColorPalette
{
    /// <summary>
    /// Available methods to manage or update ColorPaletteObject components linked to ColorPaletteManager.
    /// </summary>
    public static class PaletteUtils
    {
        /// <summary>
        /// Updates the color of color palette objects in current scene based on ColorPaletteManager.SelectedPaletteIndex.
        /// </summary>
        public static void UpdatePaletteObjectsInCurrentScene()
        {
            // Palette objects under inactive parents keep their old colour until this runs again
            // after they are enabled.
            ColorPaletteObject[] paletteObjects = GameObject.FindObjectsOfType<ColorPaletteObject>(); // Note: FindObjectsOfType will not find disabled game objects

            for (int i = 0; i < paletteObjects.Length; i++)
            {
                paletteObjects[i].updateColor();
            }

        }

        public static void SavePalettes(ColorPaletteData paletteData)
        {

        }
    }
}
