/*
 * Process-wide static registry of services: one table keyed by type and a second keyed by type
 * plus name, kept apart from each other. Register rejects duplicates and Unregister rejects
 * missing entries with InvalidOperationException; Resolve throws when nothing is registered, while
 * TryResolve returns default. Lookups match the generic argument exactly, with no base-type or
 * interface search.
 */
using System;
using System.Collections.Generic;

namespace DraneTro.Unity
{
	public static class Locator
	{
		public static void Register<T>(T service)
		{
			// The key is the generic argument, not the runtime type: a service registered as
			// Register<IAccount>(account) is found only by Resolve<IAccount>().
			Type type = typeof(T);
			if (m_services.ContainsKey(type))
				throw new InvalidOperationException("Service of type " + type.Name + " already registered");
			m_services.Add(type, service);
		}

		public static void Register<T>(T service, string name)
		{
			Type type = typeof(T);
			Dictionary<string, object> names;
			// The inner table is created on the first named registration for a type and is kept
			// even after its last name is unregistered.
			if (!m_namedServices.TryGetValue(type, out names))
				m_namedServices.Add(type, names = new Dictionary<string, object>());
			if (names.ContainsKey(name))
				throw new InvalidOperationException("Service of type " + type.Name + " with name " + name + " already registered");
			names.Add(name, service);
		}

		public static T TryResolve<T>()
		{
			Type type = typeof(T);
			object service;
			// default(T) is null for reference types and zero for value types, so a missing
			// service cannot be told apart from one registered with that value.
			if (!m_services.TryGetValue(type, out service))
				return default(T);
			return (T)service;
		}

		public static T Resolve<T>()
		{
			Type type = typeof(T);
			object service;
			if (!m_services.TryGetValue(type, out service))
				throw new InvalidOperationException("Service of type " + type.Name + " not registered");
			return (T)service;
		}

		public static T Resolve<T>(string name)
		{
			Type type = typeof(T);
			Dictionary<string, object> names;
			object service;
			// A service registered without a name is not found here, and named services are
			// invisible to the unnamed Resolve.
			if (!m_namedServices.TryGetValue(type, out names) || !names.TryGetValue(name, out service))
				throw new InvalidOperationException("Service of type " + type.Name + " with name " + name + " not registered");
			return (T)service;
		}

		public static void Unregister<T>()
		{
			Type type = typeof(T);
			// Unregistering something absent throws, so calls must match an earlier Register with
			// the same T.
			if (!m_services.Remove(typeof(T)))
				throw new InvalidOperationException("Service of type " + type.Name + " not registered");
		}

		public static void Unregister<T>(string name)
		{
			Type type = typeof(T);
			Dictionary<string, object> names;
			if (!m_namedServices.TryGetValue(type, out names) || !names.Remove(name))
				throw new InvalidOperationException("Service of type " + type.Name + " with name " + name + " not registered");
		}

		private static readonly Dictionary<Type, object> m_services = new Dictionary<Type, object>();
		private static readonly Dictionary<Type, Dictionary<string, object>> m_namedServices = new Dictionary<Type, Dictionary<string, object>>();
	}
}
