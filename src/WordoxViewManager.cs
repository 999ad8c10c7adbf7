/*
 * Base MonoBehaviour for screen controllers. Awake pulls shared services from ServiceRepository,
 * registers the back-button handler and a share-config failure handler, lets the subclass run
 * OnAwake, and only then falls back to the application's error handler. Start tells the
 * application a view has begun and then calls OnStart. Subclasses report their setup through
 * setInitialized, which changes the view state once and raises OnViewStateChanged; setRunning
 * completes the move and re-enables the component if it was paused. OnDestroy undoes both
 * registrations made in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using unity.uCommons.notifications;
using wordox.services;
using wordox.common;
using wordox.model;
using wordox.model.dto;
using wordox.model.push;
using wordox.services.analytics;
using wordox.utils;
using wordox.managers;
using network;
using com.selrilio.core.services;

/// <summary>
/// Base for screen controllers: wires shared services and back-button handling, and tracks a
/// one-way lifecycle from NOT_INITIALIZED through INITIALIZED or INIT_FAILED to RUNNING.
/// </summary>
[AddComponentMenu("Wordox/Views/WordoxViewManager")]
public abstract class WordoxViewManager : MonoBehaviour, IWordoxAppDelegate
{
		public bool pauseWhenInitialized;

		/// <summary>
		/// Panels checked by OnBackClicked; any one of them that is showing takes the back press
		/// instead of leaving the screen.
		/// </summary>
		[SerializeField]
		protected RectTransform[] _sidepanelToUseBack;

		/// <summary>
		/// Starts with an empty delegate, so it can be raised without a null check even when
		/// nothing has subscribed.
		/// </summary>
		public event Action<WordoxViewManager, ViewManagerState> OnViewStateChanged = delegate { };

		protected INotificationService _notificationService;
		protected AnalyticsService _analyticsService;
		protected AuthService _authService;
		protected IErrorResponseHandler _errorResponseHandler;
		protected ShareConfigService _shareConfigService;

		protected Dictionary<string, string> _initParams;
		private ViewManagerState _viewManagerState;

		protected abstract void OnStart();
		protected abstract void OnAwake();

		protected WordoxViewManager()
		{
		}


		/// <summary>
		/// Applied to Screen.sleepTimeout each time the component is enabled; subclasses override
		/// it to change that value for their screen.
		/// </summary>
		protected virtual int ScreenSleepTimeout
		{
				get
				{
					return -2;
				}
		}

		public WordoxAppRoot application
		{
			get
			{
				return WordoxAppRoot.root;
			}
		}

		void Awake()
		{
			_viewManagerState = ViewManagerState.NOT_INITIALIZED;

			// Cleared before OnAwake so a subclass may set its own handler there; the
			// application's handler is used only if it is still null afterwards.
			_errorResponseHandler = null;

			_notificationService = ServiceRepository.TryGetService<INotificationService>();
			_authService = ServiceRepository.TryGetService<AuthService>();
			_analyticsService = ServiceRepository.TryGetService<AnalyticsService> ();
            _shareConfigService = ServiceRepository.TryGetService<ShareConfigService>();

      // Registered on the "View" layer; OnDestroy removes the same delegate from the same layer,
      // so both calls must keep using OnBackClicked.
      Svc<SvcBackButton>.Instance.AddActionToLayer(OnBackClicked, "View");

        if (_shareConfigService != null)
            {
                // A share-config load failure goes through onResponseError, which can mark this
                // view's initialisation as failed.
                _shareConfigService.OnLoadFailed += onResponseError;
            }

			OnAwake();

			if (_errorResponseHandler == null && application != null)
					_errorResponseHandler = application.errorResponseHandler;
		}

		void OnEnable()
		{
			Screen.sleepTimeout = ScreenSleepTimeout;
		}

		protected void Start()
		{
			// The application is notified before the subclass's OnStart runs.
			application.beginView();

			OnStart();
		}

		protected virtual void FixedUpdate()
		{

		}

		protected virtual void OnDestroy()
		{
			Svc<SvcBackButton>.Instance.RemoveActionFromLayer(OnBackClicked, "View");
			if (_shareConfigService != null) {
                _shareConfigService.OnLoadFailed -= onResponseError;
            }
		}

		public virtual void setInitParameters(Dictionary<string, string> initParams)
		{
			_initParams = initParams;
			// A null dictionary is stored as is, and no parsing happens.
			if (_initParams != null)
			{
				parseInitParameters();
			}
		}

		/// <summary>
		/// Subclasses return true for the keys they handle; the base handles none, so every key
		/// reaching it is logged as unknown.
		/// </summary>
		protected virtual bool parseInitParam(string key, string val)
		{
			return false;
		}

		private void parseInitParameters()
		{
			foreach (string key in _initParams.Keys)
			{
				string val = _initParams[key];
				if (!parseInitParam(key, val))
				{
					Debug.LogWarningFormat("unknow init parameter: {0} = {1}", key, val);
				}
			}
		}

		public virtual void OnBackClicked ()
		{
			bool result = false;
			// Every showing panel is hidden, not just the first; the press navigates back only
			// when no panel was showing.
			foreach(var sidePanel in _sidepanelToUseBack)
			{
					ISidePanel currentSidePanel = sidePanel.gameObject.GetComponent(typeof(ISidePanel)) as ISidePanel;
					if(currentSidePanel != null && currentSidePanel.IsShowed)
					{
							result = true;
							currentSidePanel.Hide();
					}
			}
			if(result == false)
					application.GoBack();
		}

		public virtual void OnPaused(bool paused)
		{
			Debug.LogFormat("OnPaused: {0}", (object)paused);
		}

		public virtual void OnRemoteNotification(WordoxPushNotification notification)
		{
			Debug.LogFormat("OnRemoteNotification: {0}", (object)notification);
		}

		public virtual void onWordoxLoginSuccess() {

		}

		public virtual void onWordoxLoginFailed(AuthService.LoginErrorType type, ErrorResponseDto errRespDto) {
			Debug.LogErrorFormat("login failed ({0}) : {1}", type, errRespDto);
			if (type == AuthService.LoginErrorType.FACEBOOK_ERROR) {
				application.showFacebookConnectErrorPopup (errRespDto != null ? errRespDto.code : string.Empty);
			} else {
				_errorResponseHandler.handleError (errRespDto);
			}
		}

		public virtual void onResponseError(ErrorResponseDto errRespDto) {
			// Unity's overloaded equality reports a destroyed component as null, so a callback
			// arriving after destruction stops here.
			if (this == null) return;

			// Has an effect only while the state is still NOT_INITIALIZED, in which case it
			// records INIT_FAILED.
			setInitialized(false);
			_errorResponseHandler.handleError(errRespDto);
		}

		public bool isInitialized {
			// Compares the enum's underlying values, so which states count as initialised depends
			// on the declared order of ViewManagerState.
			get { return _viewManagerState >= ViewManagerState.INITIALIZED; }
		}
		public void setInitialized(bool success = true)
		{
			// The state changes at most once here; later calls are ignored whatever their
			// argument.
			if(_viewManagerState == ViewManagerState.NOT_INITIALIZED)
			{
				_viewManagerState = success ? ViewManagerState.INITIALIZED : ViewManagerState.INIT_FAILED;
				OnViewStateChanged(this, _viewManagerState);

				if(success)
				{
					// Disabling the component stops its Unity update callbacks. The view stays
					// INITIALIZED until setRunning is called and re-enables it.
					if(pauseWhenInitialized)
					{
						enabled = false;
					}
					else
					{
						setRunning();
					}
				}
			}
		}

		public void setRunning()
		{
            Debug.Log("SetRunning Base");
			// From INIT_FAILED or RUNNING nothing happens; only INITIALIZED advances to RUNNING.
			if(_viewManagerState == ViewManagerState.NOT_INITIALIZED)
				Debug.LogErrorFormat("wrong state: {0}", _viewManagerState);

			else if(_viewManagerState == ViewManagerState.INITIALIZED)
			{
				_viewManagerState = ViewManagerState.RUNNING;
				OnViewStateChanged(this, _viewManagerState);
				enabled = true;
			}
		}

		public void PlayClickSound()
        {
			Svc<SvcSound>.Instance.OnClick ();
        }
    /// <summary>
    /// Explicit interface member that forwards to MonoBehaviour.enabled, so callers holding the
    /// interface can toggle the component.
    /// </summary>
    bool IWordoxAppDelegate.enabled
    {
      get { return enabled; }
      set { enabled = value; }
    }
    }
