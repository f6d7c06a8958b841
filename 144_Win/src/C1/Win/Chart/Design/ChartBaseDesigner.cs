/*
 * Design-time designer for chart controls that gathers the designer services, follows the current
 * selection and applies property changes with change notification. Initialize looks up the host,
 * component-change, action UI, behavior and selection services, subscribes to selection changes
 * and then calls CreateAdorner. The base CreateAdorner does nothing, so ChartGlyph2 and _adorner
 * stay null unless an override assigns them, while SelectedElement and the selection handler both
 * dereference ChartGlyph2. BindingConverter supplies the property grid with a pick list of
 * property names from a typed list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.Reflection;
using DorviRo;

namespace C1.Win.Chart.Design
{
    public class ChartBaseDesigner : ControlDesigner
    {
        /// <summary>
        /// Forwards to the glyph, so selecting an element here also repaints the chart and
        /// redisplays the action UI.
        /// </summary>
        internal ChartElement SelectedElement
        {
            get { return this.ChartGlyph2.SelectedElement; }
            set { this.ChartGlyph2.SelectedElement = value; }
        }

        protected IDesignerHost _host;
        protected DesignerActionUIService _designerActionUIService;
        protected IComponentChangeService _componentChangeService;
        protected BehaviorService _behaviorService;
        protected ISelectionService _selectionService;
        protected Adorner _adorner;
        private ElementSelection selection;

        internal ElementSelection Selection
        {
            get { return this.selection; }
            set
            {
                // The action UI is refreshed only when the value actually changes.
                if (this.selection != value)
                {
                    this.selection = value;

                    if (this._designerActionUIService != null)
                        _designerActionUIService.Refresh(this.Component);
                }
            }
        }

        internal AdornerBehaviorBase ChartGlyph2;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            this._host = (IDesignerHost)this.Component.Site.GetService(typeof(IDesignerHost));
            this._componentChangeService = _host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;

            _designerActionUIService = (DesignerActionUIService)_host.GetService(typeof(DesignerActionUIService));
            _behaviorService = (BehaviorService)Component.Site.GetService(typeof(BehaviorService));
            _selectionService = (ISelectionService)Component.Site.GetService(typeof(ISelectionService));
            // When the chart is no longer among the selected components, both the selected and
            // hovered elements are reset to None so no highlight stays on screen.
            _selectionService.SelectionChanged += (s, e) =>
            {
                if (this.Component != null && !_selectionService.GetComponentSelected(this.Component))
                {
                    this.SelectedElement = ChartElement.None;

                    this.ChartGlyph2.HitElement = ChartElement.None;
                    _adorner?.Invalidate();
                }
            };
            CreateAdorner();
        }

        public void SetValue(object o, string name, object value)
        {
            // A null target returns without sending any change notifications.
            if(o == null)
                return;

            // Wrapping the property set in OnComponentChanging and OnComponentChanged lets the
            // designer environment record the change against this component. The property is found
            // by name through TypeDescriptor.
            _componentChangeService?.OnComponentChanging(this.Component, null);
            TypeDescriptor.GetProperties(o)[name].SetValue(o, value);
            _componentChangeService?.OnComponentChanged(this.Component, null, null, null);
        }

        public void OnComponentChanged()
        {
            // Sends only the changed notification, with no member or values, for changes made
            // outside SetValue.
            _componentChangeService?.OnComponentChanged(this.Component, null, null, null);
        }

        public DesignerActionUIService UIService
        {
            get { return this._designerActionUIService; }
        }

        protected void ShowAboutBox(object sender, EventArgs e)
        {
            (Control as FlexChartBase)?.ShowAboutBox();
        }

        protected virtual void CreateAdorner()
        {
        }
        protected override void Dispose(bool disposing)
        {
            // Removing the adorner from the behavior service stops its glyphs from painting and
            // hit testing after the designer is disposed.
            if (disposing && _adorner != null)
            {
                _behaviorService?.Adorners.Remove(_adorner);
                _adorner = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Determines the way the Data property is displayed in the property grid.
        /// </summary>
        protected class BindingConverter : TypeConverter
        {
            /// <summary>
            /// Gets a value indicating whether this object supports a standard set of values that can be picked from a list.
            /// </summary>
            /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
            /// <returns>True if GetStandardValues should be called to find a common set of values the object supports.</returns>
            public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
            {
                // A pick list is offered only when the action list's current value implements
                // ITypedList.
                return ((context.Instance as ChartActionList).GetValue() is ITypedList);
            }

            /// <summary>
            /// Returns a collection of standard values for the data type this type converter is designed for.
            /// </summary>
            /// <param name="context">An <see cref="System.ComponentModel.ITypeDescriptorContext"/> that provides a format context.</param>
            /// <returns>A <see cref="StandardValuesCollection"/> that contains a standard set of valid values, or null.</returns>
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
            {
                ITypedList list = (context.Instance as ChartActionList).GetValue() as ITypedList;
                if (list != null)
                {
                    // Passing null asks for the properties of the list's items themselves rather
                    // than of a nested list.
                    PropertyDescriptorCollection col = list.GetItemProperties(null);
                    if (col != null)
                    {
                        List<string> names = new List<string>();
                        foreach (PropertyDescriptor d in col)
                        {
                            names.Add(d.Name);
                        }
                        // For a typed list whose items have properties Name and Sales, the grid
                        // offers the choices "Name" and "Sales".
                        return new StandardValuesCollection(names.ToArray());
                    }
                }
                // Falls back to the base converter when the value is not a typed list or it
                // reports no item properties.
                return base.GetStandardValues(context);
            }
        }
    }
}
