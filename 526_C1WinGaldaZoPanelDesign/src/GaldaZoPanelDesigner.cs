/*
 * Supplies the design-time behaviour of the input panel control: smart-tag actions and verbs, a
 * drop-down for adding new items, hit testing for the panel's scroll bars, and item-aware
 * clipboard, delete and select-all commands. Initialize creates a ServiceHolder (_sh) that every
 * later action uses for designer services; when it is null, as for read-only inherited panels, the
 * actions do nothing. Selection changes drive a small state machine that swaps the standard Cut,
 * Copy, Paste and Delete menu commands for item-aware ones and back. That state lives in static
 * fields shared by all designer instances, so only one panel (_commandOwner) holds the
 * replacements at a time. Copy serializes the selected items into a byte array kept in a static
 * field and placed on the clipboard, and paste rejects item data that does not match that array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.Layout;
using System.Xml.Serialization;
using C1.Framework;
using C1.Win.GaldaZoPanel.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.GaldaZoPanel.Design
{
    /// <summary>
    /// Implements the editor-service and type-descriptor-context interfaces on itself so EditItems
    /// can hand this object to the Items collection editor as both context and service provider,
    /// with _pd naming the Items property while that editor runs.
    /// </summary>
    public class GaldaZoPanelDesigner : ControlDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
    {
        // --- Internal classes

        #region Internal classes

        /// <summary>
        /// The list of action items
        /// </summary>
        [DoNotObfuscateType, Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal class InputPanelActionList : DesignerActionList
        {
            /// <summary>
            /// Owning designer. The panel and the ServiceHolder are read through it on every access
            /// rather than cached, so the list sees _sh become null once the designer is disposed.
            /// </summary>
            private GaldaZoPanelDesigner _designer;

            /// <summary>
            /// The panel becomes the list's Component, which ShowAboutBox passes on and which the
            /// action-item property names resolve against together with this list.
            /// </summary>
            internal InputPanelActionList(GaldaZoPanelDesigner designer)
                : base(designer._inputPanel)
            {
                _designer = designer;
            }

            private GaldaZoPanel InputPanel { get { return _designer._inputPanel; } }

            /// <summary>
            /// Exposed so NewItemEditor, which only receives this list as context.Instance, can
            /// reach the designer services.
            /// </summary>
            internal ServiceHolder ServiceHolder { get { return _designer._sh; } }

            /// <summary>
            /// Builds the smart-tag items grouped by category name. NewItem is shown as a property
            /// so its drop-down editor can run, and the remaining entries call the wrapper methods
            /// below, which forward to the designer's handlers with a null sender.
            /// </summary>
            public override System.ComponentModel.Design.DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection items = new DesignerActionItemCollection();
                items.Add(new DesignerActionPropertyItem("NewItem", Strings.Action.AddNewItem, "NewItem"));
                items.Add(new DesignerActionMethodItem(this, "EditItems", Strings.Action.EditItems, "Behavior"));
                items.Add(new DesignerActionMethodItem(this, "CheckAccelerators", Strings.Action.CheckAccelerators, "Behavior"));
                items.Add(new DesignerActionMethodItem(this, "ClearAll", Strings.Action.ClearAllItems, "Behavior"));
                // Choosing a data source is offered only for panels that are not inherited; its
                // RelatedComponent is set to the panel so the item is tied to the panel itself.
                if (_designer.InheritanceAttribute == InheritanceAttribute.NotInherited)
                {
                    DesignerActionPropertyItem dsItem = new DesignerActionPropertyItem("DataSource", Strings.Action.ChooseDataSource);
                    dsItem.RelatedComponent = InputPanel;
                    items.Add(dsItem);
                }
                items.Add(new DesignerActionPropertyItem("VisualStyle", Strings.Action.VisualStyle, "Appearance"));
                items.Add(new DesignerActionMethodItem(this, "LoadXml", Strings.Action.LoadFromXML, "XML"));
                items.Add(new DesignerActionMethodItem(this, "SaveXml", Strings.Action.SaveAsXML, "XML"));
                items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", Strings.Action.AboutGaldaZoPanel, "Misc"));
                return items;
            }

            /// <summary>
            /// Placeholder property: the getter always returns the localized prompt and the setter
            /// discards its value. NewItemEditor does the real work, adding the chosen item as a
            /// side effect, and NewItemConverter refuses conversion from every source type so no
            /// typed text is turned into a value.
            /// </summary>
            [TypeConverter(typeof(NewItemConverter)), Editor(typeof(NewItemEditor), typeof(UITypeEditor))]
            public string NewItem
            {
                get
                {
                    return Strings.Misc.SelectTypeItem;
                }
                set
                {
                    // do nothing here
                }
            }

            [AttributeProvider(typeof(IListSource))]
            public object DataSource
            {
                get
                {
                    return InputPanel.DataSource;
                }
                set
                {
                    // Setting through the property descriptor rather than the property itself lets
                    // the designer raise change notifications and record undo for the sited panel;
                    // when no descriptor is found the value is left unchanged.
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(InputPanel).Find("DataSource", false);
                    if (pd != null)
                    {
                        pd.SetValue(InputPanel, value);
                    }
                }
            }

            public void EditItems()
            {
                // The designer handlers ignore their sender and arguments, so null and
                // EventArgs.Empty are enough here.
                _designer.EditItems(null, EventArgs.Empty);
            }

            public void CheckAccelerators()
            {
                _designer.CheckAccelerators(null, EventArgs.Empty);
            }

            public void ClearAll()
            {
                _designer.ClearAll(null, EventArgs.Empty);
            }

            public VisualStyle VisualStyle
            {
                get 
                {
                    return InputPanel.VisualStyle; 
                }
                set
                {
                    // Goes through the property descriptor for the same reason as DataSource, so
                    // the style change is recorded by the designer.
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(InputPanel).Find("VisualStyle", false);
                    if (pd != null)
                    {
                        pd.SetValue(InputPanel, value);
                    }
                }
            }

            public void LoadXml()
            {
                _designer.LoadXml(null, EventArgs.Empty);
            }

            public void SaveXml()
            {
                _designer.SaveXml(null, EventArgs.Empty);
            }

            public void ShowAboutBox()
            {
                // The smart-tag panel is hidden before the modal box opens when a ServiceHolder
                // exists; without one the box is still shown.
                ServiceHolder sh = ServiceHolder;
                if (sh != null)
                {
                    sh.ActionUIService.HideUI(InputPanel);
                }
                C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
            }
        }

        /// <summary>
        /// Converts a value of type NewItemType to a localized string
        /// </summary>
        public sealed class NewItemConverter : TypeConverter
        {
            /// <summary>
            /// Returning false for every source type means the NewItem string can never be parsed
            /// back into a value.
            /// </summary>
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                return false;
            }
        }

        /// <summary>
        /// Provides user interface for choosing a new item
        /// </summary>
        public sealed class NewItemEditor : UITypeEditor
        {
            /// <summary>
            /// Created on the first EditValue call and reused afterwards, so the set of offered
            /// item types comes from the panel seen on that first run.
            /// </summary>
            private ListBox _typesListBox;
            private IWindowsFormsEditorService _editorService;
            /// <summary>
            /// Written by the click and Enter handlers while the drop-down is open; it stays -1
            /// when the user dismisses the list without choosing, which EditValue treats as cancel.
            /// </summary>
            private int _selectedIndex;

            public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
            {
                return UITypeEditorEditStyle.DropDown;
            }

            /// <summary>
            /// Obtains the drop-down service, shows the list of item types, and after the blocking
            /// drop-down closes adds an item of the chosen type. Nothing happens unless both the
            /// service and a ServiceHolder are available, and the edited value is returned
            /// unchanged either way.
            /// </summary>
            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                _editorService = null;
                if (provider != null)
                {
                    _editorService = (IWindowsFormsEditorService)provider.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
                }
                ServiceHolder sh = null;
                // The ServiceHolder is only reachable when the editor runs from the smart-tag
                // list; from any other context sh stays null and the drop-down is not shown.
                InputPanelActionList pl = context.Instance as InputPanelActionList;
                if (pl != null)
                {
                    sh = pl.ServiceHolder;
                }
                if (_editorService != null && sh != null)
                {
                    // create input types ListBox
                    if (_typesListBox == null)
                    {
                        _typesListBox = new ListBox();
                        _typesListBox.BorderStyle = BorderStyle.None;
                        _typesListBox.DrawMode = DrawMode.OwnerDrawFixed;
                        // Row height and list width are scaled with InputUtil.Zoom so the
                        // owner-drawn rows keep the same proportions on scaled displays.
                        _typesListBox.ItemHeight = InputUtil.Zoom(18);
                        _typesListBox.Width = InputUtil.Zoom(148);
                        NewItemType[] atypes = ((IInputComponent)sh.InputPanel).GetEditorNewItemTypes();
                        for (int i = 0; i < atypes.Length; i++)
                        {
                            _typesListBox.Items.Add(new TypeItem(atypes[i]));
                        }
                        // The list is made exactly tall enough for its rows; for example five
                        // types with an 18-pixel item height give a 90-pixel list with no scroll
                        // bar.
                        _typesListBox.Height = atypes.Length * _typesListBox.ItemHeight;
                        _typesListBox.DrawItem += new DrawItemEventHandler(typesListBox_DrawItem);
                        _typesListBox.MouseClick += new MouseEventHandler(typesListBox_MouseClick);
                        _typesListBox.KeyDown += new KeyEventHandler(typesListBox_KeyDown);
                    }
                    else if (_typesListBox.Parent != null) // second run
                    {
                        // On later runs the list already sits inside the drop-down host left from
                        // the previous run, and that host's width is reset to the list width plus
                        // 4.
                        _typesListBox.Parent.Width = InputUtil.Zoom(148) + 4;
                    }

                    // display input types ListBox
                    _typesListBox.SelectedIndex = -1;
                    // Cleared before opening so a choice made on a previous run is not added again
                    // when the user closes the list without picking.
                    _selectedIndex = -1;
                    // Blocks until a handler calls CloseDropDown or the user dismisses the
                    // drop-down.
                    _editorService.DropDownControl(_typesListBox);
                    if (_selectedIndex >= 0)
                    {
                        AddItem((TypeItem)_typesListBox.Items[_selectedIndex], sh);
                    }
                }
                _editorService = null;
                // never change anything
                return value;
            }

            /// <summary>
            /// Adds one item of the chosen type inside a designer transaction: it creates the
            /// component, initializes it against the panel's Items, adds it with change
            /// notifications, commits, then selects it. Any failure or refusal cancels the
            /// transaction so nothing partial remains.
            /// </summary>
            private static void AddItem(TypeItem typeItem, ServiceHolder sh)
            {
                // hide designer UI elements
                sh.ActionUIService.HideUI(sh.InputPanel);

                // start transaction
                IDesignerHost host = sh.DesignerHost;
                DesignerTransaction trans = null;
                try
                {
                    // A CheckoutException equal to Canceled means the user declined the checkout,
                    // so the method quietly gives up; any other exception is rethrown.
                    trans = host.CreateTransaction(String.Format(Strings.Misc.CreateComponent, typeItem.TypeName));
                }
                catch (CheckoutException cex)
                {
                    if (cex == CheckoutException.Canceled)
                    {
                        return;
                    }
                    throw;
                }

                // create new item---------------------------------------------
                IComponent result = null;
                try
                {
                    // Control hosts need a hosted control picked in a dialog, so that type goes
                    // through ControlHostForm instead of being created directly; a dialog result
                    // other than OK leaves result null.
                    if (typeItem.ItemType != NewItemType.ControlHost)
                    {
                        result = host.CreateComponent(typeItem.Type);
                    }
                    else
                    {
                        ControlHostForm form = new ControlHostForm(host);
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            result = form.Result;
                        }
                        form.Dispose();
                    }

                    // setup new item------------------------------------------
                    if (result != null)
                    {
                        // Every type produced by TypeItem.Type is cast to InputComponent here, and
                        // InitializeNewItem receives the current Items before the new item is
                        // added to them.
                        InputComponent input = (InputComponent)result;
                        GaldaZoPanel panel = sh.InputPanel;
                        input.InitializeNewItem(panel.Items);
                        // and ensure it gets added to Items
                        PropertyDescriptor pd = TypeDescriptor.GetProperties(panel).Find("Items", false);
                        // The item is added only when Changing accepts the change; otherwise the
                        // transaction stays open and is cancelled in the finally block.
                        if (pd != null && sh.Changing(panel, pd))
                        {
                            panel.Items.Add(input);
                            sh.Changed(panel, pd);
                            trans.Commit();
                            // Clearing trans marks success, so the finally block knows not to
                            // cancel.
                            trans = null;
                        }
                    }
                }
                finally
                {
                    if (trans != null)
                    {
                        // cancel transaction
                        trans.Cancel();
                        // After a cancel, result is cleared so the selection below is skipped.
                        result = null;
                    }
                }

                // select new item
                if (result != null)
                {
                    // Replaces the selection with the new item, which also triggers the designer's
                    // selection-changed handling.
                    sh.SelectionService.SetSelectedComponents(new IComponent[] { result }, SelectionTypes.Replace);
                }
            }

            /// <summary>
            /// Draws a 24-pixel icon column with the 16×16 image inset by 4 and 1 pixels, then the
            /// type name in the remaining width, starting 2 pixels further right and 1 pixel
            /// shorter. For bounds at X 0 and width 148, the icon column spans 0–24, the text
            /// background 24–148, and the text rectangle starts at 26 with width 122.
            /// </summary>
            private void typesListBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
            {
                // The list raises DrawItem with index -1 when it has nothing to draw for a row, so
                // such calls are skipped.
                if (e.Index != -1)
                {
                    // get image
                    ListBox lb = (ListBox)sender;
                    TypeItem tip = (TypeItem)lb.Items[e.Index];
                    // draw image
                    Rectangle ir = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 1, 16, 16);
                    // draw background
                    Rectangle r = e.Bounds;
                    r.Width = 24;
                    e.Graphics.FillRectangle(SystemBrushes.Window, r);
                    e.Graphics.DrawImage(tip.TypeImage, ir);
                    // draw type name
                    Rectangle tr = e.Bounds;
                    tr.X = r.Right;
                    tr.Width -= r.Width;
                    // draw a little bit more to the right
                    Rectangle t2 = new Rectangle(tr.X + 2, tr.Y, tr.Width - 2, tr.Height - 1);
                    // draw background
                    Color nc;
                    // Only the text area takes the highlight colour; the icon column is always
                    // painted with the window brush.
                    if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                    {
                        nc = SystemColors.HighlightText;
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, tr);
                    }
                    else
                    {
                        nc = SystemColors.WindowText;
                        e.Graphics.FillRectangle(SystemBrushes.Window, tr);
                    }
                    // draw text
                    TextFormatFlags ttf = TextFormatFlags.VerticalCenter;
                    TextRenderer.DrawText(e.Graphics, tip.TypeName, e.Font, t2, nc, ttf);
                }
            }

            /// <summary>
            /// Escape closes the drop-down with _selectedIndex left at -1, which means no item.
            /// Enter records the current selection but only closes when an item is actually
            /// selected.
            /// </summary>
            private void typesListBox_KeyDown(object sender, KeyEventArgs e)
            {
                if (e.Handled)
                {
                    return;
                }
                if (e.KeyData == Keys.Escape)
                {
                    _editorService.CloseDropDown();
                    e.Handled = true;
                }
                else if (e.KeyData == Keys.Enter)
                {
                    _selectedIndex = _typesListBox.SelectedIndex;
                    if (_selectedIndex >= 0)
                    {
                        _editorService.CloseDropDown();
                        e.Handled = true;
                    }
                }
            }

            private void typesListBox_MouseClick(object sender, MouseEventArgs e)
            {
                // IndexFromPoint gives -1 for clicks below the last row, which leaves the
                // drop-down open.
                _selectedIndex = _typesListBox.IndexFromPoint(e.X, e.Y);
                if (_selectedIndex >= 0)
                {
                    _editorService.CloseDropDown();
                }
            }
        }

        /// <summary>
        /// Class whose instances represent a type of a new item
        /// </summary>
        internal class TypeItem
        {
            /// <summary>
            /// Remembers the chosen enum value and caches its icon, which is looked up once from
            /// the shared image table.
            /// </summary>
            private NewItemType _itemType;
            private Image _image;

            internal TypeItem(NewItemType itemType)
            {
                _itemType = itemType;
                _image = GetItemImage(itemType);
            }

            internal NewItemType ItemType { get { return _itemType; } }
            /// <summary>
            /// Maps each item kind to the component type AddItem creates; any enum value not listed
            /// here yields null.
            /// </summary>
            internal Type Type
            {
                get
                {
                    switch (_itemType)
                    {
                        case NewItemType.Button:
                            return typeof(InputButton);
                        case NewItemType.CheckBox:
                            return typeof(InputCheckBox);
                        case NewItemType.ComboBox:
                            return typeof(InputComboBox);
                        case NewItemType.ControlHost:
                            return typeof(InputControlHost);
                        case NewItemType.DataNavigator:
                            return typeof(InputDataNavigator);
                        case NewItemType.DatePicker:
                            return typeof(InputDatePicker);
                        case NewItemType.GroupHeader:
                            return typeof(InputGroupHeader);
                        case NewItemType.HtmlLabel:
                            return typeof(InputHtmlLabel);
                        case NewItemType.Image:
                            return typeof(InputImage);
                        case NewItemType.Label:
                            return typeof(InputLabel);
                        case NewItemType.MaskedTextBox:
                            return typeof(InputMaskedTextBox);
                        case NewItemType.Menu:
                            return typeof(InputMenu);
                        case NewItemType.NumericBox:
                            return typeof(InputNumericBox);
                        case NewItemType.Option:
                            return typeof(InputOption);
                        case NewItemType.ProgressBar:
                            return typeof(InputProgressBar);
                        case NewItemType.RadioButton:
                            return typeof(InputRadioButton);
                        case NewItemType.Separator:
                            return typeof(InputSeparator);
                        case NewItemType.SplitButton:
                            return typeof(InputSplitButton);
                        case NewItemType.TextBox:
                            return typeof(InputTextBox);
                        case NewItemType.TimePicker:
                            return typeof(InputTimePicker);
                        case NewItemType.TrackBar:
                            return typeof(InputTrackBar);
                        default:
                            return null;
                    }
                }
            }

            /// <summary>
            /// The enum name itself, not a localized string, is what the list draws and what the
            /// transaction description uses.
            /// </summary>
            internal string TypeName { get { return _itemType.ToString(); } }
            internal Image TypeImage { get { return _image; } }
        }

        /// <summary>
        /// A paste command registered under the standard Paste id whose enabled state follows
        /// whether the clipboard holds item data, so Paste appears disabled when there is nothing
        /// this designer can paste.
        /// </summary>
        internal class PasteMenuCommand : MenuCommand
        {
            public PasteMenuCommand(EventHandler handler)
                : base(handler, StandardCommands.Paste)
            {
            }

            /// <summary>
            /// Shells that query the OLE status see the same state as Enabled: the enabled bit is
            /// masked out of the base status when the clipboard lacks suitable data.
            /// </summary>
            public override int OleStatus
            {
                get
                {
                    int status = base.OleStatus;
                    // clear the enabled flag
                    if (!HasDataInClipboard)
                    {
                        status &= ~2;
                    }
                    return status;
                }
            }

            public override bool Enabled
            {
                get
                {
                    // The setter still stores the value in the base, but the getter also requires
                    // clipboard data, so the command can report disabled even after Enabled was
                    // set to true.
                    return base.Enabled && HasDataInClipboard;
                }
                set
                {
                    base.Enabled = value;
                }
            }

            /// <summary>
            /// Checked on every query, so the state reflects the clipboard at the moment the menu
            /// asks.
            /// </summary>
            protected virtual bool HasDataInClipboard
            {
                get
                {
                    return Clipboard.ContainsData(InputComponents_ClipboardFormat);
                }
            }
        }

        /// <summary>
        /// Used when only the panel itself is selected. It keeps the Paste command it replaced, so
        /// control data in the other clipboard format can still be pasted onto the panel through
        /// that original command.
        /// </summary>
        internal class PanelPasteCommand : PasteMenuCommand
        {
            private MenuCommand _controlPasteCommand;

            public PanelPasteCommand(EventHandler handler)
                : base(handler)
            {
            }

            /// <summary>
            /// The displaced standard Paste command; AssignPanelPaste sets it and RevokePanelPaste
            /// puts it back and clears it.
            /// </summary>
            internal MenuCommand ControlPasteCommand
            {
                get
                {
                    return _controlPasteCommand;
                }
                set
                {
                    _controlPasteCommand = value;
                }
            }

            protected override bool HasDataInClipboard
            {
                get
                {
                    // Enabled for either this designer's item format or the other format, whose
                    // paste PasteItems forwards to ControlPasteCommand.
                    return base.HasDataInClipboard || Clipboard.ContainsData(VisualStudio_ClipboardFormat);
                }
            }
        }

        #endregion

        // --- Constants

        #region Constants

        const string InputComponents_ClipboardFormat = "CF_DESIGNERINPUTCOMPONENTS";
        /// <summary>
        /// Bytes of the last copy made by any designer in this process; PasteItems compares
        /// clipboard data against this array and ignores item data that does not match it.
        /// </summary>
        static byte[] _clipboardData;
        const string VisualStudio_ClipboardFormat = "CF_DESIGNERCOMPONENTS_V2";

        #endregion

        // --- Fields

        #region Fields

        private GaldaZoPanel _inputPanel;
        private ServiceHolder _sh;
        /// <summary>
        /// Property being edited while the Items collection editor runs; it feeds
        /// ITypeDescriptorContext.PropertyDescriptor and the change notifications.
        /// </summary>
        private PropertyDescriptor _pd; // IWindowsFormsEditorService emulation

        // designer adorner and paste errors reporter
        private Adorner _adorner;

        // per instance commands
        private PasteMenuCommand _newPasteCommand;
        /// <summary>
        /// The per-designer replacement commands are created lazily the first time this designer
        /// takes ownership and reused after that.
        /// </summary>
        private PanelPasteCommand _newPanelPasteCommand;
        private MenuCommand _newDeleteCommand;
        private MenuCommand _newCopyCommand;
        private MenuCommand _newCutCommand;
        private MenuCommand _newSelectAllCommand;

        /// <summary>
        /// Whether this designer's item commands or panel paste command are currently in the menu
        /// service; each is set together with _commandOwner and cleared together with it.
        /// </summary>
        private bool _inputCommandsAssigned;
        private bool _panelPasteAssigned;

        // static command references needed to restore global designer state
        private static GaldaZoPanelDesigner _commandOwner; // most recently edited editor
        /// <summary>
        /// Original standard commands removed from the menu service. They are static because one
        /// designer may remove them and another may be the one that puts them back.
        /// </summary>
        private static MenuCommand _pasteCommand;
        private static MenuCommand _deleteCommand;
        private static MenuCommand _copyCommand;
        private static MenuCommand _cutCommand;

        /// <summary>
        /// Only the first designer that finds a Select All command replaces it, and only that
        /// designer restores it when disposed.
        /// </summary>
        private static GaldaZoPanelDesigner _selectAllOwner; // initialized for 1st InputPanel only
        private static MenuCommand _selectAllCommand;

        /// <summary>
        /// Static so that suppressing selection handling during a delete silences the handler of
        /// every panel designer, not just the deleting one.
        /// </summary>
        private static bool _ignoreSelectionChanges;
        /// <summary>
        /// Guards the standalone revoke/restore pair so the standard commands are not removed or
        /// added twice.
        /// </summary>
        private static bool _stdCommandsRevoked;

        #endregion

        // --- Static methods

        #region Static methods

        internal static Image GetItemImage(NewItemType itemType)
        {
            // Every value returned by Enum.GetValues has an entry, filled in by the static
            // constructor.
            return _itemImages[itemType];
        }

        private static Dictionary<NewItemType, Image> _itemImages;

        /// <summary>
        /// Cuts the resource strip into one image per item kind. The i-th value in Enum.GetValues
        /// order gets the i-th slice of n, so the strip's order must match the enum's value order;
        /// with 21 kinds, for example, the 21 slices are assigned index 0 through 20.
        /// </summary>
        static GaldaZoPanelDesigner()
        {
            Array types = Enum.GetValues(typeof(NewItemType));
            Image imageStrip = InputUtil.GetImageFromResource("InputComponents.png", Assembly.GetExecutingAssembly());
            int n = types.Length;
            _itemImages = new Dictionary<NewItemType, Image>();
            for (int i = 0; i < n; i++)
            {
                NewItemType itemType = (NewItemType)types.GetValue(i);
                _itemImages.Add(itemType, InputUtil.ExtractImageH(imageStrip, i, n));
            }
        }

        #endregion

        // --- Internal (designer interface)

        #region Internal (designer interface)

        public override void Initialize(IComponent component)
        {
            _inputPanel = (GaldaZoPanel)component;
            base.Initialize(component);

            // Inherited read-only panels get no ServiceHolder, so they have no verbs, glyph,
            // selection tracking or command replacement, and every action method returns early on
            // a null _sh.
            if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
            {
                // create designer state object
                _sh = ServiceHolder.CreateInstance(_inputPanel, this);
                
                // The verbs mirror the smart-tag method items and reach the same handlers, so both
                // menus behave alike.
                if (_sh != null)
                {
                    //
                    // Register actions
                    //
                    Verbs.Add(new DesignerVerb(Strings.Action.EditItems, new EventHandler(EditItems)));
                    Verbs.Add(new DesignerVerb(Strings.Action.CheckAccelerators, new EventHandler(CheckAccelerators)));
                    Verbs.Add(new DesignerVerb(Strings.Action.ClearAllItems, new EventHandler(ClearAll)));
                    Verbs.Add(new DesignerVerb(Strings.Action.LoadFromXML, new EventHandler(LoadXml)));
                    Verbs.Add(new DesignerVerb(Strings.Action.SaveAsXML, new EventHandler(SaveXml)));
                    Verbs.Add(new DesignerVerb(Strings.Action.AboutGaldaZoPanel, new EventHandler(ShowAboutBox)));

                    //
                    // Register glyph
                    //
                    _adorner = new Adorner();
                    // The adorner is added to the behavior service and given a selection glyph;
                    // Dispose removes it again.
                    _sh.BehaviorService.Adorners.Add(_adorner);
                    _adorner.Glyphs.Add(new SelectionGlyph(_sh));

                    //
                    // Hook up changes
                    //
                    _sh.SelectionService.SelectionChanged += new EventHandler(SelectionService_SelectionChanged);

                    //
                    // Select all - replace with custom
                    //
                    if (_selectAllOwner == null)
                    {
                        // The original Select All is kept so Dispose can restore it; when the menu
                        // service has none, no replacement is installed and ownership is left free
                        // for a later designer.
                        _selectAllCommand = _sh.MenuService.FindCommand(StandardCommands.SelectAll);

                        if (_selectAllCommand != null)
                        {
                            _newSelectAllCommand = new MenuCommand(new EventHandler(SelectAllExceptInputComponents), StandardCommands.SelectAll);
                            _sh.MenuService.RemoveCommand(_selectAllCommand);
                            _sh.MenuService.AddCommand(_newSelectAllCommand);
                            _selectAllOwner = this;
                        }
                    }
                }
            }
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // After the base initialization the panel's Font is set to the system message-box
            // font, so a newly dropped panel starts with that font.
            base.InitializeNewComponent(defaultValues);

            // WORKAROUND: set initial Font to match development machine
            _inputPanel.Font = SystemFonts.MessageBoxFont;
        }

        /// <summary>
        /// Releases the shared command state before dropping _sh, because every revoke and restore
        /// step needs the menu service it holds.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && _sh != null)
            {
                //
                // Revoke commands
                //
                if (_commandOwner == this)
                {
                    // Only the designer currently holding the command replacements undoes them;
                    // each of the three calls checks its own flags, so at most the relevant ones
                    // act.
                    RevokeInputCommands();
                    RestoreStdCommands();
                    RevokePanelPaste();
                }

                _newPasteCommand = null;
                _newPanelPasteCommand = null;
                _newDeleteCommand = null;
                _newCopyCommand = null;
                _newCutCommand = null;

                //
                // Restore Select all as it was originally
                //
                if (_selectAllOwner == this)
                {
                    // Removes the custom Select All and reinstates the original, freeing ownership
                    // so another panel designer can take it on its own Initialize.
                    _sh.MenuService.RemoveCommand(_newSelectAllCommand);
                    _newSelectAllCommand = null;
                    _sh.MenuService.AddCommand(_selectAllCommand);
                    _selectAllCommand = null;
                    _selectAllOwner = null;
                }

                //
                // Revoke adorner
                //
                _sh.BehaviorService.Adorners.Remove(_adorner);

                //
                // Unhook from selection changes
                //
                _sh.SelectionService.SelectionChanged -= new EventHandler(SelectionService_SelectionChanged);

                //
                // Faster GC
                //
                _sh = null;
                // Nulling _sh also makes the remaining action methods and the interface members
                // inert if anything still calls them.
                _pd = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returning true lets mouse input reach the control, so at design time the panel's visible
        /// scroll bars can be operated directly; any other point falls back to the base decision.
        /// </summary>
        protected override bool GetHitTest(Point point)
        {
            // We only want to be able to design panel
            // borders (including scroll bars)
            if (_inputPanel != null)
            {
                // The hit-test point arrives in screen coordinates and is converted to client
                // coordinates before comparing with the scroll-bar bounds.
                Point p = _inputPanel.PointToClient(point);
                XInputPanel xpanel = _inputPanel.XInputPanel;
                // scroll bars
                ScrollBarElement sbe = xpanel.ScrollBarVertical;
                if (sbe.Visible)
                {
                    if (_inputPanel.GetBounds(sbe).Contains(p))
                    {
                        return true;
                    }
                }
                sbe = xpanel.ScrollBarHorizontal;
                if (sbe.Visible)
                {
                    if (_inputPanel.GetBounds(sbe).Contains(p))
                    {
                        return true;
                    }
                }
            }
            return base.GetHitTest(point);
        }

        /// <summary>
        /// Reports the panel's sited items so designer operations on the panel, such as copying it,
        /// carry its items along; items without a site are skipped, and with none the base result
        /// is returned.
        /// </summary>
        public override ICollection AssociatedComponents
        {
            get
            {
                ArrayList lc = null;
                foreach (InputComponent c in _inputPanel.Items) 
                {
                    if (c.Site != null)
                    {
                        if (lc == null)
                        {
                            lc = new ArrayList();
                        }
                        lc.Add(c);
                    }
                }
                if (lc == null)
                {
                    return base.AssociatedComponents;
                }
                return lc;
            }
        }

        /// <summary>
        /// The panel's own action list comes first, followed by any lists the base designer
        /// supplies.
        /// </summary>
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                DesignerActionListCollection res = new DesignerActionListCollection();
                res.Add(new InputPanelActionList(this));
                res.AddRange(base.ActionLists);
                return res;
            }
        }

        #endregion

        // --- Public (designer actions)

        #region Public (designer actions)

        internal void EditItems(object sender, EventArgs e)
        {
            // Stores the Items descriptor in _pd so the context members report it, then runs the
            // collection editor with this designer as context and service provider; the editor's
            // dialog is shown through the ShowDialog member below.
            if (_sh != null)
            {
                _sh.ActionUIService.HideUI(_inputPanel);
                _pd = TypeDescriptor.GetProperties(_inputPanel).Find("Items", false);
                if (_pd != null)
                {
                    (_pd.GetEditor(typeof(UITypeEditor)) as InputCollectionEditor)
                        .EditValue(this, this, _inputPanel.Items);
                }
            }
        }

        internal void CheckAccelerators(object sender, EventArgs e)
        {
            if (_sh != null)
            {
                _sh.ActionUIService.HideUI(_inputPanel);

                // When the ServiceHolder reports debug mode the form is not opened and a message
                // is shown instead.
                if (_sh.InDebugMode())
                {
                    MessageBox.Show(Strings.Misc.AcceleratorsFrozen, Strings.Action.CheckAccelerators);
                    return;
                }

                using (AcceleratorForm form = new AcceleratorForm(_inputPanel))
                {
                    form.ShowDialog();
                }
            }
        }

        internal void ClearAll(object sender, EventArgs e)
        {
            if (_sh != null)
            {
                _sh.ActionUIService.HideUI(_inputPanel);

                if (_sh.InDebugMode())
                {
                    MessageBox.Show(Strings.Misc.InputPanelFrozen, Strings.Action.ClearAllItems);
                    return;
                }

                // The confirmation text includes the panel's site name; only a Yes answer
                // proceeds.
                if (MessageBox.Show(String.Format(Strings.Misc.DeleteAllFromConfirmation, _inputPanel.Site.Name),
                    Strings.Action.ClearAllItems, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    DesignerTransaction trans = null;
                    try
                    {
                        trans = _sh.DesignerHost.CreateTransaction(String.Format(Strings.Misc.ClearAllItemsFrom, _inputPanel.Site.Name));
                    }
                    catch (CheckoutException cex)
                    {
                        if (cex == CheckoutException.Canceled)
                        {
                            return;
                        }
                        throw;
                    }
                    try
                    {
                        // Purging inside the transaction makes clearing all items a single
                        // undoable step; an exception leaves trans set so the finally block
                        // cancels.
                        _inputPanel.PurgeItemsAtDesignTime(true);
                        trans.Commit();
                        trans = null;
                    }
                    finally
                    {
                        if (trans != null)
                        {
                            trans.Cancel();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the panel's content from a chosen XML file between Changing and Changed
        /// notifications covering the whole panel.
        /// </summary>
        internal void LoadXml(object sender, EventArgs e)
        {
            if (_sh == null)
            {
                return;
            }
            _sh.ActionUIService.HideUI(_inputPanel);
            if (_sh.InDebugMode())
            {
                MessageBox.Show(Strings.Misc.InputPanelFrozen, Strings.Action.LoadFromXML);
                return;
            }
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = ".xml";
                dlg.Filter = Strings.Misc.XmlFilePattern;
                dlg.Title = Strings.Action.LoadFromXML;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // When Changing reports false the load is skipped before touching the panel.
                    if (!_sh.Changing(_inputPanel, null))
                    {
                        return;
                    }
                    try
                    {
                        // Load errors of any kind are caught and reported, and Changed is still
                        // raised afterwards so the designer records whatever state the panel ended
                        // in.
                        _inputPanel.Load(dlg.FileName);
                    }
                    catch
                    {
                        MessageBox.Show(Strings.Misc.BadPanelXml, dlg.Title);
                    }
                    _sh.Changed(_inputPanel, null);
                }
            }
        }

        internal void SaveXml(object sender, EventArgs e)
        {
            if (_sh == null)
            {
                return;
            }
            _sh.ActionUIService.HideUI(_inputPanel);
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.DefaultExt = ".xml";
                dlg.FileName = "inputpanel";
                dlg.Filter = Strings.Misc.XmlFilePattern;
                dlg.Title = Strings.Action.SaveAsXML;
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Saving is not wrapped in a handler, so an exception from Save propagates to
                    // the caller.
                    _inputPanel.Save(dlg.FileName);
                }
            }
        }

        internal void ShowAboutBox(object sender, EventArgs e)
        {
            if (_sh != null)
            {
                _sh.ActionUIService.HideUI(_inputPanel);
            }
            C1.Util.Licensing.ProviderInfo.ShowAboutBox(Component);
        }

        #endregion

        // --- Private

        #region Private

        // ** event handlers

        private void SelectionService_SelectionChanged(object sender, EventArgs e)
        {
            // Rebuilds the ServiceHolder's list of selected items from this panel, scrolls a lone
            // selected item into view and repaints the glyph, then decides which command set
            // should be active. While another designer holds the commands, the event is forwarded
            // to that owner and this designer only takes over if the owner released them.
            if (_sh == null || _ignoreSelectionChanges)
            {
                return;
            }

            _sh.ActionUIService.HideUI(_inputPanel);

            // build list of newly selected components
            List<InputComponent> list = _sh.Selection;
            // The ServiceHolder's Selection list is cleared and refilled in place, so the paste,
            // copy and delete handlers that read it always see the current selection.
            list.Clear();
            ICollection selList = _sh.SelectionService.GetSelectedComponents();
            bool bInputPanelSelected = false;
            foreach(IComponent c in selList)
            {
                // Panels are never treated as items; only this panel being selected is recorded,
                // for the panel-paste case.
                if (c is GaldaZoPanel)
                {
                    if (c == _inputPanel)
                    {
                        bInputPanelSelected = true;
                    }
                    continue;
                }
                
                InputComponent ic = c as InputComponent;
                // Items belonging to other panels are left out, so the list holds only this
                // panel's items.
                if (ic != null && ic.InputPanel == _inputPanel)
                {
                    list.Add(ic);
                }
            }

            // we only bring a single selected component to view 
            // and only when single input component is selected
            if (list.Count == 1 && selList.Count == 1)
            {
                // Scrolling happens only when exactly one component is selected and it is one of
                // this panel's items that the panel owns directly and that is visible.
                XInputElement xie = list[0].XInputElement;
                if (Object.Equals(list[0].Owner, _inputPanel) && xie.IsVisible)
                {
                    _inputPanel.XInputPanel.ScrollablePanel.ScrollIntoView(xie);
                }
            }
            // repainting should be done
            _adorner.Invalidate();

            // if some other InputPanel is edited, forward
            if (_commandOwner != null && _commandOwner != this)
            {
                // The owner recomputes the command state against the same selection; if it still
                // owns the commands afterwards, this designer leaves them alone and stops.
                _commandOwner.SelectionService_SelectionChanged(sender, e);
                if (_commandOwner != null)
                {
                    return;
                }
                // but otherwise continue...
            }

            // Worked cases: two of this panel's items and nothing else gives onlyPanels; one item
            // plus a button gives onlyOthers; the panel alone gives panelAndNothingElse; nothing
            // from this panel leaves all three false, which undoes every replacement.
            bool onlyPanels = list.Count > 0 && list.Count == selList.Count;
            bool onlyOthers = list.Count > 0 && !onlyPanels;
            bool panelAndNothingElse = bInputPanelSelected && selList.Count == 1;

            // call revoke stubs
            if (!onlyPanels)
            {
                // All revokes run before any assign, so moving from one mode to another never
                // leaves two command sets installed at once.
                RevokeInputCommands();
            }
            if (!onlyOthers)
            {
                RestoreStdCommands();
            }
            if (!panelAndNothingElse)
            {
                RevokePanelPaste();
            }

            // then assign
            if (onlyPanels)
            {
                // Installs the item-aware Cut, Copy, Paste and Delete, provided no other designer
                // already holds them.
                AssignInputCommands();
            }
            if (onlyOthers)
            {
                // For a mixed selection the standard Cut, Copy, Paste and Delete are taken out of
                // the menu service and nothing is put in their place.
                RevokeStdCommands();
            }
            if (panelAndNothingElse)
            {
                // With only the panel selected, Paste is routed through PanelPasteCommand so item
                // data can be pasted into the panel.
                AssignPanelPaste();
            }
        }

        // Command routers:

        private void RevokeStdCommands()
        {
            // The static flag keeps the standalone removal from running twice, whichever designer
            // calls it.
            if (!_stdCommandsRevoked)
            {
                InternalRevokeStdCommands();
                _stdCommandsRevoked = true;
            }
        }

        private void RestoreStdCommands()
        {
            if (_stdCommandsRevoked)
            {
                InternalRestoreStdCommands();
                _stdCommandsRevoked = false;
            }
        }

        private void AssignInputCommands()
        {
            // Takes ownership only when no designer owns the commands. _newDeleteCommand serves as
            // the marker that all four replacements were already built, since they are created
            // together.
            if (!_inputCommandsAssigned && _commandOwner == null)
            {
                InternalRevokeStdCommands();

                if (_newDeleteCommand == null)
                {
                    _newPasteCommand = new PasteMenuCommand(new EventHandler(PasteItems));
                    _newDeleteCommand = new MenuCommand(new EventHandler(DeleteSelectedItems), StandardCommands.Delete);
                    _newCopyCommand = new MenuCommand(new EventHandler(CopySelectedItems), StandardCommands.Copy);
                    _newCutCommand = new MenuCommand(new EventHandler(CutSelectedItems), StandardCommands.Cut);
                }

                _sh.MenuService.AddCommand(_newPasteCommand);
                _sh.MenuService.AddCommand(_newDeleteCommand);
                _sh.MenuService.AddCommand(_newCopyCommand);
                _sh.MenuService.AddCommand(_newCutCommand);

                _inputCommandsAssigned = true;
                _commandOwner = this;
            }
        }
        
        private void RevokeInputCommands()
        {
            // Only the owner can revoke; it removes its four commands, puts the originals back and
            // releases ownership.
            if (_inputCommandsAssigned && _commandOwner == this)
            {
                _sh.MenuService.RemoveCommand(_newPasteCommand);
                _sh.MenuService.RemoveCommand(_newDeleteCommand);
                _sh.MenuService.RemoveCommand(_newCopyCommand);
                _sh.MenuService.RemoveCommand(_newCutCommand);

                InternalRestoreStdCommands();

                _inputCommandsAssigned = false;
                _commandOwner = null;
            }
        }

        /// <summary>
        /// Removes the four standard commands and stores them in the static fields so whichever
        /// designer restores them can add the same instances back.
        /// </summary>
        private void InternalRevokeStdCommands()
        {
            // extract standard commands
            //
            // paste support in WF designer is simplistic (but reliable) - we need to do better
            // since we may be dealing with big collections, Delete, Cut and Copy causes big delays
            //
            _deleteCommand = _sh.MenuService.FindCommand(StandardCommands.Delete);
            _sh.MenuService.RemoveCommand(_deleteCommand);
            _cutCommand = _sh.MenuService.FindCommand(StandardCommands.Cut);
            _sh.MenuService.RemoveCommand(_cutCommand);
            _copyCommand = _sh.MenuService.FindCommand(StandardCommands.Copy);
            _sh.MenuService.RemoveCommand(_copyCommand);
            _pasteCommand = _sh.MenuService.FindCommand(StandardCommands.Paste);
            _sh.MenuService.RemoveCommand(_pasteCommand);
        }

        /// <summary>
        /// Adds each stored command back and clears its field so the next removal stores fresh
        /// references.
        /// </summary>
        private void InternalRestoreStdCommands()
        {
            // restore standard commands
            _sh.MenuService.AddCommand(_deleteCommand);
            _deleteCommand = null;
            _sh.MenuService.AddCommand(_cutCommand);
            _cutCommand = null;
            _sh.MenuService.AddCommand(_copyCommand);
            _copyCommand = null;
            _sh.MenuService.AddCommand(_pasteCommand);
            _pasteCommand = null;
        }
        
        private void AssignPanelPaste()
        {
            // Replaces only Paste. The displaced command is stored on the panel paste command so
            // control data can still be pasted through it and the original can be reinstated
            // later.
            if (!_panelPasteAssigned && _commandOwner == null)
            {
                MenuCommand orig = _sh.MenuService.FindCommand(StandardCommands.Paste);
                _sh.MenuService.RemoveCommand(orig);

                if (_newPanelPasteCommand == null)
                {
                    _newPanelPasteCommand = new PanelPasteCommand(new EventHandler(PasteItems));
                }
                _newPanelPasteCommand.ControlPasteCommand = orig;

                _sh.MenuService.AddCommand(_newPanelPasteCommand);

                _panelPasteAssigned = true;
                _commandOwner = this;
            }
        }

        private void RevokePanelPaste()
        {
            // Puts the displaced Paste back, drops the reference and releases ownership.
            if (_panelPasteAssigned && _commandOwner == this)
            {
                _sh.MenuService.RemoveCommand(_newPanelPasteCommand);
                _sh.MenuService.AddCommand(_newPanelPasteCommand.ControlPasteCommand);
                _newPanelPasteCommand.ControlPasteCommand = null;

                _panelPasteAssigned = false;
                _commandOwner = null;
            }
        }
        
        private void SelectAllExceptInputComponents(object sender, EventArgs e)
        {
            // When any selected component is an input item, selects every component in the
            // container that belongs to that item's panel; otherwise selects every non-item
            // component except the root. For example, with one item of panel A selected, all of
            // A's items become selected and nothing else.
            IComponent rootComponent = _sh.DesignerHost.RootComponent;
            if (rootComponent != null && rootComponent.Site != null)
            {
                ArrayList comps = new ArrayList();
                
                // ensure that only components in the current Input Panel are selected
                GaldaZoPanel sip = null;
                // Only the first selected item decides which panel is used, even if items of
                // several panels are selected.
                foreach (IComponent comp in _sh.SelectionService.GetSelectedComponents())
                {
                    InputComponent ic = comp as InputComponent;
                    if (ic != null)
                    {
                        sip = ic.InputPanel;
                        break;
                    }
                }
                // collect and select them
                foreach (IComponent comp in rootComponent.Site.Container.Components)
                {
                    if(sip != null) 
                    {
                        InputComponent ic = comp as InputComponent;
                        if (ic != null && ic.InputPanel == sip)
                        {
                            comps.Add(ic);
                        }
                    }
                    else if (!(comp is InputComponent) && comp != rootComponent)
                    {
                        comps.Add(comp);
                    }
                }
                _sh.SelectionService.SetSelectedComponents(comps, SelectionTypes.Replace);
            }
        }

        /// <summary>
        /// Pastes items copied by this process: it deserializes the clipboard bytes, takes the
        /// top-level items, clears their event bindings and inserts them before the first selected
        /// item inside one transaction, then selects them. Data in the other clipboard format goes
        /// to the original paste command when the sender is the panel paste command, and is ignored
        /// otherwise.
        /// </summary>
        private void PasteItems(object sender, EventArgs e)
        {
            object data = null;
            // pasting from Visual Studio (copy/paste controls not supported)
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject != null)
            {
                if (dataObject.GetDataPresent(VisualStudio_ClipboardFormat, false))
                {
                    PanelPasteCommand ppc = sender as PanelPasteCommand;
                    if (ppc != null)
                    {
                        ppc.ControlPasteCommand.Invoke();
                    }
                    return;
                }

                // The item data must be a byte array identical in content to the last copy made
                // here; anything else, including a clipboard with no item data, ends the paste.
                data = dataObject.GetData(InputComponents_ClipboardFormat, false);
                // only accept input components placed on the clipboard by this process
                if (!(data is byte[]) || _clipboardData == null || !System.Linq.Enumerable.SequenceEqual((byte[])data, _clipboardData))
                {
                    return;
                }
            }

            PropertyDescriptor pd = TypeDescriptor.GetProperties(_inputPanel).Find("Items", false);

            if (!(data is byte[]) || pd == null)
            {
                return;
            }

            DesignerTransaction trans = null;
            try
            {
                trans = _sh.DesignerHost.CreateTransaction(Strings.Misc.PasteComponents);
            }
            catch (CheckoutException cex)
            {
                if (cex == CheckoutException.Canceled)
                {
                    return;
                }
                throw;
            }

            List<InputComponent> olc = null;
            bool ob = false;
            bool ps = false;
            try
            {
                // The payload is a count followed by components. Copying items A and B where A has
                // three sited children gives [2, A, B, A1, A2, A3]: iccc becomes 2, only A and B
                // go into olc, and every item including the children has its handlers cleared.
                MemoryStream ms = new MemoryStream((byte[])data);
                BinaryFormatter bf = new BinaryFormatter();
                ms.Seek(0, SeekOrigin.Begin);
                object o = bf.Deserialize(ms);
                // now deserializes into InputComponent list
                ICollection cc = _sh.SerializationService.Deserialize(o);

                int iccc = 0;
                if (cc.Count > 0)
                {
                    foreach (object c in cc)
                    {
                        if (olc == null && c is int)
                        {
                            iccc = (int)c;
                            olc = new List<InputComponent>(iccc);
                        }
                        else
                        {
                            InputComponent ic = c as InputComponent;
                            if (ic != null)
                            {
                                if (olc != null && olc.Count < iccc)
                                {
                                    olc.Add(ic);
                                }

                                EventDescriptorCollection events = TypeDescriptor.GetEvents(ic);
                                foreach (PropertyDescriptor propertyDesc in _sh.EventBindingService.GetEventProperties(events))
                                {
                                    // Event properties hold the names of handler methods as
                                    // strings; setting them to null keeps the pasted copies from
                                    // sharing the originals' handlers.
                                    if (propertyDesc != null && !propertyDesc.IsReadOnly && propertyDesc.GetValue(ic) is String)
                                    {
                                        propertyDesc.SetValue(ic, null);
                                    }
                                }
                            }
                        }
                    }
                }

                // paste components before the first selected one
                if (olc != null && iccc > 0 && olc.Count == iccc)
                {
                    // The insertion point is the lowest index of any selected item, or the end of
                    // Items when none is selected. With ten items and a selection at indexes 4 and
                    // 7, A goes to 4 and B to 5.
                    InputComponentCollection sl = _inputPanel.Items;
                    int index = sl.Count;
                    for (int i = 0; i < _sh.Selection.Count; i++)
                    {
                        int j = sl.IndexOf(_sh.Selection[i]);
                        if (j >= 0 && j < index)
                        {
                            index = j;
                        }
                    }
                    // Changing is raised once for the whole batch; ob records that the matching
                    // Changed and EndUpdate must run in the finally block.
                    _sh.ChangeService.OnComponentChanging(_inputPanel, pd);
                    ob = true;

                    // this speeds up things considerably
                    _inputPanel.BeginUpdate();

                    for (int i = 0; i < iccc; i++)
                    {
                        sl.Insert(index, olc[i]);
                        ++index;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception cancels the transaction, so the finally block skips the Changed
                // notification and the commit.
                trans.Cancel();
                DisplayExceptionMessage(ex);
            }
            finally
            {
                // select new components, even after exception but only if some were added
                if (!trans.Canceled)
                {
                    // Raising Changed and calling EndUpdate only when insertion started keeps them
                    // paired with the earlier Changing and BeginUpdate.
                    if (ob)
                    {
                        // real update happens here
                        _sh.ChangeService.OnComponentChanged(_inputPanel, pd, null, null);

                        _inputPanel.EndUpdate();
                        ps = true;
                    }
                    trans.Commit();
                }
            }
            // Selection happens after the transaction has finished, and only when the insertion
            // was completed and committed.
            if (ps)
            {
                _sh.SelectionService.SetSelectedComponents(olc, SelectionTypes.Replace);
            }
        }

        /// <summary>
        /// Moves the selection to a neighbouring visible item, then removes and disposes the
        /// selected items inside one transaction. Selection handling is suppressed while the
        /// selection moves, because the handler would otherwise clear _sh.Selection, the very list
        /// being deleted.
        /// </summary>
        private void DeleteSelectedItems(object sender, EventArgs e)
        {
            if (_sh != null && _sh.Selection.Count > 0)
            {
                _ignoreSelectionChanges = true;

                InputComponentCollection slc = _inputPanel.Items;

                // select item after the last item being deleted
                Component comp = null;
                // get index of last selected item
                int lastIndex = -1;
                // lastIndex ends as the highest Items index among the selected items, or -1 when
                // none of them is in Items.
                foreach (InputComponent c in _sh.Selection)
                {
                    int ci = slc.IndexOf(c);
                    if (ci > lastIndex)
                    {
                        lastIndex = ci;
                    }
                }

                // search for visible items after it
                for (int i = lastIndex + 1; i < slc.Count; i++)
                {
                    // Every item after lastIndex is unselected, so the first visible one is chosen
                    // without checking the selection.
                    if (slc[i].XInputElement.IsVisible)
                    {
                        comp = slc[i];
                        break;
                    }
                }

                // if none found, search for visible items before the last one
                if (comp == null)
                {
                    // Items before lastIndex may be selected themselves, so each visible candidate
                    // is checked against the selection before it is chosen.
                    for (int i = lastIndex - 1; i >= 0; i--)
                    {
                        InputComponent c = slc[i];
                        if (c.XInputElement.IsVisible)
                        {
                            bool bf = false;
                            foreach(InputComponent ci in _sh.Selection)
                            {
                                if (c == ci)
                                {
                                    bf = true;
                                    break;
                                }
                            }
                            if (!bf)
                            {
                                comp = c;
                                break;
                            }
                        }
                    }
                }
                
                // if no suitable items found, select panel
                if (comp == null)
                {
                    // With no visible unselected item left, the panel itself receives the
                    // selection.
                    comp = _inputPanel;
                }

                // list selection does not change, but selection service gets notified
                _sh.SelectionService.SetSelectedComponents(new IComponent[] { comp }, SelectionTypes.Replace);

                // The flag is cleared before the transaction, so later selection changes are
                // handled normally.
                _ignoreSelectionChanges = false;

                PropertyDescriptor pd = TypeDescriptor.GetProperties(_inputPanel).Find("Items", false);
                if (pd == null)
                {
                    return;
                }

                DesignerTransaction trans = null;
                try
                {
                    // The transaction title carries the number of items being deleted.
                    trans = _sh.DesignerHost.CreateTransaction(String.Format(Strings.Misc.DeleteXComponents, 
                        _sh.Selection.Count));
                }
                catch (CheckoutException cex)
                {
                    if (cex == CheckoutException.Canceled)
                    {
                        return;
                    }
                    throw;
                }

                try
                {
                    // A failing Changing notification cancels the transaction and reports the
                    // error before anything is removed.
                    _sh.ChangeService.OnComponentChanging(_inputPanel, pd);
                }
                catch (InvalidOperationException ex)
                {
                    trans.Cancel();
                    DisplayExceptionMessage(ex);
                    return;
                }

                try
                {
                    _inputPanel.BeginUpdate();
                    // Each selected item first clears its nested collections through the change
                    // service, then leaves Items and is disposed, all between BeginUpdate and
                    // EndUpdate.
                    foreach (InputComponent c in _sh.Selection)
                    {
                        c.ClearCollectionOnDesignSurface(_sh.ChangeService);
                        slc.Remove(c);
                        c.Dispose();
                    }
                    _inputPanel.EndUpdate();
                    _sh.ChangeService.OnComponentChanged(_inputPanel, pd, null, null);
                    trans.Commit();
                    trans = null;
                }
                finally
                {
                    if (trans != null)
                    {
                        trans.Cancel();
                    }
                }
                // The selection change made earlier was suppressed, so the handler is run by hand
                // to rebuild the item list and command state from the current selection.
                SelectionService_SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Appends the sited descendants of an item depth-first, each child followed by its own
        /// children; items without a site and their subtrees are skipped.
        /// </summary>
        private void AddAssociatedComponents(InputComponent component, List<InputComponent> list)
        {
            InputComponentCollection comps = component.GetComponents();
            if (comps != null)
            {
                int n = comps.Count;
                for (int i = 0; i < n; i++)
                {
                    InputComponent ic = comps[i];
                    if (ic.Site != null)
                    {
                        list.Add(ic);
                        AddAssociatedComponents(ic, list);
                    }
                }
            }
        }

        /// <summary>
        /// Selected items come first in selection order and their descendants follow; paste relies
        /// on this order to tell top-level items from children.
        /// </summary>
        private List<InputComponent> GetCopySelection()
        {
            List<InputComponent> list = new List<InputComponent>();
            foreach (InputComponent ic in _sh.Selection)
            {
                list.Add(ic);
            }
            foreach (InputComponent ic in _sh.Selection)
            {
                AddAssociatedComponents(ic, list);
            }
            return list;
        }

        /// <summary>
        /// Prefixes the list with the number of selected items rather than the list length, so
        /// paste knows how many leading components to insert. Two selected items with three
        /// children give an array of six entries starting with 2.
        /// </summary>
        private ICollection PrependComponentCount(List<InputComponent> list)
        {
            int n = list.Count;
            // simple
            object[] colArr = new object[n + 1];
            colArr[0] = _sh.Selection.Count;
            for (int i = 0; i < n; i++)
            {
                colArr[i + 1] = list[i];
            }
            return colArr;
        }

        /// <summary>
        /// Serializes the selection through the designer serialization service, converts the result
        /// to bytes with BinaryFormatter, and places them on the clipboard under the item format.
        /// The same array instance is kept in _clipboardData for the comparison PasteItems makes.
        /// </summary>
        private void CopySelectedItems(object sender, EventArgs e)
        {
            List<InputComponent> list = GetCopySelection();
            ICollection collection = PrependComponentCount(list);
            
            // Now serialize the components.
            object data = _sh.SerializationService.Serialize(collection);

            // and serialize them into the clipboard
            MemoryStream ms = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(ms, data);
            ms.Seek(0, SeekOrigin.Begin);
            byte[] arr = ms.GetBuffer();
            _clipboardData = arr;
            Clipboard.SetDataObject(new DataObject(InputComponents_ClipboardFormat, arr));
        }

        private void CutSelectedItems(object sender, EventArgs e)
        {
            // Copy runs first so the items are serialized while they still exist; delete then
            // removes the same current selection.
            CopySelectedItems(sender, e);
            DeleteSelectedItems(sender, e);
        }

        // helper for displaying exception messages
        internal void DisplayExceptionMessage(Exception e)
        {
            // Routes the message through the base designer's error display.
            DisplayError(e);
        }

        #endregion
        
        // --- IServiceProvider

        #region IServiceProvider

        object IServiceProvider.GetService(Type serviceType)
        {
            // Answers requests for the editor service with this object, so editors started by
            // EditItems show their dialogs through ShowDialog; every other service comes from the
            // panel's site, or null when the panel is not sited.
            if (serviceType == typeof(System.Windows.Forms.Design.IWindowsFormsEditorService))
            {
                return (IWindowsFormsEditorService)this;
            }
            ISite site = _inputPanel.Site;
            if (site != null)
            {
                return site.GetService(serviceType);
            }
            return null;
        }

        #endregion

        // --- ITypeDescriptorContext

        #region ITypeDescriptorContext

        IContainer ITypeDescriptorContext.Container
        {
            // The container of the panel's site, or null for an unsited panel.
            get
            {
                ISite site = _inputPanel.Site;
                if (site == null)
                {
                    return null;
                }
                return site.Container;
            }
        }

        object ITypeDescriptorContext.Instance
        {
            get
            {
                return _inputPanel;
            }
        }

        /// <summary>
        /// Reports the Items descriptor stored by EditItems, or null before any edit.
        /// </summary>
        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor
        {
            get { return _pd; }
        }

        /// <summary>
        /// Without a ServiceHolder changes are refused, so an editor running after disposal cannot
        /// commit.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging()
        {
            return (_sh != null && _sh.Changing(_inputPanel, _pd));
        }

        void ITypeDescriptorContext.OnComponentChanged()
        {
            if (_sh != null)
            {
                _sh.Changed(_inputPanel, _pd);
            }
        }
        
        #endregion

        // --- IWindowsFormsEditorService

        #region IWindowsFormsEditorService

        void IWindowsFormsEditorService.DropDownControl(Control control)
        {
        }

        /// <summary>
        /// Drop-down requests from editors run through this service have no effect: DropDownControl
        /// returns immediately and this does nothing; only ShowDialog shows anything.
        /// </summary>
        void IWindowsFormsEditorService.CloseDropDown()
        {
        }

        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
        {
            // Shows the editor's dialog modally with no owner window and returns its result.
            return dialog.ShowDialog();
        }
        
        #endregion
    }
}
