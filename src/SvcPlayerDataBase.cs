/*
 * Manages the load and clear cycle of one piece of per-player server data. Init subscribes to
 * login and logout, a login clears the data and starts a request, and FixedUpdate starts a reload
 * when the data is dirty or older than the expiration time. Subclasses build the request in
 * CreateRequest and send its result to OnSuccessConfig or OnErrorConfig, which release
 * _activeRequest so another load can start. The shared state is _activeRequest, _dirty, _available
 * and _lastGoodResultTime, and the events report clearing, updating, success, failure and local
 * changes.
 */
using System;
using com.selrilio.core.utils;
using network;
using UnityEngine.Events;
using wordox.model;
using wordox.model.dto;
using wordox.services;
using commons.utils;
using com.selrilio.core.services;
using unity.uCommons.notifications;
using unity.uCommons.utils;

public abstract class SvcPlayerDataBase<T> : Svc<T> where T : SvcBase
{
    private INotificationService _notificationService;

    protected bool _accessible;
    private bool __dirty;
    
    protected bool _available;
    protected double _lastGoodResultTime;

    /// <summary>
    /// Non-null while a load is in flight. FixedUpdate and GetDataNowOrLater check it so they do
    /// not start a second request, and the success and error handlers ignore any result that
    /// arrives after it was cleared.
    /// </summary>
    protected IRequest _activeRequest;

    protected abstract IRequest CreateRequest();

    public class PlayerDataEvent : UnityEvent { }

    protected bool _updatable = true;
    protected readonly PlayerDataEvent _onDataCleared = new PlayerDataEvent();
    protected readonly PlayerDataEvent _onDataUpdating = new PlayerDataEvent();
    protected readonly PlayerDataEvent _onDataUpdated = new PlayerDataEvent();
    protected readonly PlayerDataEvent _onInventoryFailed = new PlayerDataEvent();
    protected readonly PlayerDataEvent _onDataChanged = new PlayerDataEvent();

    public PlayerDataEvent onPlayerDataCleared { get { return _onDataCleared; } }

    public PlayerDataEvent onPlayerDataUpdating { get { return _onDataUpdating; } }

    public PlayerDataEvent onPlayerDataUpdated { get { return _onDataUpdated; } }

    public PlayerDataEvent onPlayerDataFailed { get { return _onInventoryFailed; } }

    public PlayerDataEvent onPlayerDataChanged { get { return _onDataChanged; } }

    /// <summary>
    /// Marks the data dirty, so the next FixedUpdate reloads it once the player is logged in,
    /// updates are enabled and no request is running.
    /// </summary>
    protected void FireDataChanged()
    {
        _dirty = true;
        _onDataChanged.Invoke();
    }

    protected SvcPlayerDataBase()
    {
    }

    /// <summary>
    /// Call this before FixedUpdate can reach IsRefreshTimePassed, because that method dereferences
    /// _notificationService, which is assigned only here.
    /// </summary>
    public virtual void Init(AuthService auth)
    {
        auth.onLoginSuccess += OnLoggedIn;
        auth.onLogoutSuccess += OnLoggedOut;

        _notificationService = ServiceRepository.GetService<INotificationService>(true);
        ClearData();
    }

    protected virtual void OnLoggedIn(Player player)
    {
        // Clearing first cancels any request left from the previous session before the new load
        // starts; _accessible is set after LoadData.
        ClearData();
        LoadData();
        _accessible = true;
    }

    protected virtual void OnLoggedOut()
    {
        ClearData();
        _accessible = false;
    }

    protected bool _dirty 
    { 
        get 
        {
            return __dirty;
        }
        set 
        {
			__dirty = value;
        }
        
    }

    /// <summary>
    /// Lets a caller drop the dirty flag, so FixedUpdate reloads only when the refresh time has
    /// passed.
    /// </summary>
    public void AcceptErrors()
    {
        _dirty = false;
    }

    /// <summary>
    /// True only while the player is logged in and the last completed load succeeded since the last
    /// clear.
    /// </summary>
    public bool IsAvailable
    {
        get { return _accessible && _available; }
    }

    public bool HasActiveRequest
    {
        get { return _activeRequest != null; }
    }

