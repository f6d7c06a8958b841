/*
 * Designer for a command link that ties the link's removal to its bar and command at design time.
 * Initialize subscribes to the component change service and Dispose unsubscribes. When its own
 * link is being removed, the designer destroys the linked children, detaches a nested control,
 * clears the command, and removes the link from its bar inside changing/changed notifications. Any
 * change to the link refreshes its bar unless the bar designer suppresses refresh.
 * FilterProperties replaces the Text and ToolTipText descriptors so they are marked localizable
 * only when the link serializes a value for them.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;

namespace C1.Win.CalviNix.Design
{
    internal class CalviNixLinkDesigner : ComponentDesigner, IInheritanceInfo
    {
        private IComponentChangeService _componentChangeService;
        private IDesignerHost _designerHost;
        /// <summary>
        /// Set while removal work runs, so a second removing event for the same component during
        /// that work is ignored.
        /// </summary>
        private bool _removing;

        private CalviNixLink _link;

        public override void Initialize(IComponent component)
        {
            base.Initialize(component);

            // Either service may be absent; the change handlers are attached only when the change
            // service exists.
            _designerHost = GetService(typeof(IDesignerHost)) as IDesignerHost;
            _componentChangeService = GetService(typeof(IComponentChangeService)) as IComponentChangeService;

            if (_componentChangeService != null)
            {
                _componentChangeService.ComponentChanged += new ComponentChangedEventHandler(OnComponentChanged);
                _componentChangeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
            }

			// Stays null when the component is not a CalviNixLink.
			_link = component as CalviNixLink;
		}

        protected override void Dispose(bool disposing)
        {
            if (_componentChangeService != null)
            {
                // Removal with new delegate instances works because delegates compare equal by
                // target and method.
                _componentChangeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
                _componentChangeService.ComponentChanged -= new ComponentChangedEventHandler(OnComponentChanged);
                _componentChangeService = null;
            }
            base.Dispose(disposing);
        }

        InheritanceAttribute IInheritanceInfo.InheritanceAttribute
        {
            get { return InheritanceAttribute; }
        }

        public override void DoDefaultAction()
        {
            base.DoDefaultAction();
        }

        /// <summary>
        /// Reports the link's linked children as belonging to it, so designer operations on the
        /// link carry them along.
        /// </summary>
        public override ICollection AssociatedComponents
        {
            get
            {
                return DesignHelper.GetLinkedChildren(this.Component);
            }
        }

        private void OnComponentRemoving(object sender, ComponentEventArgs e)
        {
            // The service raises this event for every component in the host, so only this
            // designer's own component is handled.
            if (e.Component == Component && !_removing)
            {
                _removing = true;

                // Children are destroyed before the command and the bar entry are cleared.
                DesignHelper.DestroyChildren(_designerHost, this.Component);

                CalviNixLink commandLink = this.Component as CalviNixLink;
                if (commandLink.NestedControl != null)
                {
                    // A nested control is only expected when the command is a CalviNixControl;
                    // any other command type makes this cast throw.
                    CalviNixControl ccontrol = (CalviNixControl)commandLink.Command;
                    // remove control first
                    TypeDescriptor.GetProperties(ccontrol)["Control"].SetValue(ccontrol, null);
                    DesignHelper.GetOrCreateCommandHolder(ccontrol, false);
                }
                // remove the command
                TypeDescriptor.GetProperties(commandLink)["Command"].SetValue(commandLink, null);

                // need to remove this CommandLink from the Bar
                if (commandLink.Bar != null)
                {
                    IBarInternal bar = commandLink.Bar;

                    try
                    {
                        // The changing/changed pair around the edit lets the designer record the
                        // bar's altered link collection.
                        _componentChangeService.OnComponentChanging(bar, null);
                        commandLink.Bar.CommandLinks.Remove(commandLink);
                        // The sort order of the remaining links is updated after the removal.
                        DesignHelper.UpdateSortOrder(bar.CommandLinks);
                        _componentChangeService.OnComponentChanged(bar, null, null, null);
                    }
                    catch (Exception ex)
                    {
                        // Errors are shown in a message box instead of propagating, so the handler
                        // still reaches the flag reset below.
                        MessageBox.Show(ex.Message);
                    }
                }

                _removing = false;
            }
        }

        private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            if (e.Component == this.Component)
            {
                // Assumes the component is a CalviNixLink; the cast throws otherwise.
                IBarInternal bar = ((CalviNixLink)this.Component).Bar;
                if (bar != null)
                {
                    // No refresh happens while the bar designer's SuppressRefresh flag is set, or
                    // when the bar has no designer.
                    if (bar.BarDesigner != null && !bar.BarDesigner.SuppressRefresh)
                    {
                        bar.Refresh();
                    }
                }
            }
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                return DesignHelper.GetDesignerVerbs(this.Component);
            }
        }

        /// <summary>
        /// Delegates to the bar designer so the link is selected through its bar; does nothing when
        /// the link has no bar or the bar has no designer.
        /// </summary>
        public void Select()
        {
            CalviNixLink commandLink = this.Component as CalviNixLink;
            if (commandLink.Bar != null)
            {
                if (commandLink.Bar.BarDesigner != null)
                {
                    commandLink.Bar.BarDesigner.Select(commandLink);
                }
            }
        }

        #region FilterProperties
        /// <summary>
        /// Replaces the entries in the dictionary in place; a missing Text or ToolTipText entry is
        /// left alone.
        /// </summary>
        internal static void FilterProperties(CalviNixLink cl, System.Collections.IDictionary properties)
        {
            System.ComponentModel.PropertyDescriptor pdText = properties["Text"] as System.ComponentModel.PropertyDescriptor;
            if (pdText != null)
            {
                properties["Text"] = CalviNixLinkDesigner.SetLocalizeAttr(pdText, cl.ShouldSerializeText());
            }

            System.ComponentModel.PropertyDescriptor pdToolTipText = properties["ToolTipText"] as System.ComponentModel.PropertyDescriptor;
            if (pdToolTipText != null)
            {
                properties["ToolTipText"] = CalviNixLinkDesigner.SetLocalizeAttr(pdToolTipText, cl.ShouldSerializeToolTipText());
            }
        }

        /// <summary>
        /// Example: with 3 attributes and no Localizable among them, n becomes 4; the 3 are copied
        /// and Yes or No fills slot 3. If one is already present, n stays 3; the old one is skipped
        /// and the new one takes its slot.
        /// </summary>
        private static System.ComponentModel.PropertyDescriptor SetLocalizeAttr(System.ComponentModel.PropertyDescriptor pd, bool localize)
        {
            int n = pd.Attributes.Count;
            if (!pd.Attributes.Contains(System.ComponentModel.LocalizableAttribute.No) &&
                !pd.Attributes.Contains(System.ComponentModel.LocalizableAttribute.Yes))
            {        // if can't find indicator, decorate it
                n++;
            }
            System.Attribute[] a = new System.Attribute[n];
            int i = 0;
            foreach (System.Attribute att in pd.Attributes)
            {
                if (att is System.ComponentModel.LocalizableAttribute)
                    continue;                       // remove the original
                a[i++] = att;
            }
            a[i++] = (localize)
                ? System.ComponentModel.LocalizableAttribute.Yes
                : System.ComponentModel.LocalizableAttribute.No;      // localizable indicator
            // Builds a new descriptor from pd whose attributes are exactly the array a.
            return System.ComponentModel.TypeDescriptor.CreateProperty(pd.ComponentType, pd, a);
        }
        #endregion
    }
}
