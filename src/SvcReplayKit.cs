/*
 * A single shared instance exposes UnityEvent fields for recording availability and for start and
 * end outcomes. It also has a read-only availability flag, a recording state, and entry points
 * called by game flow (board entry and exit, word sent, popups, pause) and by the video button.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using com.selrilio.core.preferences;
using com.selrilio.core.services;
using System.Collections.Generic;

public class SvcReplayKit
{
    /// <summary>
    /// These event fields are created with the instance, so listeners can be added before Init.
    /// </summary>
    public UnityEvent availableRecording = new UnityEvent();
    public UnityEvent unAvailableRecording = new UnityEvent();
    public UnityEvent onRecordedSuccess = new UnityEvent();
    public UnityEvent onRecordedFail = new UnityEvent();
    public UnityEvent onRecordedStartSuccess = new UnityEvent();
    public UnityEvent onRecordedStartFail = new UnityEvent();

    //-----------------------------
    //private constants
    private string REPLAYKIT_DISABLED_KEY = "kamcordIsDisableKey";

    //-----------------------------
    private bool _availableReplayKit;

    //Singleton
    private static SvcReplayKit srk = new SvcReplayKit();

    /// <summary>
    /// Returns the static instance that is created when the type initializes. No MonoBehaviour is
    /// involved.
    /// </summary>
    public static SvcReplayKit Instance { get { return srk; } }

    public bool AvailableReplayKit
    {
        get
        {
            return _availableReplayKit;
        }
    }

    //-----------------------------
    public enum RecordingState
    {
        /// <summary>
        /// The only member, and the default value of _state.
        /// </summary>
        Inactive = 0
    }

    private RecordingState _state;

    public RecordingState State
    {
        get
        {
            return _state;
        }
    }

    private bool _isVideoStarted;

    private bool _pauseAfterDelay;
    private bool _vortexActivated;
    private bool _popUpVisible;
    private bool _victory;
    private bool _touchDetected;

    private UserPreferenceService _userPrefs;
    //-----------------------------
    private void ResetState()
    {
    }

    //-----------------------------
    private void GetReadyToRecord()
    {
    }

    //Public Methods
    public void Init()
    {
    }

    public void InitSuccess()
    {
    }

    public void InitFail()
    {
    }

    public void isAvailableRecording()
    {
    }

    public void StartRecording(bool microphoneEnabled)
    {
    }

    public void StopRecording()
    {
    }

    public void DisplayRecordedContent()
    {
    }

    public void OnApplicationQuit()
    {
    }

    public void ShowErrorMessage(string message)
    {
    }

    public void AvailableRecording(string oAvailable)
    {
    }

    public void RecordedStart(string oSuccess)
    {
    }

    public void RecordedEnd(string oSuccess)
    {
    }

    private void LoadUserPrefs()
    {
    }

    public void OnToggleActive(bool active)//called when toggle is activated/deactivated
    {

    }

    #region VideoButtonHandler

    /// <summary>
    /// A public field set from outside this class.
    /// </summary>
    public VideoButtonController VideoButton;

    Color _colorP1;
    Color _colorP2;

    private void SetColors(string color_Player1, string color_Player2)
    {
    }

    public void SetVideoButtonPosition(int line, int column, Transform t)
    {
    }

    #region ShowHideButton

    private void ShowVideoButton()
    {
    }

    private void ShowVideoButtonAfterVortex()
    {
    }

    private void HideVideoButton(bool immediate = false)
    {

    }

    public void OnAskToHideVideoButton()
    {
    }

    #endregion

    public void OnVideoButtonPressed()
    {
    }

#endregion
    private void ReplayAndRecord(bool FromVictoryScreen)
    {
    }

    #region AnalyticsManagers

    public void OnStartRecordingSuccess()
    {
    }

    public void OnStartRecordingFail()
    {
    }

    /// <summary>
    /// When started as a coroutine, it yields once and ends on the next frame.
    /// </summary>
    IEnumerator LaunchRepay()
    {
        yield return null;
    }

    /// <summary>
    /// Yields once, like LaunchRepay.
    /// </summary>
    IEnumerator DelayPopUpHidden()
    {
        yield return null;
    }

    public void OnFinalAnimationStarted()
    {

    }

    public void OnFinalAnimationEnded(int playerIndex, bool gameEnded)
    {

    }

    public void OnVictoryScreenDisplayed()
    {

    }

    public void StopRecordingSuccess()
    {

    }

    public void StopRecordingFail()
    {

    }

    #endregion

    public void OnPopUpVisible(bool visible)
    {
    }

    public void OnApplicationPause(bool isPaused)
    {
    }

    public void OnEnterGameBoard(string color_Player1, string color_Player2)
    {
    }

    public void OnQuitGameBoard()
    {
    }

    public void OnWordSentToServer()
    {
    }

    public void OnServerRespondSuccess()
    {
    }

}