	/// <summary>
	/// Both branches raise onPlayerDataUpdating. An outstanding request is retried rather than
	/// replaced; otherwise a new request is created and the data is marked dirty until it succeeds
	/// or fails.
	/// </summary>
	protected virtual void LoadData()
    {
        if (_activeRequest != null)
        {
			_onDataUpdating.Invoke();
            _activeRequest.Retry();
        }
        else
        {
			_onDataUpdating.Invoke();
            _activeRequest = CreateRequest();
            _dirty = true;
        }
    }

	protected virtual void ClearData()
	{
		// Resetting _lastGoodResultTime to 0 makes IsRefreshTimePassed true for any positive
		// expiration until the next success.
		_available = _dirty = false;
		_lastGoodResultTime = 0;
		if (_activeRequest != null)
		{
			_activeRequest.Cancel();
			_activeRequest = null;
		}

		_onDataCleared.Invoke();
	}

    protected virtual double ExpirationTime
    {
        get { return double.MaxValue; }
    }

    protected virtual double ExpirationTimeNoNotif
    {
        get { return ExpirationTime; }
    }

    public override void FixedUpdate()
    {
        // Nothing is polled while logged out, while a subclass has disabled updates, or while a
        // request is outstanding, so this path never starts a second concurrent request.
        if (!_updatable || !_accessible || _activeRequest != null)
        {
            return;
        }

		if (_dirty || IsRefreshTimePassed())
            LoadData();
    }

    protected bool IsRefreshTimePassed()
    {
        double refreshRate = ExpirationTime;

        // Without push registration, ExpirationTimeNoNotif applies instead; by default it returns
        // ExpirationTime, so the two are equal unless a subclass overrides one of them.
        if(_notificationService.GetRegistrationStatus() != DevicePushRegistrationStatus.REGISTERED)
        {
            refreshRate = ExpirationTimeNoNotif;
        }

        // Example: the last success was at 1000 s and the expiration is 300 s. At 1301 s the
        // elapsed 301 exceeds 300, so a reload is due. With the default double.MaxValue this check
        // never passes.
        return (DateTimeUtils.UnixTimeFromUtcNowSeconds() - _lastGoodResultTime > refreshRate);
    }

    /// <summary>
    /// Returns false when no request is active, for example after ClearData cancelled it. Callers
    /// use this to discard late responses instead of storing them.
    /// </summary>
    protected bool OnSuccessConfig()
    {
        if (_activeRequest == null)
        {
            return false;
        }

		_dirty = false;
        _available = true;
        _activeRequest = null;
        _lastGoodResultTime = DateTimeUtils.UnixTimeFromUtcNowSeconds();
        return true;
    }

    protected bool OnErrorConfig(ErrorResponseDto errResponse)
    {
        if (_activeRequest == null)
        {
            return false;
        }

        // A failure marks the data unavailable and clears _dirty, so only the refresh timer or
        // RetryLater can start the next load.
        _available = _dirty = false;
        _activeRequest = null;
		_onInventoryFailed.Invoke();
        LogWarning("update failed {0} - {1}", errResponse.code, errResponse.message);
        return true;
    }

    protected virtual float GetLaterDelay()
    {
        // UnityEngine.Random.Range with float arguments returns a value from min to max inclusive.
        // With 5 and 15, each retry waits somewhere in 5 to 15 seconds, which spreads retries out.
        return UnityEngine.Random.Range(Svc<SvcConfigManager>.Instance.defaultRetryMinValue, Svc<SvcConfigManager>.Instance.defaultRetryMaxValue);
    }

    protected void RetryLater()
    {
        float laterDelay = GetLaterDelay();
        // With the last-good time at double.MaxValue, now minus it is hugely negative.
        // IsRefreshTimePassed then stays false, so only the delayed LoadData runs until a success
        // or ClearData resets the time.
        _lastGoodResultTime = Double.MaxValue;
        UnityEngine.Debug.LogErrorFormat("update error, retry in {0}sec", laterDelay);
        UnityHelper.DelayedAction(laterDelay, LoadData);
    }

    protected void OnDefaultRetryError(ErrorResponseDto errResponse)
    {
        // RetryLater runs only when OnErrorConfig accepted the error as belonging to the active
        // request; an error arriving after a clear is dropped.
        if (OnErrorConfig(errResponse))
            RetryLater();
    }

}
