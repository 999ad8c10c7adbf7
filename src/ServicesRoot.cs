/*
 * Brings the app's services up in a fixed sequence from a single persistent MonoBehaviour. Init
 * finds or creates the root GameObject and marks the instance ready. Update then calls
 * initializeServices every frame until ServiceRepository.initialized is set. Each step body runs
 * once, and the step advances only when the splash controller's SliderReducee animation calls
 * back, so setup and splash progress move together. Callbacks queued through Init fire once after
 * the final step, and the UpdatableService from step 0 is ticked from Update for the rest of the
 * app's life.
 */
using System;
using System.Collections.Generic;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using network;
using unity.uCommons.notifications;
using unity.uCommons.services;
using unity.uCommons.systemCommunication;
using unity.uCommons.systemCommunication.android;
using UnityEngine;
using DG.Tweening;
using commons.services;
using unity.uCommons.store;
using wordox.model;
using wordox.model.dto;
using wordox.services;
using wordox.services.chat;
using wordox.services.inAppPurchase;
using wordox.services.notifications;
using wordox.globals;
using wordox.utils;
using wordox.services.analytics;
using ErrorResponseDto = wordox.model.dto.ErrorResponseDto;

/*
	The Services Root is a singleton to get services ready before doing anything else
	Only one instance should be created by using the static method Init
*/
public class ServicesRoot : MonoBehaviour {

	#region Constructor

	/// <summary>
	/// Starts with a no-op delegate so s_onReady can be invoked and reset without null checks.
	/// </summary>
	static ServicesRoot() {
		s_mainInstance = null;
		s_onReady = () => { };
	}

	#endregion

	#region Constants

	public const string ROOT_OBJECT_NAME = "__ServicesRoot__";
	
	#endregion
	/// <summary>
	/// Holds the callbacks queued by Init while services are still starting; they are invoked once
	/// and then replaced by a no-op.
	/// </summary>
	private static event OnReady s_onReady;
    public delegate void OnReady();

    private static ServicesRoot s_mainInstance = null;

    // -1 = no loaded steps passed
    private int _currentInitializationStep = -1;
    
    /// <summary>
    /// Index of the step initializeServices is on; only the splash animation callback in
    /// _increaseInitializationStep advances it.
    /// </summary>
    private int _servicesInitializationStep = 0;
    
    private SystemCommunicationMessageReceiver _systemCommunicationReceiver = null;
    private SystemCommunicationService _systemCommunicationService = null;
	private INotificationService _notificationService = null;

    private bool _isReady = false;

    // Splash
    private SplashController _splahController;
    
    #region Properties

    public SplashController splashController => _splahController;

    public static ServicesRoot mainInstance
    {
        get { return s_mainInstance; }
    }
	
	#endregion

	#region Methods
    
    /// <summary>
	/// Create or get an instance to the ServicesRoot
    /// Must be called to make ServicesRoot ready
	/// </summary>
    /// <param name="onReady">Callback for knowing when ServicesRoot is available</param>
    public static void Init(OnReady onReady = null)
    {
        if (s_mainInstance == null)
        {

            // Reuses a root object already in the scene, otherwise creates one, and either way
            // keeps it across scene loads.
            GameObject go = GameObject.Find(ROOT_OBJECT_NAME);
            if (go == null)
            {
                go = new GameObject(ROOT_OBJECT_NAME);
            }
            DontDestroyOnLoad(go);  //					No Destroy !!!
            // Unity runs Awake as soon as a component is added to an active object, which assigns
            // s_mainInstance before the next line reads it.
            go.AddComponent(typeof(ServicesRoot));
        }

        s_mainInstance._isReady = true;
        if (onReady != null)
        {
            // Once services are up the callback runs at once; before that it joins s_onReady and
            // fires with the others at the end of step 7.
            if (ServiceRepository.initialized)
            {
                onReady();
            }
            else
            {
                s_onReady += onReady;
            }
        }
    }

	// Init all services that depends on uCommons
	private void Awake()
    {
        // Only the first instance becomes the main one; any later copy is disabled so its Update
        // never drives the steps a second time.
        if(s_mainInstance == null)
        {
			s_mainInstance = this;
		}
		else
        {
			enabled = false;
		}

	    // Every advancing step calls SliderReducee on this controller, so the sequence relies on a
	    // Splash-tagged object carrying a SplashController.
	    var splashGO = GameObject.FindWithTag("Splash");
	    
	    if (splashGO != null)
	    {
	       _splahController = splashGO.GetComponent<SplashController>();
	    }
	}
    private void Update() {
        
        if(!_isReady) {
			return;
        }
		
        if (!ServiceRepository.initialized) {

            initializeServices ();

			// Fires the queued callbacks only if the repository became initialized during this
			// call, then clears them so each one runs once.
			if (ServiceRepository.initialized) {
                s_onReady ();
                s_onReady = () => { };
            }
        }

        //hack because binding updatable with the UpdatableService
        ServiceRepository.GetService<UpdatableService> ().Update (Time.deltaTime);
	}

