using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using wordox.game.util;

public class Screenshots 
{
	public delegate void ScreenshotTaken(Texture2D tex);
	public delegate void ScreenshotTakenFromRect(Texture2D tex);
	public delegate void ScreenshotSentBy(string method);
	public delegate void ScreenshotSent(bool success);

	private static readonly Dictionary<string, Texture2D> _screenshots = new Dictionary<string, Texture2D>(3);
	
	private const string GAMEBOARD_FORMAT = "GAME_{0}";
	
	private const string GAMEBOARD_END_FORMAT = "GAME_END_{0}";
	
	public static string GameboardEndScreenshotKey(long gameId)
	{
		return string.Format(GAMEBOARD_END_FORMAT, gameId);
	}	
	
	public static string GameboardScreenshotKey(long gameId)
	{
		return string.Format(GAMEBOARD_FORMAT, gameId);
	}
	
	public static IEnumerator TakeGameboardEndScreenshot(long gameId, ScreenshotTaken callback)
	{
		return TakeScreenshot(GameboardEndScreenshotKey(gameId), callback);
	}
	
	public static Texture2D GetGameboardEndScreenshot(long gameId)
	{
		return GetScreenshot(GameboardEndScreenshotKey(gameId));
	}
	
	public static void RemoveGameboardEndScreenshot(long gameId)
	{
		RemoveScreenshot(GameboardEndScreenshotKey(gameId));
	}
	
	/// <summary>
	/// Takes the a screenshot of the entire screen
	/// </summary>
	/// <returns>The screenshot.</returns>
	/// <param name="screenshotKey">Screenshot key.</param>
	/// <param name="callback">Callback.</param>
	public static IEnumerator TakeScreenshot(string screenshotKey, ScreenshotTaken callback, float scale = 1f)
	{
        yield return new WaitForEndOfFrame();
		
		Texture2D tex = GetScreenshot(screenshotKey);
		
		if(tex == null)
		{
			tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        	tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
	        tex.Apply();
			
			if(scale != 1f)
			{
				TextureScale.Bilinear(tex, Mathf.FloorToInt(Screen.width * scale), Mathf.FloorToInt(Screen.height * scale));
			}
			
			if (!string.IsNullOrEmpty(screenshotKey))	
			{
				_screenshots.Add(screenshotKey, tex);
			}
		}
		
        if (callback != null) {
            callback(tex);
        }
    }
	
	public static Texture2D GetScreenshot(string screenshotKey)
	{
		if (string.IsNullOrEmpty(screenshotKey)) 
		{
			Debug.LogWarningFormat("screenshot not found {0}", screenshotKey);
			return null;
		}

		if(_screenshots.ContainsKey(screenshotKey))
		{
			return _screenshots[screenshotKey];
		}
		
		return null;
    }
	
	public static void RemoveScreenshot(string screenshotKey)
	{
		if(_screenshots.ContainsKey(screenshotKey))
		{
			UnityEngine.Object.Destroy(_screenshots[screenshotKey]);
			_screenshots.Remove(screenshotKey);
		}
	}

	/// <summary>
	/// Takes a screenshot of the screen zone covered by the given rect
	/// </summary>
	/// <returns>The screenshot.</returns>
	/// <param name="screenshotKey">Screenshot key.</param>
	/// <param name="callback">Callback.</param>
	public static IEnumerator TakeScreenshotFromRect(string screenshotKey, ScreenshotTakenFromRect callback, RectTransform readZone, float scale = 1f)
	{
        yield return new WaitForEndOfFrame();
		
		Texture2D tex = GetScreenshot(screenshotKey);
		
		if(tex == null)
		{
			Vector3[] canvasCorners = new Vector3[4];
			readZone.GetWorldCorners(canvasCorners);

			Rect rectScreen = GetScreenRect(canvasCorners);
	
			tex = new Texture2D((int)rectScreen.width, (int)rectScreen.height, TextureFormat.RGB24, false);
			tex.ReadPixels(rectScreen, 0, 0);
			tex.Apply();
			
			if(scale != 1f)
			{
				TextureScale.Bilinear(
					tex, 
					Mathf.FloorToInt(rectScreen.width * scale), 
					Mathf.FloorToInt(rectScreen.height * scale)
				);
			}
			
			if (!string.IsNullOrEmpty(screenshotKey))
			{
				_screenshots.Add(screenshotKey, tex);
			}
		}
		
        if (callback != null) {
            callback(tex);
        }
    }
	
