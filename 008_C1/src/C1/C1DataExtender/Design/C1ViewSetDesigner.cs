/*
 * Provides design-time support for a C1DataViewSet. Initialize registers two smart-tag action
 * lists. One connects the view set to data, either through a DataSet or through a provider plus a
 * connection string. The other offers an Edit command that opens the view set editor. An "Edit..."
 * designer verb is also added. Smart-tag property changes are written through property
 * descriptors, and the action panel is then refreshed. Disposing the designer destroys each view
 * of the view set through the designer host.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using System.Web.UI.Design.WebControls;
using System.Windows.Forms.Design;

using System.Data;


namespace C1.C1DataExtender.Design
{
    public class C1ViewSetDesigner : C1ViewSetDesignerBase
    {
        /// <summary>
        /// Created on the first read of Verbs; once it is non-null, the verb is not added again.
        /// </summary>
        private DesignerVerb _editVerb;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            DesignerActionList l;
            l = new ChooseDataSetActionList(this);
            ActionLists.Add(l);

            l = new EditViewSetActionList(this);
            ActionLists.Add(l);
        }

        // Component removal
        private bool _disposed = false;
        protected override void Dispose(bool disposing)
        {
            // _disposed makes the view cleanup run only once, even if Dispose is called
            // repeatedly.
            if (disposing && !_disposed)
            {
                _disposed = true;

                IDesignerHost host = Host;
                if (host != null && ViewSet != null)
                {
                    // remove views
                    List<IComponent> items = new List<IComponent>(ViewSet.Views.Count);
                    foreach (C1DataView dv in ViewSet.Views)
                        items.Add(dv);
                    // The views are first copied into a separate list, so destroying components
                    // does not happen while ViewSet.Views itself is being enumerated.
                    foreach (IComponent dvw in items)
                    {
                        host.DestroyComponent(dvw);
                    }
                }
            }
            // Base disposal runs on every call, including repeated calls and calls with disposing
            // false.
            base.Dispose(disposing);
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                DesignerVerbCollection verbs = base.Verbs; 
                if (_editVerb == null)
                {
                    _editVerb = new DesignerVerb("Edit...", new EventHandler(EditVerb));
                    verbs.Add(_editVerb);
                }
                return verbs;
            }
        }

        #region Action Lists Classes

        /// <summary>
        /// Designer action list used to connect the view set to a data source.
        /// </summary>
        internal class ChooseDataSetActionList : DesignerActionList
        {
            private readonly C1ViewSetDesigner _designer;

            public ChooseDataSetActionList(C1ViewSetDesigner designer)
                : base(designer.Component)
            {
                _designer = designer;
            }

            /// <summary>
            /// Items appear in the order they are added: header, DataSet, an "-- or --" separator,
            /// provider, then connection string. Each property item's first argument must match the
            /// name of a public property on this action list.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection();

                DesignerActionHeaderItem dataSourceHeader = new DesignerActionHeaderItem("Connect to Data Source");
                items.Add(dataSourceHeader);

                DesignerActionPropertyItem dataSetProperty = new DesignerActionPropertyItem("DataSet", "Choose DataSet");
                dataSetProperty.RelatedComponent = Component;
                items.Add(dataSetProperty);

                DesignerActionTextItem orText1 = new DesignerActionTextItem("-- or --", null);
                items.Add(orText1);

                DesignerActionPropertyItem connectionProviderProperty = new DesignerActionPropertyItem("ConnectionProvider", "Select Provider...");
                connectionProviderProperty.RelatedComponent = Component;
                items.Add(connectionProviderProperty);

                DesignerActionPropertyItem connectionStringProperty = new DesignerActionPropertyItem("ConnectionString", "... and define database ConnectionString"); 
                connectionStringProperty.RelatedComponent = Component;
                items.Add(connectionStringProperty);

                return items;
            }


            /// <summary>
            /// RefreshProperties.All makes the designer re-query every property after a change.
            /// This means choosing a DataSet can update how the connection items are shown.
            /// </summary>
            [Editor(typeof(DataSetSelectorEditor), typeof(System.Drawing.Design.UITypeEditor))]
            [RefreshProperties(RefreshProperties.All)]
            public DataSet DataSet
            {
                get
                {
                    return ((C1DataViewSet)Component).DataSet;
                }
                set
                {
                    SetPropertyValue("DataSet", value);
                }
            }


            [RefreshProperties(RefreshProperties.All)]
            [Editor(typeof(C1DbConnectionEditor2), typeof(System.Drawing.Design.UITypeEditor))]
            public string ConnectionString
            {
                get { return ((C1DataViewSet)Component).ConnectionString; }
                set
                {
                    SetPropertyValue("ConnectionString", value);
                }
            }

            [TypeConverter(typeof(DataProviderNameConverter))]
            [RefreshProperties(RefreshProperties.All)]
            public string ConnectionProvider
            {
                get { return ((C1DataViewSet)Component).ConnectionProvider; }
                set
                {
                    SetPropertyValue("ConnectionProvider", value);
               }
            }

            /// <summary>
            /// Setting the value through the component's PropertyDescriptor lets the designer's
            /// component-change notifications see the edit, which a direct assignment would bypass.
            /// The smart-tag panel is then refreshed to show the new state. An unknown property
            /// name does nothing.
            /// </summary>
            private void SetPropertyValue(string propName, object value)
            {
                PropertyDescriptor pd = TypeDescriptor.GetProperties(Component)[propName];
                if (pd != null)
                {
                    pd.SetValue(Component, value);
                    DesignerActionUIService svc = (DesignerActionUIService) _designer.GetService(typeof(DesignerActionUIService));
                    if (svc != null)
                        svc.Refresh(Component);
                }
            }
        }



        public class EditViewSetActionList : DesignerActionList
        {
            private readonly C1ViewSetDesigner _designer;

            public EditViewSetActionList(C1ViewSetDesigner designer)
                : base(designer.Component)
            {
                _designer = designer;
            }

            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection();

                DesignerActionHeaderItem dataSourceHeader = new DesignerActionHeaderItem("Edit C1DataViewSet structure", null); 
                items.Add(dataSourceHeader);

                // "Edit" must match the name of the public Edit method below, which is the method
                // invoked. Passing false keeps this item out of the verb list, because Verbs
                // already adds its own "Edit..." verb.
                DesignerActionMethodItem editVerb = new DesignerActionMethodItem(this, "Edit", "Edit...", null, false);
                editVerb.RelatedComponent = Component;
                items.Add(editVerb);

                return items;
            }

            /// <summary>
            /// Delegates to the owning designer's ShowViewSetEditor; nothing happens when no
            /// designer was supplied.
            /// </summary>
            public void Edit()
            {
                if (_designer != null)
                    _designer.ShowViewSetEditor();
            }
        }
        #endregion
    }
}
