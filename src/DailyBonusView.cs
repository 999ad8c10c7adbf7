using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Shows the coins granted by the daily bonus; continuing or pressing back just returns to the
/// previous screen.
/// </summary>
public class DailyBonusView : WordoxViewManager
{
	[SerializeField]
    private Text _gain = null;
	[SerializeField,Header("Sound")]
	private AudioSource _jingle = null;


	protected override void OnStart()
	{
        setInitialized(true);
        // Marked initialized before the jingle starts so the view is ready even if sound playback
        // fails.
        Svc<SvcSound>.Instance.Play(_jingle, 0.2f);
    }

    protected override void OnAwake()
	{
    }
	/// <summary>
	/// Sets the coins quantity
	/// </summary>
	/// <value>The coins quantity.</value>
	protected int coinsQuantity {
		set {
			_gain.text = value.ToString ();
		}
	}

	/// <summary>
	/// Called when continue button clicked
	/// </summary>
	public void OnContinue ()
	{
		application.GoBack();
	}

	/// <summary>
	/// Called when back button clicked
	/// </summary>
	public override void OnBackClicked ()
	{
		OnContinue ();
	}

	/// <summary>
	/// Parses the init parameter.
	/// </summary>
	/// <returns><c>true</c>, if init parameter was parsed, <c>false</c> otherwise.</returns>
	/// <param name="key">Key.</param>
	/// <param name="val">Value.</param>
	protected override bool parseInitParam(string key, string val)
	{
		if (key == "coins") {
			int c;
			// A non-numeric value is still reported as handled but leaves the coin text unchanged.
			if (int.TryParse(val, out c))
			{
				coinsQuantity = c;
			}
		}
        else
        {
			return false;
		}
		return true;
	}
}
