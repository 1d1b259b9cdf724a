/*
 * Wraps a view context in a subclass of CachedViewContextBase<T> that is generated at runtime,
 * where T is the view context interface. The first request for an interface emits a type into one
 * shared dynamic module and stores it in one of two static dictionaries, the second holding types
 * for instances that also implement ISelectable; later requests reuse the stored type. The emitted
 * constructor snapshots each state property of the wrapped context into a CachedPrimaryState or
 * CachedReadOnlyState field, and that property's getter returns the field. Other properties and
 * methods forward to the base class's ViewContext, and a CacheNonStateValues override copies
 * readable non-state values into private fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;

using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Framework.PresentationModel
{
    /// <summary>
    /// Provides the ability to create a caching wrapper for a view context
    /// </summary>
    public static class CachedViewContextFactory
    {
        #region ModuleBuilder

        /// <summary>
        /// Created once in the static constructor, and every generated type, selectable or not, is
        /// defined in this one module, so the type names built below must differ per interface and
        /// variant.
        /// </summary>
        private static readonly ModuleBuilder _ModuleBuilder;

        static CachedViewContextFactory()
        {
            var assemblyName = new AssemblyName { Name = "Valvaren.Hrs.Framework.Generated" };
            var assemblyBuilder = AppDomain.CurrentDomain.DefineDynamicAssembly(assemblyName, AssemblyBuilderAccess.RunAndSave);
            // RunAndSave lets the generated types be used at once in this process; the module's
            // file name comes into play only if the assembly is saved.
            _ModuleBuilder = assemblyBuilder.DefineDynamicModule("Valvaren.Hrs.Framework.Generated", "Valvaren.Hrs.Framework.Generated.dll");
        
        }

        #endregion

        #region Cached ViewContext Types

        /// <summary>
        /// Both dictionaries map the interface type TViewContext to its generated wrapper type. The
        /// first holds wrappers for non-selectable instances, the second for ISelectable instances,
        /// whose wrappers also implement ISelectable and so cannot be shared.
        /// </summary>
        private static readonly Dictionary<Type, Type> _CachedViewContextTypeDictionary = new Dictionary<Type, Type>();
        private static readonly Dictionary<Type, Type> _CachedSelectableViewContextTypeDictionary = new Dictionary<Type, Type>();

        #endregion

        #region CreateCachedViewContext

        /// <summary>
        /// Creates a cached view context. This is primarily for serialization scenarios where binding must be performed
        /// against an object that does not implement INotifyPropertyChanged, but can also be useful in situations where 
        /// a view context needs to be accessed directly on background threads.
        /// </summary>
        /// <param name="viewContext">The view context whose cached view context should be created.</param>
        /// <returns>A cached view context.</returns>
        public static TViewContext CreateCachedViewContext<TViewContext>(TViewContext viewContext) 
            where TViewContext : class, IViewContext
        {
            // Check ViewContext
            PreconditionHelper.CheckNotNull(viewContext, "viewContext");

            // Determine type info and whether or not a generated view context is cached
            var viewContextType = typeof(TViewContext);
            // The cache key is the static type argument, not viewContext.GetType(), while the
            // dictionary is picked by the runtime instance. For example, two instances of one
            // interface, one selectable and one not, get two distinct generated types under the
            // same key in different dictionaries.
            Type generatedViewContextType;
            bool isSelectable = viewContext is ISelectable;
            var cachedViewContextTypeDictionary = isSelectable ? _CachedSelectableViewContextTypeDictionary : _CachedViewContextTypeDictionary;
            if (!cachedViewContextTypeDictionary.TryGetValue(viewContextType, out generatedViewContextType))
            {
                // No cached generated type exists - create one now...
                generatedViewContextType = GenerateCachedViewContextType(viewContextType, isSelectable);
                // This is reached only after TryGetValue failed, so Add sees a new key; if
                // generation throws, nothing is cached.
                cachedViewContextTypeDictionary.Add(viewContextType, generatedViewContextType);
            }

            // Construct the instance from a view context, and return it
            var generatedViewContextTypeConstructor = generatedViewContextType.GetConstructor(new[] { viewContextType });
            // The generated type's only constructor takes the interface type, so the lookup uses
            // viewContextType; Invoke runs the emitted constructor, which fills the state caches
            // at once.
            return (TViewContext)generatedViewContextTypeConstructor.Invoke(new object[] { viewContext });
        }

        private static Type GenerateCachedViewContextType(Type viewContextType, bool isSelectable)
        {
            // The type name and the interface implementation steps below rely on an interface
            // type, so a class type argument ends here with ArgumentException.
            if (!viewContextType.IsInterface)
                throw new ArgumentException("An interface type was expected", "viewContextType");

            // Define the type name and the generated type
            var typeName = string.Format(CultureInfo.InvariantCulture, "{0}.Generated.Cached{1}{2}",
                viewContextType.Namespace, viewContextType.Name.Substring(1), isSelectable ? "Selectable" : "");
            // Closing the base class over the interface gives the non-public constructor, the
            // ViewContext property and CacheNonStateValues, looked up further down, their exact
            // signatures.
            var baseType = typeof(CachedViewContextBase<>).MakeGenericType(viewContextType);
            // The name built above drops the first character of the interface name and appends
            // Selectable for that variant; e.g. IOrderView in namespace A.B gives
            // A.B.Generated.CachedOrderView or A.B.Generated.CachedOrderViewSelectable.
            var generatedType = _ModuleBuilder.DefineType(typeName, TypeAttributes.Public, baseType);

            // Add base interfaces
            generatedType.AddInterfaceImplementation(viewContextType);
            // Holds viewContextType itself plus every interface it inherits, without duplicates;
            // as a lazy sequence it is enumerated again each time it is used below.
            var allInterfaces = GetAllInterfaces(viewContextType);
            foreach (var interfaceType in allInterfaces)
            {
                generatedType.AddInterfaceImplementation(interfaceType);
            }
            var selectableType = typeof(ISelectable);
            // Only the selectable variant declares ISelectable; its properties are added as
            // non-state entries after the main property scan.
            if (isSelectable)
            {
                generatedType.AddInterfaceImplementation(selectableType);
            }

            // Get all property info for the interface and all inherited interfaces that this generated type will implement
            var allPropertiesExceptSelectableCompliments = GetAllInterfaces(baseType).SelectMany(interfaceType => interfaceType.GetProperties());
            // Properties declared on any interface the base type implements are removed, so
            // members are generated here only for the remaining properties of the view context
            // interfaces.
            var propertyInfos = allInterfaces.SelectMany(interfaceType => interfaceType.GetProperties()).Except(allPropertiesExceptSelectableCompliments);

            // May contain a combination of state and non-state properties
            var stateProperties = new List<StateProperty>();
            var nonStateProperties = new List<NonStateProperty>();

            // First look for state and non-state properties and generate backing fields accordingly (we'll wire these up later)...
            foreach (var info in propertyInfos)
            {
                // Each property becomes either a state entry, backed by a cache object built in
                // the constructor, or a non-state entry, backed by a _cached field and forwarding
                // accessors.
                var propertyType = info.PropertyType;

                // Check if propertyType is or implements an IPrimaryState<TState>
                var primaryStateType = IsStateType(propertyType, typeof(IPrimaryState<>))
                    ? propertyType
                    : propertyType.FindInterfaces(IsStateType, typeof(IPrimaryState<>)).FirstOrDefault();

                // A property counts as primary state if its type is a closed IPrimaryState<T> or
                // implements one. This check runs before the read-only check, so a type
                // implementing both is treated as primary. E.g. a property of type
                // IPrimaryState<int> gives stateType int and a backing field of type
                // CachedPrimaryState<int>.
                if (primaryStateType != null)
                {
                    var stateType = primaryStateType.GetGenericArguments()[0];
                    var cachedStateType = typeof(CachedPrimaryState<>).MakeGenericType(stateType);
                    var propertyName = info.Name;
                    // The field name is an underscore plus the property name with its first
                    // character lower-cased, e.g. Value becomes _value; InitOnly fits because only
                    // the emitted constructor assigns it.
                    var backingFieldName = "_" + propertyName[0].ToString().ToLowerInvariant() + propertyName.Substring(1);
                    var backingField = generatedType.DefineField(backingFieldName, cachedStateType, 
                        FieldAttributes.Private | FieldAttributes.InitOnly);
                    // StateType records the state interface that was matched, not the declared
                    // property type, because the constructor below finds the cache type's
                    // constructor by that interface.
                    stateProperties.Add(new StateProperty(info, primaryStateType, cachedStateType, backingField));
                }
                else
                {
                    // Check if propertyType is or implements an IReadOnlyState<TState>
                    var readOnlyStateType = IsStateType(propertyType, typeof(IReadOnlyState<>))
                        ? propertyType
                        : propertyType.FindInterfaces(IsStateType, typeof(IReadOnlyState<>)).FirstOrDefault();

                    // Same scheme as the primary branch, with IReadOnlyState<T> and
                    // CachedReadOnlyState<T>.
                    if (readOnlyStateType != null)
                    {
                        var stateType = readOnlyStateType.GetGenericArguments()[0];
                        var cachedStateType = typeof(CachedReadOnlyState<>).MakeGenericType(stateType);
                        var propertyName = info.Name;
                        var backingFieldName = "_" + propertyName[0].ToString().ToLowerInvariant() + propertyName.Substring(1);
                        var backingField = generatedType.DefineField(backingFieldName, cachedStateType, 
                            FieldAttributes.Private | FieldAttributes.InitOnly);
                        stateProperties.Add(new StateProperty(info, readOnlyStateType, cachedStateType, backingField));
                    }
                    else
                    {
                        // Not a state property - generate a non-state property backing field
                        var backingField = generatedType.DefineField("_cached" + info.Name, info.PropertyType, 
                            FieldAttributes.Private);
                        // Non-state fields are named _cached plus the property name, e.g. Title
                        // gives _cachedTitle. They are writable because CacheNonStateValues
                        // assigns them after construction.
                        nonStateProperties.Add(new NonStateProperty(info, backingField));
                    }
                }
            }

            // Handle adding properties from ISelectable
            if (isSelectable)
            {
                // ISelectable's properties are handled like other non-state properties: their
                // accessors forward to ViewContext, and readable ones are copied in
                // CacheNonStateValues.
                foreach (var info in selectableType.GetProperties())
                {
                    var backingField = generatedType.DefineField("_cached" + info.Name, info.PropertyType, FieldAttributes.Private);
                    nonStateProperties.Add(new NonStateProperty(info, backingField));
                }
            }


            #region Constructor

            // Create a constructor that accepts the view context
            var generatedTypecontructorBuilder = generatedType.DefineConstructor(MethodAttributes.Public, CallingConventions.Standard,
                new[] { viewContextType });
            // The emitted body passes this and the view context argument to the base constructor.
            // Then, for each state property, it reads the property from the argument and stores a
            // new cache object built from it.
            var constructorIlGenerator = generatedTypecontructorBuilder.GetILGenerator();

            // Emit call base _viewModel constructor
            constructorIlGenerator.Emit(OpCodes.Ldarg_0);
            constructorIlGenerator.Emit(OpCodes.Ldarg_1);
            // The base constructor is looked up among non-public instance constructors with a
            // single parameter of the interface type.
            constructorIlGenerator.Emit(OpCodes.Call, baseType.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { viewContextType }, null));

            // Emit construction of cached model
            foreach (var stateProperty in stateProperties)
            {
                constructorIlGenerator.Emit(OpCodes.Ldarg_0);
                constructorIlGenerator.Emit(OpCodes.Ldarg_1);
                // Callvirt on the interface getter reads the wrapped context's state object; for a
                // primary state property Value this stores new
                // CachedPrimaryState<T>(viewContext.Value) into _value, once per instance.
                constructorIlGenerator.EmitCall(OpCodes.Callvirt, stateProperty.Info.GetGetMethod(), null);
                constructorIlGenerator.Emit(OpCodes.Newobj, stateProperty.CacheType.GetConstructor(new[] { stateProperty.StateType }));
                constructorIlGenerator.Emit(OpCodes.Stfld, stateProperty.BackingField);
            }

            // Finish constructor
            constructorIlGenerator.Emit(OpCodes.Ret);

            #endregion


            #region State Properties

            // Create ViewModel state properties so that they pull from the cached version
            foreach (var stateProperty in stateProperties)
            {
                var info = stateProperty.Info;
                // The property is declared with the interface's property type, while its getter
                // returns the cache field.
                var propertyBuilder = generatedType.DefineProperty(info.Name, PropertyAttributes.None, info.PropertyType, null);

                // Define the method override
                var methodBuilder = generatedType.DefineMethod("get_" + info.Name, 
                    MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual |
                    MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName,
                    info.PropertyType, null);

                // Generate call body.
                var ilGenerator = methodBuilder.GetILGenerator();
                // The attribute mask above works out as FamANDAssem (2) | Family (4) = 6, which is
                // Public, and VtableLayoutMask equals NewSlot. This makes the getter public, final
                // and new-slot virtual, the same set the setter below spells out by name.
                ilGenerator.Emit(OpCodes.Ldarg_0);
                ilGenerator.Emit(OpCodes.Ldfld, stateProperty.BackingField);
                ilGenerator.Emit(OpCodes.Ret);

                propertyBuilder.SetGetMethod(methodBuilder);

                // Binding this getter to the interface getter makes calls through the interface
                // return the cache object held since construction, without asking the wrapped
                // context again.
                generatedType.DefineMethodOverride(methodBuilder, info.GetGetMethod());
            }

            #endregion


            #region Non-State Properties

            // Pass non-state property accessors through to the wrapped view context
            var viewModelGet = baseType.GetProperty("ViewContext", 
                BindingFlags.Instance | BindingFlags.NonPublic, null, viewContextType, Type.EmptyTypes, null).GetGetMethod(true);
            var invalidOperationExceptionConstructor = typeof(InvalidOperationException).GetConstructor(new[] { typeof(string) });
            // viewModelGet is the base class's non-public ViewContext getter, found by passing
            // true to GetGetMethod, and every forwarding accessor below calls it to reach the
            // wrapped context. Each property gets only the accessors its interface declares.
            foreach (var nonStateProperty in nonStateProperties)
            {
                var info = nonStateProperty.Info;
                var propertyBuilder = generatedType.DefineProperty(info.Name, PropertyAttributes.None, info.PropertyType, null);
                var propertyGetMethod = info.GetGetMethod();
                if (propertyGetMethod != null)
                {
                    var methodBuilder = generatedType.DefineMethod("get_" + info.Name, 
                        MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual |
                        MethodAttributes.HideBySig | MethodAttributes.VtableLayoutMask | MethodAttributes.SpecialName,
                        info.PropertyType, null);

                    // Generate call body.
                    var ilGenerator = methodBuilder.GetILGenerator();
                    ilGenerator.Emit(OpCodes.Ldarg_0);
                    // Call rather than callvirt invokes the base getter directly; its result is
                    // the target of the interface getter, so each read asks the wrapped context.
                    ilGenerator.EmitCall(OpCodes.Call, viewModelGet, null);
                    ilGenerator.EmitCall(OpCodes.Callvirt, propertyGetMethod, null);
                    ilGenerator.Emit(OpCodes.Ret);

                    propertyBuilder.SetGetMethod(methodBuilder);

                    generatedType.DefineMethodOverride(methodBuilder, propertyGetMethod);
                }

                var propertySetMethod = info.GetSetMethod();
                if (propertySetMethod != null)
                {
                    var methodBuilder = generatedType.DefineMethod("set_" + info.Name, 
                        MethodAttributes.Public | MethodAttributes.SpecialName | MethodAttributes.HideBySig |
                        MethodAttributes.NewSlot | MethodAttributes.Virtual | MethodAttributes.Final,
                        null, new[] { info.PropertyType });

                    // Generate call body.
                    var ilGenerator = methodBuilder.GetILGenerator();
                    // The setter loads ViewContext, then the incoming value as argument 1, and
                    // calls the interface setter on the wrapped context; nothing is stored on the
                    // wrapper.
                    ilGenerator.Emit(OpCodes.Ldarg_0);
                    ilGenerator.Emit(OpCodes.Call, viewModelGet);
                    ilGenerator.Emit(OpCodes.Ldarg_1);
                    ilGenerator.Emit(OpCodes.Callvirt, propertySetMethod);
                    ilGenerator.Emit(OpCodes.Ret);

                    propertyBuilder.SetSetMethod(methodBuilder);

                    generatedType.DefineMethodOverride(methodBuilder, propertySetMethod);
                }
            }

            #endregion


            #region CacheNonStateProperties

            // Create CacheNonState if non-state values
            if (nonStateProperties.Count > 0)
            {
                // The override is emitted only when non-state properties exist; otherwise the base
                // CacheNonStateValues runs unchanged. The base method is found as a non-public,
                // parameterless instance method.
                var cacheNonStatemethodInfo = baseType.GetMethod("CacheNonStateValues", 
                    BindingFlags.Instance | BindingFlags.NonPublic, null, Type.EmptyTypes, null);

                // Define the method override
                var methodBuilder = generatedType.DefineMethod("CacheNonStateValues", MethodAttributes.Family | MethodAttributes.HideBySig | MethodAttributes.Virtual);

                // Generate call body.
                var ilGenerator = methodBuilder.GetILGenerator();
                ilGenerator.Emit(OpCodes.Ldarg_0);
                // A non-virtual call runs the base implementation first, because callvirt would
                // dispatch back into this override and recurse.
                ilGenerator.EmitCall(OpCodes.Call, cacheNonStatemethodInfo, null);

                foreach (var nonStateProperty in nonStateProperties)
                {
                    var getMethod = nonStateProperty.Info.GetGetMethod();
                    // Write-only properties have nothing to copy and are skipped.
                    if (getMethod == null)
                        continue;

                    // The first this is the target of stfld and the second the target of the
                    // ViewContext call; for Title this emits this._cachedTitle =
                    // this.ViewContext.Title.
                    ilGenerator.Emit(OpCodes.Ldarg_0);
                    ilGenerator.Emit(OpCodes.Ldarg_0);
                    ilGenerator.Emit(OpCodes.Call, viewModelGet);
                    ilGenerator.Emit(OpCodes.Callvirt, getMethod);
                    ilGenerator.Emit(OpCodes.Stfld, nonStateProperty.CachedValueField);
                }
                ilGenerator.Emit(OpCodes.Ret);

                generatedType.DefineMethodOverride(methodBuilder, cacheNonStatemethodInfo);
            }

            #endregion


            #region Interface Methods

            // Gather a set of all methods - including property methods
            var methodInfos = GetAllInterfaces(baseType).SelectMany(interfaceType => interfaceType.GetMethods()).
                                           Concat(propertyInfos.Select(propertyInfo => propertyInfo.GetGetMethod()).Where(methodInfo => methodInfo != null)).
                                           Concat(propertyInfos.Select(propertyInfo => propertyInfo.GetSetMethod()).Where(methodInfo => methodInfo != null));

            // For methods not in base type, add implementation that passes through to projected viewContext
            var methodInfosExceptBasedTypeMethods = allInterfaces.SelectMany(interfaceType => interfaceType.GetMethods()).
                                                                  Except(methodInfos);

            // For non-base type methods call projected view context method accordingly...
            foreach (var methodInfo in methodInfosExceptBasedTypeMethods)
            {
                // Forwarders are emitted for every method of the view context interfaces except
                // those of the base type's interfaces and the property accessors generated above.
                // Each forwarder calls the same method on ViewContext and returns its result.
                var parameterTypes = methodInfo.GetParameters().Select(parameterInfo => parameterInfo.ParameterType).ToArray();

                // FamANDAssem | Family again equals Public, so the forwarder is public, final and
                // virtual; DefineMethodOverride below ties it to the interface method.
                var methodBuilder = generatedType.DefineMethod(methodInfo.Name,
                    MethodAttributes.FamANDAssem | MethodAttributes.Family | MethodAttributes.Final | MethodAttributes.Virtual,
                    methodInfo.ReturnType, parameterTypes);

                // Generate call body.
                var ilGenerator = methodBuilder.GetILGenerator();
                ilGenerator.Emit(OpCodes.Ldarg_0);
                ilGenerator.Emit(OpCodes.Call, viewModelGet);
                // Argument 0 is this, so parameters load from index 1 up to the parameter count;
                // e.g. a two-parameter method loads arguments 1 and 2 in order.
                for (int i = 1; i <= parameterTypes.Length; i++)
                {
                    ilGenerator.Emit(OpCodes.Ldarg, i);
                }
                ilGenerator.Emit(OpCodes.Callvirt, methodInfo);
                ilGenerator.Emit(OpCodes.Ret);

                generatedType.DefineMethodOverride(methodBuilder, methodInfo);
            }

            #endregion

            // CreateType completes the type, and the returned Type is what the caller stores in
            // its dictionary and instantiates.
            return generatedType.CreateType();
        }

        /// <summary>
        /// Distinct drops interfaces reached along more than one inheritance path, e.g. a base
        /// interface inherited by two parents.
        /// </summary>
        private static IEnumerable<Type> GetAllInterfaces(Type type)
        {
            return GetAllInterfacesImpl(type).Distinct();
        }

        /// <summary>
        /// This recursive walk yields the type itself only if it is an interface, then the full
        /// interface set of each interface it implements. For a class such as the closed base type,
        /// only its interfaces are produced, and a null type yields nothing.
        /// </summary>
        private static IEnumerable<Type> GetAllInterfacesImpl(Type type)
        {
            if (type == null)
                yield break;

            if (type.IsInterface)
                yield return type;

            foreach (var interfaceType in type.GetInterfaces())
                foreach (var item in GetAllInterfaces(interfaceType))
                    yield return item;
        }

        /// <summary>
        /// Serves both as a direct test and as the TypeFilter passed to FindInterfaces, with
        /// filterCriteria the open generic definition. It returns true only for a constructed type
        /// of that definition: IPrimaryState&lt;int&gt; against IPrimaryState&lt;&gt; gives true,
        /// while IPrimaryState&lt;&gt; itself gives false.
        /// </summary>
        private static bool IsStateType(Type type, object filterCriteria)
        {
            var typeDefinition = filterCriteria as Type;
            if (typeDefinition == null || !typeDefinition.IsGenericTypeDefinition || typeDefinition.GetGenericArguments().Length != 1)
                throw new ArgumentException("Filter criteria must be a generic type definition with one type parameter", "filterCriteria");

            return type.IsGenericType && !type.IsGenericTypeDefinition && type.GetGenericTypeDefinition().Equals(typeDefinition);
        }

        /// <summary>
        /// Each state property holds the interface property, the state interface it matched, the
        /// closed cache type and the InitOnly field the constructor fills.
        /// </summary>
        private struct StateProperty
        {
            public StateProperty(PropertyInfo info, Type stateType, Type cacheType, FieldInfo backingField)
                : this()
            {
                Info = info;
                StateType = stateType;
                CacheType = cacheType;
                BackingField = backingField;
            }

            public PropertyInfo Info { get; private set; }
            public Type StateType { get; private set; }
            public Type CacheType { get; private set; }
            public FieldInfo BackingField { get; set; }
        }

        /// <summary>
        /// Each non-state property holds the interface property and the _cached field that
        /// CacheNonStateValues writes.
        /// </summary>
        private struct NonStateProperty
        {
            public NonStateProperty(PropertyInfo info, FieldInfo cachedValueField)
                : this()
            {
                Info = info;
                CachedValueField = cachedValueField;
            }

            public PropertyInfo Info { get; private set; }
            public FieldInfo CachedValueField { get; set; }
        }

        #endregion

    }
}
