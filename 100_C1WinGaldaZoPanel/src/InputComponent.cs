/*
 * Supplies the shared base for items placed on an input panel. Each item wraps an element object
 * that holds enabled, tab, break, tooltip and size state, plus a style object that holds font,
 * color and alignment. Create builds items from XML by picking a subclass from the element name;
 * LoadProperties fills them and SaveProperties writes them back, using matching defaults.
 * Attaching to a panel through Owner or InputPanel pushes colors, read-only state and tooltips
 * down, and repeats this for child collections. Data binding runs through one value binding whose
 * manager disables the element when the list is empty and restores it later.
 */
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Xml;
using System.Windows.Forms;
using System;
using System.Drawing;
using System.Globalization;
using C1.Win.GaldaZoPanel.Localization;


namespace C1.Win.GaldaZoPanel
{
	#region InputComponent class

	/// <summary>
	/// An abstract base class that defines common methods for GaldaZoPanel's input items.
	/// </summary>
	[ToolboxItem(false)]
	[DesignTimeVisible(false)]
	[Designer(typeof(C1.Win.GaldaZoPanel.Design.InputComponentDesigner))]
	public abstract partial class InputComponent : Component, IInputComponent, IBindableComponent
	{
		#region Fields

		/// <summary>
		/// Source of the value binding, or the source stored directly when no binding was made.
		/// OnDataBindingsCollectionChanged overwrites it from the binding when
		/// ShouldUpdateDataSource is true.
		/// </summary>
		internal object _dataSource;
		/// <summary>
		/// Set by the subclass in CreateElement, read by nearly every property below, and disposed
		/// in Dispose only after base.Dispose has run.
		/// </summary>
		private XInputElement _inputElement;
		/// <summary>
		/// Null until SetInputPanel runs. While null, Initializing is true and BindingContext
		/// cannot fall back to a panel.
		/// </summary>
		private GaldaZoPanel _inputPanel;
		/// <summary>
		/// Either the panel itself or a parent component whose collection holds this item. Dispose
		/// removes the item from that collection.
		/// </summary>
		private IInputComponent _owner;
		private Visibility _visibility;
		private CustomStyle _style;
		private Padding _padding;
		/// <summary>
		/// Created lazily by DataBindings, so an item that never binds allocates no collection and
		/// hooks no change event.
		/// </summary>
		private ControlBindingsCollection _dataBindings;
		/// <summary>
		/// Explicit context set through IBindableComponent. When it is null, BindingContext falls
		/// back to the panel's context.
		/// </summary>
		private BindingContext _bindingContext;
		/// <summary>
		/// The four size fields use -1 as their shared default (see DefaultHeight and its
		/// siblings). A negative value reaches the element as -1.
		/// </summary>
		private int _elementHeight;
		private int _elementWidth;
		private int _height;
		private int _width;
		private bool _isDisposed;
		/// <summary>
		/// Member name paired with _dataSource. An empty string means no field, and then no binding
		/// is created.
		/// </summary>
		internal string dataFieldName = string.Empty;
		/// <summary>
		/// Name used when the component has no site. ID always returns this field, while Name
		/// prefers the site's name.
		/// </summary>
		private string _name = string.Empty;

		#endregion

		#region Constructor

		/// <summary>
		/// Must assign XInputElement. The constructor calls it before CreateCollection, and almost
		/// every property dereferences the element afterwards.
		/// </summary>
		internal abstract void CreateElement();

		internal abstract NewItemType GetItemType();

		/// <summary>
		/// Initializes a new instance of the <see cref="InputComponent"/> class.
		/// </summary>
		internal InputComponent()
		{
			// Style, padding and sizes are set before CreateElement so an override can read them.
			// These are virtual calls made from a constructor, so subclass overrides run before
			// the derived constructor body.
			this._style = new CustomStyle(this);
			this._padding = this.DefaultPadding;
			this._elementHeight = DefaultElementHeight;
			this._elementWidth = DefaultElementWidth;
			this._height = this.DefaultHeight;
			this._width = this.DefaultWidth;		
			// CreateElement runs before CreateCollection, so collections built by a subclass can
			// already rely on XInputElement.
			this.CreateElement();
			this.CreateCollection();
		}

		protected override void Dispose(bool disposing)
		{
			// The _isDisposed guard makes a repeated Dispose skip collection clearing, owner
			// removal and element disposal. Detaching from the owner happens before base.Dispose;
			// the element is disposed and the flag is set after it.
			if (disposing && !this._isDisposed)
			{
				this.ClearCollection();
				if (this._owner != null)
				{
					// The item is removed from the owner's collection only when that collection
					// exists and is non-empty, and the owner reference is cleared in both cases.
					InputComponentCollection comps = this._owner.GetComponents();
					if (comps != null && comps.Count > 0)
						comps.Remove(this);
					this._owner = null;
				}
			}
			base.Dispose(disposing);
			if (disposing && !this._isDisposed)
			{
				this._inputElement.Dispose();
				this._isDisposed = true;
			}
		}

		/// <summary>
		/// Hooks for subclasses that own child item collections; the base versions do nothing, so
		/// plain items need no override.
		/// </summary>
		internal virtual void CreateCollection()
		{
		}

		internal virtual void ClearCollection()
		{
		}

		internal virtual void ClearCollectionOnDesignSurface(IComponentChangeService changeService)
		{
		}

		internal virtual void InitializeNewItem(InputComponentCollection collection)
		{
		}
	
		#endregion
	
		#region Implementation of IInputComponent interface

		/// <summary>
		/// These explicit interface members forward to the internal virtuals below, so a subclass
		/// customizes behavior by overriding those rather than the interface members.
		/// </summary>
		bool IInputComponent.Initializing 
		{ 
			get { return this.Initializing; }
		}

		System.ComponentModel.IContainer IInputComponent.Container 
		{ 
			get { return this.Container; }
		}

		InputComponentCollection IInputComponent.GetComponents()
		{
			return this.GetComponents();
		}

		C1.Framework.ElementList IInputComponent.GetElements()
		{
			return this.GetElements();
		}

		NewItemType[] IInputComponent.GetEditorNewItemTypes()
		{
			return this.GetEditorNewTypes();
		}

		int IInputComponent.GetDefaultNewTypeIndex()
		{
			return this.GetDefaultNewTypeIndex();
		}

		string IInputComponent.GetEditorCaption()
		{
			return this.GetEditorCaption();
		}

		/// <summary>
		/// A null collection means the item has no children. OnBindingContextChanged,
		/// RefreshBindings and SetInputPanel each check for null before recursing.
		/// </summary>
		internal virtual InputComponentCollection GetComponents()
		{
			return null;
		}

		internal virtual C1.Framework.ElementList GetElements()
		{
			return null;
		}

		/// <summary>
		/// The base offers no types for the collection editor, and index 0 below is its default
		/// selection.
		/// </summary>
		internal virtual NewItemType[] GetEditorNewTypes()
		{
			return new NewItemType[0];
		}

		internal virtual int GetDefaultNewTypeIndex()
		{
			return 0;
		}

		internal virtual string GetEditorCaption()
		{
			return null;
		}

		internal virtual bool SetInputPanel(GaldaZoPanel inputPanel)
		{
			// Returns false without doing any work when the panel is unchanged. The panel must be
			// non-null, because its Initializing flag is read right after assignment.
			if (this._inputPanel == inputPanel)
				return false;

			this._inputPanel = inputPanel;

			// Colors and read-only state are refreshed only once the panel has finished
			// initializing. The child components and the tooltip are updated whether or not it
			// has.
			if (!inputPanel.Initializing)
			{
				this.XInputElement.UpdateColors();
			
				// update the read-only state
				this.UpdateReadOnly();
			}

			InputComponentCollection comps = this.GetComponents();
			if (comps != null)
			{
				comps.SetInputPanel(inputPanel);
			}

			this.UpdateToolTip();

			return true;
		}

		internal IInputComponent Owner
		{
			get
			{
				return this._owner;
			}
			set
			{
				// A panel owner attaches the item directly. A component owner attaches it to that
				// component's panel, and nothing is attached if that parent has no panel yet.
				// Setting null clears the owner but keeps the current panel.
				this._owner = value;
				if (value != null)
				{
					GaldaZoPanel cip = value as GaldaZoPanel;
					if ((cip == null) && (value is InputComponent))
						cip = ((InputComponent)value).InputPanel;
					if (cip != null)
						this.SetInputPanel(cip);
				}
			}
		}

