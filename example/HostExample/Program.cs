// The native workstation host is not in the repo. This example does its part, and no more: it
// calls the hosted code's own starts in the host's order (initialize, create the application, open
// a study, render through the volume service, shut down) and prints what each gives. Under Mono
// the WPF steps stop at PresentationFramework, which Mono lacks; they run on a host with WPF.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading;
using System.Reflection;
using log4net.Config;
using Valvaren.Hrs;
using Valvaren.Hrs.ApplicationInitialization;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.License;

namespace HostExample
{
    internal static class Program
    {
        private static void Main()
        {
            BasicConfigurator.Configure();
            var library = typeof(ApplicationServices).Assembly;

            Step("Initialize", () =>
            {
                new Initializer(new[] { "Ok.Primitives", "Ok.Rendering", "Ok.Analysis" },
                    new[] { "T(Valvaren.Hrs.Framework.Services.ApplicationServices, Valvaren.Hrs).ApplicationInitialize()" }).Initialize();
                return "done";
            });

            // The host calls these static methods by name (CLR hosting), as here by reflection.
            var creator = library.GetType("ManagedWindowApplicationCreator");
            Step("Create the application", () => Call(creator, "Create"));

            Step("MPR licence", () =>
            {
                var status = HrsLicense.Status.Unknown;
                bool acquired = HrsLicenseServer.Instance.TryAcquireLicence("Mpr", new HrsLicense(), ref status);
                return string.Format("acquired {0} ({1})", acquired, status);
            });
            Step("MPR features", () => "HasMprLicense " + ApplicationServices.Instance.Licenses.HasMprLicense);

            Step("Configuration", () => "timeline_logging = " + ApplicationServices.Configuration.GetString("timeline_logging", "(unset)"));

            Step("Open a made-up study", () =>
            {
                var server = DO.DomainObjectServer.Current;
                var patient = server.AddPatient(new DO.PatientObject { Number = 1, PatientId = "P1", Name = "Doe^Jane", BirthDate = new DateTime(1970, 5, 4) });
                var made = new DO.StudyObject { Id = 1, Patient = patient, AccessionNumber = "A1", Modality = "CT" };
                var sequence = new DO.SequenceObject { SeriesDescription = "Chest", SeriesNumber = 1, Modality = "CT", BodyPart = "CHEST", Study = made };
                made.Sequences.Add(sequence);
                server.AddStudy(made);
                var study = Study.FromId(1);
                return string.Format("{0}, {1}: {2}", study.Patient.Name, study.AccessionNumber,
                    string.Join(", ", study.Sequences.Select(s => s.SeriesDescription).ToArray()));
            });

            Step("Volume service", RenderThroughTheVolumeService);

            Step("Shut down", () => Call(creator, "ShutDown"));
        }

        [CallbackBehavior(UseSynchronizationContext = false)]
        private class VolumeEvents : IVolumeEvents
        {
            public void NotifyStatesChanged(string[] stateNames)
            {
            }
        }

        /// <summary>
        /// Starts the volume service host as the UI side does ("uri parent-pid", waiting for its start
        /// line), on a loopback net.tcp URI (Mono has no named pipes), and has it render a slice.
        /// </summary>
        private static string RenderThroughTheVolumeService()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            var uri = new Uri("net.tcp://127.0.0.1:" + port + "/Valvaren.Hrs.Framework.VolumeService/1");
            var started = new ManualResetEvent(false);
            var host = new Process { StartInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Valvaren.Hrs.LocalVolumeService.exe"),
                uri + " " + Process.GetCurrentProcess().Id) { UseShellExecute = false, RedirectStandardOutput = true } };
            host.OutputDataReceived += (sender, line) => { if (LocalProcessServiceRegistryClient.IsAddServiceMessage(line)) started.Set(); };
            host.Start();
            host.BeginOutputReadLine();
            if (!started.WaitOne(TimeSpan.FromSeconds(60)))
                return "no start line";
            var session = LocalVolumeServiceConfiguration.Create(uri).CreateClient();
            session.ReconnectWithCallback(new VolumeEvents());
            using (var slice = session.ServiceSession.RenderMpr(8, 6, Matrix44.Identity, ProjectionMode.Maximum, 1, 1f))
                return string.Format("started at {0}; an 8x6 MPR slice of {1} bytes (no volume loaded)", uri, slice.SizeInBytes);
        }

        private static string Call(Type type, string method)
        {
            type.GetMethod(method, BindingFlags.Public | BindingFlags.Static).Invoke(null, null);
            return "done";
        }

        private static void Step(string name, Func<string> step)
        {
            try
            {
                Console.WriteLine("{0}: {1}", name, step());
            }
            catch (Exception e)
            {
                var inner = e is TargetInvocationException || e is TypeInitializationException ? e.InnerException ?? e : e;
                Console.WriteLine("{0}: {1}: {2}", name, inner.GetType().Name, inner.Message);
            }
        }
    }
}
