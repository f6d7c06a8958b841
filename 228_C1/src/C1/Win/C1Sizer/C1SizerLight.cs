using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Reflection;
using System.Collections.Generic;
using C1.Win.C1Sizer.Localization;using C1.Util.Licensing;

namespace C1.Win.C1Sizer
{
	/// <summary>
	/// Allows you to proportionally resize the form and all other controls on it at runtime.
	/// </summary>
    [ToolboxBitmap(typeof(C1SizerLight), "C1SizerLight.png")]
    [Designer(typeof(SizerLightDesigner))]
    [ProvideProperty("AutoResize", typeof(Form))]
    [LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
    [C1Description("C1SizerLight", "Represents a non-visual component that resizes all controls on a form proportionally when the form is resized.")]
	public class C1SizerLight : Component, IResizable, ISupportInitialize, IExtenderProvider
	{
        private const string CommandAssembly = "C1.Win.CalviNix";

        #region ** fields
		/// <summary>
		/// Snapshot of the form's layout taken when the component attached or last rebuilt. Every
		/// resize pass scales from these recorded bounds and font sizes, not the current ones, so
		/// rounding never builds up.
		/// </summary>
		private ControlLayoutNode _root = null;
		private bool _disposed;
        /// <summary>
        /// True while a resize pass assigns bounds and fonts, so the Layout events those
        /// assignments raise are not taken as user changes.
        /// </summary>
        private bool _adjusting;
        private bool _handleResize = true;
        /// <summary>
        /// Factors of the last resize pass, reapplied when a single control is rescaled later; 1
        /// means the form is at its recorded size.
        /// </summary>
        private double _hchange = 1;
        private double _vchange = 1;
        #endregion

        /// <summary>
        /// Determines whether fonts will be automatically resized with the form at run-time.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("SizerLight.ResizeFonts", "Determines whether fonts will be automatically resized with the form at run-time.")]
        public bool ResizeFonts { get; set; } = true;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="container">The container of this component.</param>
		public C1SizerLight(IContainer container)
		{
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SizerLight), this);
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            container.Add(this);
		}

