/*
 * Places a small score icon next to a board letter and tints it with a player colour. MoveIcon
 * recolours, picks a corner and rotation from the letter's column, briefly parents the icon to the
 * letter to take that corner, then returns it to its original parent at the same world position.
 * iconPositivePoint switches between bottom corner with the opponent's colour and top corner with
 * the player's colour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using wordox.globals;

public class MovePopupIconOnLetter : UIBehaviour
{
    public bool iconPositivePoint = false;

    public ABoardBuilder boardBuilder;

    public RectTransform textRotation;

    private RectTransform _rectTransform;
    private RectTransform _originParent;


    private EPlayerColor _playerColor;
    private EPlayerColor _opponentColor;

    [SerializeField]
    private IconChangeColor _anim;

    private Vector3 _rotationDir;
    private Quaternion _refRotationText;

    void Awake()
    {
        _rectTransform = transform as RectTransform;
        _originParent = transform.parent as RectTransform;
        // World rotation of the text, restored after each resize so the label does not turn with
        // the icon.
        _refRotationText = textRotation.rotation;
        _rotationDir = new Vector3(0f, 0f, 0f);

        if(iconPositivePoint)
        {
            _rotationDir = new Vector3(0f, 180f, 180f);
        }
    }

    public void MoveIcon(Transform elementToMoveOn, int letterW, EPlayerColor playerColor, EPlayerColor opponentColor)
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);

        ChangeColorOwner(playerColor, opponentColor);
        ResizeIcon(letterW);
        // With worldPositionStays false the new anchors apply inside the letter's rect;
        // reparenting back with true keeps that world position.
        _rectTransform.SetParent(elementToMoveOn, false);
        _rectTransform.SetParent(_originParent, true);

    }

    public bool ChangeColorOwner(EPlayerColor playerColor, EPlayerColor opponentColor)
    {
        // Returns false and skips recolouring when both colours are already current.
        if (_playerColor == playerColor && _opponentColor == opponentColor)
            return false;
        _playerColor = playerColor;
        _opponentColor = opponentColor;

        if (iconPositivePoint)
            _anim.ChangeColor(opponentColor);
        else
            _anim.ChangeColor(playerColor);
        return true;
    }

    void ResizeIcon(int letterW)
    {
        Vector2 frontLayout = new Vector2();
        Vector2 backLayout = new Vector2();

        // Letters in the last two columns, e.g. columns 7 and 8 on a width-9 board, get the icon
        // on their left edge; others get it on the right, with rotation mirrored to match.
        if(letterW >= boardBuilder.width - 2)
        {
            frontLayout.x = 0;
            backLayout.x = 0;
            if (iconPositivePoint)
            {
                _rotationDir.y = 0f;
            }
            else
            {
                _rotationDir.y = 180f;
            }
        } else
        {
            frontLayout.x = 1;
            backLayout.x = 1;
            if (iconPositivePoint)
            {
                _rotationDir.y = 180f;
                _rotationDir.z = 180f;
            }
            else
            {
                _rotationDir.y = 0f;
            }
        }

        if (iconPositivePoint)
        {
            frontLayout.y = 0;
            backLayout.y = 0;
        }
        else
        {
            frontLayout.y = 1;
            backLayout.y = 1;
        }

        // anchorMin equals anchorMax, so the icon is pinned to one corner point and a zero
        // anchoredPosition puts its pivot there.
        _rectTransform.eulerAngles = _rotationDir;
        _rectTransform.anchorMin = frontLayout;
        _rectTransform.anchorMax = backLayout;
        _rectTransform.anchoredPosition = new Vector2(0, 0);

        textRotation.rotation = _refRotationText;
    }
}
