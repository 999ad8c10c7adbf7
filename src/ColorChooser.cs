/*
 * Colors a Unity UI Graphic on the same GameObject from one shared palette, a static dictionary
 * from WordoxColorKey to Color. The static constructor fills the palette once with
 * GameboardGeneration. Gameboard1 and Gameboard2 fill the same keys with other values. Each fill
 * uses Dictionary.Add for every key, so running a second fill on a filled dictionary would throw
 * ArgumentException on the first duplicate key. Each component stores one key, and ApplyColor
 * copies that key's RGB onto its Graphic while keeping the Graphic's own alpha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// RequireComponent ensures ApplyColor's GetComponent&lt;Graphic&gt; finds a Graphic.
/// ExecuteInEditMode makes Awake run in the editor, so the palette color also shows outside play
/// mode.
/// </summary>
[RequireComponent(typeof(Graphic))]
[ExecuteInEditMode]
public class ColorChooser : MonoBehaviour 
{
    public enum WordoxColorKey
    {
        /// <summary>
        /// The serialized _colorKey is stored as the enum's integer value, from 0 for BACK to 17
        /// for JELLY_GREEN_DARK. Inserting or reordering members would change which color already
        /// saved components get.
        /// </summary>
        BACK = 0,
        GAMEBOARD_SCORE,
        GAMEBOARD_MENU_PICTO,
        GAMEBOARD_DARK,
        GAMEBOARD_LIGHT,
        GAMEBOARD_DARK_OVER,
        GAMEBOARD_LIGHT_OVER,
        GAMEBOARD_STAR,
        GAMEBOARD_VORTEX,
        GAMEBOARD_CENTER,
        JELLY_PINK,
        JELLY_BLUE,
        JELLY_YELLOW,
        JELLY_GREEN,
        JELLY_PINK_DARK,
        JELLY_BLUE_DARK,
        JELLY_YELLOW_DARK,
        JELLY_GREEN_DARK
    }

    //------------------------------------------------------------------------------------------
    public static readonly Dictionary<WordoxColorKey, Color> COLORS = new Dictionary<WordoxColorKey, Color>();

    //------------------------------------------------------------------------------------------
    [SerializeField]
    protected WordoxColorKey _colorKey;

    //------------------------------------------------------------------------------------------
    static ColorChooser()
    {
		// A static constructor runs once, before the class is first used, so COLORS is filled
		// before any Awake or GetColor call reads it.
		GameboardGeneration();
    }

    //------------------------------------------------------------------------------------------
    private static void Gameboard1()
    {
        COLORS.Add(WordoxColorKey.BACK, new Color(239f / 255f, 231f / 255f, 218f / 255f));
        // The name says opacity, but the value is used as an equal RGB gray level (44/255 ≈ 0.17,
        // a dark gray). The three-argument Color constructor sets alpha to 1.
        float opacity = 44f / 255f;
        COLORS.Add(WordoxColorKey.GAMEBOARD_SCORE, new Color(opacity, opacity, opacity));
        COLORS.Add(WordoxColorKey.GAMEBOARD_MENU_PICTO, new Color(opacity, opacity, opacity));
        COLORS.Add(WordoxColorKey.GAMEBOARD_DARK, new Color(223f / 255f, 215f / 255f, 202f / 255f));
        // This reads the BACK entry added above, so BACK must be added first or the indexer throws
        // KeyNotFoundException. The same ordering rule holds for DARK_OVER, LIGHT_OVER and CENTER.
        COLORS.Add(WordoxColorKey.GAMEBOARD_LIGHT, COLORS[WordoxColorKey.BACK]);
        float darkOpacity = 0.88f;
        // Multiplying two Colors works per component, alpha included. For example, red 223/255 ≈
        // 0.875 times 0.88 gives about 0.77, and alpha stays 1 × 1 = 1.
        COLORS.Add(WordoxColorKey.GAMEBOARD_DARK_OVER, COLORS[WordoxColorKey.GAMEBOARD_DARK] * new Color(darkOpacity, darkOpacity, darkOpacity));
        COLORS.Add(WordoxColorKey.GAMEBOARD_LIGHT_OVER, COLORS[WordoxColorKey.GAMEBOARD_LIGHT] * new Color(darkOpacity, darkOpacity, darkOpacity));
        COLORS.Add(WordoxColorKey.GAMEBOARD_STAR, new Color(243f / 255f, 198f / 255f, 0f / 255f));
        COLORS.Add(WordoxColorKey.GAMEBOARD_VORTEX, new Color(192f / 255f, 185f / 255f, 173f / 255f));
        COLORS.Add(WordoxColorKey.GAMEBOARD_CENTER, COLORS[WordoxColorKey.GAMEBOARD_VORTEX]);
        COLORS.Add(WordoxColorKey.JELLY_PINK, new Color(254f / 255f, 34f / 255f, 100f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_BLUE, new Color(56f / 255f, 154f / 255f, 200f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_YELLOW, new Color(249f / 255f, 191f / 255f, 59f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_GREEN, new Color(53f / 255f, 204f / 255f, 111f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_PINK_DARK, new Color(182f / 255f, 0f / 255f, 50f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_BLUE_DARK, new Color(0f / 255f, 98f / 255f, 139f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_YELLOW_DARK, new Color(244f / 255f, 151f / 255f, 0f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_GREEN_DARK, new Color(10f / 255f, 124f / 255f, 54f / 255f));
    }

    //------------------------------------------------------------------------------------------
    private static void Gameboard2()
    {
        // This set uses a white background with bluish board tints and a lighter score gray
        // (36/255).
        COLORS.Add(WordoxColorKey.BACK, new Color(255f / 255f, 255f / 255f, 255f / 255f));
        float opacity = 36f / 255f;
        COLORS.Add(WordoxColorKey.GAMEBOARD_SCORE, new Color(opacity, opacity, opacity));
        COLORS.Add(WordoxColorKey.GAMEBOARD_MENU_PICTO, new Color(opacity, opacity, opacity));
        COLORS.Add(WordoxColorKey.GAMEBOARD_DARK, new Color(222f / 255f, 239f / 255f, 250f / 255f));
        COLORS.Add(WordoxColorKey.GAMEBOARD_LIGHT, COLORS[WordoxColorKey.BACK]);
        float darkOpacity = 0.88f;
        COLORS.Add(WordoxColorKey.GAMEBOARD_DARK_OVER, COLORS[WordoxColorKey.GAMEBOARD_DARK] * new Color(darkOpacity, darkOpacity, darkOpacity));
        COLORS.Add(WordoxColorKey.GAMEBOARD_LIGHT_OVER, COLORS[WordoxColorKey.GAMEBOARD_LIGHT] * new Color(darkOpacity, darkOpacity, darkOpacity));
        COLORS.Add(WordoxColorKey.GAMEBOARD_STAR, new Color(243f / 255f, 198f / 255f, 0f / 255f));
        COLORS.Add(WordoxColorKey.GAMEBOARD_VORTEX, new Color(180f / 255f, 220f / 255f, 245f / 255f));
        COLORS.Add(WordoxColorKey.GAMEBOARD_CENTER, COLORS[WordoxColorKey.GAMEBOARD_VORTEX]);
        COLORS.Add(WordoxColorKey.JELLY_PINK, new Color(254f / 255f, 34f / 255f, 100f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_BLUE, new Color(56f / 255f, 154f / 255f, 200f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_YELLOW, new Color(249f / 255f, 191f / 255f, 59f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_GREEN, new Color(53f / 255f, 204f / 255f, 111f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_PINK_DARK, new Color(182f / 255f, 0f / 255f, 50f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_BLUE_DARK, new Color(0f / 255f, 98f / 255f, 139f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_YELLOW_DARK, new Color(244f / 255f, 151f / 255f, 0f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_GREEN_DARK, new Color(10f / 255f, 124f / 255f, 54f / 255f));
    }

    //------------------------------------------------------------------------------------------
    private static void GameboardGeneration()
    {

        COLORS.Add(WordoxColorKey.BACK, new Color(255f / 255f, 255f / 255f, 255f / 255f));
        float opacity = 36f / 255f;
        COLORS.Add(WordoxColorKey.GAMEBOARD_SCORE, new Color(opacity, opacity, opacity));
        // Unlike the other two fills, this one gives the menu pictogram a lighter gray than the
        // score: 129/255 ≈ 0.51 against 36/255 ≈ 0.14.
        opacity = 129f / 255f;
        COLORS.Add(WordoxColorKey.GAMEBOARD_MENU_PICTO, new Color(opacity, opacity, opacity));
        COLORS.Add(WordoxColorKey.GAMEBOARD_DARK, new Color(239f / 255f, 239f / 255f, 239f / 255f));
        COLORS.Add(WordoxColorKey.GAMEBOARD_LIGHT, COLORS[WordoxColorKey.BACK]);
        float darkOpacity = 0.88f;
        COLORS.Add(WordoxColorKey.GAMEBOARD_DARK_OVER, COLORS[WordoxColorKey.GAMEBOARD_DARK] * new Color(darkOpacity, darkOpacity, darkOpacity));
        // LIGHT is pure white here, so LIGHT_OVER is 1 × 0.88 = 0.88 per channel, about 224/255.
        COLORS.Add(WordoxColorKey.GAMEBOARD_LIGHT_OVER, COLORS[WordoxColorKey.GAMEBOARD_LIGHT] * new Color(darkOpacity, darkOpacity, darkOpacity));
        COLORS.Add(WordoxColorKey.GAMEBOARD_STAR, new Color(254f / 255f, 208f / 255f, 0f / 255f));
        COLORS.Add(WordoxColorKey.GAMEBOARD_VORTEX, new Color(212f / 255f, 212f / 255f, 212f / 255f));
        COLORS.Add(WordoxColorKey.GAMEBOARD_CENTER, COLORS[WordoxColorKey.GAMEBOARD_VORTEX]);
        COLORS.Add(WordoxColorKey.JELLY_PINK, new Color(254f / 255f, 34f / 255f, 100f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_BLUE, new Color(56f / 255f, 154f / 255f, 200f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_YELLOW, new Color(249f / 255f, 191f / 255f, 59f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_GREEN, new Color(53f / 255f, 204f / 255f, 111f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_PINK_DARK, new Color(182f / 255f, 0f / 255f, 50f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_BLUE_DARK, new Color(0f / 255f, 98f / 255f, 139f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_YELLOW_DARK, new Color(244f / 255f, 151f / 255f, 0f / 255f));
        COLORS.Add(WordoxColorKey.JELLY_GREEN_DARK, new Color(10f / 255f, 124f / 255f, 54f / 255f));

    }

    //------------------------------------------------------------------------------------------
    private void Awake()
    {
        // The color is applied only at Awake. If _colorKey or the palette changes later,
        // ApplyColor has to be called again to update the Graphic.
        ApplyColor();
    }

    //------------------------------------------------------------------------------------------
    public static Color GetColor(WordoxColorKey key)
    {
        // The dictionary indexer throws KeyNotFoundException for a key that was never added.
        // GameboardGeneration adds all eighteen keys.
        return COLORS[key];
    }

    //------------------------------------------------------------------------------------------
    public void ApplyColor()
    {
        Graphic graphic = GetComponent<Graphic>();
        Color currentColor = graphic.color;
        // Color is a struct, so this is a copy, and changing its alpha does not alter the palette
        // entry.
        Color baseColor = COLORS[_colorKey];
        float baseColorAlpha = baseColor.a;
        // The Graphic's existing alpha is kept, so a transparency set elsewhere survives. For
        // example, a Graphic at alpha 0.5 keyed to JELLY_PINK becomes pink at 0.5, not opaque.
        baseColor.a = currentColor.a;
        graphic.color = baseColor;
        baseColor.a = baseColorAlpha;
    }
}
