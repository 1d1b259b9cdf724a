using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using log4net;
using Spring.Context;
using Spring.Context.Support;
using Spring.Expressions;

namespace Valvaren.Hrs.ApplicationInitialization
{
    /// <summary>
    /// MarshalByRefObject lets a caller in another AppDomain drive initialization through a proxy
    /// while loading happens in this object's domain.
    /// </summary>
    public class Initializer : MarshalByRefObject
    {
        /// <summary>
        /// Create a new Initializer.  Assemblies in assembliesToPreload are loaded first (along with their dependencies).
        /// Then the expressions in methodsToCall are evaluated.
        /// </summary>
        /// <param name="assembliesToPreload"></param>
        public Initializer(IEnumerable<string> assembliesToPreload, IEnumerable<string> methodsToCall)
        {
            if (assembliesToPreload == null)
            {
                throw new ArgumentNullException("assembliesToPreload");
            }

            if (methodsToCall == null)
            {
                throw new ArgumentNullException("methodsToCall");
            }

            this._assembliesToPreload = assembliesToPreload;
            this._methodsToCall = methodsToCall;
        }

        /// <summary>
        /// Asynchronously call Initialize on a background thread.  Invoke the callback to to pass the result.
        /// The asynchronous call is ended after the callback has been invoked.
        /// See Initialize for more details.
        /// </summary>
        /// <param name="callback">Called after method has finished.  callback(...) accepts a single parameter containing the result.</param>
        /// <returns></returns>
        public IAsyncResult BeginInitialize(AsyncCallback callback)
        {
            Action initializeAction = new Action(this.Initialize);
            return initializeAction.BeginInvoke(
                                                (asyncResult) =>
                                                    {
                                                        // The callback runs before EndInvoke, so it sees the
                                                        // result before any exception from Initialize is
                                                        // rethrown here on the pool thread.
                                                        if (callback != null)
                                                        {
                                                            callback(asyncResult);
                                                        }

                                                        // Rethrows anything Initialize rethrew; on a pool
                                                        // thread nothing catches it, so it reaches the
                                                        // AppDomain's unhandled-exception event.
                                                        initializeAction.EndInvoke(asyncResult);
                                                    }, null);
        }

