/*
 * Loads Unity scenes in a coroutine, either replacing the current scene or adding to it, and
 * passes the requested name to an optional callback afterwards. Each public load call packs the
 * name, callback and Unity load method into a LoadRequest. LoadLevelInternal then tries the name
 * behind each prefix and waits on the first operation that starts. Awake must run before any load
 * call, because the prefix list is built there.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.selrilio.core.services;
using UnityEngine;

public class LoadLevelService : MonoBehaviour, Service {
    private class LoadRequest {
        public readonly String levelName;
        public readonly Action<String> onLevelLoaded;

        public readonly LoadFunction loadFunction;

        public LoadRequest(String levelName, Action<String> onLevelLoaded, LoadFunction loadFunction) {
            this.levelName = levelName;
            this.onLevelLoaded = onLevelLoaded;
            this.loadFunction = loadFunction;
        }
    }

    /// <summary>
    /// Matches both Application.LoadLevelAsync and Application.LoadLevelAdditiveAsync, so either
    /// one can be stored in a LoadRequest.
    /// </summary>
    private delegate AsyncOperation LoadFunction(String levelName);

    private List<String> _levelNamePrefixes;

    public LoadLevelService() { }

    void Awake() {
        _levelNamePrefixes = GetLevelNamePrefixesForDevice();
    }

    public void LoadLevelAdditive(String levelName) {
        LoadLevelAdditive(levelName, null);
    }

    public void LoadLevelAdditive(String levelName, Action<String> levelLoadedDelegate) {
        LoadRequest loadRequest = new LoadRequest(levelName, levelLoadedDelegate,
            Application.LoadLevelAdditiveAsync);

        // Returns at once; the load runs over later frames and the callback fires from the
        // coroutine.
        StartCoroutine(LoadLevelInternal(loadRequest));
    }

    public void LoadLevel(int levelId) {

        throw new Exception("Loading a level by its id is not implemented.");
    }

    public void LoadLevel(String levelName) {
        LoadLevel(levelName, null);
    }

    public void LoadLevel(String levelName, Action<String> levelLoadedDelegate) {
        LoadRequest loadRequest = new LoadRequest(levelName, levelLoadedDelegate,
            Application.LoadLevelAsync);
        StartCoroutine(LoadLevelInternal(loadRequest));
    }

    private IEnumerator LoadLevelInternal(LoadRequest loadRequest) {
        // Yielding the AsyncOperation suspends the coroutine until Unity finishes it, so the
        // callback and log run only after the load.
        yield return LoadDeviceSpecificLevel(loadRequest);
        if (loadRequest.onLevelLoaded != null) {
            loadRequest.onLevelLoaded(loadRequest.levelName);
        }
        print("Level loaded '" + loadRequest.levelName + "'");
    }

    private AsyncOperation LoadDeviceSpecificLevel(LoadRequest loadRequest) {
        for (int i = 0; i < _levelNamePrefixes.Count; i++) {
            // from most specific to least
            string prefix = _levelNamePrefixes[i];
            // With the only prefix being "", a request for "Game" tries just "Game".
            string foundLevelName = prefix + loadRequest.levelName;

            print("Trying to load level '" + loadRequest.levelName + "' as '" + foundLevelName + "'");

            // A null operation moves on to the next prefix; the first non-null one is returned.
            AsyncOperation result = loadRequest.loadFunction(foundLevelName);
            if (result != null) {
                return result;
            } else {
                print("Level not found '" + foundLevelName + "'");
            }
        }
        return null;
    }

    private static List<String> GetLevelNamePrefixesForDevice() {
        List<string> levelPrefix = new List<string>();

        print("Selecting default resources");
        levelPrefix.Add("");

        return levelPrefix;
    }
}