        /// <summary>
        /// The constructor for in-code declaration of the component.
        /// </summary>
        public C1SizerLight() : base()
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SizerLight), this);
        }

        /// <summary>
		/// Releases the resources used by the component.
		/// </summary>
		/// <param name="disposing">True to release managed resources.</param>
		protected override void Dispose( bool disposing )
		{
            if (_root != null && _root.Control != null)
            {
                SetAutoResize((Form)_root.Control, false);
            }
            base.Dispose( disposing );
            // Set after base disposal so any SizeChanged the form still delivers does nothing.
            _disposed = true;
		}

        /// <summary>
        /// Displays the product information dialog.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ShowAboutBox()
        {
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
        }

        #region ** Events

        /// <summary>
        /// Occurs before the C1SizerLight resizes a font in <see cref="Control"/>.
        /// </summary>
        [C1Description("SizerLight.ResizingFont", "Fires before the C1SizerLight resizes the font in a control in response to the form being resized.")]
        public event C1SizerLightEventHandler ResizingFont;

        /// <summary>
        /// Raises the <see cref="ResizingFont"/> event.
        /// </summary>
        protected void OnResizingFont(C1SizerLightEventArgs e)
        {
            if (ResizingFont != null)
                ResizingFont(this, e);
        }

        /// <summary>
        /// Occurs before the C1SizerLight resizes a <see cref="Control" />.
        /// </summary>
        [C1Description("SizerLight.ResizingControl", "Fires before the C1SizerLight resizes a control in response to the form being resized.")]
        public event C1SizerLightEventHandler ResizingControl;

        /// <summary>
        /// Raises the <see cref="ResizingControl"/> event.
        /// </summary>
        protected void OnResizingControl(C1SizerLightEventArgs e)
        {
            if (ResizingControl != null)
                ResizingControl(this, e);
        }

        /// <summary>
        /// Determines whether controls will be automatically resized with the form at run-time.
        /// </summary>
        [DefaultValue(true)]
        [C1Description("SizerLight.Enabled", "Determines whether controls will be automatically resized with the form at run-time.")]
        public bool Enabled
        {
            get { return _handleResize; }
            set
            {
                if (_handleResize == value)
                    return;
                _handleResize = value;
                // Re-enabling takes the current layout as the new baseline, so controls do not
                // jump back to proportions recorded before resizing was turned off.
                if (_handleResize == true)
                {
                    RefreshChildren();
                }
            }
        }

        #endregion Events

        #region IExtenderProvider Members

        bool IExtenderProvider.CanExtend(object obj)
        {
            // The AutoResize extender property appears only on forms.
            return obj is Form;
        }
        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// Signals the <see cref="C1SizerLight" /> that the initialization is starting.
        /// </summary>
        public void BeginInit()
        {
        }

        /// <summary>
        /// Signals the <see cref="C1SizerLight" /> that the initialization is complete.
        /// </summary>
        public void EndInit()
        {
            // The baseline is captured after designer initialization, so it holds the layout the
            // designer produced.
            RefreshChildren();
        }

        #endregion

        #region AutoResize
        /// <summary>
        /// Gets the state which determines whether resizing will be done for the given form.
        /// </summary>
        /// <param name="frm">The form on which the value of the AutoResize property is determined.</param>
        /// <returns>The boolean value showing whether <see cref="C1SizerLight" /> is resizing the controls.</returns>
        [Category("Layout")]
        public bool GetAutoResize(Form frm)
        {
            // Reading the value attaches the component to frm as a side effect, replacing any form
            // it was attached to before.
            if (_root == null || _root.Control != frm)
                SetAutoResize(frm, true);
            return (_root != null && _root.Control == frm && Enabled);
        }

        /// <summary>
        /// Sets whether resizing will be done for the given form.
        /// and turns on the corresponding events.
		/// </summary>
        /// <param name="frm">The form on which the AutoResize property is set.</param>
        /// <param name="value">The boolean value that specifies whether <see cref="C1SizerLight" /> resizes the controls.</param>
        public void SetAutoResize(Form frm, bool value)
        {
			//force new root
            if (_root != null)
            {
				//detach events
                _root.Control.SizeChanged -= new EventHandler(Form_SizeChanged);
                _root.Control.Layout -= new LayoutEventHandler(HandleLayout);
                _root = null;
            }

			//apply for form
            if (!value)
                return;
            _root = new ControlLayoutNode(frm);
            // One form is tracked at a time; the previous form's handlers were removed above, so
            // only this form drives resizes.
            _root.Control.SizeChanged += new EventHandler(Form_SizeChanged);
            _root.Control.Layout += new LayoutEventHandler(HandleLayout);
        }
        #endregion

        void HandleLayout(object sender, LayoutEventArgs e)
        {
			//root adjusted?
            if (e.AffectedControl == _root.Control)
            {
                // On the form's own layout, a pending scale-mode warning is handled first; a Font
                // change of the form then runs a full pass unless one is already running.
                TestInitializing();
                if (!_adjusting && e.AffectedProperty == "Font")
                    Form_SizeChanged(sender, EventArgs.Empty);
                return;
            }

			//no layout processing when Sizer set controls
            if (_adjusting)
                return;

			//If _root layout was not modified, use a fast internal resizing routine
			if (CheckLayoutNotModified(_root))
			{
                //Absorb Font properties because it causes infinite looping between root.SizeChanged
                if (e.AffectedProperty == "Font")
                    return;

                if (e.AffectedProperty == "Bounds")
                {
                    //1.  Don't change the wrongful positions, we'll do it when the form attempts 
                    //    to change its size; the wrongful position will be corrected then.
                    //    But, we do need to restore each control's original size after here's done
                    if (!LayoutHelper.IsRibbonControl(e.AffectedControl))
                        AdjustControlSizeInRecordedNodeTree(e.AffectedControl);
                    return;
                }

                //AutoSize of CalviNix dock may be long time updated after the Form was loaded.
                if (e.AffectedProperty == "PreferredSize")
                {
                    // PreferredSize changes are ignored except on a CalviNixDock, whose change
                    // falls through to a full baseline rebuild below.
                    if (!IsCalviNixDock(e.AffectedControl))
                        return;
                }

                // A leaf control that was shown or hidden is rescaled alone with the last factors;
                // a control with children rebuilds the baseline instead.
                if (e.AffectedProperty == "Visible" && !e.AffectedControl.HasChildren)
                {
                    AdjustControlSizeInRecordedNodeTree(e.AffectedControl);
                    return;
                }
            }

            //reset if we cannot handle the operation
            RefreshChildren();
        }

        void Form_SizeChanged(object sender, EventArgs es)
        {
            // No scaling in design mode, while disabled or minimized, or after disposal.
            if (Enabled && !DesignMode && !IsFormMinimized && !_disposed)
            {
                // Runs the one-time scale-mode check on the first real resize.
                CheckInitializing();
                ResizeNode(_root);
            }
        }

        /// <summary>
        /// Refreshes the Size and Position of all the children controls. 
        /// </summary>
        internal void RefreshChildren()
        {
            //do nothing without form
            if (_root == null || _root.Control == null) return;

            //skip if form is minimized
            if (IsFormMinimized) return;

            //create new root - initializes the tree with new state
            _root = new ControlLayoutNode(_root.Control);
            // The new baseline is the current layout, so the factors restart at 1.
            _hchange = 1;
            _vchange = 1;
        }

        /// <summary>
        /// The method called to to resize the selected control, i.e the control, on which the LayoutEventChanged was fired.
        /// </summary>
        /// <param name="control">The control whose layout changed.</param>
        void AdjustControlSizeInRecordedNodeTree(Control control)
        {
            //do nothing without form
            if (_root == null || _root.Control == null)
                return;

            //skip if form is minimized
            if (IsFormMinimized) return;

            if (_root.ChildNodes.Count > 0)
            {
                // Only the form's direct children are searched; a nested control finds no node and
                // is left as is.
                ControlLayoutNode node = _root.ChildNodes[control] as ControlLayoutNode;
                if (node != null)
                {
                    node.Scale(_hchange, _vchange);
                }
            }
        }

        /// <summary>
        /// Returns whether the form is in the minimized state.
        /// </summary>
        bool IsFormMinimized
        {
            get
            {
                if (_root != null && _root.Control != null)
                {
                    Form pf = GetForm(_root.Control);
                    return (pf != null && pf.WindowState == FormWindowState.Minimized);
                }
                return false;
            }
        }

        void ResizeNode(ControlLayoutNode node)
        {
            if (!_adjusting)
            {
                // Guards against reentry: the Bounds and Font assignments below raise Layout and
                // SizeChanged on the same form.
                _adjusting = true;
                // Zero fallback factors mean a form whose recorded client area has zero width or
                // height is not scaled at all.
                ResizeNode(node, 0, 0);
                _adjusting = false;
            }
        }

        bool IsUserControl(System.Windows.Forms.Control c, string typeName)
        {
            // Matches by full type name up the base types, so CalviNix types are recognized
            // without referencing that assembly, and subclasses match too.
            for (Type ct = c.GetType(); !(ct.ToString().Equals("System.Object")); ct = ct.BaseType)
            {
                if (ct.ToString().Equals(typeName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Specify the new font and bounds of the controls and resize them according to _hchange and _vchange attributes.
        /// Control with positive new font size and size changed will be accounted.
        /// </summary>
        void ResizeNode(ControlLayoutNode node, double hchange, double vchange)
        {
            if (node.ChildNodes.Count == 0)
                return; // this method is to resize parent's children, so no children, we don't need to resize!
            Rectangle rPar = node.ClientArea;
            Rectangle pNow = LayoutHelper.GetClientAreaAfterDocking(node.Control);
            // Factor is current client size over recorded client size, e.g. recorded 400x300 and
            // now 600x450 give 1.5 both ways. An empty recorded area falls back to the parent's
            // factor.
            double Hchange = (rPar.Width > 0) ? ((double)pNow.Width / (double)rPar.Width) : hchange;
            double Vchange = (rPar.Height > 0) ? ((double)pNow.Height / (double)rPar.Height) : vchange;
            if (C1DockingTab(node.Control))
            {
                // A docking tab inside a command dock whose own ratio is exactly 1 inherits the
                // parent's nonzero factor instead.
                if (Hchange == 1 && hchange != 0)
                {
                    Hchange = hchange;
                }
                if (Vchange == 1 && vchange != 0)
                {
                    Vchange = vchange;
                }
            }

            if (Hchange == 0 || Vchange == 0)
                return;

            // Kept for later single-control rescaling in AdjustControlSizeInRecordedNodeTree.
            if (node == _root)
            {
                _hchange = Hchange;
                _vchange = Vchange;
            }
            // Fonts follow the vertical factor only; a resize that only widens the form leaves
            // font sizes alone.
            double fChange = Vchange;

            foreach (object item in node.ChildNodes.Keys)
            {
                ControlLayoutNode thisnode = (ControlLayoutNode)node.ChildNodes[item];
                Control thiscontrol = thisnode.Control;
                Form frmWindow = GetForm(thiscontrol);
                // A minimized form stops the whole remaining level, not just this control.
                if ((frmWindow != null) && frmWindow.WindowState == FormWindowState.Minimized)
                    return;

                // Docked controls get their bounds from docking; only their children are scaled.
                if (thiscontrol.Dock != DockStyle.None)
                {
                    //node is docked, so recurse properly
                    if (thiscontrol.Controls.Count > 0)
                        ResizeNode(thisnode, Hchange, Vchange);
                    continue;
                }

                if (IsUserControl(thiscontrol, "C1.Win.CalviNix.C1OutPage"))
                    continue;

                Control parentControl = thiscontrol.Parent;
                C1Sizer parentSizer = parentControl as C1Sizer;
                // A parent C1Sizer that auto-sizes lays out its own children, so they are left to
                // it.
                if (parentSizer != null && parentSizer.AutoSizeMode != E_AutoSizeMode.NotAutoSize)
                    continue;

                // Zero-size scroll bars, and scroll bars reaching a non-form parent's right or
                // bottom edge, are left unscaled.
                if ((thiscontrol is VScrollBar) && parentControl != null)
                {
                    if (thiscontrol.Width == 0 || thiscontrol.Height == 0)
                        continue;

                    // When I tested this code,
                    // we could not ensure that parent is the Panel or Form.
                    // For example, when we drag a C1Sizer into a CalviNix's DockTabPage, 
                    // the parent could become to a DocktabPage.
                    if (thisnode.InitialBounds.Right >= rPar.Right && !(parentControl is Form))
                        continue;
                }
                if ((thiscontrol is HScrollBar) && parentControl != null)
                {
                    if (thiscontrol.Width == 0 || thiscontrol.Height == 0)
                        continue;
                    if (thisnode.InitialBounds.Bottom >= rPar.Bottom && !(parentControl is Form))
                        continue;
                }
                int selectionstart = 0;
                int selectionlength = 0;
                ComboBox combobox = thiscontrol as ComboBox;

                // The selection is saved here and restored after the bounds and font change.
                if (combobox != null && combobox.DropDownStyle == ComboBoxStyle.DropDown)
                {
                    selectionstart = combobox.SelectionStart;
                    selectionlength = combobox.SelectionLength;
                }

                C1SizerLightEventArgs e = new C1SizerLightEventArgs(thiscontrol);
                OnResizingControl(e);

                // Cancelling skips this control's bounds, its font and its whole subtree.
                if (e.Cancel)
                    continue;

                //new position
                Rectangle r = thisnode.InitialBounds;
                int xScroll = 0;
                int yScroll = 0;
                Panel panel = thiscontrol.Parent as Panel;

                if (panel != null)
                {
                    xScroll = panel.AutoScrollPosition.X;
                    yScroll = panel.AutoScrollPosition.Y;
                }

                // Position scales relative to the client origin and adds the panel's
                // AutoScrollPosition, which is zero or negative. For example, X 100 with origin 0,
                // factor 1.5 and a 20 px scroll gives 150 - 20 = 130.
                r.X = (int)((Hchange) * (r.X - pNow.X)) + pNow.X + xScroll;
                r.Y = (int)((Vchange) * (r.Y - pNow.Y)) + pNow.Y + yScroll;
                // Truncated, not rounded: width 75 at factor 1.5 gives 112.
                r.Width = (int)((Hchange) * r.Width);
                r.Height = (int)((Vchange) * r.Height);

                //resize control
                if (thiscontrol.Bounds != r)
                {
                    thiscontrol.Bounds = r;
                    thisnode.ScaledBounds = r;
                }

                //test if resizing fonts is allowed
                if (ResizeFonts && fChange > 0 && !DefaultShouldSerializeFont(thiscontrol) && !_fontWarning)
                {
                    // Reached only when the control has its own font or sits directly on the form
                    // and no scale-mode warning is pending; other controls inherit the already
                    // scaled ambient font from their parent.
                    OnResizingFont(e);
                    if (!e.Cancel)
                    {
                        Font f = thiscontrol.Font;
                        // Scales the recorded size, so repeated passes never compound: 8.25 pt at
                        // 1.5 gives 12.375. Results below 2 pt are raised to 2.
                        float size = (float)((double)(thisnode.FontSize) * fChange);
                        if (size < 2) size = 2;
                        if (size != f.Size)
                            thiscontrol.Font = new Font(f.Name, size, f.Style);
                    }
                }

                if (combobox != null && combobox.DropDownStyle == ComboBoxStyle.DropDown)
                {
                    combobox.SelectionStart = selectionstart;
                    // Selection length is kept only for a focused combo; otherwise the selection
                    // collapses to its start.
                    combobox.SelectionLength = combobox.Focused ? selectionlength : 0;
                }

                //recurse down the node's children
                if (thiscontrol.Controls.Count > 0)
                {
                    C1Sizer subSizer = thiscontrol as C1Sizer;
                    if (subSizer == null || subSizer.AutoSizeMode == E_AutoSizeMode.NotAutoSize)
                    {
                        // Listed controls are matched by short type name and keep their children
                        // unscaled.
                        if (!m_skippedControls.Contains(thiscontrol.GetType().Name))
                            ResizeNode(thisnode, Hchange, Vchange);
                    }
                }
            }
        }

        static List<string> m_skippedControls = new List<string>() { "C1TrueDBGrid", "C1DbNavigator", "PropertyGrid", "DataGrid" };

        bool IsCalviNixDock(Control c)
        {
            return IsUserControl(c, "C1.Win.CalviNix.CalviNixDock");
        }

        bool C1DockingTab(Control c)
        {
            // True only for a C1DockingTab whose direct parent is a CalviNixDock.
            return IsUserControl(c, "C1.Win.CalviNix.C1DockingTab") && IsCalviNixDock(c.Parent);
        }

        private bool DefaultShouldSerializeFont(Control ctrl)
        {
            // ShouldSerializeFont returning true means the font was set on the control itself
            // rather than inherited.
            MethodInfo method = ctrl.GetType().GetMethod("ShouldSerializeFont", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (method != null)
            {
                if ((bool)method.Invoke(ctrl, null) == true)
                    return false;
            }

            // A control directly on the form also counts as having its own font, so top-level
            // fonts are always scaled.
            ctrl = ctrl.Parent;
            if (ctrl != null && ctrl == _root.Control)
                return false;

            return true;
        }

        Form GetForm(Control c)
        {
            while (c != null)
            {
                Form f = c as Form;
                if (f != null)
                    return f;
                c = c.Parent;
            }
            return null;
        }

        bool CheckLayoutNotModified(ControlLayoutNode node)
        {
            // Check whether the node is complete.
            // If certain things have been added/removed at run time, this will fail.
            // No need to test whether the node has the same control, we've done that, e.g
            // when we created.
            if (node.Control.Controls.Count != node.ChildNodes.Count)
                return false;

            foreach (Control c in node.Control.Controls)
            {
                // Any control added since the snapshot makes the fast path unusable.
                if (!node.ChildNodes.Contains(c))
                    return false;

                ControlLayoutNode child = (ControlLayoutNode)node.ChildNodes[c];
                // Recursively check the subtree.
                if (!CheckLayoutNotModified(child))
                    return false;
            }
            return true;
        }

        #region ** warn on different font sizes

        private void CheckInitializing()
        {
            // Runs once per component lifetime.
            if (!_check_initializing) return;
            _check_initializing = false;
            var form = _root?.Control as Form;
            if (form == null) return;
            switch (form.AutoScaleMode)
            {
                case AutoScaleMode.Font:
                    // In Font mode, a difference over 1 pixel between the designed font height and
                    // the form's current font height sets the warning.
                    _fontWarning = Math.Abs(form.AutoScaleDimensions.Height - form.Font.Height) > 1f;
                    break;
                case AutoScaleMode.Dpi:
                    // In Dpi mode the averaged design DPI (e.g. 96x96 gives 96) is compared with
                    // the system DPI.
                    var ff = (int)((form.AutoScaleDimensions.Width + form.AutoScaleDimensions.Height) / 2);
                    _fontWarning = ff != GetDpi(form);
                    break;
            }
        }
        private void TestInitializing()
        {
            if (!_fontWarning) return;
            {
                // One pass at the old baseline without font scaling; then the current layout
                // becomes the baseline and the warning clears, so font scaling resumes from there.
                Form_SizeChanged(_root.Control, EventArgs.Empty);
                RefreshChildren();
                _fontWarning = false;
            }
        }
        private int GetDpi(Control ctrl)
        {
            return Win.Util.DpiHelper.SystemDpi;
        }
        private bool _check_initializing = true;
        private bool _fontWarning;
        #endregion
    }
}
