using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Cache
{
	/// <summary>
	/// Reflection convenience methods end-user can utilize to access members on targeted types.
	/// </summary>
	public static class ReflectionHelpers
	{
		/// <summary>
		/// Returns the property get method for the specified property name on the specified object.
		/// </summary>
		/// <typeparam name="TObject">Type of object declaring the property.</typeparam>
		/// <typeparam name="TProperty">Type of property declaring the method.</typeparam>
		/// <param name="propertyName">The name of the property to find.</param>
		/// <returns>Returns the MethodInfo property get method on the specified property.</returns>
		/// <remarks>Note: <typeparamref name="TObject"/> should be the first sub-classed type that declares the
		/// property being adapted. <typeparamref name="TProperty"/> should either be the property type declared
		/// on the base class or a pure interface type. If <typeparamref name="TProperty"/> is a base 
		/// class, <typeparamref name="TProperty"/> must be no more base than the base class in which 
		/// <paramref name="propertyName"/> is declared.
		/// <para>The property get method is determined by recursing down the inheritance hierarchy until a match
		/// for <typeparamref name="TObject"/> is found.</para>
		/// </remarks>
		public static MethodInfo GetPropertyGetMethod<TObject, TProperty>(string propertyName)
		{
			if(propertyName == null)
			{
				throw new ArgumentNullException("propertyName");
			}
			Type objectType = typeof(TObject);
			Type propertyType = typeof(TProperty);

			MethodInfo propertyGetMethod;
			if (!TryGetPropertyGetMethodImpl(objectType, propertyType, propertyName, out propertyGetMethod))
			{
				// Reached only when no type in the hierarchy declares the name. A property that is
				// found but is indexed, has the wrong type or has no public getter throws from
				// inside the lookup.
				throw new ArgumentException(objectType + " does not have a property named " + propertyName, "propertyName");
			}
			return propertyGetMethod;
		}

		/// <summary>
		/// Creates a function object to get the specified property on the specified object.
		/// </summary>
		/// <typeparam name="TObject">Type of object declaring the property.</typeparam>
		/// <typeparam name="TProperty">Type of property declaring the method.</typeparam>
		/// <param name="propertyName">The name of the property to find.</param>
		/// <returns>Returns a function object that can be called to retrieve the specified property on an object of TObject.</returns>
		/// <remarks>
		/// Note: <typeparamref name="TObject"/> should be the first sub-classed type that declares the
		/// property being adapted. <typeparamref name="TProperty"/> should either be the property type declared
		/// on the base class or a pure interface type. 
		/// <para>The property get method is determined by recursing down the inheritance hierarchy until a match
		/// for <typeparamref name="TObject"/> is found.</para>
		/// </remarks>
		public static Func<TObject, TProperty> CreateGetMethod<TObject, TProperty>(string propertyName)
		{
			MethodInfo getMethodInfo = GetPropertyGetMethod<TObject, TProperty>(propertyName);

			return o =>
				{
					try
					{
						// Uses reflection on every call, which is slower than a compiled delegate.
						// The cast fails if the value cannot be converted to TProperty.
						return (TProperty) getMethodInfo.Invoke(o, null);
					}
					catch(TargetInvocationException ex)
					{
						// Unwraps the reflection wrapper so callers see the getter's own
						// exception, though the original stack trace is lost.
						throw ex.InnerException;
					}
				};
		}

		/// <summary>
		/// Retrieves a methodInfo object from an specified object which represents a method that takes no parameters and returns TValue.
		/// </summary>
		/// <typeparam name="TObject">The type in which the method is defined.</typeparam>
		/// <typeparam name="TMethodReturnValue">The return value of the method being retrieved.</typeparam>
		/// <param name="methodName">Name of the method being retrieved</param>
		/// <returns>Depending on what method is passed a specific MethodInfo will be returned.</returns>
		public static MethodInfo CreateGetter<TObject, TMethodReturnValue>(string methodName)
		{
			PreconditionHelper.CheckNotNull(methodName, "methodName");
			MethodInfo methodInfo = null;
			Type modelType = typeof(TObject);
			Exception exception = null;
			try
			{
				// Looks at TObject first and then its interfaces. GetMethod matches by name only,
				// so overloads cause an AmbiguousMatchException, which is wrapped as an
				// ArgumentException below.
				methodInfo = GetFirstMatchingMethodFromInterface(modelType, methodName);
			}
			catch (AmbiguousMatchException ex)
			{
				exception = ex;
			}
			catch (ArgumentException ex)
			{
				exception = ex;
			}
			if (exception != null)
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Exception thrown getting zero-parameter method {0} in {1}", methodName, modelType), "methodName", exception);
			}

			if (methodInfo == null)
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "{0} does not match a zero-parameter method in {1}", methodName, modelType), "methodName");
			}
			// The return type has to match exactly; a derived or assignable return type is
			// rejected.
			if (!methodInfo.ReturnType.Equals(typeof(TMethodReturnValue)))
			{
				throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "{0} is a {1}, but TValue is {2}", methodName, methodInfo.ReturnType, typeof(TMethodReturnValue)), "methodName");
			}

			Debug.Assert(methodInfo != null);
			return methodInfo;
		}

		/// <summary>
		/// Retrieves a methodInfo object from an specified object which represents a method that takes no parameters and returns TValue.
		/// </summary>
		/// <param name="interfaceType">Type of object we're looking for from reflection method.</param>
		/// <param name="methodName">Name of the method being retrieved</param>
		/// <returns>Depending on what method is passed a specific MethodInfo will be returned.</returns>
		private static MethodInfo GetFirstMatchingMethodFromInterface(Type interfaceType, string methodName)
		{
			var allPossibleTypes = new [] { interfaceType }.Concat(interfaceType.GetInterfaces());
			// The first type in that order that has a public method with this name wins, and null
			// is returned if none has one.
			return allPossibleTypes.Select(o => o.GetMethod(methodName)).FirstOrDefault(o => o != null);
		}

		/// <summary>
		/// Method allowing recursive lookup for both the object type and the property type.
		/// </summary>
		/// <param name="objectType">Object type we're looking at currently.</param>
		/// <param name="propertyType">Property type we're looking up.</param>
		/// <param name="propertyName">Name of property we're looking up.</param>
		/// <param name="propertyGetMethod">Compiled method (or null if not found) being loaded.</param>
		/// <returns>False if not found.</returns>
		private static bool TryGetPropertyGetMethodImpl(Type objectType, Type propertyType, string propertyName, out MethodInfo propertyGetMethod)
		{
			// A case-sensitive public instance or static lookup. A name declared more than once,
			// for example hidden with new, throws AmbiguousMatchException.
			PropertyInfo property = objectType.GetProperty(propertyName);

			if (property == null)
			{
				Type baseType = objectType.BaseType;
				// Adds the base type when there is one (object and interfaces have none), followed
				// by the interfaces. Searching base and interfaces at every level can visit the
				// same interface more than once.
				var internalTypes = Enumerable.Repeat(baseType, (baseType == null) ? 0 : 1).Concat(objectType.GetInterfaces());

				foreach(Type internalType in internalTypes)
				{
					if (TryGetPropertyGetMethodImpl(internalType, propertyType, propertyName, out propertyGetMethod))
					{
						return true;
					}
				}
				propertyGetMethod = null;
				return false;
			}
			if (property.GetIndexParameters().Length > 0)
			{
				throw new ArgumentException(objectType + "'s " + propertyName + " property is an indexed property", "propertyName");
			}
			// Checks the property's declared type against TProperty; a property narrower than
			// TProperty is accepted.
			if(!propertyType.IsAssignableFrom(property.PropertyType))
			{
				throw new ArgumentException(objectType + "'s " + propertyName + " property is not assignable to " + propertyType, "propertyName");
			}

			// Only a public getter is returned; a non-public one gives null and leads to the throw
			// below.
			propertyGetMethod = property.GetGetMethod();

			if(propertyGetMethod == null)
			{
				throw new ArgumentException(objectType + "'s " + propertyName + " property does not have a public get method", "propertyName");
			}
			return true;
		}
	}
}
