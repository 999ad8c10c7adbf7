using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Controls the popup that appears when the player earns multiple XP in a single move.
/// Handles:
///		- Animating the popup's appearance
///		- Targeting the position of the popup on the board
///		- Managing raycasting to the overlapped timer HUD
/// </summary>
public class VideoButtonController : MonoBehaviour
{
    ///////////////////////////////////////////////////////////
    // REFERENCES
    ///////////////////////////////////////////////////////////

    [Header("General")]
    [SerializeField] private Animator _animator;

    /// <summary>
    /// Each corner group is one popup root with its logo and text; SetColor writes all five logos,
    /// so every logo reference must be assigned in the Inspector.
    /// </summary>
    [Header("Top Left")]
    [SerializeField] private GameObject _popUp_TopLeft;
    [SerializeField] private Image _logo_TopLeft;
    [SerializeField] private Text _text_TopLeft;

    [Header("Top Right")]
    [SerializeField] private GameObject _popUp_TopRight;
    [SerializeField] private Image _logo_TopRight;
    [SerializeField] private Text _text_TopRight;

    [Header("Bottom Left")]
    [SerializeField] private GameObject _popUp_BottomLeft;
    [SerializeField] private Image _logo_BottomLeft;
    [SerializeField] private Text _text_BottomLeft;

    [Header("Bottom Right")]
    [SerializeField] private GameObject _popUp_BottomRight;
    [SerializeField] private Image _logo_BottomRight;
    [SerializeField] private Text _text_BottomRight;

    /// <summary>
    /// Only ShowAfterVortex selects this popup; SetPosition never picks it from the board quarters.
    /// </summary>
    [Header("Vortex")]
    [SerializeField] private GameObject _popUp_Vortex;
    [SerializeField] private Image _logo_Vortex;
    [SerializeField] private Text _text_Vortex;

    ///////////////////////////////////////////////////////////
    // VARIABLES
    ///////////////////////////////////////////////////////////

    private GameObject _currentPopup;
    /// <summary>
    /// Set on press and cleared on release, or whenever the HUD raycaster is disabled. Update
    /// ignores input until Show has stored the raycaster.
    /// </summary>
    private bool _touchDetected;

    /// <summary>
    /// The raycaster that gathers input for the overlapped timer HUD.
    /// </summary>
    private BaseRaycaster _raycaster;

    ///////////////////////////////////////////////////////////
    // BEHAVIOUR METHODS
    ///////////////////////////////////////////////////////////

    private void Start()
    {
    }

    /// <summary>
    /// Retrieves the popup to use, then snaps it to the correct RectTransform corner.
    /// It also makes the point before popping at the exact place the VFX happened.
    /// </summary>
    /// <param name="line">Line.</param>
    /// <param name="column">Column.</param>
    /// <param name="t">T.</param>
    public void SetPosition(int line, int column, Transform t)
	{
		// Every (line, column) pair passes exactly one of the four tests, so _currentPopup is
		// always replaced; e.g. line 2, column 1 picks _popUp_TopLeft.
		if (line < 4 && column < 4)
			_currentPopup = _popUp_TopLeft;

		// We compare the board first and second quarters to the bottom and top of our UI.
		// This is because the board is drawn from bottom to top.
		if (line < 4 && column >= 4)
			_currentPopup = _popUp_BottomLeft;
		// Line 4 and above selects the right-hand popups; e.g. line 6, column 5 picks
		// _popUp_BottomRight.
		if (line >= 4 && column < 4)
			_currentPopup = _popUp_TopRight;
		if (line >= 4 && column >= 4)
			_currentPopup = _popUp_BottomRight;

		// We save our parent.
		Transform parent = transform.parent;

		// We change the parent to the source, set its position at default, then revert the parent back to initial.
		transform.SetParent(t, false);
        (transform as RectTransform).anchoredPosition = Vector3.zero;
		// worldPositionStays true keeps the spot reached under t while rejoining the old parent;
		// zeroing anchoredPosition after this step would snap to the old parent's anchor instead.
		transform.SetParent(parent, true);
	}

	/// <summary>
	/// Sets the color of every popup's logo to the specified color.
	/// </summary>
	/// <param name="c">C.</param>
	public void SetColor(Color c)
	{
        // All five logos are tinted, not only the current one, so a popup chosen later already has
        // the colour.
        _logo_TopLeft.color = c;
        _logo_TopRight.color = c;
        _logo_BottomLeft.color = c;
        _logo_BottomRight.color = c;
        _logo_Vortex.color = c;
	}

    /// <summary>
    /// Animates the current popup to visible.
    /// </summary>
    public void Show()
	{
		// In case we have a popup.
		if (_currentPopup != null)
		{
			// Animate the pop in.
			_animator.SetBool(Animator.StringToHash("Visible"), true);

			// We activate the popup.
			_currentPopup.SetActive(true);
		}

        // Find our Overlay Canvas.
        _raycaster = GameObject.FindGameObjectWithTag(TagConstants.CANVAS).GetComponent<BaseRaycaster>();
	}

    /// <summary>
    /// Initializes the VFX after a vortex.
    /// </summary>
    public void ShowAfterVortex()
    {
        // Set the popup to be the one above the board.
        _currentPopup = _popUp_Vortex;

        // Since the board doesn't move, we can just push upwards into place.
        (transform as RectTransform).anchoredPosition = Vector3.zero;

        // We Show the VFX.
        Show();
    }

	/// <summary>
	/// Animates the current popup to invisible.
	/// </summary>
	/// <param name="immediate">If set to <c>true</c> immediate.</param>
	public void Hide(bool immediate)
	{
		// In case we have a popup.
		if (_currentPopup != null)
		{
			// Animate the pop out.
			_animator.SetBool(Animator.StringToHash("Visible"), false);

			// If need to disappear now, we don't wait for the animator.
			if (immediate)
				Hide_Final();
		}
    }

	/// <summary>
	/// Deactivates the current popup.
	/// </summary>
	public void Hide_Final()
	{
		// In case we have a popup.
		if (_currentPopup != null)
			_currentPopup.SetActive(false);
	}

	/// <summary>
	/// Called when clicking on the VFX.
	/// </summary>
	public void OnButtonPressed()
	{
	}

    ///////////////////////////////////////////////////////////
    // EXECUTION METHODS
    ///////////////////////////////////////////////////////////

    /// <summary>
    /// Handles clicking on the VFX.
    /// </summary>
    public void Update()
    {
        // Don't manage input in case we have a popup opened.
        if (Svc<SvcPopup>.Instance.IsPopupOpened())
            return;

        // In case we didn't fetch the raycaster yet.
        if (_raycaster == null)
            return;
        
        // If the raycaster of HUD is enabled.
        if (_raycaster.enabled == true)
        {
            // When pressing a touch.
            if ((Input.GetMouseButtonDown(0)))
                _touchDetected = true;
            // When we press the raycaster.
            else if ((Input.GetMouseButtonUp(0)) && (_touchDetected == true))
                _touchDetected = false;
        }
	    // The raycaster of HUD is disabled.
	    else
            _touchDetected = false;
    }
}
