/*
 * Base for this design assembly's smart-tag action lists. It holds the edited control and routes
 * property writes through the designer's changing and changed notifications.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Reflection;

namespace C1.Win.MisaVia.Design
{
    #region ** systems of actions
    [SmartAssembly.Attributes.DoNotObfuscateType]
    class MisaViaBaseActionList : BaseDesignerActionList
    {
        /// <summary>
        /// The control being edited. Derived lists cast it to their own control type.
        /// </summary>
        protected Control _control;

        public MisaViaBaseActionList(BaseDesigner relatedDesigner, Control schedule)
            : base(relatedDesigner)
        {
            _control = schedule;
        }

        #region ** property setting routines
        // get property by name
        internal PropertyDescriptor GetProperty(object obj, string propname)
        {
            // Returns the descriptor for propname, so propname must name an existing property of
            // obj before SetProperty uses it.
            return TypeDescriptor.GetProperties(obj)[propname];
        }

        internal virtual bool SetProperty(string propname, object val)
        {
            return SetProperty(_control, propname, val);
        }

        /// <summary>
        /// Writes through the property descriptor only if OnComponentChanging allows the change,
        /// and returns that result. The changed event carries the descriptor only when obj is the
        /// component itself, and nested objects such as a theme get null.
        /// </summary>
        internal bool SetProperty(object obj, string propname, object val)
        {
            bool b = _bd.OnComponentChanging(Component);
            if (b)
            {
                PropertyDescriptor pp = GetProperty(obj, propname);
                pp.SetValue(obj, val);
                _bd.OnComponentChanged(Component, obj == Component ? pp : null);
            }
            return b;
        }
        #endregion
    }
    #endregion
}