        /// <summary>
        /// Initialize this AppDomain:
        /// 
        /// Load assemblies specified by AssembliesToPreload
        /// 
        /// Evaluate each expression in MethodsToCall
        /// 
        /// Exceptions are logged and not rethrown, unless there is an unexpected problem outside loading and evaluating
        /// 
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="We deliberately catch all exceptions")] 
        public void Initialize()
        {
            try
            {
                List<string> failures = new List<string>();

                // A failure in one entry is logged and the loop moves on to the next, so one bad
                // entry does not stop the rest.
                foreach (string assemblyName in this._assembliesToPreload)
                {
                    _Log.InfoFormat(CultureInfo.InvariantCulture, "Initializer: Load assembly {0}", assemblyName);

                    try
                    {
                        // preload the DLL's and any referenced DLL's
                        Assembly assembly = Assembly.Load(assemblyName);
                        // The failures list is shared across every entry in the preload list and
                        // never cleared.
                        RecursiveValvarenLoad(assembly, failures);

                        // indicate any failures that we encountered due to missing referenced DLL's

                        foreach (string assemblyNameWithError in failures.ToArray())
                        {
                            _Log.ErrorFormat(CultureInfo.InvariantCulture, "Initializer: Failed to load assembly {0} referenced by {1}. Verify that referenced native DLL's are present.", assemblyNameWithError, assemblyName);
                        }
                    }
                    catch (Exception e)
                    {
                        _Log.ErrorFormat(CultureInfo.InvariantCulture, "Initializer: Error loading assembly {0}:", assemblyName);
                        _Log.Error(e);
                    }
                }

                foreach (string methodToCall in this._methodsToCall)
                {
                    _Log.InfoFormat(CultureInfo.InvariantCulture, "Initializer: Evaluate \"{0}\"", methodToCall);

                    // Each expression is parsed and evaluated on its own; the return value is
                    // discarded, so only side effects matter. Order follows the input sequence.
                    try
                    {
                        IExpression expression = Expression.Parse(methodToCall);
                        expression.GetValue();
                    }
                    catch (Exception e)
                    {
                        _Log.ErrorFormat(CultureInfo.InvariantCulture, "Initializer: Error evaluating \"{0}\":", methodToCall);
                        _Log.Error(e);
                    }
                }

                _Log.Info("Initializer: Initialization complete");
            }
            catch (Exception e)
            {
                _Log.Fatal("Unhandled exception in Initializer.Initialize:");
                _Log.Fatal(e);

                // Reached only by failures outside the per-item handlers, such as enumerating the
                // input sequences.
                throw;
            }
        }

        /// <summary>
        /// Check if assemblyName references one of the specific DLLs
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <returns>True if assembly name is in the targeted set, false otherwise</returns>
        private static bool IsHrsAssembly(AssemblyName assemblyName)
        {
            // CurrentCulture prefix comparison, case-sensitive; names differing only in case are
            // not followed.
            return assemblyName.Name.StartsWith("Valvaren.", StringComparison.CurrentCulture) ||
                   assemblyName.Name.StartsWith("Ok.", StringComparison.CurrentCulture);
        }

        /// <summary>
        /// Check if an assembly has already been loaded.
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <returns>True if an assembly with the specified assemblyName exists, false otherwise</returns>
        private static bool IsAssemblyLoaded(AssemblyName assemblyName)
        {
            foreach (Assembly assembliesCurrentlyLoaded in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Compares full names, including version, culture and public key token, so a
                // different version of an already-loaded assembly still counts as not loaded.
                if (string.Equals(assemblyName.FullName, assembliesCurrentlyLoaded.GetName().FullName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        private static void RecursiveValvarenLoad(Assembly assembly, List<string> failures)
        {
            // Placeholder name so the FileNotFoundException handler always has a name to record,
            // even if GetReferencedAssemblies throws before the loop assigns one.
            AssemblyName assemblyName = new AssemblyName("Better Initialised");

            try
            {
                AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();

                foreach (AssemblyName assemblyToLoad in referencedAssemblies)
                {
                    // Kept in the outer variable so the catch below can tell which reference
                    // failed to load.
                    assemblyName = assemblyToLoad;

                    // Only Valvaren./Ok. references are followed; framework and third-party ones
                    // are left to normal binding. Names already in failures are skipped so one
                    // missing DLL is reported and attempted only once.
                    if (IsHrsAssembly(assemblyName) && !IsAssemblyLoaded(assemblyName) && !failures.Contains(assemblyName.Name))
                    {
                        // load the referenced assembly (hopefully there are no circular references!)
                        Assembly assemblyToBeLoaded = Assembly.Load(assemblyName);

                        // A FileNotFoundException stops the loop at this level, so references
                        // after the missing one are not visited. Already-loaded assemblies are
                        // skipped, which stops the recursion once a chain reaches an assembly that
                        // is already loaded.
                        RecursiveValvarenLoad(assemblyToBeLoaded, failures);
                    }
                }
            }
            catch (System.IO.FileNotFoundException)
            {
                // add to list of failures so caller can print it out to log
                if (!failures.Contains(assemblyName.Name))
                {
                    // Stores the simple name only, so two versions of the same missing assembly
                    // are reported once.
                    failures.Add(assemblyName.Name);
                }
            }
            catch (Exception)
            {
                // If we can't load specified DLL's, we have a serious problem
                throw;
            }
        }

        private static readonly ILog _Log = LogManager.GetLogger(typeof(Initializer));

        private IEnumerable<string> _assembliesToPreload;
        private IEnumerable<string> _methodsToCall;

        private delegate void Action();
    }
}
