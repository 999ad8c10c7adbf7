/*
 * Tints the attached Image with the color that ColorUtil maps from a player color, using the Image
 * cached in Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.game.util;
using wordox.globals;

[RequireComponent(typeof(Image))]
public class IconChangeColor : MonoBehaviour 
{
    private Image _image;
    
    private void Awake()
    {
        _image = GetComponent<Image>();
    }
    
    public void ChangeColor(EPlayerColor playerColor)
    {
        _image.color = ColorUtil.GetRealColor(playerColor);
    }
}
