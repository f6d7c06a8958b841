// Stand-in for the DataLinks coclass of the OLE DB service components (msdasc.dll), a Windows COM
// service that shows the Data Link dialog. There is no such dialog here: prompting returns as if
// the user cancelled, and the connection handed in is left as it was.
namespace Interop.Msdasc
{
    public class DataLinksClass : IDataSourceLocator
    {
        public object PromptNew()
        {
            return null;
        }

        public bool PromptEdit(ref object ppAdoConnection)
        {
            return false;
        }

        public int HWnd { get; set; }
    }
}
