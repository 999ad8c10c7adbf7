/*
 * Shows the player's coin and joker counts in two UI texts and opens the shop from them. Awake
 * subscribes to the player-inventory service's change, update and failure events, and OnDestroy
 * removes the same three listeners. Start and each change or update event re-read both counts from
 * the service, while a failure event replaces both texts with "-". The joker and coin buttons each
 * disable this component before switching to the "Shop" view, so only the first tap goes through.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.globals;

using System.Globalization;

using wordox.model;

using unity.uCommons.store;

public class CtrlerInventory : MonoBehaviour
// ========================================================================== //
{
	/// <summary>
	/// Label for the joker count, written by TxtJokers and by OnInventoryUpdateError.
	/// </summary>
	[SerializeField] protected Text _txtJokers;

	[SerializeField] protected Text _txtCoins;

	/// <summary>
	/// Highest joker count shown as-is. Anything above it is shown as the limit with a trailing
	/// "+".
	/// </summary>
	[SerializeField] protected int _vallimForJokers = 999;

	[SerializeField] protected int _vallimForCoins = 999999;

	// -------------------------------------------------------------------------- //
	public int TxtJokers
	{
		set
		{
			// With the limit at 999, a count of 1200 shows "999+" and a count of 42 shows "42".
			_txtJokers.text = value > _vallimForJokers ? string.Format("{0}+", _vallimForJokers.ToString()) : value.ToString();
		}
	}

	public int TxtCoins
	{
		set
		{
			// Both branches use the "N" format with the localization culture's number format, so
			// group separators and decimal digits follow that culture. With the limit at 999999, a
			// count of 1500000 shows the limit formatted that way, followed by "+".
			if (value > _vallimForCoins)
			{
				_txtCoins.text = string.Format("{0}+", _vallimForCoins.ToString("N", Localization.instance.CultureInfo.NumberFormat));
			}
			else
			{
				_txtCoins.text = value.ToString("N", Localization.instance.CultureInfo.NumberFormat);
			}
		}
	}

	// -------------------------------------------------------------------------- //
	protected void Awake()
	{
		Svc<SvcPlayerInventory>.Instance.onPlayerDataChanged.AddListener(OnInventoryChanged);
		Svc<SvcPlayerInventory>.Instance.onPlayerDataUpdated.AddListener(OnInventoryChanged);
		Svc<SvcPlayerInventory>.Instance.onPlayerDataFailed.AddListener(OnInventoryUpdateError);
	}

	// -------------------------------------------------------------------------- //
	protected void OnDestroy()
	{
		Svc<SvcPlayerInventory>.Instance.onPlayerDataChanged.RemoveListener(OnInventoryChanged);
		Svc<SvcPlayerInventory>.Instance.onPlayerDataUpdated.RemoveListener(OnInventoryChanged);
		Svc<SvcPlayerInventory>.Instance.onPlayerDataFailed.RemoveListener(OnInventoryUpdateError);
	}

	// -------------------------------------------------------------------------- //
	protected void Start()
	{
		UpdateInventoryItems();
	}

	// -------------------------------------------------------------------------- //
	public void UpdateInventoryItems()
	{
		// Unity's overloaded equality makes a destroyed component compare equal to null, so an
		// event that arrives after destruction does not touch the texts.
		if (this == null)
		{
			return;
		}

		SvcPlayerInventory svcPlayerInventory = Svc<SvcPlayerInventory>.Instance;
		TxtCoins = svcPlayerInventory.coinsCount;
		TxtJokers = svcPlayerInventory.jokerCount;
	}

	// -------------------------------------------------------------------------- //
	public void SwitchToView(string nameView)
	{
		WordoxAppRoot.root.switchToLevel(nameView, new ViewConstants.LoadOption[0]);
	}

	// -------------------------------------------------------------------------- //
	public void ClickOnJoker()
	{
		// The first tap disables the component, so a second tap before the view changes returns
		// here and no second shop event is sent.
		if (enabled == false)
		{
			return;
		}
		enabled = false;
		WordoxEvents.ShopFromInventory(ProductContentType.JOKERS);
		SwitchToView("Shop");
	}

	// -------------------------------------------------------------------------- //
	public void ClickOnCoins()
	{
		if (enabled == false)
		{
			return;
		}
		enabled = false;
		WordoxEvents.ShopFromInventory(ProductContentType.COINS);
		SwitchToView("Shop");
	}

	// -------------------------------------------------------------------------- //
	protected void OnInventoryChanged()
	{
		UpdateInventoryItems();
	}

	// -------------------------------------------------------------------------- //
	protected void OnInventoryUpdateError()
	{
		// A failed inventory request leaves no count to show, so both labels are set to a dash
		// until a later change or update event refreshes them.
		_txtCoins.text = "-";
		_txtJokers.text = "-";
	}
}
