/*
 * Fetches localized sharing texts from the network service and hands them to callbacks. SMS,
 * Twitter and deeplink texts are cached under a key built from a channel tag, the local player id
 * and the locale, so a change of player or locale fetches again. Mail and Facebook texts are
 * fetched on every call. Any fetch failure is logged and raised again through OnLoadFailed.
 */
using System;
using wordox.model;
using wordox.model.dto;
using UnityEngine;
using System.Collections.Generic;
using com.selrilio.core.services;
using network;

namespace wordox.services {
	public class ShareConfigService : Service {
		private readonly Dictionary<string, string> _cache = new Dictionary<string, string>();
		/// <summary>
		/// Starts as a no-op so onLoadFailed can raise it with no subscribers.
		/// </summary>
		public event OnServiceError<ErrorResponseDto> OnLoadFailed = _ => { };
		
		public void getSmsText(Action<string> handler) {
			string key = GetKeyForService("SMS");
			// A cache hit calls the handler synchronously; a miss calls it from the network
			// callback and stores the body for later calls.
			if (_cache.ContainsKey(key)) {
				handler(_cache[key]);
			} else {
				Svc<SvcNetworkServices>.Instance.GetSmsText(null, dto =>
				{
					handler(dto.body);
                    _cache[key] = dto.body;
                    
				},  onLoadFailed);	
			}
		}
		
		public void getMailText(Action<string, string> handler) {
			Svc<SvcNetworkServices>.Instance.GetMailText(null, dto => {
                handler(dto.subject, dto.body);
			},  onLoadFailed);
		}
		
		public void getFacebookText(Action<string, string, string, string> handler) {
			Svc<SvcNetworkServices>.Instance.GetFacebookText(null, dto =>
            {
                handler(dto.title, dto.caption, dto.description, dto.action);
            }, onLoadFailed);
		}
		
		public void getTwitterText(Action<string> handler) {
			string key = GetKeyForService("TT");
			if (_cache.ContainsKey(key)) {
				handler(_cache[key]);
			} else {
				Svc<SvcNetworkServices>.Instance.GetTwitterText(null, dto =>
				{
					handler(dto.body);
					_cache[key] = dto.body;
				},  onLoadFailed);	
			}
		}
		
		public void getDeeplinkText(Action<string> handler) {
			string key = GetKeyForService("DL");
			if (_cache.ContainsKey(key)) {
				handler(_cache[key]);
			} else {
				Svc<SvcNetworkServices>.Instance.GetDeeplinkText(null, dto =>
                {
                    handler(dto.message);
                    _cache[key] = dto.message;
                }, onLoadFailed);
			}	
		}

		private string GetKeyForService(string service)
		{
			// Tag and values are joined without separators, so tag SMS with player 42 and locale
			// fr_FR gives SMS42fr_FR.
			return service + AppContext.instance.localPlayerId + AppContext.instance.userSettings.locale;
		}
		
		private void onLoadFailed(ErrorResponseDto errResponse) {
			Debug.LogErrorFormat("error loading share-config: {0}", errResponse != null ? errResponse.message : string.Empty);
			OnLoadFailed(errResponse);
		}
	}
}
