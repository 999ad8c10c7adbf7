/*
 * Drives a favorite toggle for one friend code. Init sets the starting state and animator.
 * ToggleFavorite flips the flag, logs an analytics event on the Opponents or EndOfGame screens,
 * and asks the friends service to add or remove the friend. Success refreshes an open opponents
 * view and raises the matching UnityEvent, while failure flips the flag back. The toggle sound
 * waits for the next Update, which plays it once and disables the component.
 */
using UnityEngine;
using UnityEngine.Events;
using wordox.model;


[RequireComponent(typeof(Animator))]
public class FavoriteController : MonoBehaviour
{
    [System.Serializable]
    public class FavoriteEvent : UnityEvent
    {
    }

    [Header("sounds")]
    [SerializeField]
    private AudioSource _favoriteAudio;

    [SerializeField]
    private AudioSource _unfavoriteAudio;

    [Header("events")]
    public FavoriteEvent onAddedToFriends;

    public FavoriteEvent onDeletedFromFriends;

    public FavoriteEvent onUpdateFromFriendsFailed;

    string _friendCode;
    bool   _isFavorite;

    /// <summary>
    /// 0 means no sound is pending, 1 the favorite sound and 2 the unfavorite sound; Update reads
    /// it and resets it.
    /// </summary>
    byte _playFavoriteSoundValue;

    public void Init(bool isFavorite, string friendCode)
    {
        _friendCode = friendCode;
        _isFavorite = isFavorite;
        Animator anim = GetComponent<Animator>();
        // Sets "added" before firing "inited", so the animator starts in the matching state.
        anim.SetBool("added", isFavorite);
        anim.SetTrigger("inited");
    }

    public void ToggleFavorite()
    {
        _isFavorite = !_isFavorite;

        _playFavoriteSoundValue = (byte)(_isFavorite ? 1 : 2);
        // Enabling the component makes Unity call Update on the next frame. With sound effects off
        // it stays disabled and no sound is played.
        enabled = SoundUtils.getInstance().isSoundEffectEnabled;

        string currentLevelName = WordoxAppRoot.root.getCurrentLevelName();
        // Only these two screens log an analytics event; elsewhere the toggle is sent without one.
        if ("Opponents".Equals(currentLevelName))
        {
            WordoxEvents.OpponentProfileFavorite(_isFavorite);
        }
        else if("EndOfGame".Equals(currentLevelName))
        {
            WordoxEvents.EndOfGameAddFavorite(_isFavorite);
        }

        if (_isFavorite)
        {
            Svc<SvcPlayerFriendsStats>.Instance.AddFriend(_friendCode, OnAddFriendSuccess, OnUpdateFailed);
        }
        else
        {
            Svc<SvcPlayerFriendsStats>.Instance.RemoveFriend(_friendCode, OnDeleteFriendSuccess, OnUpdateFailed);
        }
    }

    /// <summary>
    /// The setter changes only the flag, not the animator or the friends list.
    /// </summary>
    public bool isFavorite {
        get { return _isFavorite; }
		set { _isFavorite = value; }
    }

    void OnAddFriendSuccess()
    {
        WordoxAppRoot app = WordoxAppRoot.root;
        // The opponents view is updated only when its level is current and its view object exists.
        if (app.getCurrentLevelName().Equals("Opponents"))
        {
            GameObject currentView = app.currentViewGameObject;
            if (currentView != null)
            {
                OpponentsView opponentView = currentView.GetComponent<OpponentsView>();
                opponentView.OnOpponentFavoriteStatusChanged(_friendCode, true);
                opponentView.RefreshCurrentTab();
            }
        }
        onAddedToFriends.Invoke();
    }

    void OnDeleteFriendSuccess()
    {
        WordoxAppRoot app = WordoxAppRoot.root;
        if (app.getCurrentLevelName().Equals("Opponents"))
        {
            GameObject currentView = app.currentViewGameObject;
            if (currentView != null)
            {
                OpponentsView opponentView = currentView.GetComponent<OpponentsView>();
                opponentView.OnOpponentFavoriteStatusChanged(_friendCode, false);
                opponentView.RefreshCurrentTab();
            }
        }
        onDeletedFromFriends.Invoke();
    }

    void OnUpdateFailed()
    {
        // Undoes the flip made in ToggleFavorite before listeners are told.
        _isFavorite = !_isFavorite;
        onUpdateFromFriendsFailed.Invoke();
    }

    void Update()
    {
        if (_playFavoriteSoundValue == 1)
        {
            Svc<SvcSound>.Instance.Play(_favoriteAudio, 0.5f);
        } else if (_playFavoriteSoundValue == 2)
        {
            Svc<SvcSound>.Instance.Play(_unfavoriteAudio, 0.3f);
        }
        // Resets and disables so the sound plays once per toggle. Example: toggling to favorite
        // sets the value to 1, so this frame queues _favoriteAudio with a 0.5 s delay and then
        // stops running.
        _playFavoriteSoundValue = 0;
        enabled = false;
    }
}
