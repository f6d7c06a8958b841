/*
 * Provides Windows Forms design-time behaviour for a family of controls. A base designer adds an
 * About verb and a smart-tag list, and vetoes property edits that an IThemeHost component refuses.
 * The derived designers remove resize handles when a control sizes itself and add baseline snap
 * lines built from GDI text metrics. The combo box, split button and list box designers open an
 * Items collection editor through EditorServiceContext. The base Initialize must run first in
 * every derived Initialize, because it stores the control and subscribes the ComponentChanging and
 * ComponentChanged handlers. Those two handlers work as a pair around one shared flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using C1.Win.GaldaZo.Localization;
using C1.Util.Win;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

namespace C1.Win.GaldaZo.Design
{
    /// <summary>
    /// Provides generic design-time support of themes.
    /// </summary>
    public class GenericControlDesigner : ControlDesigner
    {
        /// <summary>
        /// Set by ccs_ComponentChanging once a ReadOnly or DropDownStyle change has passed the
        /// theme check, and cleared by ccs_ComponentChanged when such a change completes. While it
        /// is set, nested change events raised during that edit skip the CanChangeProperty check
        /// for every component this designer hears about.
        /// </summary>
        private bool _skipRpopertyCheck = false;
        private Control _control;
        /// <summary>
        /// Built on first access to ActionLists and then reused for the designer's lifetime.
        /// </summary>
        private DesignerActionListCollection _actions = null;

#pragma warning disable 1591
        /// <summary>
        /// ContentAlignment members are distinct bit flags, so ANDing any alignment with this union
        /// is nonzero exactly for the three top values; anyMiddleAlignment works the same way for
        /// the middle row.
        /// </summary>
        public static readonly ContentAlignment anyTopAlignment = ContentAlignment.TopCenter | 
            ContentAlignment.TopLeft | ContentAlignment.TopRight;
        public static readonly ContentAlignment anyMiddleAlignment = ContentAlignment.MiddleCenter |
            ContentAlignment.MiddleLeft | ContentAlignment.MiddleRight;
#pragma warning restore 1591

        private void AboutBox(Object sender, EventArgs e)
        {
            C1LicenseProvider.ShowAbout(_control.GetType());
        }

        /// <summary>
        /// Exact, case-sensitive match against the two member names whose changes open the skip
        /// window.
        /// </summary>
        private bool NeedSkipPropertyCheck(string property)
        {
            return Array.IndexOf(new string[] { "ReadOnly", "DropDownStyle" }, property) > -1;
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        public override void Initialize(IComponent c)
        {
            // base.Initialize runs before the type test, so the site and GetService are already
            // available; a non-Control component then fails with ArgumentException.
            base.Initialize(c);
            if (!(c is Control))
                throw new ArgumentException();
            this._control = (Control)c;

            // Derived designers insert their own verbs at Count - 1, which keeps this About verb
            // last in the list.
            this.Verbs.Add(new DesignerVerb(GetAboutVerbCaption(_control.GetType().Name), new EventHandler(this.AboutBox)));

            IComponentChangeService ccs = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (ccs != null)
            {
                // Removing each handler before adding it keeps a repeated Initialize on the same
                // designer from subscribing twice, since delegate removal matches on target and
                // method.
                ccs.ComponentChanging -= new ComponentChangingEventHandler(ccs_ComponentChanging);
                ccs.ComponentChanging += new ComponentChangingEventHandler(ccs_ComponentChanging);
                ccs.ComponentChanged -= new ComponentChangedEventHandler(ccs_ComponentChanged);
                ccs.ComponentChanged += new ComponentChangedEventHandler(ccs_ComponentChanged);
            }
        }

        /// <summary>
        /// The change service reports changes on every component in the design surface, not only
        /// this one, so any ReadOnly or DropDownStyle change closes the skip window.
        /// </summary>
        void ccs_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            if (e.Member != null && NeedSkipPropertyCheck(e.Member.Name))
                _skipRpopertyCheck = false;
        }

        void ccs_ComponentChanging(object sender, ComponentChangingEventArgs e)
        {
            // Runs before a member changes. A themed component that refuses the member name makes
            // this throw InvalidOperationException, with the name formatted into
            // StrThemeableProperty, unless the skip window is already open.
            IThemeHost c = e.Component as IThemeHost;
            if (c != null && e.Member != null && !c.CanChangeProperty(e.Member.Name) && !_skipRpopertyCheck)
                throw new InvalidOperationException(string.Format(DesignStrings.StrThemeableProperty, e.Member.Name));
            // The flag is set only after the check above, so the ReadOnly or DropDownStyle change
            // itself is still validated, and only the changes it triggers are exempt.
            if (e.Member != null && NeedSkipPropertyCheck(e.Member.Name))
                _skipRpopertyCheck = true;
        }
        /// <summary>
        /// Returns the design-time action list for this designer and control.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                if (_actions == null)
                {
                    _actions = new DesignerActionListCollection();
                    // The list holds a single InputDesignerActionList bound to this designer's
                    // component.
                    _actions.Add(new InputDesignerActionList(Component));
                }
                return _actions;
            }
        }

        /// <summary>
        /// Returns About dialog caption for given control name.
        /// </summary>
        /// <param name="name">Control name.</param>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "ci")]
        public static string GetAboutVerbCaption(string name)
        {
            // Formats the localized caption pattern with the control's type name under the current
            // culture; the About verb and the smart-tag About item both use it, so their captions
            // match.
            CultureInfo ci = CultureInfo.CurrentCulture;
            return string.Format(ci, DesignStrings.StrAboutVerbCaption, name);
        }

        /// <summary>
        /// Returns the y coordinate of the first text line's baseline in client coordinates. It
        /// reads the font's ascent and height through GDI and places the line by alignment. Example
        /// with ascent 13 and height 16, so baseline is 14: top alignment with top 0 and topmargin
        /// 2 gives 16. Middle alignment with client height 21 gives 0 + 10 - 8 + 14 = 16, using
        /// integer division. Bottom alignment with bottom 21 and no margin gives 21 - 16 + 14 = 19.
        /// </summary>
        public static int GetTextBaseline(Control ctrl, ContentAlignment alignment, int topmargin, int bottommargin)
        {
            Rectangle rect = ctrl.ClientRectangle;
            int baseline = 0;
            int height = 0;
            using (Graphics g = ctrl.CreateGraphics())
            {
                // GetHdc locks the Graphics until ReleaseHdc, and ToHfont creates a GDI font that
                // the caller must delete. The finally block does both even if reading the metrics
                // throws.
                IntPtr g_hdc = g.GetHdc();
                IntPtr hfont = ctrl.Font.ToHfont();
                try
                {
                    // SelectObject returns the previously selected font, which is put back below
                    // so that hfont is no longer selected into the DC when it is deleted.
                    IntPtr f = Win32.SelectObject(g_hdc, hfont);

                    Win32.TEXTMETRIC tm = new Win32.TEXTMETRIC();
                    Win32.GetTextMetrics(g_hdc, ref tm);

                    // One pixel is added to the ascent so the result falls on the row just below
                    // the glyph tops' ascent.
                    baseline = tm.tmAscent + 1;
                    height = tm.tmHeight;

                    IntPtr old = Win32.SelectObject(g_hdc, f);
                }
                finally
                {
                    Win32.DeleteObject(hfont);
                    g.ReleaseHdc(g_hdc);
                }
            }


            // Top is tested before middle. Any alignment matching neither mask, which means the
            // bottom row, uses the bottom formula measured up from the client bottom.
            if ((alignment & anyTopAlignment) != 0)
                return rect.Top + baseline + topmargin;
            else if ((alignment & anyMiddleAlignment) != 0)
                return rect.Top + rect.Height / 2 - height / 2 + baseline;
            return rect.Bottom - height - bottommargin + baseline;
        }

        #region ** prevent resizing
        /// <summary>
        /// Gets the selection rules that indicate the movement capabilities of a component.
        /// </summary>
        public override SelectionRules SelectionRules
        {
            get
            {
                // An auto-sized UserControl loses the right, top and bottom handles; the left
                // handle and moving are left to the base rules.
                if (Control is UserControl && ((UserControl)Control).AutoSize)
                {
                    return base.SelectionRules & ~(SelectionRules.RightSizeable | SelectionRules.TopSizeable |
                        SelectionRules.BottomSizeable);
                }
                
                return base.SelectionRules;
            }
        }
        #endregion
    }

    /// <summary>
    /// Provides C1CheckBox control design-time support of themes.
    /// </summary>
    internal class C1CheckBoxDesigner : GenericControlDesigner
    {
    }

    /// <summary>
    /// Provides C1Label control design-time support of themes.
    /// </summary>
    internal class C1LabelDesigner : GenericControlDesigner
    {
        /// <summary>
        /// Assigned in Initialize and used by the label-specific rules, snap lines and
        /// new-component text.
        /// </summary>
        private C1Label _label;

        public override void Initialize(IComponent c)
        {
            base.Initialize(c);
            // base.Initialize has already accepted any Control; this narrows the check to C1Label
            // after the base hooks are in place.
            if (!(c is C1Label))
                throw new ArgumentException();

            this._label = (C1Label)c;
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            // Runs only for a newly dropped component, so a fresh label shows its own site name as
            // text instead of starting empty.
            if (_label != null)
                _label.Text = _label.Name;
        }

        public override SelectionRules SelectionRules
        {
            get
            {
                SelectionRules sr = base.SelectionRules;
                // Unlike the base rules, an auto-sized label loses all four resize handles and can
                // only be moved.
                if (_label != null && _label.AutoSize)
                    sr &= ~(SelectionRules.LeftSizeable | SelectionRules.RightSizeable |
                        SelectionRules.TopSizeable | SelectionRules.BottomSizeable);
                return sr;
            }
        }

        public override IList SnapLines
        {
            get
            {
                // Adds one medium-priority baseline snap line measured with the label's TextAlign
                // and no margins. An auto-sized label then gets a border-dependent correction from
                // LabelBaselineOffset.
                ArrayList snaplines = base.SnapLines as ArrayList;
                ContentAlignment ca = _label.TextAlign;
                int baseline = GenericControlDesigner.GetTextBaseline(Control, ca, 0, 0);
                if (_label.AutoSize)
                {
                    BorderStyle bs = _label.BorderStyle;
                    baseline += LabelBaselineOffset(ca, bs);
                }
                snaplines.Add(new SnapLine(SnapLineType.Baseline, baseline,
                    SnapLinePriority.Medium));
                return snaplines;
            }
        }

        /// <summary>
        /// Correction in pixels for an auto-sized label. For top or middle alignment, FixedSingle
        /// and Fixed3D add 1 and None adds 0. For bottom alignment, None subtracts 1 and the other
        /// styles add 0. Example: TopLeft with FixedSingle and a measured baseline of 14 yields 15.
        /// </summary>
        private int LabelBaselineOffset(ContentAlignment alignment, BorderStyle borderStyle)
        {
            if ((alignment & GenericControlDesigner.anyMiddleAlignment) != 0 ||
                (alignment & GenericControlDesigner.anyTopAlignment) != 0)
            {
                if (borderStyle == BorderStyle.None)
                    return 0;
                else if (borderStyle == BorderStyle.FixedSingle || borderStyle == BorderStyle.Fixed3D)
                    return 1;
                else
                    return 0;
            }
            // else ContentAlignment.BotomXXX:
            if (borderStyle == BorderStyle.None)
                return -1;
            else if (borderStyle == BorderStyle.FixedSingle)
                return 0;
            else
                return 0;
        }
    }

    /// <summary>
    /// Provides themable (C1TextBoxBase-derived) text-box-like controls design-time support of themes.
    /// </summary>
    public class C1TextBoxDesigner : GenericControlDesigner
    {
        public override void Initialize(IComponent c)
        {
            base.Initialize(c);


            // This handler is separate from the base's private handler of the same name, so both
            // run on every change.
            IComponentChangeService ccs = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            if (ccs != null)
                ccs.ComponentChanged += new ComponentChangedEventHandler(ccs_ComponentChanged);
        }

        /// <summary>
        /// Re-initializes the existing component when TextDetached changes on this designer's
        /// component. If reading Component throws, component stays null, so the event can only
        /// match a change reported with no component.
        /// </summary>
        void ccs_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            System.ComponentModel.Component component = null;
            try
            {
                component = (System.ComponentModel.Component)this.Component;
            }
            catch
            {
                // some busted change can lead to editor disposed
            }
            if (e.Component == component && e.Member != null && e.Member.Name == "TextDetached")
            {
                this.InitializeExistingComponent(null);
            }
        }

        /// <summary>
        /// Gets the selection rules that indicate the movement capabilities of a component.
        /// </summary>
        public override SelectionRules SelectionRules
        {
            get
            {
                C1TextBox textbox = Control as C1TextBox;
                // A single-line auto-sized text box fixes its own height, so only the top and
                // bottom handles are removed and width stays adjustable.
                if (textbox != null && !textbox.Multiline && textbox.AutoSize)
                {
                    return base.SelectionRules & ~(SelectionRules.TopSizeable |
                    SelectionRules.BottomSizeable);                    
                }
                return base.SelectionRules;
            }
        }

        /// <summary>
        /// Sets properties.
        /// </summary>
        /// <param name="defaultValues"></param>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            // A newly dropped drop-down control starts with GapHeight 0; other C1TextBox types are
            // left at their defaults.
            C1DropDownControl dropDownControl = Control as C1DropDownControl;
            if (dropDownControl != null)
                dropDownControl.GapHeight = 0;
        }

        /// <summary>
        /// Overrides Text property to be readonly when TextDetached is false.
        /// </summary>
        /// <param name="properties"></param>
        protected override void PostFilterProperties(IDictionary properties)
        {
            C1TextBox tb = Control as C1TextBox;
            // While the box is not in Initialization and TextDetached is false, Text is replaced
            // by a copy carrying ReadOnlyAttribute.Yes. The Contains test stops the copy from
            // being wrapped again when a descriptor is already read-only.
            if (tb != null && !tb.Initialization && !tb.TextDetached)
            {
                PropertyDescriptor pd = properties["Text"] as PropertyDescriptor;
                if (pd != null && !pd.Attributes.Contains(ReadOnlyAttribute.Yes))
                {
                    pd = TypeDescriptor.CreateProperty(typeof(C1TextBox), pd, new Attribute[] { ReadOnlyAttribute.Yes });
                    properties["Text"] = pd;
                }
            }
            base.PostFilterProperties(properties);
        }

        public override IList SnapLines
        {
            get
            {
                C1TextBox textbox = Control as C1TextBox;
                if (textbox == null)                
                    return base.SnapLines;
                
                ArrayList snaplines = base.SnapLines as ArrayList;
                // Always measured as TopLeft, shifted by the box's own top and bottom margins. A
                // FixedSingle border then adds 2 and Fixed3D adds 3, so a baseline of 15 becomes
                // 17 with FixedSingle; other border styles add nothing.
                int baseline = GenericControlDesigner.GetTextBaseline(textbox, ContentAlignment.TopLeft, 
                    textbox.Margins.Top, textbox.Margins.Bottom);
                BorderStyle bs = textbox.BorderStyle;
                if (bs == BorderStyle.FixedSingle)
                    baseline += 2;
                else if (bs == BorderStyle.Fixed3D)
                    baseline += 3;
                snaplines.Add(new SnapLine(SnapLineType.Baseline, baseline,
                    SnapLinePriority.Medium));
                return snaplines;
            }
        }
    }

    /// <summary>
    /// Provides design-time support for C1ComboBox.
    /// </summary>
    internal class C1ComboBoxDesigner : C1TextBoxDesigner
    {
        /// <summary>
        /// Binds the editor service context to this combo box's Items property so the Edit Items
        /// verb can open its collection editor.
        /// </summary>
        private EditorServiceContext _editorServiceContext;

        public override void Initialize(IComponent c)
        {
            base.Initialize(c);
            // Inserting at Count - 1 puts Edit Items just before the About verb added by the base
            // Initialize.
            this.Verbs.Insert(this.Verbs.Count - 1, new DesignerVerb(DesignStrings.StrEditItems,
                            new EventHandler(this.EditItems)));
            _editorServiceContext = new EditorServiceContext(this, (IComponentChangeService)this.GetService(typeof(IComponentChangeService)), TypeDescriptor.GetProperties(this.Component).Find("Items", false));
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        internal void EditItems(object sender, EventArgs e)
        {            
            _editorServiceContext.ShowItemsEditor();
        }
    }

    /// <summary>
    /// Provides C1PictureBox control design-time support of themes.
    /// </summary>
    internal class C1PictureBoxDesigner : GenericControlDesigner
    {        
        /// <summary>
        /// Draws border in design mode if C1PictureBox.BorderStyle set to None.
        /// </summary>        
        protected override void OnPaintAdornments(PaintEventArgs pe)
        {
            // The dashed outline is drawn only when the control has no border of its own, so the
            // picture box's extent stays visible on the design surface.
            if (((PictureBox)this.Component).BorderStyle == BorderStyle.None)
                DrawBorder(pe.Graphics);
            base.OnPaintAdornments(pe);
        }

        /// <summary>
        /// Overrides SelectionBorder to support AutoSize property.
        /// </summary>                
        public override SelectionRules SelectionRules
        {
            get
            {
                SelectionRules sr = base.SelectionRules;

                object instance = this.Component;
                // SizeMode is read through TypeDescriptor. PictureBoxSizeMode.AutoSize removes
                // every resize handle because the image decides the size.
                PropertyDescriptor pd = TypeDescriptor.GetProperties(this.Component)["SizeMode"];
                if ((pd != null) && (PictureBoxSizeMode)pd.GetValue(instance) ==
                    PictureBoxSizeMode.AutoSize)
                    sr &= ~(SelectionRules.LeftSizeable | SelectionRules.RightSizeable |
                        SelectionRules.TopSizeable | SelectionRules.BottomSizeable);

                return sr;
            }
        }
        #region private members
        
        private void DrawBorder(Graphics graphics)
        {
            Color c;
            Control control = this.Control;
            Rectangle r = control.ClientRectangle;
            // The outline contrasts with the background: backgrounds with brightness below 0.5 get
            // a lighter colour, and the rest get a darker one.
            if (control.BackColor.GetBrightness() < 0.5)
                c = ControlPaint.Light(control.BackColor);
            else
                c = ControlPaint.Dark(control.BackColor);

            Pen p = new Pen(c);
            p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;

            // A one-pixel pen draws the right and bottom edges at x + width and y + height, so
            // shrinking by one keeps the whole rectangle inside the client area.
            r.Width--;
            r.Height--;
            graphics.DrawRectangle(p, r);
            p.Dispose();
        }

        #endregion private members
    }

    /// <summary>
    /// Provides C1SplitButton control design-time support of themes.
    /// </summary>
    internal class C1SplitButtonDesigner : C1ButtonDesigner
    {
        private EditorServiceContext _editorServiceContext;

        public C1SplitButtonDesigner()
        {
        }

        public override void Initialize(IComponent c)
        {
            base.Initialize(c);
            // The context wraps the component change service passed in and also supplies the
            // designer host used when the button is deleted.
            _editorServiceContext = new EditorServiceContext(this, (IComponentChangeService)this.GetService(typeof(IComponentChangeService)), TypeDescriptor.GetProperties(this.Component).Find("Items", false));
            this.Verbs.Insert(this.Verbs.Count - 1, new DesignerVerb(DesignStrings.StrEditItems,
                            new EventHandler(this.EditItems)));
            // Subscribed through the context, so removing this button also removes the components
            // returned by AssociatedComponents.
            _editorServiceContext.ChangeService.ComponentRemoving += new ComponentEventHandler(this.ChangeService_ComponentRemoving);
        }

        private void ChangeService_ComponentRemoving(object sender, ComponentEventArgs e)
        {
            // When this button itself is being removed, every sited item is destroyed inside one
            // "delete" transaction, so the items are undone or redone together with the button.
            if (e.Component == this.Component)
            {
                using (DesignerTransaction designerTransaction = _editorServiceContext.DesignerHost.CreateTransaction("delete"))
                {
                    foreach (IComponent comp in AssociatedComponents)
                    {
                        _editorServiceContext.DesignerHost.DestroyComponent(comp);
                    }
                    designerTransaction.Commit();
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1821:RemoveEmptyFinalizers")]
        private void ChangeService_ComponentRemoved(object sender, ComponentEventArgs e)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
        internal void EditItems(object sender, EventArgs e)
        {
            _editorServiceContext.ShowItemsEditor();
        }

        /// <summary>
        /// Walks the items depth-first in pre-order. An item is collected only when it has a Site,
        /// but its own public Items property is searched either way. Example: an unsited A holding
        /// sited B, which holds sited C, yields [B, C]. Every item must derive from Component, and
        /// any Items value must be enumerable.
        /// </summary>
        private void AddItems(IEnumerable itemsCollection, ArrayList items)
        {
            foreach (object item in itemsCollection)
            {
                if (((Component)item).Site != null)
                {
                    items.Add(item);
                }
                PropertyInfo propInfo = item.GetType().GetProperty("Items");
                if (propInfo != (PropertyInfo)null)
                {
                    object childItems = propInfo.GetValue(item, (object[])null);
                    AddItems((IEnumerable)childItems, items);
                }
            }
        }

        /// <summary>
        /// Builds a fresh list on each read from the component's Items property found by
        /// reflection; the list is empty when no such property exists.
        /// </summary>
        public override ICollection AssociatedComponents
        {
            get
            {
                ArrayList list = new ArrayList();
                PropertyInfo propInfo = this.Component.GetType().GetProperty("Items");
                if (propInfo != (PropertyInfo)null)
                {
                    object obj = propInfo.GetValue(Component, (object[])null);
                    AddItems((IEnumerable)obj, list);
                }
                return list;
            }
        }
    }

    /// <summary>
    /// Provides C1ListBox control design-time support of themes.
    /// </summary>
    internal class C1ListBoxDesigner : C1SplitButtonDesigner
    {
    }

    /// <summary>
    /// Provides C1RangeSlider control design-time support of themes.
    /// </summary>
    internal class C1RangeSliderDesigner : GenericControlDesigner
    {
        public C1RangeSliderDesigner()
        {
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {

            base.InitializeNewComponent(defaultValues);
        }
    }

    /// <summary>
    /// Smart-tag panel for the designed controls: a VisualStyle property item, offered only when
    /// the component exposes that property, and an About item. The item names must match the
    /// VisualStyle property and the ShowAboutBox method, because the panel binds to them by name.
    /// </summary>
    internal class InputDesignerActionList : DesignerActionList
    {
        private DesignerActionItemCollection _actions;

        public InputDesignerActionList(IComponent component) : base(component)
        {
        }

        public VisualStyle VisualStyle
        {
            get
            {
                // Reads and writes go through the component's property descriptor rather than a
                // typed property, so this list works for any component that has a VisualStyle
                // property.
                return (VisualStyle)TypeDescriptor.GetProperties(Component)["VisualStyle"].GetValue(Component);
            }
            set
            {
                TypeDescriptor.GetProperties(Component)["VisualStyle"].SetValue(Component, value);
            }
        }

        private void ShowAboutBox()
        {
            C1LicenseProvider.ShowAbout(Component.GetType());
        }

        public override DesignerActionItemCollection GetSortedActionItems()
        {
            // Items are built once and cached, so whether VisualStyle appears is decided on the
            // first call.
            if (_actions == null)
            {
                _actions = new DesignerActionItemCollection();
                if (TypeDescriptor.GetProperties(Component)["VisualStyle"] != null)
                    _actions.Add(new DesignerActionPropertyItem("VisualStyle", DesignStrings.StrVisualStyle, "Design"));

                _actions.Add(new DesignerActionMethodItem(this, "ShowAboutBox", GenericControlDesigner.GetAboutVerbCaption(Component.GetType().Name), "Information"));
            }
            return _actions;
        }
    }
}
