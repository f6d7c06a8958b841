/*
 * Exposes one control's AllowDragging property to the designer, reading and writing it by name
 * through TypeDescriptor rather than directly; its list of action items is empty.
 */
using SmartAssembly.Attributes;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using C1.Win.BrateTra;

namespace C1.Win.MisaVia.Design
{
    [DoNotObfuscateType]
    internal class AgendaActionList : DesignerActionList
    {
        /// <summary>
        /// The control whose properties every helper below reads and writes.
        /// </summary>
        private readonly Control _control;
        internal AgendaActionList(Control control) : base(control)
        {
            _control = control;
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            return new DesignerActionItemCollection();
        }

        public AllowDraggingEnum AllowDragging
        {
            get { return (AllowDraggingEnum)GetPropertyValue("AllowDragging"); }
            set { SetProperty("AllowDragging", value); }
        }

        #region Implementation

        #region Helper properties

        /// <summary>
        /// Looks the property up by name; the descriptor collection gives null for an unknown name,
        /// so callers need a name the control's type really has.
        /// </summary>
        PropertyDescriptor GetProperty(object obj, string propname)
        {
            return TypeDescriptor.GetProperties(obj)[propname];
        }

        object GetPropertyValue(string propname)
        {
            return TypeDescriptor.GetProperties(_control)[propname].GetValue(_control);
        }
        void SetProperty(string propname, object val)
        {
            SetProperty(_control, propname, val);
        }
        void SetProperty(object obj, string propname, object val)
        {
            GetProperty(obj, propname).SetValue(obj, val);
        }

        #endregion

        #endregion
    }

}
