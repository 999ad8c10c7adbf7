/*
 * Fetches data of type T and reports through a success or a failure callback.
 */
using System;

using com.selrilio.clos;
using wordox.model.dto;

namespace wordox.common
{
	public interface IDataProviderDelegate<T>
	{
		void getData(Action<T> onGetDataSuccess, Action<object> onGetDataFailed);
	}
}