		#endregion

		#region Serializing support

		#region Creation

		internal static InputComponent Create(XmlNode node,
			GaldaZoPanel inputPanel)
		{
			// Maps the XML element name to a new subclass instance. A C# string switch compares
			// ordinally, so "TextBox" does not match "textBox".
			InputComponent component = null;
			switch (node.Name)
			{
				case "button":
					component = new InputButton();
					break;
				case "checkBox":
					component = new InputCheckBox();
					break;
				case "comboBox":
					component = new InputComboBox();
					break;
				case "dataNavigator":
					component = new InputDataNavigator();
					break;
				case "datePicker":
					component = new InputDatePicker();
					break;
				case "groupHeader":
					component = new InputGroupHeader();
					break;
				case "htmlLabel":
					component = new InputHtmlLabel();
					break;
				case "image":
					component = new InputImage();
					break;
				case "label":
					component = new InputLabel();
					break;
				case "maskedTextBox":
					component = new InputMaskedTextBox();
					break;
				case "menu":
					component = new InputMenu();
					break;
				case "numericBox":
					component = new InputNumericBox();
					break;
				case "option":
					component = new InputOption();
					break;
				case "progressBar":
					component = new InputProgressBar();
					break;
				case "radioButton":
					component = new InputRadioButton();
					break;
				case "separator":
					component = new InputSeparator();
					break;
				case "splitButton":
					component = new InputSplitButton();
					break;
				case "textBox":
					component = new InputTextBox();
					break;
				case "timePicker":
					component = new InputTimePicker();
					break;
				case "trackBar":
					component = new InputTrackBar();
					break;
				default:
					// For an unknown name the panel may supply a component through
					// OnControlHostFromXmlNode. With no panel, or when the handler leaves
					// ControlHost null, an ArgumentException naming the element is thrown.
					if (inputPanel != null)
                    {                        
                        ControlHostFromXmlNodeEventArgs e = new ControlHostFromXmlNodeEventArgs(node);
                        inputPanel.OnControlHostFromXmlNode(e);
                        component = e.ControlHost;

                        if (component != null)
							break;
					}
					throw new ArgumentException(string.Format(Strings.Misc.UnknownComponentType, node.Name));
			}
            // Only the name attribute is read here. LoadProperties does not read it, although
            // SaveProperties writes it.
            component.Name = InputUtil.Read(node, "name", string.Empty);
			return component;
		}

		#endregion

		#region Reading

		internal void LoadProperties(XmlNode node, ElementKeys flags)
		{
			// Each ElementKeys flag suppresses one group so that a subclass can handle it itself.
			// An absent attribute mostly resets the property to its default rather than keeping
			// the current value. Tag is the exception: it is set only when non-empty.
			string value = InputUtil.Read(node, "tag", string.Empty);
			if (value.Length > 0)
				this.Tag = value;

			// Text is assigned unless SkipText is set, and the base Text setter throws. A subclass
			// that keeps the base Text must therefore pass SkipText.
			if ((flags & ElementKeys.SkipText) == 0)
				this.Text = InputUtil.Read(node, "text", string.Empty);

			if ((flags & ElementKeys.SkipDisableOnNoData) == 0)
				this.DisableOnNoData = InputUtil.Read(node, "disableOnNoData", true);

			if ((flags & ElementKeys.SkipFont) == 0)
			{        
				value = InputUtil.Read(node, "font", string.Empty);
				if (value.Length > 0)
				{
                    System.ComponentModel.TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                    // Parsed with the invariant culture, as SaveProperties writes it, so a file
                    // written under one culture reads back the same under another.
                    this.Font = (Font)converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
				}
				else
				{
					// A missing font attribute clears the font to null, which is also the value
					// SaveProperties treats as nothing to write.
					this.Font = null;
				}
				this.FontPadding = InputUtil.Read(node, "fontPadding", false);

				// foreColor0x holds eight hex ARGB digits. AllowHexSpecifier maps the top bit into
				// the sign, so "FFFF0000" parses to -65536 and Color.FromArgb gives opaque red
				// again. A decimal ARGB integer under foreColor is used only when the hex
				// attribute is missing.
				value = InputUtil.Read(node, "foreColor0x", string.Empty);
				if (value.Length > 0)
				{
					this.ForeColor = Color.FromArgb(int.Parse(value, NumberStyles.AllowHexSpecifier));
				}
				else
				{
					value = InputUtil.Read(node, "foreColor", string.Empty);
					if (value.Length > 0)
						this.ForeColor = Color.FromArgb(int.Parse(value));
					else
						this.ResetForeColor();
				}
			}

			this.Enabled = InputUtil.Read(node, "enabled", true);

			value = InputUtil.Read(node, "visibility", string.Empty);
			// Enum.Parse expects a member name as written by ToString in SaveProperties, and
			// throws for a name the enum does not define.
			if (value.Length > 0)
				this.Visibility = (Visibility)Enum.Parse(typeof(Visibility), value);
			else
                this.Visibility = Visibility.Visible;

			this.ToolTipText = InputUtil.Read(node, "toolTipText", string.Empty);
			this.ErrorText = InputUtil.Read(node, "errorText", string.Empty);

			if ((flags & ElementKeys.SkipTabStop) == 0)
				this.TabStop = InputUtil.Read(node, "tabStop", false);

			if ((flags & ElementKeys.SkipBreak) == 0)
			{        
				value = InputUtil.Read(node, "break", string.Empty);
				if (value.Length > 0)
				{
					this.Break = (BreakType)Enum.Parse(typeof(BreakType), value);
				}
				else
				{
					this.Break = BreakType.None;
				}
			}

			// elementHeight is applied before height and verticalAlign. Outside initialization,
			// the ElementHeight setter ignores a value while Height is fixed and alignment is
			// Spread. The later Height and VerticalAlign setters may also call ResetElementHeight
			// when the Spread state changes.
			if ((flags & ElementKeys.SkipHeight) == 0)
			{
				value = InputUtil.Read(node, "elementHeight", string.Empty);
				// KeepSize applies only when the attribute is absent: the current element height
				// is kept instead of being reset to the default.
				if (value.Length > 0)
					this.ElementHeight = int.Parse(value);
				else if ((flags & ElementKeys.KeepSize) == 0)
					this.ResetElementHeight();

				value = InputUtil.Read(node, "height", string.Empty);
				if (value.Length > 0)
					this.Height = int.Parse(value);
				else
					this.ResetHeight();

				value = InputUtil.Read(node, "verticalAlign", string.Empty);
				if (value.Length > 0)
					this.VerticalAlign = (InputContentAlignment)Enum.Parse(typeof(InputContentAlignment), value);
				else
					this.VerticalAlign = InputContentAlignment.NotSet;
			}
			if ((flags & ElementKeys.SkipWidth) == 0)
			{
				// Same ordering and KeepSize rule as the height group, applied to widths with
				// HorizontalAlign.
				value = InputUtil.Read(node, "elementWidth", string.Empty);
				if (value.Length > 0)
					this.ElementWidth = int.Parse(value);
				else if ((flags & ElementKeys.KeepSize) == 0)
					this.ResetElementWidth();

				value = InputUtil.Read(node, "width", string.Empty);
				if (value.Length > 0)
					this.Width = int.Parse(value);
				else
					this.ResetWidth();

				value = InputUtil.Read(node, "horizontalAlign", string.Empty);
				if (value.Length > 0)
					this.HorizontalAlign = (InputContentAlignment)Enum.Parse(typeof(InputContentAlignment), value);
				else
					this.HorizontalAlign = InputContentAlignment.NotSet;
			}

			if ((flags & ElementKeys.SkipPadding) == 0)
			{
				value = InputUtil.Read(node, "padding", string.Empty);
				if (value.Length > 0)
				{
                    System.ComponentModel.TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
                    // Padding round-trips through its TypeConverter with the invariant culture,
                    // the same way SaveProperties writes it.
                    this.Padding = (Padding)converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);                    
                }
				else
					this.ResetPadding();
			}
		}

		#endregion

		#region Writing

