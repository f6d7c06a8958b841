/*
 * Design-time support for the FlexPivot panel control. Initialize adds an About verb and builds
 * one smart-tag action list, which ActionLists hands to the designer host. The nested list exposes
 * five component properties that read and write by name through TypeDescriptor, and it reports
 * each write to the change service. The verb and the list's About item both call the component's
 * public ShowAboutBox method through reflection when that method exists.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using C1.Util.Licensing;
using System.Drawing.Design;
using C1.Win.FlexPivot;


namespace C1.Win.FlexPivot.Design
{
    internal class C1FlexPivotPanelDesigner : ControlDesigner
    {

        /// <summary>
        /// Created in Initialize and returned by ActionLists; it is null until Initialize runs.
        /// </summary>
        DesignerActionListCollection _actions;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // The localized About text is a format string, filled here with the component's
            // runtime type name.
            String name = string.Format(C1.Win.FlexPivot.Localization.Strings.Design.About, component.GetType().Name);
            Verbs.Add(new DesignerVerb(name, ShowAboutBox));

            _actions = new DesignerActionListCollection();
            _actions.Add(new C1FlexPivotPanelDesignerActionList(component));
        }

        /// <summary>
        /// Smart-tag panel content built once in the constructor. Each property item's name must
        /// match a public property on this class, which forwards to the same-named component
        /// property.
        /// </summary>
        internal class C1FlexPivotPanelDesignerActionList : DesignerActionList
        {
            DesignerActionItemCollection _actions;

            public C1FlexPivotPanelDesignerActionList(IComponent component)
                : base(component)
            {
                _actions = new DesignerActionItemCollection();
                // The header and the four totals/zeros items share the "Grid" category, while
                // DataSource sits under "Data".
                _actions.Add(new DesignerActionHeaderItem(C1.Win.FlexPivot.Localization.Strings.Design.GridOptions, "Grid"));
                _actions.Add(new DesignerActionPropertyItem("ShowTotalsRows", C1.Win.FlexPivot.Localization.Strings.Design.ShowTotalsRows, "Grid"));
                _actions.Add(new DesignerActionPropertyItem("ShowTotalsColumns", C1.Win.FlexPivot.Localization.Strings.Design.ShowTotalsColumns, "Grid"));
                _actions.Add(new DesignerActionPropertyItem("ShowZeros", C1.Win.FlexPivot.Localization.Strings.Design.ShowZeros, "Grid"));
                _actions.Add(new DesignerActionPropertyItem("TotalsBeforeData", C1.Win.FlexPivot.Localization.Strings.Design.TotalsBeforeData, "Grid"));
                _actions.Add(new DesignerActionPropertyItem("DataSource", C1.Win.FlexPivot.Localization.Strings.Design.DataSource, "Data"));

                String name = string.Format(C1.Win.FlexPivot.Localization.Strings.Design.About, component.GetType().Name);
                // Names ShowAboutBox on this list, so the private method below is the one the
                // panel calls.
                _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", name, "Information"));
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                return _actions;
            }

            public C1.FlexPivot.ShowTotals ShowTotalsRows
            {
                get
                {
                    return (C1.FlexPivot.ShowTotals)GetProperty("ShowTotalsRows");
                }
                set
                {
                    SetProperty("ShowTotalsRows", value);
                }
            }

            public C1.FlexPivot.ShowTotals ShowTotalsColumns
            {
                get
                {
                    return (C1.FlexPivot.ShowTotals)GetProperty("ShowTotalsColumns");
                }
                set
                {
                    SetProperty("ShowTotalsColumns", value);
                }
            }

            public bool ShowZeros
            {
                get
                {
                    return (bool)GetProperty("ShowZeros");
                }
                set
                {
                    SetProperty("ShowZeros", value);
                }
            }

            public bool TotalsBeforeData
            {
                get
                {
                    return (bool)GetProperty("TotalsBeforeData");
                }
                set
                {
                    SetProperty("TotalsBeforeData", value);
                }
            }

            /// <summary>
            /// Borrows the attributes declared for IListSource, so the panel can offer the usual
            /// data source picker.
            /// </summary>
            [AttributeProvider(typeof(IListSource))]
            public object DataSource
            {
                get
                {
                    return GetProperty("DataSource");
                }
                set
                {
                    SetProperty("DataSource", value);
                }
            }

            /// <summary>
            /// The named property must exist on the component; otherwise the descriptor lookup
            /// yields null and the call fails.
            /// </summary>
            private object GetProperty(string propName)
            {
                return TypeDescriptor.GetProperties(Component)[propName].GetValue(Component);
            }

            /// <summary>
            /// Setting the value between the changing and changed notifications lets the designer
            /// record the edit for undo and serialization. Old and new values are passed as null,
            /// and the component must be sited with a change service available.
            /// </summary>
            private void SetProperty(string propName, object value)
            {
                PropertyDescriptor prop = TypeDescriptor.GetProperties(Component)[propName];
                IComponentChangeService service = Component.Site.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
                service.OnComponentChanging(Component, prop);
                prop.SetValue(Component, value);
                service.OnComponentChanged(Component, prop, null, null);
            }

            /// <summary>
            /// Looks up a public instance method named ShowAboutBox on the component's runtime type
            /// and does nothing if there is none.
            /// </summary>
            void ShowAboutBox()
            {
                System.Reflection.MethodInfo mi = Component.GetType().GetMethod("ShowAboutBox");
                if (mi != null)
                    mi.Invoke(Component, null);
            }
        }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                return _actions;
            }
        }

        /// <summary>
        /// Handler for the About verb; it does the same lookup as the action list's method, so both
        /// entries behave alike.
        /// </summary>
        void ShowAboutBox(object sender, EventArgs e)
        {
            System.Reflection.MethodInfo mi = this.Component.GetType().GetMethod("ShowAboutBox");
            if (mi != null)
                mi.Invoke(this.Component, null);
        }
    }
}