	public static Rect GetScreenRect(Vector3[] corners)
	{
		float minX = float.PositiveInfinity;
		float maxX = float.NegativeInfinity;
		float minY = float.PositiveInfinity;
		float maxY = float.NegativeInfinity;
		
		for (int i=0; i<4; i++)
		{
			Vector3 screenCoord = RectTransformUtility.WorldToScreenPoint(null, corners[i]);
	
			if (screenCoord.x < minX)
				minX = screenCoord.x;
			if (screenCoord.x > maxX)
				maxX = screenCoord.x;
	
			if (screenCoord.y < minY)
				minY = screenCoord.y;
			if (screenCoord.y > maxY)
				maxY = screenCoord.y;
	
			corners[i] = screenCoord;
		}
	
		Rect result = new Rect(minX, minY, maxX - minX, maxY - minY);

		return result;
	}

	/// <summary>
	/// Gets the screenshot persistent path.
	/// </summary>
	/// <returns>The screenshot persistent path.</returns>
	/// <param name="screenshotKey">Screenshot key.</param>
	public static string GetScreenshotPersistentPath(string screenshotKey)
	{
		return Path.Combine(Application.persistentDataPath, screenshotKey + ".png");
	}

	/// <summary>
	/// Persists the screenshot.
	/// </summary>
	/// <returns><c>true</c>, if screenshot was persisted, <c>false</c> otherwise.</returns>
	/// <param name="screenshotKey">Screenshot key.</param>
	public static bool PersistScreenshot(string screenshotKey, string path = null)
	{
		Texture2D tex = GetScreenshot(screenshotKey);
		
		if(tex == null)
		{
			Debug.LogWarning(string.Format("Cannot persist screenshot {0} cannot find it", screenshotKey));
			return false;
		}
		
		try
		{
			byte[] bytes = tex.EncodeToPNG();
			File.WriteAllBytes(path != null ? path : GetScreenshotPersistentPath(screenshotKey), bytes);
		}
		catch (Exception e)
		{
			Debug.LogException(e);
			return false;
		}	
			
		return true;
	}

	/// <summary>
	/// Unpersists the screenshot.
	/// </summary>
	/// <returns><c>true</c>, if screenshot was unpersisted, <c>false</c> otherwise.</returns>
	/// <param name="screenshotKey">Screenshot key.</param>
	public static bool UnpersistScreenshot(string screenshotKey)
	{
		try
		{
			File.Delete(GetScreenshotPersistentPath(screenshotKey));
		}
		catch (Exception e)
		{
			Debug.LogException(e);
			return false;
		}
			
		return true;
	}
	
	public static void NativeShareScreenshot(string screenshotKey, string message, ScreenshotSentBy sentCallback)
	{
		string persistPath = Path.Combine(Application.persistentDataPath, "share.png");
		
		Debug.LogError(persistPath);
		
		if(PersistScreenshot(screenshotKey, persistPath))
		{
			NativeShareFile(persistPath, message, sentCallback);
			
		}
		else
		{
			sentCallback("fail");
		}
	}

	private static void NativeShareFile(string pathToImage, string message, ScreenshotSentBy sentCallback)
	{
#if UNITY_ANDROID
		Debug.Log("share " + pathToImage);
		EtceteraAndroid.shareWithNativeShareIntent(message, LocaleUtils.Get("Txt.NativeShare.Title"), LocaleUtils.Get("Txt.NativeShare.ChooserText"), pathToImage);
		sentCallback("android");
#elif UNITY_IOS
		sentCallback(NativeShare.TryShare(message, pathToImage));
#endif		
	}	
}
