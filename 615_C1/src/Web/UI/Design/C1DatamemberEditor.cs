using System;
using System.ComponentModel.Design;
using System.ComponentModel;

using System.Web.UI.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;

using System.Reflection;
using C1.Web.UI.Controls.MisaVia;
using C1.Web.UI.Controls.MisaVia.Common;
using System.Drawing.Design;

namespace C1.Web.UI.Design
{
    /// <summary>
    /// Implements a UITypeEditor that shows the available data members
    /// of the selected data source in a drop-down list.
    /// </summary>
    public class C1DataMemberEditor : UITypeEditor
    {
        /// <summary>
        /// These fields carry the state of the current drop-down between EditValue and
        /// ValueChanged. One list box is reused for every edit.
        /// </summary>
        private ITypeDescriptorContext context;
        private object target;

        private IWindowsFormsEditorService edSvc;       
        private ListBox list;
        private object _value;

        /// <summary>
        /// Creates a new instance of the data member editor.
        /// </summary>       
        public C1DataMemberEditor() : base()
        {
            list = new ListBox();
            list.BorderStyle = BorderStyle.None;
            list.SelectedValueChanged += new EventHandler(ValueChanged);
        }

        /// <summary>
        /// Edits the specified object's value using the editor style indicated by the 
        /// GetEditStyle method.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that represents this 
        /// editor's context.</param>
        /// <param name="provider">An IServiceProvider that this editor can use to 
        /// obtain services.</param>
        /// <param name="value">The object to edit.</param>
        /// <returns>The new value of the object.</returns>
        override public object EditValue(ITypeDescriptorContext context, IServiceProvider provider,
                                   object value)
        {
            // Reset so that a drop-down closed without a choice returns the original value.
            _value = null;
            if ((context != null) && (context.Instance != null) && (provider != null))
            {

                // The property may be edited through a control designer, a smart-tag list or the
                // control itself. All three cases resolve to the component.
                if (context.Instance is System.Web.UI.Design.ControlDesigner)
                {
                    target = ((System.Web.UI.Design.ControlDesigner)context.Instance).Component;
                }
                else if (context.Instance is DesignerActionList)
                {
                    target = ((DesignerActionList)context.Instance).Component;
                }
                else 
                {
                    target = context.Instance;
                }
                // A part that is not a schedule delegates to its parent schedule, because the
                // members are read from the schedule.
                if ( !(target is C1.Web.UI.Controls.MisaVia.MisaVia) && target is IWebScheduleDesignSupport )
                {
                    target = ((IWebScheduleDesignSupport)target).GetParentSchedule();
                }

                this.context = context;

                edSvc = (IWindowsFormsEditorService)
                       provider.GetService(typeof(IWindowsFormsEditorService));

                if ((edSvc != null) && (context.Instance != null))
                {
                    list.Items.Clear();
                    // Throws if the resolved target is not a MisaVia.
                    C1.Web.UI.Controls.MisaVia.MisaVia schedule = (C1.Web.UI.Controls.MisaVia.MisaVia)target;
                    DataSourceReaderHelper reader = new DataSourceReaderHelper(schedule);
                    // DataSourceID is read by reflection from the edited instance, which may be
                    // the designer or action list rather than the target. Without such a property
                    // the list stays empty.
                    PropertyInfo p = context.Instance.GetType().GetProperty("DataSourceID");
                    if (p != null)
                    {
                        string DataSourceId = (string)p.GetValue(context.Instance, null);                        
                        list.Items.AddRange(reader.GetAvailableMembers(DataSourceId));
                    }                        
                    // Blocks until the drop-down closes.
                    edSvc.DropDownControl(list);                    
                }
            }
            if (_value != null)
            {
                return _value;
            }
            return value;
        }

        private void ValueChanged(object sender, EventArgs e)
        {
            // Choosing an item records it, closes the drop-down and reports the change. EditValue
            // then returns that choice.
            if (edSvc != null)
            {
                _value = list.SelectedItem;
                edSvc.CloseDropDown();
                context.OnComponentChanged();
            }
        }
        

        /// <summary>
        /// Gets the editor style used by the EditValue method.
        /// </summary>
        /// <param name="context">An ITypeDescriptorContext that represents this 
        /// editor's context.</param>
        /// <returns>The UITypeEditorEditStyle.DropDown editor style.</returns>
        override public UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }


    }
}
