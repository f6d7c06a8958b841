/*
 * Base designer for menu-style bars: it switches the bar into customize mode at initialization and
 * implements IBarDesigner. Selection is routed to the selection service, the menu popup is
 * reported as the links container, and the change service and refresh flag are exposed; context
 * menus and link-collection callbacks do nothing. A collection editor for commands offers five
 * item types and adds an events tab to its property grid.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Windows.Forms.Design;

using System.Drawing.Design;

using System.Collections;
using System.Windows.Forms;

namespace C1.Win.CalviNix.Design
{
    internal class CalviNixMenuDesigner : CalviNixDesigner, IBarDesigner, IInheritanceInfo
    {
        private IBarInternal _bar;

        private IComponentChangeService _componentChangeService;

        /// <summary>
        /// Saves the CommandLinks entry before base filtering and restores it if the base replaced
        /// or removed it.
        /// </summary>
        protected override void PostFilterProperties(System.Collections.IDictionary properties)
        {
            var obj = properties["CommandLinks"];
            base.PostFilterProperties(properties);
            if (properties["CommandLinks"] != obj)
            {
                properties["CommandLinks"] = obj;
            }
        }

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            _componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

            if (component != null)
            {
                // The component must implement IBarInternal; otherwise _bar is null and the next
                // line throws.
                _bar = (component as IBarInternal);
                _bar.CustomizeMode = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        private MenuPopup MenuPopupForm
        {
            get
            {
                // Reaches the popup through the bar's add-in, which must be a MenuCommandAddIn;
                // needs Initialize to have set _bar.
                return ((MenuCommandAddIn)_bar.BarAddIn).MenuPopup;
            }
        }

        bool IBarDesigner.CanShowContextMenu
        {
            // Reports that no context menu is offered; ShowContextMenu below is empty.
            get { return false; }
        }

        void IBarDesigner.ShowContextMenu(int x, int y)
        {
        }

        bool IBarDesigner.BarHasPrimarySelection
        {
            get
            {
                return DesignHelper.IsBarSelected(this.Component as IBarInternal);
            }
        }

        void IBarDesigner.Select()
        {
            DesignHelper.SelectComponent(this.Component);
        }

        void IBarDesigner.Select(object o)
        {
            ISelectionService ss = GetService(typeof(ISelectionService)) as ISelectionService;
            if (ss != null)
            {
                // Replaces the whole current selection with the single object o.
                ss.SetSelectedComponents(new object[] { o }, SelectionTypes.Replace);
            }
        }

        bool IBarDesigner.SuppressRefresh
        {
            get { return _suppressRefresh; }
            set { _suppressRefresh = value; }
        }

        System.Windows.Forms.Control IBarDesigner.LinksContainer
        {
            get { return this.MenuPopupForm; }
        }

        void IBarDesigner.LinkCollectionChanged()
        {
        }

        IComponentChangeService IBarDesigner.ComponentChangeService
        {
            get
            {
                return _componentChangeService;
            }
        }
    }

    internal class CalviNixsEditor : CollectionEditor
    {
        public CalviNixsEditor(Type type)
            : base(type)
        {
        }

        protected override Type[] CreateNewItemTypes()
        {
            // With more than one type listed, the editor's Add button lets the user choose among
            // these five.
            return new Type[] {
                    typeof(CalviNix),
                    typeof(CalviNixMenu),
                    typeof(CalviNixMdiList),
                    typeof(C1ContextMenu),
                    typeof(CalviNixControl)
                    };
        }

        protected override object[] GetItems(object editValue)
        {
            return base.GetItems(editValue);
        }

        protected override object SetItems(object editValue, object[] value)
        {
            return base.SetItems(editValue, value);
        }

        protected override CollectionForm CreateCollectionForm()
        {
            var form = base.CreateCollectionForm();
            foreach (Control control in form.Controls)
            {
                // An exact type match, so subclasses of PropertyGrid are not changed.
                if (control.GetType() == typeof(PropertyGrid))
                {
                    var pg = control as PropertyGrid;
                    // The toolbar is shown because it holds the tab buttons, so the user can
                    // switch to the events tab.
                    pg.PropertyTabs.AddTabType(typeof(EventsTab));
                    pg.ToolbarVisible = true;
                }
            }

            return form;
        }
    }
}
