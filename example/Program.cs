using System;
using System.Diagnostics;

namespace Obrotro.CCM.ClientLibrary.Example
{
    internal static class Program
    {
        private static void Main()
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
            int s1 = CcmHost.LaunchSession("server-a", "bar-a", "notepad.exe");
            CcmSdk.GetConnectionId(out var id);
            Console.WriteLine("before init id " + id);
            CcmSdk.Initialize();
            CcmSdk.GetConnectionId(out id);
            Console.WriteLine("id " + id);
            CcmSdk.GetSessionGUIDById((uint)s1, out var g);
            Console.WriteLine("guid " + g);
            CcmSdk.Release();
        }
    }
}
