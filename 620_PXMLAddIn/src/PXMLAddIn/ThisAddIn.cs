// ThisAddIn: the add-in class that Word's add-in runtime loads, written from its callers (Globals in
// Ribbon.Designer.cs keeps it and the application factory the runtime hands in, and builds the ribbon collection over
// that factory's ribbon factory; each may be set once).
using Microsoft.Office.Tools.Ribbon;
using Microsoft.Office.Tools.Word;

namespace PXMLAddIn
{
    public sealed class ThisAddIn
    {
        public ThisAddIn(ApplicationFactory factory)
        {
            Globals.Factory = factory;
            Globals.ThisAddIn = this;
        }

        /// <summary>
        /// The ribbons Word asks the add-in for when it loads it.
        /// </summary>
        public RibbonCollectionBase Ribbons
        {
            get { return Globals.Ribbons; }
        }
    }
}
