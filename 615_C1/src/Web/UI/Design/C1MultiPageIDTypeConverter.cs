/*
 * Offers the IDs of multi-page controls as drop-down suggestions for a string property, while
 * still accepting any typed value.
 */
using System.Collections;
using C1.Web.UI.Controls.C1MultiPage;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.ComponentModel;
using System.Web.UI;
namespace C1.Web.UI.Design
{
    public class C1MultiPageIDTypeConverter : StringConverter
    {
        public C1MultiPageIDTypeConverter()
            : base()
        {
        }

        /// <summary>
        /// Only the direct children of the edited control's naming container are scanned, so
        /// multi-pages nested deeper are not listed. IDs come out in the container's Controls
        /// order. Without a context the method returns null.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            if (context == null)
            {
                return null;
            }
            ArrayList list = new ArrayList();
            foreach (System.Web.UI.Control someControl in ((System.Web.UI.Control)context.Instance).NamingContainer.Controls)
            {
                if (someControl is C1MultiPage)
                {
                    list.Add(someControl.ID);
                } 
            }
            return new TypeConverter.StandardValuesCollection(list);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return false;
        }

        /// <summary>
        /// The suggestion list is offered only when a context exists, which matches
        /// GetStandardValues returning null without one.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return (context != null);
        }

    }
}
