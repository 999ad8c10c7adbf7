/*
 * Adds a typed DTO payload to the player-data lifecycle. A successful load stores the response and
 * raises onPlayerDataUpdated, and ClearData resets it to default. GetDataNowOrLater answers at
 * once when data is available; otherwise it attaches one-shot listeners and starts a load if none
 * is running. Two nested helpers load secondary DTOs on demand, one holding a single value and one
 * keyed by K, and each cancels a request that a newer call replaces.
 */
using com.selrilio.clos;
using network;
using UnityEngine.Events;
using wordox.model;

public abstract class SvcPlayerDataDtoBase<T, D> : SvcPlayerDataBase<T> where T : SvcBase where D : ClosObfuscationHelper
{
	protected D _playerDataDto;
	
    protected SvcPlayerDataDtoBase () { }

    protected override void ClearData()
    {
        _playerDataDto = default(D);
        base.ClearData();
    }

    protected void OnDataDtoLoaded(D response)
    {
        // The response is stored only if OnSuccessConfig accepts it, so a response arriving after
        // ClearData or an error leaves _playerDataDto unchanged.
        if (OnSuccessConfig())
        {
            _playerDataDto = response;
            _onDataUpdated.Invoke();
        }
    }

	public D data
	{
		get { return _playerDataDto; }
		// Assigning the default value or a value equal to the stored one has no effect. Any other
		// value goes through OnDataDtoLoaded, so it is kept only while a request is active.
		set
		{
			if (!Equals(value, _playerDataDto))
			{
				if (!Equals(value, default(D)))
				{
					OnDataDtoLoaded(value);
				}
			}
		}
	}

	public void GetDataNowOrLater(UnityAction<D> onDataReady, UnityAction onFailed, bool forceRefresh = false)
    {
		if (!forceRefresh && IsAvailable)
        {
            onDataReady(data);
        }
        else
        {
            // Both delegates are declared before they are assigned so each can remove the other.
            // Whichever event fires first unsubscribes both, so each call's callbacks run at most
            // once.
            UnityAction received = null;
            UnityAction failed = null;

            failed = () =>
            {
                onPlayerDataUpdated.RemoveListener(received);
                onPlayerDataFailed.RemoveListener(failed);
                onFailed();
            };

            received = () =>
            {
                onPlayerDataUpdated.RemoveListener(received);
                onPlayerDataFailed.RemoveListener(failed);
                onDataReady(data);
            };

            onPlayerDataUpdated.AddListener(received);
            onPlayerDataFailed.AddListener(failed);

            // If a load is already running, the listeners wait for it instead of starting another,
            // so forceRefresh does not restart a request that is in flight.
            if (_activeRequest == null)
            {
                LoadData();
            }
        }
    }

    /// <summary>
    /// Holds one DTO loaded on demand. GetDataNowOrLater answers from data when it is not default
    /// and otherwise passes the caller's callbacks straight to CreateRequest.
    /// </summary>
    protected abstract class AdditionnalDto<A> where A : ClosObfuscationHelper
    {
        public A data;
        private IRequest _request;

        protected AdditionnalDto()
        {
        }

        protected void ClearData()
        {
            if (_request != null) _request.Cancel();
            _request = null;
            data = default(A);
        }

        public virtual void GetDataNowOrLater(UnityAction<A> onDataReady, UnityAction onFailed)
        {
            if (!Equals(data, default(A)))
            {
                onDataReady(data);
                return;
            }


            // A new call cancels the previous request before creating its own, so only the newest
            // caller's request stays tracked in _request.
            if (_request != null)
            {
                _request.Cancel();
            }

            _request = CreateRequest(onDataReady, onFailed);
        }

        protected abstract IRequest CreateRequest(UnityAction<A> onDataReady, UnityAction onFailed);
    }

    protected abstract class AdditionnalDtoWithKey<A, K> where A : ClosObfuscationHelper
    {
        protected abstract IRequest CreateRequest(K key, UnityAction<A> onDataReady, UnityAction onFailed);
        protected readonly System.Collections.Generic.Dictionary<K, A> _dataStore = new System.Collections.Generic.Dictionary<K, A>();
        private readonly System.Collections.Generic.Dictionary<K, IRequest> _request = new System.Collections.Generic.Dictionary<K, IRequest>();


        protected AdditionnalDtoWithKey()
        {
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException if the key is already cached; GetDataNowOrLater
        /// only requests keys that are not in _dataStore.
        /// </summary>
        protected virtual void CacheData(K key, A dto)
        {
            this._dataStore.Add(key, dto);
        }

        public virtual void ClearCachedData(K key)
        {
            if (this._dataStore.ContainsKey(key))
            {
                this._dataStore.Remove(key);
            }
        }

        public void ClearData()
        {
            foreach (System.Collections.Generic.KeyValuePair<K, IRequest> item in this._request)
            {
                item.Value.Cancel();
            }

            this._request.Clear();
            this._dataStore.Clear();
        }

        public virtual void GetDataNowOrLater(K key, UnityAction<A> onDataReady, UnityAction onFailed)
        {
            if (this._dataStore.ContainsKey(key))
            {
                onDataReady(_dataStore[key]);
                return;
            }

            // A request already running for the same key is cancelled and removed, so that key is
            // tracked by one request at a time.
            if (this._request.ContainsKey(key))
            {
                this._request[key].Cancel();
                this._request.Remove(key);
            }

            // Each key has its own pending entry, so keys A and B can load in parallel. Success
            // removes the entry, caches the DTO, then calls onDataReady; failure only removes the
            // entry before calling onFailed.
            this._request.Add(key, this.CreateRequest(key, (dto) =>
            {
                this._request.Remove(key);
                this.CacheData(key, dto);
                onDataReady(dto);
            }, () =>
            {
                this._request.Remove(key);
                onFailed();
            }));
        }
    }
}
