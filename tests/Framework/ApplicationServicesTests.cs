using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
        private static readonly string Settings = Path.Combine(Folder, "settings.xml");

        /// <summary>
        /// Runs body with settings.xml holding xml, then puts the shipped file back; the cached
        /// configuration is dropped on the way in and on the way out.
        /// </summary>
        internal static void WithSettings(string xml, Action body)
        {
            var shipped = File.ReadAllText(Settings);
            try
            {
                File.WriteAllText(Settings, xml);
                ForgetConfiguration();
                body();
            }
            finally
            {
                File.WriteAllText(Settings, shipped);
                ForgetConfiguration();
            }
        }

        [Fact]
        public void ConfigurationReadsSettingsXmlOrGivesTheDefaultsWithoutIt()
        {
            WithSettings("<configuration><values><value name=\"image_provider_endpoint\" value=\"net.tcp://localhost:8123/ImageProvider\" /></values></configuration>", () =>
            {
                Assert.Equal("net.tcp://localhost:8123/ImageProvider", ApplicationServices.Configuration.GetString("image_provider_endpoint", "default"));
                Assert.Equal("default", ApplicationServices.Configuration.GetString("logging_level", "default"));

                File.Delete(Settings);
                ForgetConfiguration();
                Assert.Equal(0, ApplicationServices.Configuration.Count);
                Assert.Equal("default", ApplicationServices.Configuration.GetString("image_provider_endpoint", "default"));

                File.WriteAllText(Settings, "<settings />");
                ForgetConfiguration();
                Assert.Throws<ConfigNodeException>(() => ApplicationServices.Configuration);
            });
        }

        [Fact]
        public void TheInitializerBuildsTheObjectsApplicationInitializationXmlDefines()
        {
            var definitions = Path.Combine(Folder, "ApplicationInitialization.xml");
            var shipped = File.ReadAllText(definitions);
            var appender = new MemoryAppender();
            BasicConfigurator.Configure(appender);
            try
            {
                File.WriteAllText(definitions,
                    "<objects>" +
                    "<object id=\"version\" type=\"System.Version\"><constructor-arg value=\"1.2.3\"/></object>" +
                    "<object id=\"sizes\" type=\"System.Collections.Generic.List&lt;int&gt;\"/>" +
                    "</objects>");
                new Initializer(new string[0], new[] { "T(Valvaren.Hrs.Framework.Services.ApplicationServices, Valvaren.Hrs).ApplicationInitialize()" }).Initialize();

                var messages = appender.GetEvents().Select(e => e.RenderedMessage).ToList();
                Assert.Contains(messages, m => m.StartsWith("Initialized: ") && m.Contains("version") && m.Contains("sizes"));
            }
            finally
            {
                File.WriteAllText(definitions, shipped);
                ((log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository()).Root.RemoveAppender(appender);
            }
        }

        /// <summary>
        /// Configuration is read once a process; the cached node is dropped so the next read sees
        /// the file as it is now.
        /// </summary>
        private static void ForgetConfiguration()
        {
            typeof(ApplicationServices).GetField("_staticConfig", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }
    }
}
