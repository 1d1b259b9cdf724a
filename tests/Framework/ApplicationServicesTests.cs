/*
 * Checks ApplicationServices.Configuration against the settings.xml shipped beside the assembly,
 * with no file at all, and with a malformed file. Other folders are loaded through ProgramFolder
 * and read through a ConfigurationReader made in it. Also starts the Initializer with one
 * definition while a log4net memory appender captures what it logs.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using log4net;
using log4net.Appender;
using log4net.Config;
using Valvaren.Hrs.ApplicationInitialization;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;
using Xunit;

namespace Tests.Framework
{
    public class ApplicationServicesTests
    {
        // Both files are read from the folder of Valvaren.Hrs.dll, where the build ships them.
        private static readonly string Folder = ToolHelpers.GetExecutingAssemblyPath(typeof(ApplicationServices).Assembly);

        /// <summary>Reads the early configuration in the domain it is made in.</summary>
        public class ConfigurationReader : MarshalByRefObject
        {
            /// <summary>
            /// Gives the number of entries the domain's configuration loaded.
            /// </summary>
            public int Count()
            {
                return ApplicationServices.Configuration.Count;
            }

            public string GetString(string name)
            {
                // "default" comes back for any name the loaded file does not hold.
                return ApplicationServices.Configuration.GetString(name, "default");
            }
        }

        [Fact]
        public void ConfigurationReadsSettingsXmlOrGivesTheDefaultsWithoutIt()
        {
            // Every value element in the shipped file must read back with its own value attribute.
            var shipped = XDocument.Load(Path.Combine(Folder, "settings.xml")).Descendants("value").ToList();
            Assert.NotEmpty(shipped);
            Assert.All(shipped, value => Assert.Equal((string)value.Attribute("value"), ApplicationServices.Configuration.GetString((string)value.Attribute("name"), "default")));
            // "logging_level" is expected to have no entry, so the fallback is returned.
            Assert.Equal("default", ApplicationServices.Configuration.GetString("logging_level", "default"));

            using (var missing = new ProgramFolder(null))
            {
                // A type initializer runs once per application domain, so another file can only be
                // seen through a reader made in a separate domain.
                var reader = missing.Create<ConfigurationReader>();
                Assert.Equal(0, reader.Count());
                Assert.Equal("default", reader.GetString("image_provider_endpoint"));
            }

            // The type's initializer reads the file first, so a malformed one leaves the type unusable.
            using (var malformed = new ProgramFolder("<settings />"))
            {
                var reader = malformed.Create<ConfigurationReader>();
                // The failure surfaces on the first call that touches the configuration, wrapped
                // in a TypeInitializationException.
                var error = Assert.Throws<TypeInitializationException>(() => reader.GetString("image_provider_endpoint"));
                Assert.IsType<ConfigNodeException>(error.InnerException);
            }
        }

        [Fact]
        public void TheHostsStartBuildsTheShippedDefinitionsInTheirOrder()
        {
            var appender = new MemoryAppender();
            // BasicConfigurator attaches the memory appender to the root logger, so the
            // Initializer's log events are kept for the checks.
            BasicConfigurator.Configure(appender);
            try
            {
                // The Initializer gets no arguments and a single definition to evaluate.
                new Initializer(new string[0], new[] { "T(Valvaren.Hrs.Framework.Services.ApplicationServices, Valvaren.Hrs).ApplicationInitialize()" }).Initialize();

                // The shipped definitions are built in their order: under Mono up to the first
                // command handler, whose class command bindings need PresentationCore.
                var messages = appender.GetEvents().Select(e => e.RenderedMessage).ToList();
                Assert.Contains("Initializer: Error evaluating \"T(Valvaren.Hrs.Framework.Services.ApplicationServices, Valvaren.Hrs).ApplicationInitialize()\":", messages);
                Assert.Contains(messages, m => m.Contains("'WindowLevel3DCommandsHandler'") && m.Contains("PresentationCore"));
                // The message for 'applicationServices' must never appear.
                Assert.DoesNotContain(messages, m => m.Contains("'applicationServices'"));
            }
            finally
            {
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.RemoveAppender(appender);
            }
        }
    }
}