	private void OnApplicationPause(bool paused)
	{
        if (!paused)
		{
            
		}
    }

    private void initLocales() {
        //INIT LOCALES
        Localization loc = Localization.instance;

        // A locale whose asset is missing or not a TextAsset adds a null entry, so languages keeps
        // one slot per entry of SUPPORTED_LOCALES, in the same order.
        List<TextAsset> supportedLanguages = new List<TextAsset>();
        foreach (string lang in AppGlobals.SUPPORTED_LOCALES) {
            TextAsset textAsset = Resources.Load("locale/" + lang) as TextAsset;
            supportedLanguages.Add(textAsset);
        }
        loc.languages = supportedLanguages.ToArray();

        var locale = AppContext.instance.userSettings.locale;
        // A stored en_UK setting is served the en_US locale; every other value is used as stored.
        if (locale.CompareTo("en_UK") == 0) {//this makes no sense, but trying to keep balance with others
            locale = "en_US";
        }
        loc.currentLanguage = locale;
    }

    private void addUpdatable(Updatable service)
    {
        ServiceRepository.GetService<UpdatableService>().AddUpdatable(service);
    }

    private void initializeServices () {
        // Each case is one step: reaching break leads to _increaseInitializationStep, while return
        // leaves the step unchanged. On the first ready frame, step 0 marks itself, registers
        // services and starts the splash animation. Later frames find it marked and return, until
        // the animation callback moves the counter to 1.
        switch (_servicesInitializationStep) {

            #region STEP0
            case 0:
                if (_isCurrentStepAlreadyInitialized())
                    return;
        
                //Adjust
                Svc<SvcAdjust>.Instance.Activate();

		        //Updatable service
		        ServiceRepository.RegisterService<UpdatableService> (new UpdatableService ());
        
                //Job scheduler
                Svc<SvcJobScheduler>.Instance.Activate();

		        //SystemCommunication service
                var factory = getPlatformSystemCommunicationFactory();
                // getPlatformSystemCommunicationFactory always returns the Android factory, so
                // this branch runs and sets the receiver used by onMessageFromSystem.
                if (factory != null) {
                    _systemCommunicationReceiver = factory.getReceiver();
                    _systemCommunicationService = new DefaultSystemCommunicationService(factory.getSender(), factory.getReceiver());
                    ServiceRepository.RegisterService(_systemCommunicationService);		
                }
        
                initLocales();

                //Analytics service
                ServiceRepository.RegisterService(new AnalyticsService());

                //Play services
                Svc<SvcPlayServices>.Instance.Init ();
            break;
            #endregion

            #region step1
            case 1:
                if (_isCurrentStepAlreadyInitialized())
                    return;
                
                // needs kontagent configuration
                Svc<SvcConfigManager>.Instance.Init ();
            break;
            #endregion
            
            #region step2
            case 2:
            // Waits without marking the step until the config manager has loaded, checking again
            // each frame. Once loaded, the step is marked and advanced with no other work, so step
            // 4, which reads config values, runs only after loading.
            if(Svc<SvcConfigManager>.Instance.Initialised)
            {
                if (_isCurrentStepAlreadyInitialized())
                    return;
            }
            else
            {
                return;
            }
            break;
            #endregion
            #region step3
            case 3:
                if (_isCurrentStepAlreadyInitialized())
                    return;
                
                // share config service
                var shareConfigService = new ShareConfigService();
                ServiceRepository.RegisterService(shareConfigService);
                
                // micro services
                UserPreferenceService userPreference = new UnityUserPreferenceService();
                // The Unity-backed store is wrapped by the encrypted one, and the wrapper is what
                // gets registered and handed to the notification factory.
                userPreference = new EncryptedUserPreferenceService(userPreference);
                ServiceRepository.RegisterService<UserPreferenceService>(userPreference);

                StoreService storeService = StoreUtils.createPlatformStoreService();
                ServiceRepository.RegisterService<StoreService>(storeService);

                InAppPurchaseService inAppPurchaseService = new WordoxInAppPurchaseService(storeService);
                ServiceRepository.RegisterService<InAppPurchaseService>(inAppPurchaseService);

                _notificationService = NotificationServiceFactory.Create(userPreference);
                ServiceRepository.RegisterService<INotificationService>(_notificationService);

                // Only notification services that implement Updatable are ticked by
                // UpdatableService.
                if (_notificationService is Updatable)
                {
                    addUpdatable((Updatable)_notificationService);
                }
                    
                break;
            #endregion
            #region step4
            case 4:
                if (_isCurrentStepAlreadyInitialized())
                    return;
                
                // ensure TimeSyncService is initialized before sending any connexion request
                string timeSyncUrl = Svc<SvcConfigManager>.Instance.TimeSyncUrl;
                // A null or empty configured URL falls back to
                // SvcNetworkServices.TimeSyncServiceUrl. The tolerance, pause and failure counts
                // come from the config loaded before step 2 could pass.
                Svc<SvcTimeSync>.Instance.Init(String.IsNullOrEmpty(timeSyncUrl) ? SvcNetworkServices.TimeSyncServiceUrl : timeSyncUrl,
                    Svc<SvcConfigManager>.Instance.TimeSyncTolerance, 
                    Svc<SvcConfigManager>.Instance.TimeSyncPauseDuration, 
                    Svc<SvcConfigManager>.Instance.TimeSyncPauseReqCount, 
                    Svc<SvcConfigManager>.Instance.TimeSyncFailReqCount);

                var framerateStatService = new FramerateStatService(0.5f);
                addUpdatable(framerateStatService);
                ServiceRepository.RegisterService<FramerateStatService>(framerateStatService);
                break;
            #endregion
            
            #region step5
            case 5:
                if (_isCurrentStepAlreadyInitialized())
                    return;
                
                // needs facebook ids to be set, but can'be the last init because it has to be called before other services
                Svc<SvcFacebook>.Instance.Init ();
                
                // services that depends on connexion status, and are initialized separately
                Svc<SvcSupport>.Instance.Init();

                // One AuthService instance is registered and shared by every player service
                // initialized below.
                var authService = new AuthService();
                ServiceRepository.RegisterService(authService);
      
                // services connected to game-data service
                Svc<SvcPlayerGames>.Instance.Init(authService);
                Svc<SvcPlayerInventory>.Instance.Init(authService);
                Svc<SvcPlayerStats>.Instance.Init(authService);
                Svc<SvcPlayerFriendsStats>.Instance.Init(authService);
                Svc<SvcPlayerGifts>.Instance.Init(authService);
                Svc<SvcPlayerNativeInformations>.Instance.Init(authService);
                Svc<SvcLeagues>.Instance.Init(authService);
                Svc<SvcDeeplink>.Instance.Init(authService);
                Svc<SvcHelpFriends>.Instance.Init(authService);
                Svc<SvcAskFriendsHelp>.Instance.Init(authService);
                Svc<SvcHallOfFame>.Instance.Init(authService);
                Svc<SvcReward>.Instance.Init(authService);
                Svc<SvcIncentiveAds>.Instance.Init(authService);
                Svc<SvcAppRating>.Instance.Init();
                Svc<SvcInvitableFriends>.Instance.Init(authService);
                Svc<SvcGameSuggestions>.Instance.Init(authService);

                break;
            #endregion

            #region Step6
            case 6:
                if (_isCurrentStepAlreadyInitialized())
                    return;
                
                //note: should be removed from here if user want to be connected *before* the loader.
                Svc<SvcPlayServices>.Instance.Connect (false);
        
			    // everything's available, initialize last things
                var chatRoomService = new ChatRoomService ();
                ServiceRepository.RegisterService(chatRoomService);
			    addUpdatable(chatRoomService);

                Svc<SvcInsistButton>.Instance.Init();
            break;
            #endregion

            #region Step7
            case 7:
                // The last step waits for Facebook to finish initializing, then starts the closing
                // splash animation once. Its callback marks the repository initialized and fires
                // the queued callbacks.
                if (Svc<SvcFacebook>.Instance.isInitialized)
                {

                    if(_isCurrentStepAlreadyInitialized())
                        return;

                    _splahController.SliderReducee(() =>
                    {
                        ServiceRepository.initialized = true;
                        s_onReady();
                        s_onReady = () => { };
                        
                        Debug.LogFormat("[ServiceRoot] step 7 animation done");
                    });

                }

            // Returns instead of breaking, so the counter stays at 7 and the guard keeps the
            // animation from restarting on later frames.
            return;
            #endregion
            default:
            return;
        }

        _increaseInitializationStep();
    }

    /// <summary>
    /// Because the counter moves only when the animation finishes, the frames in between re-enter
    /// the same step and are turned away by _isCurrentStepAlreadyInitialized.
    /// </summary>
    private void _increaseInitializationStep()
    {
        _splahController.SliderReducee(delegate
        {
            Debug.LogFormat("[ServiceRoot] step {0} is done", _servicesInitializationStep);
            _servicesInitializationStep++;
        });
    }

    /// <summary>
    /// Returns false on the first call for a step and records that step, so the caller runs the
    /// step body once; any later call for the same step returns true.
    /// </summary>
    private bool _isCurrentStepAlreadyInitialized()
    {
        if (_currentInitializationStep == _servicesInitializationStep)
        {
            return true;
        }
        
        _currentInitializationStep = _servicesInitializationStep;
        return false;
    }

    private SystemCommunicationComponentsFactory getPlatformSystemCommunicationFactory() {
        return new AndroidSystemCommunicationComponentsFactory();
    }

    private void onMessageFromSystem(string message) {

        // Messages that arrive before step 0 creates the receiver are dropped.
        if (_systemCommunicationReceiver != null) {
            _systemCommunicationReceiver.onNewMessage(message);
        } else {
        }
    }

    #endregion
}
