/*
 * Base class for the table action lists: it holds the target control and reads, writes and
 * inspects that control's properties by name, using TypeDescriptor for values so that properties
 * changed by designer filtering are the ones used.
 */
using System.Linq;
using SmartAssembly.Attributes;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.MisaVia.Design
{
    internal class TableDesignerActionListBase : DesignerActionList
    {
        private readonly Control _control;
        internal TableDesignerActionListBase(Control control) : base(control)
        {
            this._control = control;
        }

        #region Implementation

        #region Helper properties

        protected PropertyDescriptor GetProperty(object obj, string propname)
        {
            return TypeDescriptor.GetProperties(obj)[propname];
        }

        protected object GetPropertyValue(string propname)
        {
            // An unknown name gives a null descriptor that is then dereferenced, so the name must
            // exist on the control.
            return TypeDescriptor.GetProperties(this._control)[propname].GetValue(this._control);
        }
        protected void SetProperty(string propname, object val)
        {
            SetProperty(this._control, propname, val);
        }
        protected void SetProperty(object obj, string propname, object val)
        {
            GetProperty(obj, propname).SetValue(obj, val);
        }

        protected bool IsPropertyBrowsable(string propertyName)
        {
            // Reflects on the runtime type without inherited attributes and returns true only when
            // no BrowsableAttribute is applied to the property itself; the property must exist,
            // because the lookup result is dereferenced.
            return !_control.GetType().
                GetProperty(propertyName).GetCustomAttributes(typeof(BrowsableAttribute), false).
                Any();
        }

        #endregion

        #endregion
    }

}