		internal void SaveProperties(XmlWriter writer, ElementKeys flags)
		{
			// Mirrors LoadProperties with the same skip flags. Each default passed to
			// InputUtil.Write is the value LoadProperties assumes when the attribute is absent, so
			// a save followed by a load restores the same state.
			if ((flags & ElementKeys.SkipName) == 0)
                InputUtil.Write(writer, "name", this.Name, string.Empty);

			// Only a string Tag is saved, because LoadProperties reads Tag back as a string. Tags
			// of other types are not written.
			if (this.Tag is string)
                InputUtil.Write(writer, "tag", (string)this.Tag, string.Empty);

			if ((flags & ElementKeys.SkipText) == 0)
				InputUtil.Write(writer, "text", this.Text, string.Empty);

			if ((flags & ElementKeys.SkipDisableOnNoData) == 0)
				InputUtil.Write(writer, "disableOnNoData", this.DisableOnNoData, true);

			if ((flags & ElementKeys.SkipFont) == 0)
			{
				if (this.Font != null)
				{                    
                    System.ComponentModel.TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
                    string s = converter.ConvertToString(null, CultureInfo.InvariantCulture, this.Font);
                    writer.WriteAttributeString("font", s);
				}
				InputUtil.Write(writer, "fontPadding", this.FontPadding, false);

				if (this.ShouldSerializeForeColor())
				{
					// "X8" pads to eight uppercase hex digits: opaque red, ARGB 0xFFFF0000,
					// becomes "FFFF0000", which LoadProperties parses back.
					writer.WriteAttributeString("foreColor0x", ForeColor.ToArgb().ToString("X8"));
				}
			}

			InputUtil.Write(writer, "enabled", this.Enabled, true);

			// Visibility and Break are written only when they differ from the value LoadProperties
			// assigns when the attribute is absent (Visible and None).
			if (this.Visibility != Visibility.Visible)
			{
				writer.WriteAttributeString("visibility", this.Visibility.ToString());
			}

			InputUtil.Write(writer, "toolTipText", this.ToolTipText, string.Empty);
			InputUtil.Write(writer, "errorText", this.ErrorText, string.Empty);

			if ((flags & ElementKeys.SkipTabStop) == 0)
				InputUtil.Write(writer, "tabStop", this.TabStop, false);

			if ((flags & ElementKeys.SkipBreak) == 0)
			{        
				if (this.Break != BreakType.None)
				{
					writer.WriteAttributeString("break", this.Break.ToString());
				}
			}

			if ((flags & ElementKeys.SkipHeight) == 0)
			{
				// ShouldSerializeElementHeight omits an element height that a fixed Height with
				// Spread alignment would ignore. LoadProperties then resets it, which matches.
				if (this.ShouldSerializeElementHeight())
					writer.WriteAttributeString("elementHeight", this.ElementHeight.ToString());
				if (this.ShouldSerializeHeight())
					writer.WriteAttributeString("height", this.Height.ToString());
				if (this.VerticalAlign != InputContentAlignment.NotSet)
					writer.WriteAttributeString("verticalAlign", this.VerticalAlign.ToString());
			}
			if ((flags & ElementKeys.SkipWidth) == 0)
			{
				if (this.ShouldSerializeElementWidth())
					writer.WriteAttributeString("elementWidth", this.ElementWidth.ToString());
				if (this.ShouldSerializeWidth())
					writer.WriteAttributeString("width", this.Width.ToString());
				if (this.HorizontalAlign != InputContentAlignment.NotSet)
					writer.WriteAttributeString("horizontalAlign", this.HorizontalAlign.ToString());
			}

			if ((flags & ElementKeys.SkipPadding) == 0 && this.ShouldSerializePadding())
			{                
                System.ComponentModel.TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
                string s = converter.ConvertToString(null, CultureInfo.InvariantCulture, this.Padding);                
                writer.WriteAttributeString("padding", s);
            }
		}

		#endregion

		/// <summary>
		/// Per-type hooks for subclasses to read and write their own attributes; the base versions
		/// do nothing.
		/// </summary>
		internal virtual void Load(XmlNode node)
		{ 
			// blank
		}

		internal virtual void Save(XmlWriter writer)
		{ 
			// blank
		}		

		#endregion

		#region IBindableComponent implementation

		BindingContext System.Windows.Forms.IBindableComponent.BindingContext 
		{
			get { return this.BindingContext; }
			set
			{
				// Raises OnBindingContextChanged only on an actual change. The getter returns the
				// effective context, which can be the panel's when none was set here.
				if (this._bindingContext != value)
				{
					this._bindingContext = value;
					this.OnBindingContextChanged();
				}		
			}
		}

		ControlBindingsCollection System.Windows.Forms.IBindableComponent.DataBindings
		{
			get { return this.DataBindings; }
		}

        /// <include file='Designers.xml' path='//Binding[@type="IBindableComponent"]'/>
        [
        C1Description("InputComponent.DataBindings", "Gets a reference to the collection of data bindings for the component."),
        ParenthesizePropertyName(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        C1Category("Data"),
        ]
		public ControlBindingsCollection DataBindings
		{
			get
			{
				if (this._dataBindings == null)
				{
					// The change handler is attached only when ShouldAttachBindingEvents is true.
					// Without it, the item neither copies its source from bindings nor hooks the
					// binding manager.
					this._dataBindings = new ControlBindingsCollection(this);
					if (this.ShouldAttachBindingEvents)
					{
						this._dataBindings.CollectionChanged += new CollectionChangeEventHandler(OnDataBindingsCollectionChanged);
					}
				}
				return this._dataBindings;
			}
		}

        /// <include file='Designers.xml' path='//Binding[@type="IBindableComponent"]'/>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),        
        Bindable(true),        
        C1Description("InputComponent.BoundValue", "Gets or sets the bound data value associated with this component."),
        C1Category("Data")]
        public virtual object BoundValue
		{
			// BoundValue is mapped onto Text; subclasses that bind another value override both
			// accessors.
			get { return this.Text; }
			set
			{
				// Null becomes DBNull. DBNull is IConvertible and converts to an empty string, so
				// a null value sets Text to "".
				if (value == null) value = DBNull.Value;

				// The comparison is against the current Text string, so a non-string value never
				// matches it: int 42 against "42" is unequal and is written again as "42".
				// IConvertible values format with the current culture, so 3.5 becomes "3,5" under
				// a German culture.
				if (!object.Equals(this.BoundValue, value))
				{
					if (value is string)
					{
						this.Text = (string)value;
					}
					else if (value is IConvertible)
					{
						this.Text = ((IConvertible)value).ToString(CultureInfo.CurrentCulture);
					}
					else
					{
						this.Text = string.Empty;
					}
				}
			}
		}

