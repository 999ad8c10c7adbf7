/*
 * Runs the left side panel listing received gifts and Facebook welcome rewards, plus links to a
 * fan page and other apps. _GiftListUpdated rebuilds the list from scratch: it destroys old
 * entries, creates one per gift and one per available FACEBOOK_WELCOME_GIFT reward, and places
 * each in the scroll content between the marker objects. It then updates the title count and the
 * empty-state animation. It runs on Awake and whenever the gifts, incentive-ads or reward services
 * report changes, while listeners are attached between Start or Show and Hide or OnDestroy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using com.selrilio.core.services;
using com.selrilio.core.preferences;
using wordox.globals;
using wordox.model;
using wordox.model.dto;
using DG.Tweening;

[RequireComponent( typeof(Animator) )]
public class CtrlerGiftsPanelLeft : MonoBehaviour, ISidePanel
{
	#region serialize
	[Header("Facebook config")]
	[SerializeField] GameObject    _tplListEntry;
	[SerializeField] GameObject[]  _argoAddAboveList;
	[SerializeField] GameObject[]  _argoAddBelowList;
	[SerializeField] RectTransform _rtFbContent;
	[SerializeField] RectTransform _rtNoFbContent;
	[SerializeField] Animator            _animatorNoMoreGifts;
	[SerializeField] ScrollRect    _scrollrect;
	[SerializeField] UGuiLocalize  _titleFB;
	[SerializeField] GameObject    _titleNoFb;
	[SerializeField] UGuiLocalize  _bonusFacebookConnectPointText;



	[Header("Pub")]
	[SerializeField] GameObject _down;
	[SerializeField] GameObject _facebookFanPage;
	[SerializeField] GameObject _crazy8;
	[SerializeField] GameObject _belote;

	[Header("Entries")]
	[SerializeField] GameObject _fbWelcomePackEntry;
	[SerializeField] GameObject _bonusFacebookConnectPoint;
	#endregion

	#region Animator
    [NonSerialized]
    public Animator    animatorOpenGifts;
	#endregion

	#region behavior attributes
	List<GameObject>   _lstGiftsEntries = new List<GameObject>();
	#endregion

	private CtrlerGiftsPanelLeft() {
	}

	#region Shortcut getters
    public bool IsShowed
	{
		get {
			return null == animatorOpenGifts ? false : animatorOpenGifts.GetBool("isGiftActive"); 
		}
	}
	#endregion

	#region self
    protected void OnDestroy ()
	{
        // Detaching the listeners here stops the services from calling back into a destroyed
        // panel.
        Destroy();
    }

	public void HandleOnSendItemClicked () {
		Svc<SvcPopup>.Instance.ShowSendGiftPopup( false );
    }

    public void HandleOnRequestItemClicked () {
		Svc<SvcPopup>.Instance.ShowAskGiftPopup( false );
    }
	
    void Destroy () {

        _RemoveSvcListeners();
    }

    void Start ()
	{
        // Listeners are attached when the panel starts; Hide detaches them and Show attaches them
        // again.
        _AddSvcListeners();
    }

    void Awake ()
	{
		// The list is built in Awake, before Start attaches any listener, so it is already filled
		// when the panel first appears.
		_GiftListUpdated();
    }

    public void Show ()
	{
		WordoxEvents.GiftsShow(name);

        if (null != animatorOpenGifts) {
            animatorOpenGifts.SetBool("isGiftActive", true);
        }
        _AddSvcListeners();
    }

    public void Hide ()
	{
        // Hiding first asks the gifts service to force-accept gifts through ClosePanel, and only
        // then clears the animator flag.
        ClosePanel();

        if (null != animatorOpenGifts) {
            animatorOpenGifts.SetBool("isGiftActive", false);
        }

        _RemoveSvcListeners();
    }

	public void ClosePanel ()
	{
        Svc<SvcPlayerGifts>.Instance.ForceAcceptGifts();
    }
	#endregion



	
	#region ISidePanel
	/// <summary>
	/// Each promotion link is shown only when its URL is configured, and the section holding them
	/// only when at least one link is active in the hierarchy. The callback always receives true.
	/// </summary>
	public void Init (Action<bool> cb)
	{
		// ==========
		// PUB
		// - Homepage facebook -
		_facebookFanPage.SetActive( !string.IsNullOrEmpty(Svc<SvcConfigManager>.Instance.UrlsFanPageFacebook) );
		// - Other wordox -
		_crazy8.         SetActive( !string.IsNullOrEmpty(Svc<SvcConfigManager>.Instance.UrlCrazy8Android) );
		_belote.         SetActive( !string.IsNullOrEmpty(Svc<SvcConfigManager>.Instance.UrlBeloteAndroid) );
		
		// - Section globale -
		_down.SetActive(_facebookFanPage.activeInHierarchy || _crazy8.activeInHierarchy || _belote.activeInHierarchy);
		
		// ==========
		// FACEBOOK / Section Titre, et FB connected, rajout ou non des lines!!!
		var hasFbToken = AppContext.instance.localPlayer.hasIdAndFBToken();
		
		// The Facebook content and title appear only when the local player has an id and a
		// Facebook token; otherwise the no-Facebook content and title appear instead.
		_rtFbContent  .gameObject.SetActive(hasFbToken);
		_rtNoFbContent.gameObject.SetActive(!hasFbToken);
		
		_titleFB    .gameObject.SetActive(hasFbToken);
		_titleNoFb  .           SetActive(!hasFbToken);
		
		
		// Is only if facebook token is not connected)
		if (!hasFbToken) {
			// Without a token, the connect bonus shows only for a positive welcome coin amount,
			// which is also passed into its localized text; with a token the bonus keeps its
			// previous state.
			_bonusFacebookConnectPoint.gameObject.SetActive(Svc<SvcConfigManager>.Instance.FacebookWelcomeCoins > 0);
			if ( Svc<SvcConfigManager>.Instance.FacebookWelcomeCoins > 0 ) {
				_bonusFacebookConnectPointText.Localize(Svc<SvcConfigManager>.Instance.FacebookWelcomeCoins);
			}
		}
		
		cb( true );
	}

	// ===================
	// FB
	public void LoginFacebook ()
	{
		WordoxEvents.GiftsFacebook();
		Svc<SvcFacebookAssociate>.Instance.CheckAssociate( "Home" );
	}
	#endregion
	
	#region locals
	protected void ClearEntries() {
		// clear cached after click accept gifts
		foreach(GameObject entry in _lstGiftsEntries) {
			Destroy(entry);
		}
		
		_lstGiftsEntries.Clear();
	}

	private void _SetEntryParentFB(GameObject entry)
	{
		// An entry already under the content is first moved to the end; a new entry is parented
		// with worldPositionStays false so it takes the layout's local space.
		if (entry.transform.parent == _scrollrect.content.gameObject.transform) {
			entry.transform.SetAsLastSibling();
		}
		else {
			entry.transform.SetParent(_scrollrect.content.gameObject.transform, false);
		}

		// Taking the first below-marker's index pushes that marker down, so entries gather above
		// the below markers in creation order. With no below markers, each new entry goes right
		// after the last above marker, ahead of earlier ones. With neither, it stays last.
		if (_argoAddBelowList.Length > 0) {
			entry.transform.SetSiblingIndex(_argoAddBelowList[0].transform.GetSiblingIndex());
		}
		else if (_argoAddAboveList.Length > 0) {
			entry.transform.SetSiblingIndex(_argoAddAboveList[_argoAddAboveList.Length - 1].transform.GetSiblingIndex() + 1);
		}
	}

	// - pipe -
	void _GiftListUpdated ()
	{
		// Every rebuild starts by destroying all tracked entries, so an update never duplicates
		// rows.
		ClearEntries();

        // creating entries for all gifts
		if(Svc<SvcPlayerGifts>.Instance.gifts != null) {
			_lstGiftsEntries.AddRange(
				Svc<SvcPlayerGifts>.Instance.gifts.Select( it => {
					var entry = Instantiate(_tplListEntry).GetComponent<CtrlerListEntryGift>();
					
					// add line FB
					_SetEntryParentFB(entry.gameObject);
					
					// The gift is cast with as, so one that is not a GiftMessageDto reaches
					// SetWithDto as null.
					entry.SetWithDto( it as GiftMessageDto );
					// The lambda captures this entry, so each accept button handles exactly its
					// own row.
					entry.SetBtnAcceptHandle(() => { _HandleAcceptGiftClick(entry); });
					
					return entry.gameObject;
				}).ToList()
			);
		}

		foreach (var reward in Svc<SvcReward>.Instance.GetAvailableRewards()) {
			// Only rewards of this type get a row; other available rewards are not listed here.
			if ("FACEBOOK_WELCOME_GIFT".Equals(reward.type)) {
				var entry = Instantiate(_fbWelcomePackEntry).GetComponent<CtrlerListEntryReward>();
				
				// add line FB
				_SetEntryParentFB(entry.gameObject);

				entry.SetReward(reward);
				entry.SetBtnAcceptHandle(() => { _HandleAcceptRewardClick(entry); });

				_lstGiftsEntries.Add(entry.gameObject);
			}
		}

		// - title FB -
		_titleFB.Localize(_lstGiftsEntries.Count);


		// displays no more gifts caption
		_SetNoMoreGiftsState();
	}
	
	void _SetNoMoreGiftsState () // displays no more gifts caption
	{
		// IsEmpty is true only when no entry is tracked.
		_animatorNoMoreGifts.SetBool("IsEmpty", _lstGiftsEntries.Count <= 0 );
	}


	private void _HandleAcceptGiftClick(CtrlerListEntryGift entry)
	{
		// removes item being removed
		entry.SetAcceptOrReward( false );
		// Dropping the entry from the list first keeps the title count right at once, while the
		// empty-state check waits for the removal animation's completion event.
		_lstGiftsEntries.Remove( entry.gameObject );
		
		entry.Remove();
		entry.onAnmRemovingDone += new Action(_SetNoMoreGiftsState);
		
		AcceptItemsClientSide( entry ); // client side item acceptance


		// - title FB -
		_titleFB.Localize(_lstGiftsEntries.Count);
	}


	private void _HandleAcceptRewardClick(CtrlerListEntryReward entryReward)
	{
		// Unlike a gift, a reward row leaves the list only in the service's success callback, and
		// Remove is given _GiftListUpdated so the list is rebuilt afterwards.
		Svc<SvcReward>.Instance.AcceptReward(entryReward.Reward.id, (rewardDto) => {
				_lstGiftsEntries.Remove(entryReward.gameObject);
				entryReward.Remove(_GiftListUpdated);
			});
	}

	void AcceptItemsClientSide (CtrlerListEntryGift lstEntry) {
		var dto = lstEntry.Dto;
		
		// adds item to server
		Svc<SvcPlayerGifts>.Instance.AcceptGift( dto );
	}
	#endregion


	#region PUB
	public void FacebookClick () {
		WordoxEvents.LeftPanelClickApp("Facebook");
		Application.OpenURL( Svc<SvcConfigManager>.Instance.UrlsFanPageFacebook );
	}

	public void Crazy8Click () {
		WordoxEvents.LeftPanelClickApp("Crazy8");
		Application.OpenURL( Svc<SvcConfigManager>.Instance.UrlCrazy8Android );
	}

	public void BeloteClick () {
		WordoxEvents.LeftPanelClickApp("Belote");
		Application.OpenURL( Svc<SvcConfigManager>.Instance.UrlBeloteAndroid );
	}
	#endregion
	

	
	#region services listeners
	void _AddSvcListeners () {
		// All five subscriptions lead to the same rebuild; _RemoveSvcListeners must mirror this
		// list so that each one is detached.
		Svc<SvcPlayerGifts   >.Instance.onPlayerDataUpdated.AddListener( _GiftListUpdated );
		Svc<SvcIncentiveAds  >.Instance.onPlayerDataChanged.AddListener( _GiftListUpdated );
		Svc<SvcIncentiveAds  >.Instance.onPlayerDataUpdated.AddListener( _GiftListUpdated );
		Svc<SvcReward        >.Instance.onPlayerDataChanged.AddListener(_GiftListUpdated);
		Svc<SvcReward        >.Instance.onPlayerDataUpdated.AddListener(_GiftListUpdated);
	}
	
	void _RemoveSvcListeners () {
		Svc<SvcPlayerGifts   >.Instance.onPlayerDataUpdated.RemoveListener( _GiftListUpdated );
		Svc<SvcIncentiveAds  >.Instance.onPlayerDataChanged.RemoveListener( _GiftListUpdated );
		Svc<SvcIncentiveAds  >.Instance.onPlayerDataUpdated.RemoveListener( _GiftListUpdated );
		Svc<SvcReward        >.Instance.onPlayerDataChanged.RemoveListener(_GiftListUpdated);
		Svc<SvcReward        >.Instance.onPlayerDataUpdated.RemoveListener(_GiftListUpdated);
	}
	#endregion
}
