/*
 * Runs the login screen. OnStart resets the local player and the auth service, shows the
 * welcome-coins bonus only when the configured amount is positive, clears all spinners and marks
 * the view ready. The Facebook and guest actions show the Login spinner and start the auth
 * service. Success hides the spinner, goes to Home and clears the level history, while failure
 * hides it, resets again and hands over to the base handler.
 */
using UnityEngine;
using UnityEngine.UI;
using wordox.model;
using wordox.model.dto;
using wordox.globals;
using wordox.services;
using com.selrilio.core.preferences;
using com.selrilio.core.services;

public class LoginView : WordoxViewManager
{
    private const string INTRO_ANIM = "Intro";

    private const string SPINNER_KEY = "Login";

    [SerializeField]
    private GameObject _bonusContainer;

    [SerializeField]
    private UGuiLocalize _bonusText;

    protected override void OnStart()
    {

        reset();
        // A configured amount of zero or less hides the bonus container and leaves its text unset.
        _bonusContainer.SetActive(Svc<SvcConfigManager>.Instance.FacebookWelcomeCoins > 0);
        if (Svc<SvcConfigManager>.Instance.FacebookWelcomeCoins > 0)
        {
            _bonusText.Localize(Svc<SvcConfigManager>.Instance.FacebookWelcomeCoins);
        }

        //Make sure spinners are off :
        Svc<SvcSpinner>.Instance.removeAllSpinners();
        WordoxEvents.enterOnLogin();
        setInitialized(true);
        
    }

    public override void OnBackClicked()
    {
        // Pressing back on this screen quits the application.
        application.quit();
    }

    protected override void OnAwake()
    {
    }

    private void reset()
    {
        var player = AppContext.instance.localPlayer;
        // With no local player, an empty one is created; an existing one keeps its data but has
        // loginFlag cleared.
        if (player == null)
        {
            AppContext.instance.localPlayer = Player.CreateEmpty();
        }
        else
        {
            player.loginFlag = false;
        }

        _authService.reset();
        
    }

    public void loginToFacebook()
    {
        Svc<SvcSpinner>.Instance.showSpinner(SPINNER_KEY);
        _authService.loginToFacebook(true);
    }

    public void loginAsGuest()
    {
        var preferences = ServiceRepository.GetService<UserPreferenceService>(true);
        var name = preferences.LoadValue("PlayerNameGuest");
        // A missing or empty saved guest name opens a popup offering to play as guest or connect
        // with Facebook; otherwise the guest login starts directly.
        if (string.IsNullOrEmpty(name))
        {
            Svc<SvcPopup>.Instance.ShowAlertGuest(
                () => // PlayAs Guest
                {
                    Svc<SvcSpinner>.Instance.showSpinner(SPINNER_KEY);
                    _authService.login();
                }, () => //ConnectAs Facebook
                {
                    loginToFacebook();
                });
        }
        else
        {
            Svc<SvcSpinner>.Instance.showSpinner(SPINNER_KEY);
            _authService.login();
        }
    }
    
    public override void onWordoxLoginSuccess()
    {
        Svc<SvcSpinner>.Instance.hideSpinner(SPINNER_KEY, false, true);
        application.switchToLevel("Home");
        // Called after switching to Home, so the earlier screens are dropped from the level
        // history.
        application.clearLevelHistory();
    }

    public override void onWordoxLoginFailed(AuthService.LoginErrorType type, ErrorResponseDto errRespDto)
    {
        Svc<SvcSpinner>.Instance.hideSpinner(SPINNER_KEY, false, true);
        // The reset runs before the base handler, leaving a fresh player and auth state for
        // another attempt.
        reset();
        base.onWordoxLoginFailed(type, errRespDto);
    }

    public void RunIntro()
    {
        var anim = GetComponent<Animator>();
        anim.SetBool(INTRO_ANIM, true);
    }


}