        /// <include file='Designers.xml' path='//Binding[@type="IBindableComponent"]'/>
        [
        RefreshProperties(RefreshProperties.Repaint),
        DefaultValue(null),
        AttributeProvider(typeof(IListSource)),
        C1Description("InputComponent.DataSource", "The data source object for this input component."),
        MergableProperty(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Category("Data")]
        public virtual object DataSource
		{
			get { return this._dataSource; }
			set
			{
				// First tries to bind the new source with the current field. If anything in that
				// path throws, it retries with an empty field, which stores the source with no
				// binding and clears the field name.
				if (this._dataSource != value)
					try
					{
						SetDataSourceAndDataField(value, this.dataFieldName);
					}
					catch
					{
						SetDataSourceAndDataField(value, string.Empty);
					}
			}
		}

        /// <include file='Designers.xml' path='//Binding[@type="IBindableComponent"]'/>
        [
        MergableProperty(false),
        DefaultValue(""),
        Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
        C1Description("InputComponent.DataField", "The field of the data source to which this component is bound."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        C1Category("Data")]
        public virtual string DataField
		{
			get { return this.dataFieldName; }
			set
			{
				if (value == null)
					value = string.Empty;

				// With no source yet, only the name is stored, and it is used once DataSource is
				// set. With a source, the binding is rebuilt; a failure falls back to the source
				// alone with an empty field.
				if (this.dataFieldName != value)
				{
					if (this._dataSource == null)
					{
						this.dataFieldName = value;
					}
					else
						try
						{
							SetDataSourceAndDataField(this._dataSource, value);
						}
						catch
						{
							SetDataSourceAndDataField(this._dataSource, string.Empty);
						}
				}
			}
		}

        /// <include file='Designers.xml' path='//Data[@type="InputComponent"]'/>
        [
        DefaultValue(true),
        C1Description("InputComponent.DisableOnNoData", "Indicates whether the component should be disabled when it is bound to an empty data source, i.e. when CurrencyManager.Count = 0."),        
        C1Category("Behavior")]
		public virtual bool DisableOnNoData
		{
			get { return this.XInputElement.DisableOnNoData; }
			set 
			{
				// Stored on the element. A change re-evaluates the current binding manager so the
				// no-data rule applies immediately.
				if (this.XInputElement.DisableOnNoData != value)
				{
					this.XInputElement.DisableOnNoData = value;
					this.RefreshDataBinding();
				}
			}
		}

		internal ControlBindingsCollection DataBindingsInner
		{ 
			// Raw field that stays null until DataBindings is first read. It lets callers check
			// for bindings without creating a collection.
			get { return this._dataBindings; }
		}

		internal bool HasActiveBinding
		{
			get 
			{
				// True only when GetDataBinding finds the value binding and that binding is
				// currently bound (IsBinding).
				if (this._dataBindings != null)
				{
					Binding binding = GetDataBinding(this._dataBindings);
					if ((binding != null) && binding.IsBinding) 
						return true;
				}

				return false;
			}
		}

		internal BindingContext BindingContextInner
		{
			get { return this._bindingContext; }
		}

		internal BindingContext BindingContext
		{
			get 
			{
				// Resolution order: the explicit context first, then the panel's context, and null
				// when neither exists.
				if (this._bindingContext != null)
					return this._bindingContext;
				else if (this._inputPanel != null)
					return this._inputPanel.BindingContext;

				return null; 
			}			
		}

		internal virtual void OnBindingContextChanged()
		{
			// Re-resolves each binding against the current context. A binding whose source is a
			// BindingSource with no DataSource yet is skipped.
			if (this._dataBindings != null)
			{
				for (int i = 0; i < this._dataBindings.Count; i++)
				{
					Binding binding = this._dataBindings[i];
					BindingSource ds = binding.DataSource as BindingSource;

					if ((ds == null) || (ds.DataSource != null))
						BindingContext.UpdateBinding(this.BindingContext, binding);
				}        
			}

			InputComponentCollection comps = this.GetComponents();
			if (comps != null)
			{
				// Children are notified only when they have no explicit context of their own; a
				// child with its own context is unaffected.
				foreach(InputComponent item in comps)
					if (item.BindingContextInner == null)
						item.OnBindingContextChanged();
			}
		}

		internal virtual Binding GetDataBinding(ControlBindingsCollection dataBindings)
		{
			// The base looks up the binding on BoundValue. Subclasses bound through another
			// property override this, and HasActiveBinding, RefreshBindings and RefreshDataBinding
			// then follow that override.
			return dataBindings["BoundValue"];
		}

		internal virtual void UpdateDataSource(object dataSource, object prevDataSource)
		{
			if (this._dataBindings != null)
			{			
				// Walks backwards because RemoveAt shifts later entries down. Each replacement is
				// appended at the end, beyond the indices still to visit, so it is not processed
				// again.
				for (int i = this._dataBindings.Count - 1; i >= 0; i--)
				{
					Binding binding = this._dataBindings[i];
					// Matches the old source by reference, and rebuilds each match against the new
					// source with the same property name and binding member.
					if (binding.DataSource == prevDataSource)
					{
						this._dataBindings.RemoveAt(i);
						this._dataBindings.Add(new Binding(binding.PropertyName, dataSource, binding.BindingMemberInfo.BindingMember));
					}
				}
			}
		}

		internal void RefreshBindings()
		{
			// Reapplies the no-data enabled state and re-hooks the manager events for the value
			// binding, except at design time, then recurses into child components.
			// RefreshDataBinding does only the first of these steps.
			if (!IsDisposed && (this._dataBindings != null))
			{
				Binding binding = this.GetDataBinding(this._dataBindings);
				if (binding != null)
				{
					System.Windows.Forms.BindingManagerBase bindingManagerBase = binding.BindingManagerBase;
					if (bindingManagerBase != null && (!this.DesignMode))
					{
						this.OnPositionChanged(bindingManagerBase);
						if (this.ShouldAttachBindingEvents)
						{
							this.AttachDataBindingManagerEvents(bindingManagerBase);
						}
					}
				}
			}

			InputComponentCollection comps = this.GetComponents();
			if (comps != null)
			{
				foreach (object item in comps)
					((InputComponent)item).RefreshBindings();
			}
		}

		internal void RefreshDataBinding()
		{
			// Lighter than RefreshBindings: only the enabled state is re-evaluated, and children
			// are not visited. The manager event handlers and the DisableOnNoData setter call it.
			if (!IsDisposed && (this._dataBindings != null))
			{
				Binding binding = this.GetDataBinding(this._dataBindings);
				if (binding != null)
				{
					BindingManagerBase currencyManager = binding.BindingManagerBase;
					if (currencyManager != null && (!this.DesignMode))
					{
						this.OnPositionChanged(currencyManager);						
					}
				}
			}
		}

		void OnPositionChanged(System.Windows.Forms.BindingManagerBase currencyManager)
		{            
			// When DisableOnNoData is on and the list is empty or has no current row (Position
			// -1), the element is disabled. The prior Enabled is saved only on the first such
			// call, so repeated calls cannot overwrite it with false.
			if (this.XInputElement.DisableOnNoData && (currencyManager != null))
			{                                
				if ((currencyManager.Count == 0) ||
						(currencyManager.Position == -1))
				{
					// disable the element while keeping previous state
					if (!this.XInputElement.DisabledAfterBinding)
					{
						this.XInputElement.DisabledAfterBinding = true;
						this.XInputElement.WasEnabled = this.XInputElement.Enabled;
						this.XInputElement.Enabled = false;
					}

					return;
				}
			}				

			// restore initial state
			if (this.XInputElement.DisabledAfterBinding)
			{
				this.XInputElement.DisabledAfterBinding = false;
				this.XInputElement.Enabled = this.XInputElement.WasEnabled;
			}
		}		

		void OnDataBindingsCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			// On removal, the handlers that AttachDataBindingManagerEvents put on the removed
			// binding's manager are unhooked, using the same handler choice by manager type.
			Binding bindingToRemove = e.Element as Binding;
			if (e.Action == CollectionChangeAction.Remove && bindingToRemove != null)
			{
				BindingManagerBase currencyManager = bindingToRemove.BindingManagerBase;
				if (currencyManager != null && !this.DesignMode)
				{
					CurrencyManager dataManager = currencyManager as CurrencyManager;
					if (dataManager != null)
					{
						dataManager.ItemChanged -= new ItemChangedEventHandler(OnItemChanged);
					}
					else
						currencyManager.PositionChanged -= new EventHandler(OnPositionChanged);
				}
			}
            
			Binding binding = this.GetDataBinding(this.DataBindings);

			if (binding != null)
			{
				// Proceeds only when the event carries no binding or carries the current value
				// binding. A change to another binding while a value binding exists does nothing
				// further.
				if (bindingToRemove == null || binding == bindingToRemove)
				{
					if (this.ShouldUpdateDataSource)
					{
						this._dataSource = binding.DataSource;
						this.dataFieldName = binding.BindingMemberInfo.BindingMember;                        
					}

					// At design time the manager is not hooked; the source and field are still
					// copied above.
					System.Windows.Forms.BindingManagerBase currencyManager = binding.BindingManagerBase;
					if (currencyManager != null && (!this.DesignMode))
					{
						this.AttachDataBindingManagerEvents(currencyManager);
						this.OnPositionChanged(currencyManager);
						return;
					}
				}
			}
			else
			{
				// With no value binding left, the source and field are cleared, and the null
				// manager restores any binding-driven disable.
				if (this.ShouldUpdateDataSource)
				{
					this._dataSource = null;
					this.dataFieldName = "";
				}

				this.OnPositionChanged(null);
			}
		}

		void AttachDataBindingManagerEvents(System.Windows.Forms.BindingManagerBase binding)
		{
			// Removing before adding stops repeated calls from stacking handlers, because
			// delegates for the same target and method compare equal. A CurrencyManager is watched
			// through ItemChanged and any other manager through PositionChanged.
			CurrencyManager dataManager = binding as CurrencyManager;
			if (dataManager != null)
			{
				dataManager.ItemChanged -= new ItemChangedEventHandler(OnItemChanged);
				dataManager.ItemChanged += new ItemChangedEventHandler(OnItemChanged);
			}
			else
			{
				binding.PositionChanged -= new EventHandler(OnPositionChanged);
				binding.PositionChanged += new EventHandler(OnPositionChanged);
			}
		}

		void SetDataSourceAndDataField(object dataSource, string dataField)
		{
			// Looks up "BoundValue" directly, not through GetDataBinding, and drops that binding
			// first.
			if (this._dataBindings != null)
			{
				Binding binding = this._dataBindings["BoundValue"];
				if (binding != null)
				{
					this._dataBindings.Remove(binding);
				}
			}

			// A binding is added only when both the source and the field are present. Adding it
			// raises CollectionChanged, whose handler records the source and field. Otherwise the
			// pair is stored as given, so a source set with field "" is remembered for a later
			// DataField.
			if ((dataSource != null) && (dataField.Length > 0))
			{
				this.DataBindings.Add(new Binding("BoundValue", dataSource, dataField));
			}
			else
			{
				this._dataSource = dataSource;
				this.dataFieldName = dataField;
			}
		}

		/// <summary>
		/// Both manager event adapters just call RefreshDataBinding, so position moves and item
		/// changes apply the same no-data rule.
		/// </summary>
		void OnPositionChanged(object sender, EventArgs e)
		{
			this.RefreshDataBinding();
		}

		void OnItemChanged(object sender, ItemChangedEventArgs e)
		{
			this.RefreshDataBinding();
		}

		#endregion

		#region Properties

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDisposed
		{
			// Set once at the end of a disposing Dispose. Each Raise method checks it and fires
			// nothing afterwards.
			get { return this._isDisposed; }
		}

        /// <include file='Designers.xml' path='//Group[@name="Appearance"]'/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public GaldaZoPanel InputPanel
		{
			get { return this._inputPanel; }
			internal set 
			{ 
				// A null value is ignored, so the panel cannot be cleared through this setter. Any
				// other value goes through SetInputPanel.
				if (value != null) 
					this.SetInputPanel(value); 
			}
		}

        /// <include file='Designers.xml' path='//Group[@name="Appearance"]'/>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public object Parent
		{
			// Returns the owner, which is either the panel or a containing component.
			get { return this._owner; }
		}

        /// <include file='Designers.xml' path='//Group[@name="Appearance"]'/>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool Focused
		{
			get { return this._inputElement.IsFocused; }
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[Browsable(false)]
		public string Name
		{
			get 
			{ 
				// When a designer sites the component, the site name wins, so Name and ID can
				// differ. The setter always writes the unsited name and turns null into an empty
				// string.
				if (this.Site == null)
					return this._name;

				return this.Site.Name; 
			}
			set { this._name = value != null ? value : string.Empty; }
		}

        internal string ID
		{
			get { return this._name; }
		}

        /// <include file='Designers.xml' path='//Layout[@type="InputComponent"]'/>
		[Localizable(true)]
		[C1Description("InputComponent.ElementHeight", "The height of the inner element.")]
        [C1Category("Layout")]
        public virtual int ElementHeight
		{
			get { return this._elementHeight; }
			set
			{
				// Outside initialization, a non-negative value is ignored while Height is fixed
				// and the effective vertical alignment is Spread. Example: with Height 40 and
				// VerticalAlign NotSet resolving to Spread, setting 20 leaves the element height
				// unchanged.
				if (!this.Initializing
					&& value >= 0
					&& this.Height >= 0
					&& this.EffectiveVerticalAlign == InputContentAlignment.Spread)
					return;

				this._elementHeight = value;
				// Any negative value, such as -5, is kept as-is in the field but reaches the
				// element as -1. That branch skips UpdateHW and SetDirty.
				if (value < 0)
					this.XInputElement.ElementHeight = -1;
				else
				{                    
					this.XInputElement.UpdateHW();
					this.XInputElement.SetDirty();
				}
			}
		}

		protected virtual bool ShouldSerializeElementHeight()
		{
			// Example: ElementHeight 20 with Height 40 under Spread returns false and is not
			// written; the same value with Height -1 returns true.
			return this.ElementHeight != DefaultElementHeight 
				// do not write ElementHeight if it is ignored anyway
				&& (this.Height == -1 || this.EffectiveVerticalAlign != InputContentAlignment.Spread);
		}

		protected virtual void ResetElementHeight()
		{
			this.ElementHeight = DefaultElementHeight;
		}

		protected virtual int DefaultElementHeight
		{
			// -1 is the shared default for both the element sizes and the outer sizes. Subclasses
			// override these to choose other defaults, which changes what ShouldSerialize omits.
			get { return -1; }
		}

        /// <include file='Designers.xml' path='//Layout[@type="InputComponent"]'/>
		[C1Description("InputComponent.ElementWidth", "The width of the inner element.")]
        [Localizable(true)]
        [C1Category("Layout")]
        public virtual int ElementWidth
		{
			get { return this._elementWidth; }
			set
			{
				// Same guard as ElementHeight, using Width and the effective horizontal alignment.
				if (!this.Initializing
					&& value >= 0
					&& this.Width >= 0
					&& this.EffectiveHorizontalAlign == InputContentAlignment.Spread)
					return;

				this._elementWidth = value;
				if (value < 0)
					this.XInputElement.ElementWidth = -1;
				else
				{
					this.XInputElement.UpdateHW();
					this.XInputElement.SetDirty();
				}
			}
		}

		protected virtual bool ShouldSerializeElementWidth()
		{
			return this.ElementWidth != DefaultElementWidth
				// do not write ElementWidth if it is ignored anyway
				&& (this.Width == -1 || this.EffectiveHorizontalAlign != InputContentAlignment.Spread);
		}

		protected virtual void ResetElementWidth()
		{
			this.ElementWidth = DefaultElementWidth;
		}

		protected virtual int DefaultElementWidth
		{
			get { return -1; }
		}

        /// <include file='Designers.xml' path='//Layout[@type="InputComponent"]'/>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("InputComponent.Height", "The height of the component. Set to -1 to let the component calculate it automatically.")]
		[Localizable(true)]
        [C1Category("Layout")]
        public virtual int Height
		{
			get { return this._height; }
			set
			{
				bool impactElementHeight = false;
				// The < comparisons bind tighter than ^, and ^ binds tighter than &&, so this
				// detects a sign change of Height outside initialization. Example: Height -1 to 40
				// under Spread sets the flag.
				if (!this.Initializing && this.Height < 0 ^ value < 0)
				{
					impactElementHeight = (this.EffectiveVerticalAlign == InputContentAlignment.Spread);
				}

				this._height = value;
				if (value < 0)
					this.XInputElement.Height = -1;
				else
				{
					this.XInputElement.UpdateHW();
					this.XInputElement.SetDirty();
				}

				// The reset runs after _height is updated. The default -1 is negative, so it
				// passes the ElementHeight guard and is stored.
				if (impactElementHeight)
					this.ResetElementHeight();
			}
		}

		protected virtual bool ShouldSerializeHeight()
		{
			return this.Height != DefaultHeight;
		}

		protected virtual void ResetHeight()
		{
			this.Height = DefaultHeight;
		}

		protected virtual int DefaultHeight
		{
			get { return -1; }
		}

        /// <include file='Designers.xml' path='//Layout[@type="InputComponent"]'/>
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("InputComponent.Width", "The width of the component. Set to -1 to have the component calculate it automatically.")]
        [Localizable(true)]
        [C1Category("Layout")]
        public virtual int Width
		{
			get { return this._width; }
			set
			{
				bool impactElementWidth = false;
				// Mirrors the Height setter: a sign change of Width under Spread alignment resets
				// ElementWidth afterwards.
				if (!this.Initializing && this.Width < 0 ^ value < 0)
				{
					impactElementWidth = (this.EffectiveHorizontalAlign == InputContentAlignment.Spread);
				}

				this._width = value;
				if (value < 0)
					this.XInputElement.Width = -1;
				else
				{
					this.XInputElement.UpdateHW();
					this.XInputElement.SetDirty();
				}

				if (impactElementWidth)
					this.ResetElementWidth();
			}
		}

		protected virtual bool ShouldSerializeWidth()
		{
			return this.Width != DefaultWidth;
		}

		protected virtual void ResetWidth()
		{
			this.Width = DefaultWidth;
		}

		protected virtual int DefaultWidth
		{
			get { return -1; }
		}

        /// <include file='Designers.xml' path='//Group[@name="Layout"]'/>		
		[C1Description("InputComponent.HorizontalAlign", "Gets or sets how content is horizontally aligned within the InputComponent.")]
		[DefaultValue(InputContentAlignment.NotSet)]
        [Localizable(true)]
		[RefreshProperties(RefreshProperties.Repaint)]
        [C1Category("Layout")]
		public virtual InputContentAlignment HorizontalAlign
		{
			get { return this._style.HorizontalAlign; }
			set
			{
				// During initialization the value is stored with no side effects. Afterwards,
				// ElementWidth is reset whenever the effective alignment moves into or out of
				// Spread. Example: NotSet, which resolves to Spread, to Center resets it; Left to
				// Center does not.
				if (this.Initializing)
				{
					this._style.HorizontalAlign = value;
					return;
				}
				bool impactElementWidth = this.EffectiveHorizontalAlign == InputContentAlignment.Spread;
				this._style.HorizontalAlign = value;
				if (impactElementWidth ^ this.EffectiveHorizontalAlign == InputContentAlignment.Spread)
					this.ResetElementWidth();
			}
		}

		protected virtual InputContentAlignment NotSetHorizontalAlign
		{
			// NotSet resolves to this value. Subclasses override it to change the alignment an
			// unset item effectively gets.
			get { return InputContentAlignment.Spread; }
		}

		internal InputContentAlignment EffectiveHorizontalAlign
		{
			get
			{
				// Every Spread check in the sizing guards reads this resolved alignment, not the
				// raw one.
				InputContentAlignment align = this.HorizontalAlign;
				if (align == InputContentAlignment.NotSet)
					align = this.NotSetHorizontalAlign;
				return align;
			}
		}

        /// <include file='Designers.xml' path='//Layout[@type="InputComponent"]'/>
        [
        RefreshProperties(RefreshProperties.Repaint),
        DefaultValue(InputContentAlignment.NotSet),
        C1Description("InputComponent.VerticalAlign", "Gets or sets how content is vertically aligned within the InputComponent."),
		C1Category("Layout"),
        Localizable(true)]
		public virtual InputContentAlignment VerticalAlign
		{
			get { return this._style.VerticalAlign; }
			set
			{
				// Same rule as HorizontalAlign, applied to vertical alignment and ElementHeight.
				if (this.Initializing)
				{
					this._style.VerticalAlign = value;
					return;
				}
				bool impactElementHeight = this.EffectiveVerticalAlign == InputContentAlignment.Spread;
				this._style.VerticalAlign = value;
				if (impactElementHeight ^ this.EffectiveVerticalAlign == InputContentAlignment.Spread)
					this.ResetElementHeight();
			}
		}

		protected virtual InputContentAlignment NotSetVerticalAlign
		{
			get { return InputContentAlignment.Spread; }
		}

		internal InputContentAlignment EffectiveVerticalAlign
		{
			get
			{
				InputContentAlignment align = this.VerticalAlign;
				if (align == InputContentAlignment.NotSet)
					align = this.NotSetVerticalAlign;
				return align;
			}
		}

        /// <include file='Designers.xml' path='//Layout[@type="InputComponent"]'/>
		[C1Description("InputComponent.Padding", "Specifies padding within the input component.")]
        [C1Category("Layout")]
        [Localizable(true)]
        public virtual Padding Padding
		{
			get { return this._padding; }
			set
			{
				// Equal values are skipped. A change recomputes sizes and marks the element for
				// repaint.
				if (this._padding != value)
				{
					this._padding = value;
					this.XInputElement.UpdateHW();
					this.XInputElement.SetDirty();
				}
			}
		}

        /// <include file='Designers.xml' path='//Layout[@type="InputComponent"]'/>
        protected bool ShouldSerializePadding()
		{
			return this.Padding != DefaultPadding;
		}

        /// <include file='Designers.xml' path='//Layout[@type="InputComponent"]'/>
		protected void ResetPadding()
		{
			this.Padding = DefaultPadding;
		}

		protected virtual Padding DefaultPadding
		{
			// A new Padding on each call. Padding is a struct, so the comparison in
			// ShouldSerializePadding is by value.
			get { return new Padding(0); }
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Category("Behavior")]
		[DefaultValue(true)]
		[C1Description("InputComponent.Enabled", "Indicates whether the component can respond to user interaction.")]
		public virtual bool Enabled
		{
			get
			{
				// While the element is disabled by the no-data rule, Enabled reads and writes
				// WasEnabled. Example: with an empty list, setting false stores WasEnabled false,
				// and the element stays disabled after rows arrive.
				if (this.XInputElement.DisabledAfterBinding)
					return this.XInputElement.WasEnabled;

				return this.XInputElement.Enabled;
			}
			set
			{
				if (this.XInputElement.DisabledAfterBinding)
					this.XInputElement.WasEnabled = value;
				else
					this.XInputElement.Enabled = value;
			}
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[DefaultValue(Visibility.Visible)]
		[C1Category("Behavior")]
		[C1Description("InputComponent.Visibility", "The display state of the component.")]
		public virtual Visibility Visibility
		{
			get { return this._visibility; }
			set
			{
				if (this._visibility != value)
				{
					this._visibility = value;
					// In design mode, or before a panel is attached, the element stays visible
					// whatever the value. Otherwise only Visible shows it. SetDirty follows so the
					// layout picks up the change.
					this.XInputElement.Visible = this._inputPanel == null || this._inputPanel.InDesignMode ? 
						true : (value == Visibility.Visible);
					this.XInputElement.SetDirty();
				}
			}
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[DefaultValue(true)]
		[C1Description("InputComponent.TabStop", "Indicates whether the user can give the focus to this component using the TAB key.")]
		[C1Category("Behavior")]
		public virtual bool TabStop
		{
			// TabStop and Break live on the element and are written without a change check.
			get { return this._inputElement.TabStop; }
			set { this._inputElement.TabStop = value; }
		}

        /// <include file='Designers.xml' path='//Layout[@type="InputComponent"]'/>
		[Localizable(true)]
		[DefaultValue(BreakType.Row)]
		[C1Description("InputComponent.Break", "Specifies how the layout should break the flow after the component.")]
        [C1Category("Layout")]
        public virtual BreakType Break
		{
			get { return this._inputElement.Break; }
			set { this._inputElement.Break = value; }
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Description("InputComponent.ToolTip", "The text that appears as a ToolTip for this component (may include HTML tags).")]
		[Editor(typeof (C1.Win.GaldaZoPanel.Design.ToolTipEditor), 
			typeof(System.Drawing.Design.UITypeEditor))]
		[DefaultValue("")]
		[Localizable(true)]
		[C1Category("Behavior")]
		public virtual string ToolTipText
		{
			get { return XInputElement.ToolTipText; }
			set
			{
				// Null becomes empty. Only an actual change updates the element and refreshes the
				// tooltip.
				if (value == null)
					value = string.Empty;
				if (value != this.ToolTipText)
				{
					this.XInputElement.ToolTipText = value;
					this.UpdateToolTip();
				}
			}
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[DefaultValue("")]
		[Editor(typeof (C1.Win.GaldaZoPanel.Design.ToolTipEditor), 
			typeof(System.Drawing.Design.UITypeEditor))]
		[C1Description("InputComponent.ErrorText", "Error description string with optional HTML tags.")]
		[Localizable(true)]
		[C1Category("Behavior")]
		public virtual string ErrorText
		{
			get { return this.XInputElement.ErrorText; }
			set
			{
				// Null becomes empty. The tooltip is not refreshed here; UpdateToolTip prefers a
				// non-empty error text the next time it runs.
				if (value == null)
					value = string.Empty;
				if (value != this.ErrorText)
				{
					this.XInputElement.ErrorText = value;
				}
			}
		}

        /// <include file='Designers.xml' path='//Data[@type="InputComponent"]'/>
		[Localizable(false)]
		[DefaultValue(null)]
		[Bindable(true)]
		[C1Description("InputComponent.Tag", "User-defined data associated with the object.")]
		[TypeConverter(typeof(StringConverter))]
		[C1Category("Data")]
		public object Tag
		{
			get { return this.XInputElement.Tag; }
			set { this.XInputElement.Tag = value; }
		}

        /// <include file='Designers.xml' path='//Appearance[@type="InputComponent"]'/>
        [
        DefaultValue(""),
        Localizable(true),
        Bindable(true),
        C1Description("InputComponent.Text", "The text associated with this component."),
        C1Category("Appearance")]
        public virtual string Text
		{
			// The base Text is always empty, and setting it throws NotSupportedException.
			// Subclasses that hold text override both accessors.
			get { return ""; }
			set { throw new NotSupportedException(Strings.Misc.SettingTextNotSupported); }
		}

        /// <include file='Designers.xml' path='//Layout[@type="InputComponent"]'/>
        [
        C1Description("InputComponent.Bounds", "Gets the position of the component within its parent."),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Rectangle Bounds
        {
            // Read from the element, so the position reflects the element's last layout pass.
            get { return this.XInputElement.Bounds; }
        }

        /// <include file='Designers.xml' path='//Binding[@type="IBindableComponent"]'/>
        [
        DefaultValue(null),
        Localizable(true),
        C1Description("InputComponent.Font", "The Font used by the InputComponent."),
        C1Category("Appearance")
        ]
		public System.Drawing.Font Font
		{
			// Font, FontPadding and ForeColor live in the shared style. A null Font or Color.Empty
			// means none is set.
			get { return this._style.Font; }
			set { this._style.Font = value; }
		}

        /// <include file='Designers.xml' path='//Appearance[@type="InputComponent"]'/>
		[Localizable(true)]
		[DefaultValue(false)]
		[C1Description("InputComponent.FontPadding", "Indicates whether the InputComponent should use padding to avoid text clipping.")]
		[C1Category("Appearance")]
		public virtual bool FontPadding
		{
			get { return this._style.FontPadding; }
			set { this._style.FontPadding = value; }
		}

        /// <include file='Designers.xml' path='//Appearance[@type="InputComponent"]'/>
		[C1Category("Appearance")]
		[C1Description("InputComponent.ForeColor", "The Color used to display text in the InputComponent.")]
		public Color ForeColor
		{
			get { return this._style.ForeColor; }
			set { this._style.ForeColor = value; }
		}

        /// <include file='Designers.xml' path='//Appearance[@type="InputComponent"]'/>
		protected bool ShouldSerializeForeColor()
		{
			// ForeColor is serialized only when it is not Color.Empty; ResetForeColor returns it
			// to that state.
			return !this.ForeColor.IsEmpty;
		}

        /// <include file='Designers.xml' path='//Appearance[@type="InputComponent"]'/>
		protected void ResetForeColor()
		{
			this.ForeColor = Color.Empty;
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
        [C1Description("InputComponent.Validating", "Fires to validate the contents of a component before it loses focus."), 
        C1Category("Focus")]
        public event System.ComponentModel.CancelEventHandler Validating;

		/// <summary>
		/// Standard pattern: the overridable On methods invoke the event, and the internal Raise
		/// methods, called from the element side, skip everything once the item is disposed.
		/// </summary>
		protected virtual void OnValidating(System.ComponentModel.CancelEventArgs e)
		{
			if (Validating != null)
				Validating(this, e);
		}

		internal void RaiseValidating(System.ComponentModel.CancelEventArgs e)
		{
			// InValidating is true only while the Validating handlers run. Nothing is raised when
			// the item is disposed or has no element.
			if (!this.IsDisposed && this._inputElement != null)
			{
				this._inputElement.InValidating = true;
				OnValidating(e);
				this._inputElement.InValidating = false;
			}
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Description("InputComponent.Validated", "Fires after the contents of a component have been validated."), 
        C1Category("Focus")]
        public event System.EventHandler Validated;

		protected virtual void OnValidated(EventArgs e)
		{
			if (Validated != null)
				Validated(this, e);
		}

		internal void RaiseValidated(EventArgs e)
		{
			if (!this.IsDisposed)
				OnValidated(e);
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Description("InputComponent.KeyDown", "Fires when a key is pressed while the component has focus."),
		C1Category("Key")]
		public event System.Windows.Forms.KeyEventHandler KeyDown;

		protected virtual void OnKeyDown(KeyEventArgs e)
		{
			if (KeyDown != null)
				KeyDown(this, e);
		}

		internal void RaiseKeyDown(KeyEventArgs e)
		{
			if (!this.IsDisposed)
				OnKeyDown(e);
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Description("InputComponent.KeyPress", "Fires when a key is pressed while the component has focus."),
		C1Category("Key")]
		public event System.Windows.Forms.KeyPressEventHandler KeyPress;

		protected virtual void OnKeyPress(KeyPressEventArgs e)
		{
			if (KeyPress != null)
				KeyPress(this, e);
		}

		internal void RaiseKeyPress(KeyPressEventArgs e)
		{
			if (!this.IsDisposed)
				OnKeyPress(e);
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Description("InputComponent.KeyUp", "Fires when a key is released while the component has focus."),
		C1Category("Key")]
		public event System.Windows.Forms.KeyEventHandler KeyUp;

		protected virtual void OnKeyUp(KeyEventArgs e)
		{
			if (KeyUp != null)
				KeyUp(this, e);
		}

		internal void RaiseKeyUp(KeyEventArgs e)
		{
			if (!this.IsDisposed)
				OnKeyUp(e);
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Description("InputComponent.GotFocus", "Fires when the component receives the focus."), 
        C1Category("Focus")]
        public event System.EventHandler GotFocus;

		protected virtual void OnGotFocus(EventArgs e)
		{
			if (GotFocus != null)
				GotFocus(this, e);
		}

		internal void RaiseGotFocus()
		{
			if (!this.IsDisposed)
				OnGotFocus(EventArgs.Empty);
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Description("InputComponent.LostFocus", "Fires when the component loses the focus."), 
        C1Category("Focus")]
        public event System.EventHandler LostFocus;

		protected virtual void OnLostFocus(EventArgs e)
		{
			if (LostFocus != null)
				LostFocus(this, e);
		}

		internal void RaiseLostFocus()
		{
			if (!this.IsDisposed)
				OnLostFocus(EventArgs.Empty);
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Description("InputComponent.Click", "Fires when the component is clicked."),
		C1Category("Action")]
		public event System.EventHandler Click;

		protected virtual void OnClick(EventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		internal void RaiseClick(bool releaseCapture)
		{
			// When releaseCapture is true, mouse capture is released before the Click handlers
			// run.
			if (!this.IsDisposed)
			{
				if (releaseCapture)
					MouseCapture.ReleaseCapture();
				OnClick(EventArgs.Empty);
			}
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Description("InputComponent.DoubleClick", "Fires when the component is double-clicked."),
		C1Category("Action")]
		public event System.EventHandler DoubleClick;

		protected virtual void OnDoubleClick(EventArgs e)
		{
			if (DoubleClick != null)
				DoubleClick(this, e);
		}

		internal void RaiseDoubleClick(bool releaseCapture)
		{
			// Same capture handling as RaiseClick, for double clicks.
			if (!this.IsDisposed)
			{
                if (releaseCapture)
					MouseCapture.ReleaseCapture();
				OnDoubleClick(EventArgs.Empty);
			}
		}

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		[C1Description("InputComponent.ContextMenuShowing", "Fires when the context menu should appear."),
		C1Category("Behavior")]
		public event ContextMenuShowingEventHandler ContextMenuShowing;

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
		protected virtual void OnContextMenuShowing(ContextMenuShowingEventArgs e)
		{
			if (ContextMenuShowing != null)
				ContextMenuShowing(this, e);
		}

		internal void RaiseContextMenuShowing(ContextMenuShowingEventArgs e)
		{
			if (!this.IsDisposed)
			{
				OnContextMenuShowing(e);
			}
		}

		#region Events

        /// <include file='Designers.xml' path='//Appearance[@type="TextChanged"]'/>
		[C1Description("InputComponent.TextChanged", "Fires when the value of the Text property changes."),
		C1Category("PropertyChanged", "Property Changed")]
		public event System.EventHandler TextChanged;

		protected virtual void OnTextChanged(EventArgs e)
		{
			if (TextChanged != null)
				TextChanged(this, e);
		}

        /// <include file='Designers.xml' path='//Appearance[@type="TextChanged"]'/>
		internal virtual void RaiseTextChanged()
		{
			// A Text change also raises BoundValueChanged, because BoundValue maps to Text.
			// Windows Forms bindings watch the PropertyChanged-named event to push the value back
			// to the source.
			if (!this.IsDisposed)
			{
				this.OnTextChanged(EventArgs.Empty);
				this.RaiseBoundValueChanged(EventArgs.Empty);
			}
		}

        /// <include file='Designers.xml' path='//Data[@type="DataChanged"]'/>
        [C1Description("InputComponent.BoundValueChanged", "Fires when the value of the BoundValue property changes."),
        C1Category("PropertyChanged", "Property Changed")]
        public event System.EventHandler BoundValueChanged;

        protected virtual void OnBoundValueChanged(EventArgs e)
        {
            if (BoundValueChanged != null)
                BoundValueChanged(this, e);
        }

        /// <include file='Designers.xml' path='//Data[@type="DataChanged"]'/>
        internal void RaiseBoundValueChanged(EventArgs e)
		{
			if (!this.IsDisposed)
			{
				this.OnBoundValueChanged(EventArgs.Empty);
			}
		}

        /// <include file='Designers.xml' path='//Action[@type="ChangeAction"]'/>
		[C1Description("InputComponent.ChangeCommitted", "Fires when the user commits changes to the component contents."),
		C1Category("Behavior")]
		public event System.EventHandler ChangeCommitted;

        /// <include file='Designers.xml' path='//Action[@type="ChangeAction"]'/>
        protected virtual void OnChangeCommitted(EventArgs e)
		{
			if (ChangeCommitted != null)
				ChangeCommitted(this, e);
		}

        /// <include file='Designers.xml' path='//Action[@type="ChangeAction"]'/>
        internal void RaiseChangeCommitted()
		{
			if (!this.IsDisposed)
			{
				this.OnChangeCommitted(EventArgs.Empty);
			}
		}

        /// <include file='Designers.xml' path='//Action[@type="ChangeAction"]'/>
		[C1Description("InputComponent.ChangeCanceled", "Fires when the user cancels changes to the component contents."),
		C1Category("Behavior")]
		public event System.EventHandler ChangeCanceled;

        /// <include file='Designers.xml' path='//Action[@type="ChangeAction"]'/>
        protected virtual void OnChangeCanceled(EventArgs e)
		{
			if (ChangeCanceled != null)
				ChangeCanceled(this, e);
		}

        /// <include file='Designers.xml' path='//Action[@type="ChangeAction"]'/>
        internal void RaiseChangeCanceled()
		{
			if (!this.IsDisposed)
			{
				this.OnChangeCanceled(EventArgs.Empty);
			}
		}

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
		[C1Description("InputComponent.MouseDown", "Fires when the user presses a mouse button on the component."),
		C1Category("Mouse")]
		public event System.Windows.Forms.MouseEventHandler MouseDown;

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
        protected virtual void OnMouseDown(MouseEventArgs e)
		{
			if (MouseDown != null)
				MouseDown(this, e);
		}

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
        internal virtual void RaiseMouseDown(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				OnMouseDown(e);
			}
		}

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
		[C1Description("InputComponent.MouseMove", "Fires when the user moves the mouse over the component."),
		C1Category("Mouse")]
		public event System.Windows.Forms.MouseEventHandler MouseMove;

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
        protected virtual void OnMouseMove(MouseEventArgs e)
		{
			if (MouseMove != null)
				MouseMove(this, e);
		}

		internal void RaiseMouseMove(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				OnMouseMove(e);
			}
		}

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
		[C1Description("InputComponent.MouseUp", "Fires when the user releases a mouse button over the component."),
		C1Category("Mouse")]
		public event System.Windows.Forms.MouseEventHandler MouseUp;

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
        protected virtual void OnMouseUp(MouseEventArgs e)
		{
			if (MouseUp != null)
				MouseUp(this, e);
		}

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
        internal void RaiseMouseUp(MouseEventArgs e)
		{
			if (!this.IsDisposed)
			{
				OnMouseUp(e);
			}
		}

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
		[C1Description("InputComponent.MouseEnter", "Fires when the mouse enters the bounds of a component."),
		C1Category("Mouse")]
		public event System.EventHandler MouseEnter;

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
        protected virtual void OnMouseEnter(EventArgs e)
		{
			if (MouseEnter != null)
				MouseEnter(this, e);
		}

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
        internal void RaiseMouseEnter(EventArgs e)
		{
			if (!this.IsDisposed)
			{
				OnMouseEnter(e);
			}
		}

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
		[C1Description("InputComponent.MouseLeave", "Fires when the mouse leaves the bounds of a component."),
		C1Category("Mouse")]
		public event System.EventHandler MouseLeave;

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
        protected virtual void OnMouseLeave(EventArgs e)
		{
			if (MouseLeave != null)
				MouseLeave(this, e);
		}

        /// <include file='Designers.xml' path='//Action[@type="MouseAction"]'/>
        internal void RaiseMouseLeave(EventArgs e)
		{
			if (!this.IsDisposed)
			{
				OnMouseLeave(e);
			}
		}

		#endregion

		#region Methods

        /// <include file='Designers.xml' path='//Behavior[@type="InputComponent"]'/>
        public virtual bool Focus()
        {
            // Delegates to the element, which focuses only when available; its result is returned.
            return this.XInputElement.FocusIfAvailable(false);
        }

        #endregion

		internal void ResetLayout()
		{
			// Outer sizes and alignments go first and element sizes last, so any resets triggered
			// on the way are overridden and all six end at their defaults. The final UpdateHW is
			// needed because setting -1 takes the branch that skips it.
			this.ResetWidth();
			this.ResetHeight();
			this.HorizontalAlign = InputContentAlignment.NotSet;
			this.VerticalAlign = InputContentAlignment.NotSet;
			this.ResetElementWidth();
			this.ResetElementHeight();
			this.XInputElement.UpdateHW();
		}

		internal virtual Control ContainedControl
		{
			// Items that host a Windows Forms control return it here, and UpdateToolTip attaches
			// the tooltip text to that control.
			get { return null; }
		}

		internal virtual bool ShouldAttachBindingEvents
		{
			// Returning false keeps DataBindings from hooking CollectionChanged and
			// RefreshBindings from hooking manager events.
			get { return true; }
		}

		internal virtual bool ShouldUpdateDataSource
		{
			// When false, binding changes no longer overwrite _dataSource and dataFieldName.
			get { return true; }
		}

		internal virtual bool SupportDoubleClick
		{
			// Capability flags that default to true; subclasses override them to opt out.
			get { return true; }
		}

		internal virtual bool SupportMouseEvents
		{
			get { return true; }
		}

		internal virtual bool HorizontallySizable
		{
			get { return true; }
		}

		internal virtual bool VerticallySizable
		{
			get { return true; }
		}

		/// <summary>
		/// Called by SetInputPanel after the panel has finished initializing; the base does
		/// nothing.
		/// </summary>
		internal virtual void UpdateReadOnly()
		{
		}

		internal bool IsReadOnly
		{
			get 
			{ 
				// The panel's read-only setting wins. Otherwise the element's binding-driven
				// read-only flag decides.
				bool readOnly = this._inputPanel != null ? this._inputPanel.ReadOnly : false;
				if (!readOnly)
					readOnly = this.XInputElement.ElementReadOnlyByBinding;
				return readOnly; 
			}
		}	

		internal void UpdateToolTip()
		{
			// Runs only when the panel shows tooltips. A contained control gets the error text
			// when it is non-empty, otherwise the tooltip text, and the panel then refreshes its
			// own tooltip.
			if (this._inputPanel != null && this._inputPanel.ShowToolTips)
			{
				if (this.ContainedControl != null)
				{
					string toolTipText = this.ErrorText.Length > 0 ? this.ErrorText : this.ToolTipText;
					_inputPanel.SetToolTip(this.ContainedControl, toolTipText);
				}
				this._inputPanel.UpdateToolTip();
			}
		}

		#region Support for elements

		internal CustomStyle Style
		{
			get { return this._style; }
		}

		internal bool Initializing
		{
			get 
			{ 
				// True before any panel is attached or while the panel initializes. The layout
				// setters skip their Spread guards and resets in that state, so loaded values are
				// stored as given.
				return _inputPanel == null 
					|| _inputPanel.Initializing; 
			}
		}

		internal XInputElement XInputElement
		{
			// Assigned by the subclass in CreateElement and disposed in Dispose.
			get { return this._inputElement; }
			set { this._inputElement = value; }
		}

		#endregion

		#endregion
	}

	#endregion
}
