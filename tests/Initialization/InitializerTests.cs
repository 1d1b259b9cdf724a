/*
 * Runs the Initializer with one assembly to preload and two static-call expressions, capturing
 * log4net output in a MemoryAppender. The log must report the handler install and an evaluation
 * error for the expression naming an unknown type, with initialization still completing. It must
 * contain no assembly load error.
 */
using System;
using System.Linq;
using log4net;
using log4net.Appender;
using log4net.Config;
using Valvaren.Hrs.ApplicationInitialization;
using Xunit;

namespace Tests.Initialization
{
    public class InitializerTests
    {
        [Fact]
        public void InitializePreloadsAssembliesCallsStaticMethodsAndLogsABadExpression()
        {
            var appender = new MemoryAppender();
            BasicConfigurator.Configure(appender);
            // The first list names assemblies to preload; each expression gives a type and its
            // assembly inside T(...), then the static method to call.
            var initializer = new Initializer(
                new[] { "Ok.Primitives" },
                new[]
                {
                    "T(Valvaren.Hrs.ApplicationInitialization.UnhandledExceptionHandler, Valvaren.Hrs.ApplicationInitialization).InstallHandlerOnCurrentAppDomain()",
                    "T(Valvaren.Hrs.ApplicationInitialization.NoSuchType, Valvaren.Hrs).Run()",
                });

            // The appender is removed from the root logger afterwards so it stops collecting other
            // tests' messages.
            try
            {
                initializer.Initialize();

                var messages = appender.GetEvents().Select(e => e.RenderedMessage).ToList();
                Assert.Contains("Unhandled exception handler installed", messages);
                Assert.Contains("Initializer: Error evaluating \"T(Valvaren.Hrs.ApplicationInitialization.NoSuchType, Valvaren.Hrs).Run()\":", messages);
                Assert.Contains("Initializer: Initialization complete", messages);
                Assert.DoesNotContain(messages, m => m.StartsWith("Initializer: Error loading") || m.StartsWith("Initializer: Failed to load"));
                Assert.Contains(AppDomain.CurrentDomain.GetAssemblies(), a => a.GetName().Name == "Ok.Primitives");
            }
            finally
            {
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.RemoveAppender(appender);
            }
        }
    }
}
