/*
 * Renames its GameObject to the helper's fixed name and keeps it across scene loads, so native
 * messages sent to that name still find it. Both message handlers forward the JSON to
 * LaunchNotificationHelper's event.
 */
using UnityEngine;

namespace wordox.services.notifications
{
	public class LaunchNotificationHelperBehaviour : MonoBehaviour
	{
		public const string UNITY_GAME_OBJECT_NAME = "LaunchNotificationHelper";

		void Awake()
		{
			gameObject.name = UNITY_GAME_OBJECT_NAME;
			DontDestroyOnLoad(gameObject);
		}

		private void OnNewIntent(string jsonString)
		{
			LaunchNotificationHelper.Instance.FireLaunchNotificationReceivedEvent(jsonString);
		}

		private void OnNewNotification(string jsonString)
		{
			LaunchNotificationHelper.Instance.FireLaunchNotificationReceivedEvent(jsonString);
		}
	}
}
