/*
 * Resolves objects by id from a Spring XmlApplicationContext that is built on first use from
 * ViewPresenters.xml in the executing assembly's directory and then reused by every call. The
 * generic members look objects up by the short type name of T rather than its full name.
 * GetOnUIThread runs the lookup on the WPF dispatcher thread, and TryGet checks Contains first so
 * that a missing definition gives false instead of an exception.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using Spring.Context;
using Spring.Context.Support;

namespace Valvaren.Hrs.UILogic
{
	public static class UIFactory
	{
		public static object Get(string id)
		{
			var obj = Factory.GetObject(id);
			return obj;
		}

		public static object GetOnUIThread(string id)
		{
			var dispatcher = Application.Current.Dispatcher;
			// Already on the UI thread, the lookup runs directly; otherwise Invoke blocks the
			// caller until the dispatcher has run the lookup and handed back its result.
			if (dispatcher.CheckAccess())
				return Factory.GetObject(id);
			else
				return dispatcher.Invoke(new Func<object>(() => Factory.GetObject(id)));
		}

		public static bool Contains(string id)
		{
			return Factory.ContainsObject(id);
		}

		public static T Get<T>() where T : class
		{
			// The key is typeof(T).Name, so for a namespaced type such as Valvaren.Hrs.UILogic.Foo
			// the definition id must be just "Foo".
			var obj = Factory.GetObject(typeof(T).Name) as T;
			if (obj == null)
			{
				// A null result or an object of the wrong type both end here, because "as" yields
				// null in both cases.
				throw new InvalidCastException();
			}
			return obj;
		}

		public static bool Contains<T>() where T : class
		{
			return Factory.ContainsObject(typeof(T).Name);
		}

		public static bool TryGet<T>(out T newObject) where T : class
		{
			newObject = null;
			// Without this check, a missing definition would reach Get<T> and fail in the
			// container instead of returning false.
			if (Contains<T>())
			{
				newObject = Get<T>();
			}
			return (newObject != null);
		}

		private static XmlApplicationContext _springFactory;
		private static XmlApplicationContext Factory 
		{
			get
			{
				if(_springFactory == null)
				{
					// The file path is built beside the assembly, so ViewPresenters.xml must sit
					// in the same folder as this DLL.
					var dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					var file = dir + @"\ViewPresenters.xml";
					_springFactory = new XmlApplicationContext(true, file);
				}
				return _springFactory;
			}
		}
	}
}
