// Stand-in for Obrotro.Diagnostics.Tracing, the maker's tracing library, which no registry serves.
// It holds only the members that the library calls and writes every line through
// System.Diagnostics.Trace, prefixed with the module name of T's [TraceModule], so that any trace
// listener sees what the library traces.
using System;
using System.Diagnostics;
using System.Reflection;

namespace Obrotro.Diagnostics.Tracing
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class TraceModuleAttribute : Attribute
    {
        public TraceModuleAttribute(string name, string guid, string providerGuid)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class TraceModuleInstaller
    {
    }

    public class TraceModule<T> where T : TraceModuleInstaller
    {
        private static readonly string s_name = typeof(T).GetCustomAttribute<TraceModuleAttribute>()?.Name ?? typeof(T).Name;

        public static void TraceInformation(string format, params object[] args)
        {
            Trace.TraceInformation("{0}: {1}", s_name, string.Format(format, args));
        }

        public static void TraceError(string format, params object[] args)
        {
            Trace.TraceError("{0}: {1}", s_name, string.Format(format, args));
        }

        public static void MultiTraceInfo(string message)
        {
            TraceInformation("{0}", message);
        }

        public static void MultiTraceError(string message)
        {
            TraceError("{0}", message);
        }
    }
}
