/*
 * Supplies design-time behavior for the designed component: smart-tag action lists, limits on
 * moving and resizing, and a floating toolbar of edit buttons. GlyphManager, MainFloatie,
 * Component and the change service come from the base designer. Initialize attaches a
 * component-changing handler and Dispose detaches it, so the two must stay paired. The add and
 * link buttons hide the floatie before they act. The other three buttons open forms as drop-downs
 * from the floatie.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.ComponentModel.Design;
using System.ComponentModel;
using C1.Win.CalviNix;
using SmartAssembly.Attributes;
using C1.Util.Design.Floaties;
using C1.Win.CalviNix.Design;

namespace C1.Win.CalviNix.Design
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1ToolBarDesigner : RootBarDesigner
    {
        #region fields
        /// <summary>
        /// Stays null until ActionLists is first read, then is reused.
        /// </summary>
        DesignerActionListCollection _actionLists;
        #endregion fields
        #region properties
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // While a floatie drop-down is open, no action lists are offered, and the cache is
                // neither built nor returned.
                if (GlyphManager != null && GlyphManager.DropDownActive)
                    return null;
                if (_actionLists == null)
                {
                    // The three lists are added once, in this order, and later calls return the
                    // same cached collection.
                    _actionLists = new DesignerActionListCollection();
                    _actionLists.Add(new VisualStyleActionList(this.Component));
                    _actionLists.Add(new C1ToolBarActionList(this));
                    _actionLists.Add(new CommandDesignerActionList(this.Component));
                }
                return _actionLists;
            }
        }
        #endregion properties
        #region overrides
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            // The handler is attached only when the change service field is non-null after base
            // initialization.
            if (_componentChangeService != null)
                _componentChangeService.ComponentChanging += new ComponentChangingEventHandler(OnComponentChanging);
        }
        protected override void Dispose(bool disposing)
        {
            // Removing a new delegate instance works because delegates compare equal by target and
            // method. This undoes the Initialize subscription before base disposal runs.
            if (_componentChangeService != null)
                _componentChangeService.ComponentChanging -= new ComponentChangingEventHandler(OnComponentChanging);
            base.Dispose(disposing);
        }
        public override SelectionRules SelectionRules
        {
            get
            {
                // Only the bottom and right edges resize, so the top-left corner stays put while
                // moving is still allowed.
                return SelectionRules.Moveable | SelectionRules.Visible | SelectionRules.BottomSizeable | SelectionRules.RightSizeable;
            }
        }
        #endregion overrides

        private void OnComponentChanging(object sender, ComponentChangingEventArgs e)
        {
        }

        protected override MainFloatie CreateMainFloatie()
        {
            // Five buttons are added, each with an image, a tooltip and a click handler. The order
            // of the Add calls sets their order on the floatie.
            MainFloatie mf = new MainFloatie(this);
            ToolStripButton btnAddItem = new ToolStripButton();
            btnAddItem.Image = ImageStore.NewLink;
            btnAddItem.Click += new System.EventHandler(OnBtnAddItemClick);
            btnAddItem.ToolTipText = CommandStrings.Design.AddCmdLinkTip;
            mf.Items.Add(btnAddItem);

            ToolStripButton btnEditAppearance = new ToolStripButton();
            btnEditAppearance.Image = ImageStore.EditLinks;
            btnEditAppearance.Click += new System.EventHandler(OnBtnEditLinksClick);
            btnEditAppearance.ToolTipText = CommandStrings.Design.AddCmdLinksTip;
            mf.Items.Add(btnEditAppearance);

            ToolStripButton btnEditHoverAppearance = new ToolStripButton();
            btnEditHoverAppearance.Image = ImageStore.AppearanceProp;
            btnEditHoverAppearance.ToolTipText = CommandStrings.Design.EditToolBarAppearanceTip;
            btnEditHoverAppearance.Click += new System.EventHandler(OnBtnEditAppearanceClick);
            mf.Items.Add(btnEditHoverAppearance);

            ToolStripButton btnLayout = new ToolStripButton();
            btnLayout.Image = ImageStore.Layout;
            btnLayout.Click += new System.EventHandler(OnBtnEditLayoutClick);
            btnLayout.ToolTipText = CommandStrings.Design.EditToolBarLayoutTip;
            mf.Items.Add(btnLayout);

            ToolStripButton btnMisc = new ToolStripButton();
            btnMisc.Image = ImageStore.Props;
            btnMisc.Click += new System.EventHandler(OnBtnEditMiscClick);
            btnMisc.ToolTipText = CommandStrings.Design.EditToolBarMiscTip;
            mf.Items.Add(btnMisc);

            return mf;
        }

        void OnBtnAddItemClick(object sender, EventArgs e)
        {
            MainFloatie.Hide();
            // newItem stays null, so Insert gets no prebuilt link, only the append verb string and
            // the true flag.
            CalviNixLink newItem = null;
            BarDesignerHelper.Insert((IBarInternal)Component, newItem, true, null, null, null, CommandStrings.Strings.DsgnVerbAppend, null);

        }

        void OnBtnEditLinksClick(object sender, EventArgs e)
        {
            MainFloatie.Hide();
            // The property is named by a string here, so renaming CommandLinks means updating this
            // literal too.
            BarDesignerHelper.EditValue(this, this.Component, "CommandLinks");
        }

        void OnBtnEditAppearanceClick(object sender, EventArgs e)
        {
            ((IBarDesigner)this).Select(Component);
            // The floatie stays open here. The form opens as a drop-down anchored to the clicked
            // button, which is null if the sender is not a ToolStripItem.
            GlyphManager.ShowFormAsFloatieDropDown(null, MainFloatie, sender as ToolStripItem, new ToolBarAppearanceForm(Component));
        }

        void OnBtnEditLayoutClick(object sender, EventArgs e)
        {
            ((IBarDesigner)this).Select(Component);
            // Uses the same select-then-drop-down pattern as the appearance button, this time with
            // the layout form.
            GlyphManager.ShowFormAsFloatieDropDown(null, MainFloatie, sender as ToolStripItem, new ToolBarLayoutForm(Component));
        }
        void OnBtnEditMiscClick(object sender, EventArgs e)
        {
            ((IBarDesigner)this).Select(Component);
            GlyphManager.ShowFormAsFloatieDropDown(null, MainFloatie, sender as ToolStripItem, new ToolBarMiscForm(Component));
        }

    }
}
