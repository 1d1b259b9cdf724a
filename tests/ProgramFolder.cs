using System;
using System.IO;

namespace Tests
{
    /// <summary>
    /// The build output copied into a folder of the test's own, with the settings.xml given in
    /// place of the shipped one (none when null): the program reads settings.xml beside
    /// Valvaren.Hrs.dll, the volume service host beside itself. Test code runs on those files in an
    /// application domain based on the folder. The domain is not unloaded: after Mono unloads a
    /// domain that served WCF, the next listener in the test process may crash the runtime.
    /// </summary>
    internal sealed class ProgramFolder : IDisposable
    {
        private AppDomain _domain;

        public ProgramFolder(string settingsXml)
        {
            Folder = Path.Combine(Path.GetTempPath(), "ProgramFolder-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                if (Path.GetFileName(file) != "settings.xml")
                {
                    File.Copy(file, Path.Combine(Folder, Path.GetFileName(file)));
                }
            }
            if (settingsXml != null)
            {
                File.WriteAllText(Path.Combine(Folder, "settings.xml"), settingsXml);
            }
        }

        public string Folder { get; private set; }

        /// <summary>Makes a T in the folder's application domain.</summary>
        public T Create<T>() where T : MarshalByRefObject
        {
            if (_domain == null)
            {
                _domain = AppDomain.CreateDomain(Folder, null, new AppDomainSetup
                {
                    ApplicationBase = Folder,
                    ConfigurationFile = Path.Combine(Folder, "Tests.dll.config")
                });
            }
            return (T)_domain.CreateInstanceAndUnwrap(typeof(T).Assembly.FullName, typeof(T).FullName);
        }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
        }
    }
}
