using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using com.selrilio.core.services;
using com.selrilio.core.preferences;
using UnityEngine.Events;
using wordox.utils;
using wordox.game.util;
using wordox.model.dto;
using wordox.model;
using network;

public abstract class AbstractControllerWindow<W> : MonoBehaviour where W : AbstractWindow
{
    [SerializeField] protected GameObject _windowPrefab;
    [SerializeField] protected GameObject _canvasPrefab;
    [SerializeField] protected RenderTexture _texture;
    protected GameObject _window;
    protected GameObject _canvas;
    protected Camera _cam;
    protected string _pathToImage;
    protected UnityAction<string> _actionAfterShare;

    public void Launch(Dictionary<string, string> parameters, UnityAction<string> callback)
    {
        _canvas = (GameObject)Instantiate(_canvasPrefab, Vector3.zero, Quaternion.identity);
        _cam = _canvas.GetComponentInChildren<Camera>();
        _cam.targetTexture = _texture;
        _window = Instantiate(_windowPrefab);
        _window.transform.SetParent(_canvas.transform, false);
        _actionAfterShare = callback;
        _window.GetComponent<W>().Init(parameters, OnReady);
    }

    protected void OnReady()
    {
        _cam.Render();
        StartCoroutine(CoolDown(OnRender));
    }

    protected IEnumerator CoolDown(UnityAction callback)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (callback != null)
        {
            callback();
        }
    }

    protected void OnRender()
    {
        RenderTexture.active = _texture;
        Texture2D tex = new Texture2D(_texture.width, _texture.height, TextureFormat.RGB24, false);
        tex.ReadPixels(new Rect(0, 0, _texture.width, _texture.height), 0, 0);
        tex.Apply();
        _cam.targetTexture = null;
        RenderTexture.active = null;
        byte[] bytes = tex.EncodeToJPG();
        string pathToImage = Application.persistentDataPath + "/screen" + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".jpg";
        _pathToImage = pathToImage;
        File.WriteAllBytes(pathToImage, bytes);
        OnFinish();
    }

    protected void OnFinish()
    {
        Destroy(_canvas);
        NativeShareFile(_pathToImage, Localization.Localize("Txt.InviteFriend.WallTitle"), _actionAfterShare);
    }

    static void NativeShareFile(string pathToImage, string message, UnityAction<string> sentCallback)
    {
        Debug.Log("share " + pathToImage);
#if UNITY_ANDROID
        EtceteraAndroid.shareWithNativeShareIntent(
            message,
            LocaleUtils.Get("Txt.NativeShare.Title"),
            LocaleUtils.Get("Txt.NativeShare.ChooserText"),
            pathToImage);
        if (sentCallback != null)
            sentCallback("android");
#endif
    }
}
