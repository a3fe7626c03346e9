/*
 * A COM-creatable stub of the application interface: it keeps the document and command callers
 * assign, reports every open as successful without opening anything, and returns zero from
 * GetMessage.
 */
using System.Runtime.InteropServices;
using System.Windows.Input;
using BelneLia.TorroRex.UI.Infrastructure;

namespace BelneLia.TorroRex.Shell
{
    [ComVisible(true)] [ClassInterface(ClassInterfaceType.None)] [ProgId("AFAMShell.Application")] [Guid("C01EEA88-5439-4DFF-AED6-C4557D47AA19")]
    public class TestApplication : IAfamApplication
    {
        public int GetMessage()
        {
            return 0;
        }

        public IAfamDocument Document { get; set; }

        public bool OpenDocument(string fileName)
        {
            return true;
        }

        public ICommand OpenFileCommand { get; set; }
    }
}
