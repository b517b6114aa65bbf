/*
 * Checks that RemoteCreateInstance on CCMCtrlFactoryClass, asked for the ICCMCtrl2 interface id,
 * returns an object that can create a connection control with a non-zero connection id.
 */
using Xunit;

namespace Obrotro.CCM.ClientLibrary.Tests
{
    /// <summary>
    /// CCMCtrlFactoryClass against the class factory of the CCM server stand-in.
    /// </summary>
    public class ClassFactoryTests
    {
        [Fact]
        public void RemoteCreateInstanceCreatesAWorkingCcmControl()
        {
            var factory = new CCMCtrlFactoryClass();
            // Type.GUID reads the interface id declared on ICCMCtrl2.
            var iid = typeof(ICCMCtrl2).GUID;

            factory.RemoteCreateInstance(null, ref iid, out var created);
            ((ICCMCtrl2)created).CreateConnectionCtrl2("factory", out var connection);
            connection.GetConnectionID(out var connectionId);

            Assert.NotEqual(0, connectionId);
        }
    }
}
