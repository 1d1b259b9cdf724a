using System;
using System.IO;
using System.Linq;
using System.Reflection;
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
        private static readonly string Folder = Path.GetDirectoryName(new Uri(typeof(ApplicationServices).Assembly.EscapedCodeBase).LocalPath);

        [Fact]
        public void ConfigurationReadsSettingsXmlOrGivesTheDefaultsWithoutIt()
        {
            var settings = Path.Combine(Folder, "settings.xml");
            var shipped = File.ReadAllText(settings);
            try
            {
                File.WriteAllText(settings, "<configuration><values><value name=\"image_provider_endpoint\" value=\"net.tcp://localhost:8123/ImageProvider\" /></values></configuration>");
                ForgetConfiguration();
                Assert.Equal("net.tcp://localhost:8123/ImageProvider", ApplicationServices.Configuration.GetString("image_provider_endpoint", "default"));
                Assert.Equal("default", ApplicationServices.Configuration.GetString("logging_level", "default"));

                File.Delete(settings);
                ForgetConfiguration();
                Assert.Equal(0, ApplicationServices.Configuration.Count);
                Assert.Equal("default", ApplicationServices.Configuration.GetString("image_provider_endpoint", "default"));

                File.WriteAllText(settings, "<settings />");
                ForgetConfiguration();
                Assert.Throws<ConfigNodeException>(() => ApplicationServices.Configuration);
            }
            finally
            {
                File.WriteAllText(settings, shipped);
                ForgetConfiguration();
            }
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
