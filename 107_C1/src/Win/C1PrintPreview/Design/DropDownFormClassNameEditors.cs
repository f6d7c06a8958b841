/*
 * Five editor classes share one pattern and differ only in the export options form they name: each
 * overrides BaseFormClassName from DropDownFormClassNameEditor to return that form type's
 * namespace-qualified name.
 */
using System;

namespace C1.Win.C1PrintPreview.Design
{
    public class PdfOptionsFormDropDownEditor : DropDownFormClassNameEditor
    {					
        protected override String BaseFormClassName
        {
            // FullName includes the namespace, giving "C1.C1PrintDocument.Export.PdfOptionsForm",
            // and it is read anew on each get.
            get { return typeof(C1.C1PrintDocument.Export.PdfOptionsForm).FullName; }
        }  			
    }

    public class HtmlOptionsFormDropDownEditor : DropDownFormClassNameEditor
    {					
        protected override String BaseFormClassName
        {
            get { return typeof(C1.C1PrintDocument.Export.HtmlOptionsForm).FullName; }
        }  			
    }

    public class RtfOptionsFormDropDownEditor : DropDownFormClassNameEditor
    {					
        protected override String BaseFormClassName
        {
            // The typeof reference makes renaming RtfOptionsForm fail at compile time.
            get { return typeof(C1.C1PrintDocument.Export.RtfOptionsForm).FullName; }
        }  			
    }

    public class XlsOptionsFormDropDownEditor : DropDownFormClassNameEditor
    {					
        protected override String BaseFormClassName
        {
            get { return typeof(C1.C1PrintDocument.Export.XlsOptionsForm).FullName; }
        }  			
    }

    public class EmfOptionsFormDropDownEditor : DropDownFormClassNameEditor
    {					
        protected override String BaseFormClassName
        {
            // The EMF editor follows the same pattern with EmfOptionsForm.
            get { return typeof(C1.C1PrintDocument.Export.EmfOptionsForm).FullName; }
        }  			
    } 
}
