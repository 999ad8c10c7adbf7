/*
 * Switches the app between view prefabs and keeps a back-navigation history of levels.
 * switchToLevel reads its load options, pushes the level being left onto the LevelHistoryManager
 * and calls loadView. loadView instantiates the prefab off-screen, disables the current view's
 * manager and waits for the new WordoxViewManager to report INITIALIZED or INIT_FAILED. On
 * success, after a 0.1 second delay, the new view becomes current, CurrentLevel is updated and a
 * coroutine destroys the old view. On failure the new object is destroyed, the pushed history
 * entry is popped and the old manager is re-enabled; goBack and goBackTo pop entries and load them
 * without pushing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using wordox.globals;
using wordox.game;
using unity.uCommons.utils;

namespace wordox.managers {
  
	public class ViewLoaderManager {

    /// <summary>
    /// Snapshot of one view change: the manager being replaced, the manager replacing it and
    /// whether it was a forced reload. The copy constructor lets removeOldViews queue a copy while
    /// the shared field is cleared.
    /// </summary>
    class SViewInfos {
      public WordoxViewManager viewOld;
      public WordoxViewManager viewDst;
      public bool isForced;

      public SViewInfos (WordoxViewManager iViewOld, WordoxViewManager iViewDst, bool iIsForced) {
        viewOld = iViewOld;
        viewDst = iViewDst;
        isForced = iIsForced;
      }

      public SViewInfos(SViewInfos iViewInfos) : this (iViewInfos.viewOld, iViewInfos.viewDst, iViewInfos.isForced)  {
      }
    }

		public static string VIEW_NAME_NONE = "_none_";

    private bool _transitionsEnabled;

    private WordoxAppRoot _app;
    private GameObject _viewRootObject;
    private GameObject _viewCanvasRootObject;
    private IWordoxAppDelegate _appDelegate;

    private GameObject _currentViewObject;
    /// <summary>
    /// Name and init parameters of the shown view, set only once a view is ready; null before the
    /// first view, DEFAULT_LEVEL after clearLevelHistory.
    /// </summary>
    public LevelHistoryManager.LevelInfo CurrentLevel;
    /// <summary>
    /// When true, the current level is not pushed onto the history when another level is switched
    /// to.
    /// </summary>
    private bool _currentLevelNotInHistory;
    private GameObject _oldViewObject;
    /// <summary>
    /// Set by each constructor call, so Instance returns the most recently constructed manager.
    /// </summary>
    private static ViewLoaderManager _instance;
    private SViewInfos _viewInfos;
    /// <summary>
    /// These events start with a no-op handler so they can be raised without a null check.
    /// </summary>
    public event Action<WordoxViewManager, WordoxViewManager, bool>  _onViewInited  = (a,b,c) => {};
    public event Action<WordoxViewManager, WordoxViewManager, bool>  _onViewFailed  = (a,b,c) => {};
    public event Action<WordoxViewManager, WordoxViewManager, bool>  _onViewRemoved  = (a,b,c) => {};

    private LevelHistoryManager _levelHistoryManager = new LevelHistoryManager();
    /// <summary>
    /// Old-view snapshots waiting to be destroyed by removeOldViews.
    /// </summary>
    private readonly Queue<SViewInfos> _oldViewInfosQueue = new Queue<SViewInfos>();

    public ViewLoaderManager(GameObject viewRootObject, GameObject viewCanvasRootObject) {
      _app = WordoxAppRoot.root;
      _viewRootObject = viewRootObject;
      _viewCanvasRootObject = viewCanvasRootObject;
      _instance = this;
    }

    public GameObject currentViewGameObject {
      get {
        return _currentViewObject;
      }
    }

		/// <summary>
		/// Name of the manager object of the view that was current when the latest view finished
		/// initialising.
		/// </summary>
		private string _strLastLevelName = VIEW_NAME_NONE;
		public string LastLevelName {
			get {
				return _strLastLevelName;
			}
		}





    /// <summary>
    /// Cache of Resources.Load results keyed by resource path, so each prefab is loaded once and
    /// later instantiated again from memory.
    /// </summary>
    private Dictionary<string, UnityEngine.Object> _loadedViews = new Dictionary<string, UnityEngine.Object>();


    #region SINGLETON

    public static ViewLoaderManager Instance {
      get {
        return _instance;
      }
    }

    #endregion


    public bool transitionsEnabled {
      get {
        return _transitionsEnabled; 
      }

      set {
        _transitionsEnabled = value;
      }
    }

    public IWordoxAppDelegate appDelegate {
      get {
        return _appDelegate;
      }

      set {
        _appDelegate = value;
      }
    }

		public string currentLevelName {
			get {
				return CurrentLevel != null ? CurrentLevel.name : VIEW_NAME_NONE;
			}
		}

    /// <summary>
    /// Reads the newest history entry without removing it; with no entry it gives VIEW_NAME_NONE.
    /// </summary>
    public string getPreviousLevelName() {
      var lastLevelInfo = _levelHistoryManager.GetLastLevelInfo();
      return lastLevelInfo != null ? lastLevelInfo.name : VIEW_NAME_NONE;
    }

    /// <summary>
    /// Pops one history entry and loads it; the level being left is not pushed, since only
    /// switchToLevel pushes.
    /// </summary>
    public void goBack() {
      var newLevelInfo = _levelHistoryManager.Pop();
      this.loadView(newLevelInfo.name, newLevelInfo.initParams, ViewTransitionDirection.LeftToRight, /* dontPushToHistory */ false);
    }

		/// <summary>
		/// Pops entries until one named oNameLevel comes up or the history runs out; if none
		/// matches, the last entry popped is the one loaded.
		/// </summary>
		public void goBackTo(string oNameLevel) {
      var newLevelInfo = _levelHistoryManager.Pop();
      while (newLevelInfo.name != oNameLevel && _levelHistoryManager.Count != 0)
				newLevelInfo = _levelHistoryManager.Pop();

			this.loadView(newLevelInfo.name, newLevelInfo.initParams, ViewTransitionDirection.LeftToRight, /* dontPushToHistory */ false);
		}

    /// <summary>
    /// Empties the history, sets CurrentLevel to DEFAULT_LEVEL and re-enables pushing of the
    /// current level.
    /// </summary>
    public void clearLevelHistory() {
      _levelHistoryManager.Clear();
      CurrentLevel = LevelHistoryManager.DEFAULT_LEVEL;
      _currentLevelNotInHistory = false;
    }

    /// <summary>
    /// Returns the first option whose runtime type is exactly T; a subclass of T does not match,
    /// and no match gives default(T).
    /// </summary>
    private T getOpt<T>(IEnumerable<ViewConstants.LoadOption> options) where T : ViewConstants.LoadOption {
      foreach(var opt in options) {
        if (opt.GetType() == typeof(T)) {
          return (T)opt;
        }
      }
      return default(T);
    }

    public void switchToLevel(string name, Dictionary<string, string> initParams = null, params ViewConstants.LoadOption[] opts) {
      switchToLevel(name, null, initParams, opts);
    }

    /// <summary>
    /// Entry point for navigation; loadFailedHandler receives the view name if the new view reports
    /// INIT_FAILED.
    /// </summary>
    public void switchToLevel(string name, Action<string> loadFailedHandler = null, Dictionary<string, string> initParams = null, params ViewConstants.LoadOption[] opts) {
      Debug.LogFormat("switchToLevel: {0}", name);

      string oldLevelName = this.CurrentLevel != null ? this.CurrentLevel.name : null;

      var forceReloadOpt = getOpt<ViewConstants.ForceReloadOption>(opts);
      // A missing option reads as its default value (false, ViewTransitionDirection.None).
      bool forceRecreate = forceReloadOpt.value;

      var transitionDirOpt = getOpt<ViewConstants.TransitionDirectionOption>(opts);
      var direction = transitionDirOpt.value;

      var dontPushHistoryOpt = getOpt<ViewConstants.DontPushToHistoryOption>(opts);
      bool dontPushToHistory = dontPushHistoryOpt.value;


      // An empty name does nothing, and so does the level already shown unless ForceReloadOption
      // is set, in which case the view is rebuilt.
      if (string.IsNullOrEmpty(name) || (name.Equals(oldLevelName) && !forceRecreate)) {
        return;
      }


      // The current level is pushed only when leaving it for a different name, so a forced reload
      // of the same level adds no entry.
      if(CurrentLevel != null && !name.Equals(oldLevelName) && !_currentLevelNotInHistory) {
        _levelHistoryManager.Push(CurrentLevel);
      }
      // On failure the entry pushed above is popped again. When no push happened (same name under
      // force reload, no current level, or a current level kept out of the history) this still
      // pops one entry.
      loadView(name, initParams, direction, dontPushToHistory, forceRecreate, (s) => {
        _levelHistoryManager.Pop();
        if(loadFailedHandler != null)
          loadFailedHandler(s);
      });


    }

    // Load view
    private UnityEngine.Object LoadView(string name) {
      if (!_loadedViews.ContainsKey(name)) {
        _loadedViews.Add(name, Resources.Load(name));
      }
      return _loadedViews[name];
    }

    /// <summary>
    /// Builds the new view and wires its state callbacks; the swap itself happens later, when the
    /// view's manager raises OnViewStateChanged. A prefab without a WordoxViewManager is destroyed
    /// and an exception is thrown.
    /// </summary>
    private void loadView(string name, Dictionary<string, string> initParams, ViewTransitionDirection direction, bool dontPushToHistory, bool isForceReload = false, Action<string> loadFailedHandler = null) {
      
      if (!transitionsEnabled || _currentViewObject == null) {
        direction = ViewTransitionDirection.None;
      }
      // Prefabs are looked up under prefabs/views/ by level name.
      var viewGO = (GameObject)UnityEngine.Object.Instantiate(LoadView("prefabs/views/" + name));

      var newManager = viewGO != null ? viewGO.GetComponentInChildren<WordoxViewManager>() : null;
      // Captured now so the callbacks below still refer to the replaced view after
      // _currentViewObject changes.
      var currentManager = _currentViewObject != null ? _currentViewObject.GetComponentInChildren<WordoxViewManager>() : null;

      if(newManager != null) {
        viewGO.name = name;
        if (initParams != null) {
          Debug.LogFormat("set init params for {0}", ((object)newManager).GetType());
          newManager.setInitParameters(initParams);
        }

        var rectTransform = (viewGO.transform as RectTransform);
        if(rectTransform != null) {
          // Offsets and scale are saved before SetParent and written back after it, because
          // reparenting with the world position kept can change them.
          var offsetMin = rectTransform.offsetMin;
          var offsetMax = rectTransform.offsetMax;
          var localScale = rectTransform.localScale;

          viewGO.transform.SetParent(_viewCanvasRootObject.transform);
					rectTransform.offsetMin = offsetMin;
					rectTransform.offsetMax = offsetMax;
					rectTransform.localScale = localScale;
          // The view sits far off-screen until viewReady moves it to its parent's origin.
          rectTransform.position = new Vector3(5000, 0, -5);
				} else {
          // Non-UI views go under _viewRootObject, which is activated so they can initialise.
          _viewRootObject.SetActive(true);
          UnityHelper.SetChild(_viewRootObject, viewGO, new Vector3(5000, 0, -5));	
        }

        var viewReady = new Action(() => { 
          if(_viewRootObject != null) {
            // The 3D root stays active only when the new view is not a UI view.
            _viewRootObject.SetActive(!(viewGO.transform is RectTransform));
          }
          viewGO.transform.localPosition = Vector3.zero;
          _appDelegate = newManager;
          _oldViewObject = _currentViewObject;
          _currentViewObject = viewGO;
          newManager.setRunning();

          _onViewInited(newManager, currentManager, isForceReload);
          // Records the old and new managers, inactive children included, for removeOldViews; the
          // old one is null for the first view.
          _viewInfos = new SViewInfos(_oldViewObject == null ? null : _oldViewObject.GetComponentsInChildren<WordoxViewManager>(true)[0], _currentViewObject.GetComponentsInChildren<WordoxViewManager>(true)[0], isForceReload);
          // The coroutine runs on the new view's manager, so it stops if that view is destroyed.
          newManager.StartCoroutine( removeOldViews(isForceReload) );

          // With dontPushToHistory set, this level is not pushed when it is left, so the history
          // does not record this view.
          CurrentLevel = new LevelHistoryManager.LevelInfo(name, initParams);
          _currentLevelNotInHistory = dontPushToHistory;
        });

        // Runs on INIT_FAILED: the new object is destroyed at once, the caller's handler runs
        // (from switchToLevel, the one that pops history), and the previous view's manager is
        // turned back on.
        var viewLoadFailed = new Action(() => { 
          Debug.LogFormat("init failed for view : {0}", name);
          if(viewGO != null) {
            UnityEngine.Object.DestroyImmediate(viewGO);
          }
          if(loadFailedHandler != null)
            loadFailedHandler(name);

          if (currentManager != null) {
            currentManager.enabled = true;
          }
        });

        // Runs on INITIALIZED; viewReady is deferred by 0.1 seconds through the app root.
        var initView = new Action(() => { 
          _app.delayedAction(0.1f, viewReady);
          // Keeps the previous value when there is no current view.
          _strLastLevelName = currentManager != null ? currentManager.name : _strLastLevelName;
        });

        // The current view is disabled while the new one initialises; any exception from this is
        // swallowed.
        if(currentManager != null) {
          try {
            currentManager.enabled = false;
          }
          catch {} 
        }

        // The new manager drives the rest of the load by reporting its state; other states are
        // ignored.
        newManager.OnViewStateChanged += (vm, state) => {
          if(state == ViewManagerState.INITIALIZED) {
            initView();
          } else if(state == ViewManagerState.INIT_FAILED) {
            viewLoadFailed();
            _onViewFailed(newManager, currentManager, isForceReload);
          }
        };
      } else {
        if(viewGO != null) {
          UnityEngine.Object.Destroy(viewGO);
        }
        throw new Exception("invalid view object prefab: "+ name);
      }     
    }

    /// <summary>
    /// Unloads unused resources, then destroys the view that the latest viewReady recorded as old,
    /// raising _onViewRemoved before each destroy. The snapshot is copied into the queue and
    /// _viewInfos cleared so the next view change can record its own.
    /// </summary>
    private IEnumerator removeOldViews(bool isFromForceReload) {
      Resources.UnloadUnusedAssets();

      if(_viewInfos == null || _viewInfos.viewOld == null || _viewInfos.viewOld.gameObject == null) {     
        yield break;
      }

      _oldViewInfosQueue.Enqueue(new SViewInfos(_viewInfos));
      _viewInfos = null;

      while (_oldViewInfosQueue.Count > 0) {
        var oldViewInfos = _oldViewInfosQueue.Dequeue();

        _onViewRemoved(oldViewInfos.viewOld, oldViewInfos.viewDst, oldViewInfos.isForced);
        UnityEngine.Object.Destroy(oldViewInfos.viewOld.gameObject);
      }
      Debug.LogFormat("removeOldViews: done");
    }

	}
}
