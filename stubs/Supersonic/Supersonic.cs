// Stand-in for the Supersonic (ironSource) rewarded-video SDK (not rebuilt): the agent accepts calls, no video is ever available.
using System;
using UnityEngine;

public class SupersonicError { }

public class SupersonicPlacement { }

public class Supersonic
{
	private static Supersonic s_agent;
	public static Supersonic Agent { get { return s_agent ?? (s_agent = new Supersonic()); } }

	public void validateIntegration() { }
	public void shouldTrackNetworkState(bool track) { }
	public void start() { }
	public void onPause() { }
	public void onResume() { }
	public void initRewardedVideo(string appKey, string userId) { }
	public bool isRewardedVideoAvailable() { return false; }
	public void showRewardedVideo() { }
}

/// Component whose static events the SDK would raise; nothing raises them here.
public class SupersonicEvents : MonoBehaviour
{
	public static event Action onRewardedVideoInitSuccessEvent;
	public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<bool> onVideoAvailabilityChangedEvent;
	public static event Action onVideoStartEvent;
	public static event Action onVideoEndEvent;
}
