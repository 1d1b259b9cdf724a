// Stands in for 020's native event sinks (CSalConfigurationEventsSink, CMonitorInfoEventsSink and
// their handles), which the SAL configuration server calls on a change, and which pass the change
// on to HrsConfiguration (the SI display-area server reports none). The sink keeps its target
// through a GCHandle (gcroot) and the source it is advised to.
using System;
using System.Runtime.InteropServices;

namespace Valvaren.Hrs.Configuration
{
    internal unsafe struct CSalConfigurationEventsSink
    {
        public IntPtr Target;
        public SAL.ISalConfigSupportManager2* Source;

        public static void OnConfigurationChanged(CSalConfigurationEventsSink* sink, string configurationFile, SAL.ConfigLevelEnum level, string configurationGroup)
        {
            HrsConfiguration target = (HrsConfiguration)GCHandle.FromIntPtr(sink->Target).Target;
            ATL.CComBSTR file = new ATL.CComBSTR(configurationFile);
            ATL.CComBSTR group = new ATL.CComBSTR(configurationGroup);
            try
            {
                target.ProcessEvent(&file, level, &group);
            }
            finally
            {
                file.Empty();
                group.Empty();
            }
        }
    }

    internal unsafe struct CMonitorInfoEventsSink
    {
        public IntPtr Target;
        public SI.IRenterixSIDisplayAreaInfoManager2* Source;
    }
}

namespace Valvaren.Hrs.CliUtils
{
    internal unsafe struct ConfigurationEventSinkHandle
    {
        public Valvaren.Hrs.Configuration.CSalConfigurationEventsSink Sink;

        public static Valvaren.Hrs.Configuration.CSalConfigurationEventsSink* Allocate()
        {
            Valvaren.Hrs.Configuration.CSalConfigurationEventsSink* sink = (Valvaren.Hrs.Configuration.CSalConfigurationEventsSink*)Marshal.AllocHGlobal(sizeof(ConfigurationEventSinkHandle));
            *sink = default(Valvaren.Hrs.Configuration.CSalConfigurationEventsSink);
            return sink;
        }

        public static void Construct(ConfigurationEventSinkHandle* handle, Valvaren.Hrs.Configuration.HrsConfiguration target, msclr.com.ConfigSupportManager2Rcw source)
        {
            handle->Sink.Target = GCHandle.ToIntPtr(GCHandle.Alloc(target));
            handle->Sink.Source = source.GetInterface();
            if (handle->Sink.Source != null)
            {
                handle->Sink.Source->Advise(&handle->Sink);
            }
        }

        public static void Destroy(Valvaren.Hrs.Configuration.CSalConfigurationEventsSink* sink)
        {
            if (sink->Source != null)
            {
                sink->Source->Unadvise(sink);
                SAL.ComObject.Release(sink->Source);
            }
            if (sink->Target != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(sink->Target).Free();
            }
            Marshal.FreeHGlobal(new IntPtr(sink));
        }
    }

    internal unsafe struct MonitorInfoEventSinkHandle
    {
        public Valvaren.Hrs.Configuration.CMonitorInfoEventsSink Sink;

        public static Valvaren.Hrs.Configuration.CMonitorInfoEventsSink* Allocate()
        {
            Valvaren.Hrs.Configuration.CMonitorInfoEventsSink* sink = (Valvaren.Hrs.Configuration.CMonitorInfoEventsSink*)Marshal.AllocHGlobal(sizeof(MonitorInfoEventSinkHandle));
            *sink = default(Valvaren.Hrs.Configuration.CMonitorInfoEventsSink);
            return sink;
        }

        public static void Construct(MonitorInfoEventSinkHandle* handle, Valvaren.Hrs.Configuration.HrsConfiguration target, msclr.com.MonitorInfoEventSource source)
        {
            handle->Sink.Target = GCHandle.ToIntPtr(GCHandle.Alloc(target));
            handle->Sink.Source = source.GetInterface();
            if (handle->Sink.Source != null)
            {
                handle->Sink.Source->Advise(&handle->Sink);
            }
        }

        public static void Destroy(Valvaren.Hrs.Configuration.CMonitorInfoEventsSink* sink)
        {
            if (sink->Source != null)
            {
                sink->Source->Unadvise(sink);
                SAL.ComObject.Release(sink->Source);
            }
            if (sink->Target != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(sink->Target).Free();
            }
            Marshal.FreeHGlobal(new IntPtr(sink));
        }
    }
}

namespace msclr.com
{
    /// <summary>
    /// Stands in for the com::ptr holder of the SI display-area server's event source
    /// (IRenterixSIDisplayAreaInfoManager2), which the monitor sink is advised to.
    /// </summary>
    internal sealed class MonitorInfoEventSource : SalObjectHolder<SI.IRenterixSIDisplayAreaInfoManager2>
    {
    }
}
