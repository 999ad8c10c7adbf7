/*
 * Static registry holding at most one service per type. Registering a second service for the same
 * type throws, and unregistering requires the very instance that was registered. GetService throws
 * when nothing is registered; TryGetService instead returns the default value, which is null for
 * reference types.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
namespace com.selrilio.core.services
{
	public static class ServiceRepository
	{
		private static Dictionary<Type, Service> s_services = new Dictionary<Type, Service>();
		public static bool initialized = false;

		public static void RegisterService<T>(T service) where T : Service {
			// The key is the compile-time T, not the runtime type. A service registered as its
			// concrete class is therefore not found when looked up by an interface it implements.
			Type type = typeof(T);
			if (s_services.ContainsKey(type)) {
				throw new Exception("A service is already registered for type " + type.FullName);
			}
			s_services [type] = service;
		}

		public static void UnregisterService<T>(T service) where T : Service {
			Type type = typeof(T);
			if (!s_services.ContainsKey(type)) {
				throw new Exception("No service is already registered for type " + type.FullName);
			}
			if (!s_services [type].Equals (service))
			{
				throw new Exception("Given service is not the one already registered");
			}
			s_services.Remove (type);
		}

		public static T GetService<T>(bool throwException = true) where T : Service {
			Type type = typeof(T);
			Service s;
			if (!s_services.TryGetValue (type, out s) && throwException) {
				throw new Exception("No service of type " + type.FullName + " has been registered");
			}
			return (T)s;
		}

		public static T TryGetService<T>() where T : Service
		{
			return GetService<T> (false);
		}
	}
}
