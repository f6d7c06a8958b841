namespace C1.Win.C1SuperTooltip
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.ComponentModel.Design;
	using System.ComponentModel.Design.Serialization;
	using System.Drawing;
	using System.Windows.Forms;
	using C1.Util.Licensing;
	using System.Reflection;
	using C1.Win.Localization;

	/// <summary>
	/// Represents a component that provides user interface for indicating that a control on form has an error
	/// associated with it.
	/// </summary>
	[ToolboxItem(true), ToolboxItemFilter("System.Windows.Forms")]
	[LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
	[Designer("C1.Win.C1SuperTooltip.Design.C1SuperErrorProviderDesigner, C1.Win.C1SuperTooltip.4.Design, Version=4.0.20211.495")]
	[ToolboxBitmap(typeof(C1SuperErrorProvider), "C1SuperErrorProvider.png")]
	[C1Description(typeof(Strings), "EP.C1SuperErrorProvider", "Represents a component that provides user interface for indicating that a control on form has an error associated with it.")]
	[ComplexBindingProperties("DataSource", "DataMember")]
	[ProvideProperty("Error", typeof(Control))]
	[ProvideProperty("IconAlignment", typeof(Control))]
	[ProvideProperty("IconPadding", typeof(Control))]
	public class C1SuperErrorProvider : Component, IExtenderProvider, ISupportInitialize
	{
		#region Fields

		private const int DefaultBlinkCount = 5; // times
		private const int DefaultBlinkRate = 250; // every ms

		[ThreadStatic]
		private static Icon _defaultIcon;

		private C1SuperTooltip _tooltip;
		private ContainerControl _parentControl;
		private ArrayList _items;
		private object _dataSource;
		private string _dataMember = string.Empty;
		private BindingManagerBase _errorManager;
		private System.Windows.Forms.Timer _timer;
		private int _blinkCount;
		private int _blinkRate;
		private ErrorBlinkStyle _blinkStyle;
		private Icon _icon;
		private Image _iconImage;
		private Image _image;
		private Image _hotImage;
		private object _userData;
		private bool _antiphased = true;			// indicates whether the error icon should blink in different phase for various controls
		private bool _setErrorManagerOnEndInit;		// need to reset the error manager after initializing is completed
		private bool _inSetErrorManager;			// re-entrance prevention
		private bool _initializing;					// running between BeginInit() and EndInit()
		private bool _showIcon;						// the last phase when the icon showed, when BlinkStyle is AlwaysBlink
		private bool _phase;						// last blink phase

		#endregion

		#region Constructors

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public C1SuperErrorProvider()
		{
			if (!Utils.SameSignature(Assembly.GetCallingAssembly()))
			{
				ProviderInfo.Validate(typeof(C1SuperErrorProvider), this);
			}

			_items = new ArrayList();
			_blinkCount = DefaultBlinkCount;
			_blinkRate = DefaultBlinkRate;
			_blinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
			_icon = DefaultIcon;
			_iconImage = _icon.ToBitmap();
		}

		public C1SuperErrorProvider(IContainer container) : this()
		{
			container.Add(this);
		}

		public C1SuperErrorProvider( ContainerControl parentControl ) : this()
		{
			_parentControl = parentControl;
			parentControl.BindingContextChanged += new EventHandler(ParentControl_BindingContextChanged);
		}

		#endregion

		#region Methods

		protected override void Dispose( bool disposing ) 
		{
			if ( disposing ) 
			{
				if ( _timer != null ) 
				{
					_timer.Dispose();
					_timer = null;
				}
				// Clear disposes every item's window and unhooks the controls before the manager's
				// events are removed. The timer is disposed first, so no ticks arrive during
				// teardown.
				Clear();
				UnwireEvents(_errorManager);
				_iconImage.Dispose();
			}
			base.Dispose( disposing );
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			if (newTheme == null)
				return;

			C1.Win.C1Themes.Shared.C1ThemeProxy theme = new C1.Win.C1Themes.Shared.C1ThemeProxy(newTheme);

			Image newImage = theme.GetImage("C1SuperTooltip\\C1SuperErrorProvider\\Image", null);
			Image newImageHot = theme.GetImage("C1SuperTooltip\\C1SuperErrorProvider\\ImageHot", null);

			this.Image = newImage;
			this.ImageHot = newImageHot;
		}

		#endregion

		#region IExtenderProvider Members

		/// <summary>
		/// Indicates whether this object extends properties to the specified object.
		/// </summary>
		/// <param name="extendee">The object to receive the extended property.</param>
		/// <returns></returns>
		bool IExtenderProvider.CanExtend(object extendee)
		{
			// Forms and tool strips get no extender properties, because the icon window is placed
			// inside the extendee's parent.
			return extendee is Control && !(extendee is Form) && !(extendee is ToolStrip) && !(extendee is ToolBar);
		}

		#endregion

		#region ISupportInitialize Members

		void ISupportInitialize.BeginInit()
		{
			_initializing = true;
		}

		void ISupportInitialize.EndInit()
		{
			ISupportInitializeNotification notification = _dataSource as ISupportInitializeNotification;
			// If the data source itself is still initializing, binding waits for its Initialized
			// event. Resolving the manager now could fail or pick up an incomplete list.
			if (notification != null && !notification.IsInitialized)
			{
				notification.Initialized += new EventHandler(DataSource_Initialized);
			}
			else
			{
				EndInitCore();
			}
		}

		#endregion

		#region Extenders

		/// <summary>
		/// Gets the error description string for the specified control.
		/// </summary>
		/// <param name="control">The control on form to get the error.</param>
		/// <returns></returns>
		[Localizable(true)]
		[DefaultValue(""), 
		Editor("C1.Win.C1SuperTooltip.Design.C1SuperTooltipEditor, C1.Win.C1SuperTooltip.4.Design, Version=4.0.20211.495", typeof(System.Drawing.Design.UITypeEditor))]
		public string GetError(Control control)
		{
			ControlItem item = GetControlItem(control);
			return ( item != null ) ? item.Error : string.Empty;
		}

		/// <summary>
		/// Sets the error description string for the specified control.
		/// </summary>
		/// <param name="control">The control on form to set the error.</param>
		/// <param name="value">The error description string.</param>
		public void SetError(Control control, string value)
		{
			EnsureControlItem(control).Error = value;
		}

		/// <summary>
		/// Gets the error icon alignment for the specified control.
		/// </summary>
		/// <param name="control">The control on form to get the error icon alignment.</param>
		/// <returns></returns>
		[Localizable(true)]
		[DefaultValue(ErrorIconAlignment.MiddleRight)]
		public ErrorIconAlignment GetIconAlignment(Control control)
		{
			ControlItem item = GetControlItem(control);
			return ( item != null ) ? item.IconAlignment : ErrorIconAlignment.MiddleRight;
		}

		/// <summary>
		/// Sets the error icon alignment for the specified control.
		/// </summary>
		/// <param name="control">The control on form to set the error icon alignment.</param>
		/// <param name="value">The error icon alignment.</param>
		public void SetIconAlignment(Control control, ErrorIconAlignment value)
		{
			EnsureControlItem(control).IconAlignment = value;
		}

		/// <summary>
		/// Gets the error icon padding factor for the specified control.
		/// </summary>
		/// <param name="control">The control on form to get the error icon padding.</param>
		/// <returns></returns>
		[Localizable(true)]
		[DefaultValue(0)]
		public int GetIconPadding(Control control)
		{
			ControlItem item = GetControlItem(control);
			return ( item != null ) ? item.IconPadding : 0;
		}

		/// <summary>
		/// Sets the error icon padding factor for the specified control.
		/// </summary>
		/// <param name="control">The control on form to set the error icon padding.</param>
		/// <param name="padding">The error icon padding factor.</param>
		public void SetIconPadding(Control control, int padding)
		{
			EnsureControlItem(control).IconPadding = padding;
		}

		#endregion

		#region Miscellaneous

		public override ISite Site
		{
			set
			{
				base.Site = value;

				// use the designer's root component (the form) as the container control
				if (value != null)
				{
					IDesignerHost dh = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
					if (dh != null)
					{
						IComponent c = dh.RootComponent;
						if (c is ContainerControl)
							this.ContainerControl = (ContainerControl)c;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the control that bound data.
		/// </summary>
		[DefaultValue(null)]
		[C1Category(typeof(Strings), "Data")]
		[C1Description(typeof(Strings), "EP.ContainerControl", "The parent control, usually the form, that contains the data-bound controls.")]
		public ContainerControl ContainerControl
		{
			get { return _parentControl; }
			set
			{
				if (_parentControl != value)
				{
					if (_parentControl != null)
						_parentControl.BindingContextChanged -= new EventHandler(ParentControl_BindingContextChanged);
					_parentControl = value;
					if (_parentControl != null)
						_parentControl.BindingContextChanged += new EventHandler(ParentControl_BindingContextChanged);
					Set_ErrorManager(this.DataSource, this.DataMember, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets the C1SuperTooltip object used to display the error description.
		/// </summary>
		[DefaultValue(null)]
		[C1Category(typeof(Strings), "Appearance")]
		[C1Description(typeof(Strings), "EP.ToolTip", "The associated C1SuperTooltip component displaying the error description text.")]
		[TypeConverter(typeof(TooltipConverter))]
		public C1SuperTooltip ToolTip
		{
			get { return _tooltip; }
			set
			{
				C1SuperTooltip oldValue = _tooltip;
				if (oldValue != value)
				{
					if (oldValue != null)
						oldValue.Popup -= new PopupEventHandler(ToolTip_Popup);
					_tooltip = value;
					if (value != null)
						_tooltip.Popup += new PopupEventHandler(ToolTip_Popup);

					// When the tooltip component changes, tips move from the old component to the
					// new one. Only items that have a live window and text are moved.
					foreach (ControlItem item in _items)
					{
						if (item.Error.Length > 0 && item.Window != null)
						{
							if (oldValue != null)
								oldValue.SetToolTip(item.Window, null);
							if (value != null)
								value.SetToolTip(item.Window, item.Error);
						}
					}
				}
			}
		}
	

		#endregion

		#region Databinding

		/// <summary>
		/// Gets or sets the data source for the component.
		/// </summary>
		[DefaultValue(null)]
		[AttributeProvider(typeof(IListSource))]
		[C1Category(typeof(Strings), "Data")]
		[C1Description(typeof(Strings), "EP.DataSource", "Specifies the source of data to bind errors against.")]
		public object DataSource
		{
			get { return _dataSource; }
			set
			{
				// This probes whether the current DataMember is valid for the new source. If the
				// BindingContext rejects it, the member is cleared so that the rebind below does
				// not throw. The manager found here is not kept, so Set_ErrorManager still unwires
				// the old one.
				if (_parentControl != null && value != null && !string.IsNullOrEmpty(_dataMember))
				{
					try
					{
						BindingManagerBase newManager = _parentControl.BindingContext[value, _dataMember];
					}
					catch (ArgumentException) { _dataMember = ""; }
				}
				Set_ErrorManager(value, DataMember, false);
			}
		}

		/// <summary>
		/// Gets or sets the member list or field from a list of bindable items coming from DataSource.
		/// </summary>
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[C1Category(typeof(Strings), "Data")]
		[C1Description(typeof(Strings), "EP.DataMember", "Specifies the sub-list of data from the DataSource to bind errors against.")]
		public string DataMember
		{
			get { return _dataMember; }
			set
			{
				if (value == null)
					value = string.Empty;
				Set_ErrorManager(DataSource, value, false);
			}
		}

		#endregion

		#region Appearance

		/// <summary>
		/// Gets or sets the icon image that appears next to the control when the control has an error set.
		/// </summary>
		/// <remarks>
		/// This property has lower priority in favour of Image.
		/// </remarks>
		[Localizable(true)]
		[C1Category(typeof(Strings), "Appearance")]
		[C1Description(typeof(Strings), "EP.Icon", "The icon used to indicate an error (if Image is not specified).")]
		public Icon Icon
		{
			get { return _icon; }
			set
			{
				if (value == null)
					throw new ArgumentNullException("value");
				if (_icon != value)
				{
					_iconImage.Dispose();
					_icon = value;
					// The icon is rescaled to 16x16 before it is converted, so a large icon does
					// not produce a large error window. Only _iconImage is disposed here; the Icon
					// passed in is owned by the caller.
					Icon icon = new Icon(value, 16, 16);
					_iconImage = icon.ToBitmap();
					icon.Dispose();
					// When Image is set it takes priority, so a new Icon changes nothing on
					// screen.
					if (_image == null)
						Update(false);
				}
			}
		}

		protected bool ShouldSerializeIcon()
		{
			return Icon != DefaultIcon;
		}

		protected void ResetIcon()
		{
			Icon = DefaultIcon;
		}

		/// <summary>
		/// Gets or sets the small image used to indicate an error instead of the Icon.
		/// </summary>
		/// <remarks>
		/// This property has higher priority in favour of Icon.
		/// </remarks>
		[DefaultValue(null)]
		[Localizable(true)]
		[C1Category(typeof(Strings), "Appearance")]
		[C1Description(typeof(Strings), "EP.Image", "The small image (usually 16x16) used to indicate an error instead of the Icon.")]
		public Image Image
		{
			get { return _image; }
			set
			{
				if (_image != value)
				{
					_image = value;
					Update(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the image that appears next to a control when the control's mouse hovers over the error icon.
		/// </summary>
		[DefaultValue(null)]
		[Localizable(true)]
		[C1Category(typeof(Strings), "Appearance")]
		[C1Description(typeof(Strings), "EP.ImageHot", "The image that appears next to a control when the mouse hovers over the error icon.")]
		public Image ImageHot
		{
			get { return _hotImage; }
			set { _hotImage = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the error icon for various controls should blink asynchronously.
		/// </summary>
		[DefaultValue(true)]
		[C1Category(typeof(Strings), "Behavior")]
		[C1Description(typeof(Strings), "EP.Antiphased", "Indicates whether the error icon should blink in different phase for various controls.")]
		public bool Antiphased
		{
			get { return _antiphased; }
			set { _antiphased = value; }
		}

		/// <summary>
		/// Gets or sets a value indicating how many times the error icon blinks when a new error text is set for the
		/// control.
		/// </summary>
		[DefaultValue(DefaultBlinkCount)]
		[C1Category(typeof(Strings), "Behavior")]
		[C1Description(typeof(Strings), "EP.BlinkCount", "The number of icon blinks when a new error text is set for the control.")]
		public int BlinkCount
		{
			get { return _blinkCount; }
			set
			{
				if (value <= 0)
					throw new ArgumentOutOfRangeException("BlinkCount", value, Strings.Errors.BadBlinkCount);
				_blinkCount = value;
			}
		}

		/// <summary>
		/// Gets or sets a value controlling the rate at which the error icon blinks.
		/// </summary>
		[DefaultValue(DefaultBlinkRate)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Category(typeof(Strings), "Behavior")]
		[C1Description(typeof(Strings), "EP.BlinkRate", "The rate in milliseconds at which the error icon blinks.")]
		public int BlinkRate
		{
			get { return _blinkRate; }
			set
			{
				if (value < 0)
					throw new ArgumentOutOfRangeException("BlinkRate", value, Strings.Errors.BadBlinkRate);

				if (_blinkRate != value)
				{
					_blinkRate = value;
					if (_blinkRate == 0)
					{
						// A rate of 0 means no blinking; the BlinkStyle getter also reports
						// NeverBlink whenever the rate is 0. A running timer only picks up a
						// non-zero rate here; a stopped one gets it in StartBlinking.
						BlinkStyle = ErrorBlinkStyle.NeverBlink;
					}
					else
					{
						if (_timer != null && _timer.Enabled)
							_timer.Interval = value;
						else if (_blinkStyle == ErrorBlinkStyle.AlwaysBlink)
						{
							_showIcon = true;
							StartBlinking();
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the error icon blinks when an error is set.
		/// </summary>
		[DefaultValue(ErrorBlinkStyle.BlinkIfDifferentError)]
		[C1Category(typeof(Strings), "Behavior")]
		[C1Description(typeof(Strings), "EP.BlinkStyle", "Controls whether the error icon blinks when an error is set.")]
		public ErrorBlinkStyle BlinkStyle
		{
			get
			{
				// when BlinkRate is 0, return ErrorBlinkStyle.NeverBlink
				return ( _blinkRate != 0 ) ? _blinkStyle : ErrorBlinkStyle.NeverBlink;
			}
			set
			{
				ErrorBlinkStyle oldStyle = _blinkStyle;
				if (oldStyle != value)
				{
					_blinkStyle = value;
					// AlwaysBlink starts the timer with no error present and keeps it running.
					// Leaving that style stops it, and StopBlinking redraws the icons as fully
					// shown.
					if (value == ErrorBlinkStyle.AlwaysBlink && _blinkRate != 0)
					{
						_showIcon = true;
						StartBlinking();
					}
					else if (oldStyle == ErrorBlinkStyle.AlwaysBlink)
					{
						StopBlinking();
					}
				}
			}
		}

		#endregion

		#region Miscellaneous Properties

		/// <summary>
		/// Gets or sets the object that contains data about the control.
		/// </summary>
		[Bindable(true), Localizable(false)]
		[DefaultValue(null)]
		[TypeConverter(typeof(StringConverter))]
		[C1Category(typeof(Strings), "Data")]
		[C1Description(typeof(Strings), "EP.Tag", "Used-defined data associated with the component.")]
		public object Tag
		{
			get { return _userData; }
			set { _userData = value; }
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the error icon is clicked by the mouse.
		/// </summary>
		[C1Category(typeof(Strings), "Action")]
		[C1Description(typeof(Strings), "EP.IconClick", "Occurs when the error icon is clicked by the mouse.")]
		public event IconClickEventHandler IconClick;
		protected virtual void OnIconClick(IconClickEventArgs e)
		{
			if (IconClick != null)
				IconClick(this, e);
		}

		/// <summary>
		/// Occurs when the error icon is clicked two or more times.
		/// </summary>
		[C1Category(typeof(Strings), "Action")]
		[C1Description(typeof(Strings), "EP.IconDoubleClick", "Occurs when the error icon is clicked two or more times.")]
		public event IconClickEventHandler IconDoubleClick;
		protected virtual void OnIconDoubleClick(IconClickEventArgs e)
		{
			if (IconDoubleClick != null)
				IconDoubleClick(this, e);
		}

		#endregion

		#region Public Methods

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Binds the error to a data source.
		/// </summary>
		public void BindToDataAndErrors( object newDataSource, string newDataMember )
		{
			Set_ErrorManager(newDataSource, newDataMember, false);
		}

		/// <summary>
		/// Synchronize data-bound controls with the corresponding errors.
		/// </summary>
		public void UpdateBinding()
		{
			ErrorManager_CurrentChanged(_errorManager, EventArgs.Empty);
		}

		public void Clear()
		{
			// Stop the timer before disposing the items, so that no tick runs against windows that
			// have been disposed.
			StopBlinking();
			foreach (ControlItem item in _items)
				item.Dispose();
			_items.Clear();
		}

		#endregion

		#region Event Handlers

		private void DataSource_Initialized(object sender, EventArgs e)
		{
			ISupportInitializeNotification notification = DataSource as ISupportInitializeNotification;
			if (notification != null)
			{
				notification.Initialized -= new EventHandler(DataSource_Initialized);
			}
			EndInitCore();
		}

		private void ErrorManager_BindingsChanged(object sender, CollectionChangeEventArgs e)
		{
			ErrorManager_CurrentChanged(_errorManager, e);
		}

		private void ErrorManager_BindingComplete(object sender, BindingCompleteEventArgs e)
		{
			Binding binding = e.Binding;
			if (binding != null && binding.Control != null)
				SetError(binding.Control, (e.ErrorText == null) ? string.Empty : e.ErrorText);
		}

		private void ErrorManager_CurrentChanged(object sender, EventArgs e)
		{
			// Errors are only read when the current item implements IDataErrorInfo. An empty list
			// leaves the existing errors as they are; ItemChanged handles a list that has been
			// emptied.
			if (_errorManager != null && _errorManager.Count != 0)
			{
				IDataErrorInfo dataErrorInfo = _errorManager.Current as IDataErrorInfo;
				if (dataErrorInfo != null)
				{
					// reset blink phase
					foreach (ControlItem item in _items)
					{
						item.BlinkPhase = 0;
					}

					// update errors according to all bindings
					BindingsCollection bindings = _errorManager.Bindings;
					int count = bindings.Count;
					// Several bindings can target the same control. Their messages are joined with
					// CRLF under one key, and empty messages are skipped only while nothing has
					// been gathered yet. For example, "" then "A" gives "A", but "A" then "" gives
					// "A\r\n".
					Hashtable errorHash = new Hashtable(count);
					for (int i = 0; i < count; i++)
					{
						Binding binding = bindings[i];
						Control control = binding.Control;
						if (control != null)
						{
							string errorText = dataErrorInfo[binding.BindingMemberInfo.BindingField];
							if (errorText == null)
								errorText = string.Empty;
							string currentError = string.Empty;
							if (errorHash.Contains(control))
								currentError = (string)errorHash[control];
							if (currentError.Length == 0)
								currentError = errorText;
							else
								currentError = currentError + "\r\n" + errorText;
							errorHash[control] = currentError;
						}
					}

					// SetError is called for every bound control, including with an empty string,
					// so errors from the previous record are cleared.
					foreach (DictionaryEntry entry in errorHash)
					{
						SetError((Control)entry.Key, (string)entry.Value);
					}
				}
			}
		}

		private void ErrorManager_ItemChanged(object sender, ItemChangedEventArgs e)
		{
			BindingsCollection bindings = _errorManager.Bindings;
			int count = bindings.Count;

			// An index of -1 with zero items means the list was reset to empty. There is no
			// current item to ask, so every bound control's error is cleared.
			if (e.Index == -1 && _errorManager.Count == 0)
			{
				for (int i = 0; i < count; i++)
				{
					if (bindings[i].Control != null)
						SetError(bindings[i].Control, string.Empty);
				}
			}
			else
			{
				ErrorManager_CurrentChanged(sender, e);
			}
		}

		private void ParentControl_BindingContextChanged(object sender, EventArgs e)
		{
			Set_ErrorManager(DataSource, DataMember, true);
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			if (_timer != null)
			{
				// Outside AlwaysBlink, the timer stops once every item has finished its blink
				// countdown. Update still runs on this last tick, so the final state is drawn with
				// the icon visible.
				if (BlinkStyle != ErrorBlinkStyle.AlwaysBlink)
				{
					// suspend timer if there are no items that need to blink
					ArrayList items = _items;
					int count = items.Count;
					bool visible = false;
					for (int i = 0; i < count; i++)
					{
						if (((ControlItem)items[i]).BlinkPhase > 0)
						{
							visible = true;
							break;
						}
					}
					if (!visible)
					{
						_timer.Stop();
					}
				}

				// update controls state
				Update(true);

				// prepare for next tick
				_showIcon = !_showIcon;
			}
		}

		private void ToolTip_Popup(object sender, PopupEventArgs e)
		{
			// set flag to indicate that the tooltip of an ErrorWindow is shown
			Control control = e.Control;
			foreach (ControlItem item in _items)
			{
				if (item.Window == control)
				{
					item.ToolTipShown = true;
					break;
				}
			}
		}

		#endregion

		#region Implementation

		private static Icon DefaultIcon
		{
			get
			{
				if (_defaultIcon == null)
				{
					// Double-checked creation of the shared default icon. Because the field is
					// ThreadStatic, each UI thread gets its own Icon.
					lock (typeof(C1SuperErrorProvider))
					{
						if (_defaultIcon == null)
						{
							_defaultIcon = new Icon(typeof(C1SuperErrorProvider), "Error.ico");
						}
					}
				}
				return _defaultIcon;
			}
		}

		internal bool ShowIcon
		{
			get { return _showIcon; }
			set { _showIcon = value; }
		}

		internal Image GetInnerImage(bool hovered)
		{
			Image img = null;
			if (hovered)
				img = _hotImage;
			// Priority order: the hot image when hovered, then Image, then the 16x16 bitmap made
			// from Icon. _iconImage is never null after construction, so drawing always has an
			// image.
			if (img == null)
				img = _image;
			if (img == null)
				img = _iconImage;
			return img;
		}

		internal bool GetPhase()
		{ return _phase = !_phase; }

		#region Control Items

		private ControlItem GetControlItem(Control control)
		{
			if (control != null)
			{
				int index = 0;
				return SearchItem(control, control.GetHashCode(), out index);
			}
			return null;
		}

		private ControlItem EnsureControlItem(Control control)
		{
			if (control == null)
				throw new ArgumentNullException("control");

			int hashCode = control.GetHashCode();
			int index;
			ControlItem item = SearchItem(control, hashCode, out index);
			if (item == null)
			{
				// The hash code is captured once and stored in the item. RemoveControlItem
				// searches by this stored value, so the order of the list never depends on
				// recomputing it later.
				item = new ControlItem(this, control, hashCode);
				_items.Insert(index, item);
			}
			return item;
		}

		internal void RemoveControlItem(ControlItem item)
		{
			int index;
			if (SearchItem(item.Control , item.HashCode , out index) != null)
				_items.RemoveAt(index);
		}

		private ControlItem SearchItem(Control control, int code, out int index)
		{
			// 1st: location using Binary Search
			ArrayList list = _items;
			int count = list.Count;
			ControlItem item = null;
			int lo = 0, hi = count - 1;
			while (lo <= hi)
			{
				// Binary search over _items, which is kept sorted by control hash code so lookups
				// stay logarithmic. Equal hash codes can belong to different controls, so an exact
				// hit only finds one member of a run of equal codes.
				int index2 = (lo + hi) >> 1;
				item = (ControlItem)list[index2];
				if (code < item.HashCode)
					hi = index2 - 1;
				else if (code > item.HashCode)
					lo = index2 + 1;
				else
				{
					// On an exact hash hit, lo is set to that slot and the loop breaks with lo <=
					// hi still true, which is what signals the run scan below. Without a hit the
					// loop ends with lo > hi and lo is the sorted insertion point.
					lo = index2; // exact position will be returned in case of not found
					break;
				}
			}

			// 2nd: search flows
			if (lo <= hi)
			{
				// Scan outward from the hit in both directions while the hash code still matches,
				// comparing control references to tell colliding controls apart. For example,
				// codes [3,7,7,7,9] hit at index 2 check indexes 2, 1, 0 (stopping at 3) and then
				// 3, 4 (stopping at 9).
				hi = lo + 1;
				for (; lo >= 0; lo--)
				{
					item = (ControlItem)list[lo];
					if (item.HashCode != code)
						break; // flow stopped
					if (item.Control == control)	// control found
					{
						index = lo;
						return item;
					}
				}
				for (; hi < count; hi++)
				{
					item = (ControlItem)list[hi];
					if (item.HashCode != code)
						break; // flow stopped
					if (item.Control == control) // control found
					{
						index = hi;
						return item;
					}
				}
				// No control in the run matched, so the returned index is just past the run.
				// EnsureControlItem inserts there, which keeps the list sorted by hash code.
				lo = hi; // better position
			}

			index = lo;
			return null;
		}

		#endregion

		private void EndInitCore()
		{
			_initializing = false;
			if (_setErrorManagerOnEndInit)
			{
				_setErrorManagerOnEndInit = false;
				Set_ErrorManager(this.DataSource, this.DataMember, true);
			}
		}

		private void Set_ErrorManager(object newDataSource, string newDataMember, bool force)
		{
			// Changing the binding can raise events that come back into this method. The guard
			// drops those nested calls instead of rebinding partway through.
			if (!_inSetErrorManager)
			{
				_inSetErrorManager = true;
				try
				{
					// force redoes the binding even when source and member are unchanged. This is
					// needed when the container or its BindingContext changes, because the same
					// source then resolves to a different manager.
					if ((_dataSource != newDataSource || _dataMember != newDataMember) || force)
					{
						_dataSource = newDataSource;
						_dataMember = newDataMember;

						// During BeginInit/EndInit, DataSource and DataMember may be set before
						// ContainerControl, so resolving the manager is put off until EndInitCore.
						if (_initializing)
						{
							_setErrorManagerOnEndInit = true;
						}
						else
						{
							UnwireEvents(_errorManager);

							if (_parentControl != null && _dataSource != null && _parentControl.BindingContext != null)
							{
								_errorManager = _parentControl.BindingContext[_dataSource, _dataMember];
							}
							else
							{
								_errorManager = null;
							}

							WireEvents(_errorManager);
						}
					}
				}
				finally
				{
					_inSetErrorManager = false;
				}
			}
		}

		private void WireEvents(BindingManagerBase listManager)
		{
			if (listManager != null)
			{
				listManager.CurrentChanged += new EventHandler(ErrorManager_CurrentChanged);
				listManager.BindingComplete += new BindingCompleteEventHandler(ErrorManager_BindingComplete);

				CurrencyManager cm = listManager as CurrencyManager;
				if (cm != null)
				{
					cm.ItemChanged += new ItemChangedEventHandler(ErrorManager_ItemChanged);
					cm.Bindings.CollectionChanged += new CollectionChangeEventHandler(ErrorManager_BindingsChanged);
				}

				// Errors are pulled right away, so controls show the current record's validation
				// state as soon as the binding is made.
				ErrorManager_CurrentChanged(_errorManager, EventArgs.Empty);
			}
		}

		private void UnwireEvents(BindingManagerBase listManager)
		{
			if (listManager != null)
			{
				listManager.CurrentChanged -= new EventHandler(ErrorManager_CurrentChanged);
				listManager.BindingComplete -= new BindingCompleteEventHandler(ErrorManager_BindingComplete);
				
				CurrencyManager cm = listManager as CurrencyManager;
				if (cm != null)
				{
					cm.ItemChanged -= new ItemChangedEventHandler(ErrorManager_ItemChanged);
					cm.Bindings.CollectionChanged -= new CollectionChangeEventHandler(ErrorManager_BindingsChanged);
				}
			}
		}

		#region Timer

		internal void StartBlinking()
		{
			if (_timer == null)
			{
				_timer = new System.Windows.Forms.Timer();
				_timer.Tick += new EventHandler(Timer_Tick);
			}
			// Interval is only set when the timer starts, so a blink that is already running is
			// not reset when more errors arrive.
			if (!_timer.Enabled) // if it is not enabled, the statement below will restart the timer
			{
				_timer.Interval = _blinkRate;
				_timer.Enabled = true;
			}
		}

		internal void StopBlinking()
		{
			if (_timer != null && _timer.Enabled)
			{
				_timer.Enabled = false;
				// After the timer stops, the windows are refreshed so no icon is left stuck in its
				// hidden phase.
				Update(false);
			}
		}

		#endregion

		internal void Update(bool timerCaused)
		{
			foreach (ControlItem item in _items)
			{
				item.UpdateWindow(timerCaused);
			}
		}

		#endregion

		#region Embedded Classes
		// each control on form for which an error has been set
		internal class ControlItem
		{
			private ErrorWindow _window;
			private C1SuperErrorProvider _provider;
			private Control _control;
			private int _blinkPhase;
			private int _iconPadding;
			private int _hashCode;
			private bool _toolTipShown;
			private ErrorIconAlignment _iconAlignment = ErrorIconAlignment.MiddleRight;
			private string _error = string.Empty;

			//-----------------------------------------------------------------
			// Constructor

			public ControlItem(C1SuperErrorProvider provider, Control control, int hashCode)
			{
				_provider = provider;
				_control = control;
				_hashCode = hashCode;
				WireEvents();
			}

			public void Dispose()
			{
				KillWindow();
				UnwireEvents();
			}
			public int HashCode
			{
				get { return _hashCode; }
			}

			public Control Control
			{ get { return _control; } }

			public ErrorWindow Window
			{ get { return _window; } }

			public string Error
			{
				get { return _error; }
				set
				{
					if (value == null)
						value = string.Empty;
					// In AlwaysBlink, setting the same text again still recreates the window and
					// its tooltip. In the other styles, the same text does nothing, so it does not
					// blink again.
					if (_error != value || _provider.BlinkStyle == ErrorBlinkStyle.AlwaysBlink)
					{
						_error = value;
						// Clearing this flag lets a new error blink again, even if the user had
						// already opened the tooltip for the previous error.
						_toolTipShown = false; // reset flag indicating tooltip is shown
						if (value.Length == 0)
						{
							// destroy the window if there is no error text
							KillWindow();
						}
						else
						{
							// create window if there is an error text to display
							CreateWindow();
						}
					}
				}
			}

			public ErrorIconAlignment IconAlignment
			{
				get { return _iconAlignment; }
				set
				{
					if (_iconAlignment != value)
					{
						_iconAlignment = value;
						UpdateWindow(false);
					}
				}
			}

			public int IconPadding
			{
				get { return _iconPadding; }
				set
				{
					if (_iconPadding != value)
					{
						_iconPadding = value;
						UpdateWindow(false);
					}
				}
			}
			public int BlinkPhase
			{ get { return _blinkPhase; } set { _blinkPhase = value; } }

			public bool ToolTipShown
			{ get { return _toolTipShown; } set { _toolTipShown = value; } }

			//-----------------------------------------------------------------
			// Methods

			private void WireEvents()
			{
				Control ctrl = _control;
				ctrl.HandleCreated += new EventHandler(OnCreateHandle);
				ctrl.HandleDestroyed += new EventHandler(OnDestroyHandle);
				ctrl.LocationChanged += new EventHandler(OnBoundsChanged);
				ctrl.SizeChanged += new EventHandler(OnBoundsChanged);
				ctrl.VisibleChanged += new EventHandler(OnParentVisibleChanged);
				ctrl.ParentChanged += new EventHandler(OnParentVisibleChanged);
				ctrl.Disposed += new EventHandler(control_Disposed);
			}

			private void UnwireEvents()
			{
				Control ctrl = _control;
				ctrl.HandleCreated -= new EventHandler(OnCreateHandle);
				ctrl.HandleDestroyed -= new EventHandler(OnDestroyHandle);
				ctrl.LocationChanged -= new EventHandler(OnBoundsChanged);
				ctrl.SizeChanged -= new EventHandler(OnBoundsChanged);
				ctrl.VisibleChanged -= new EventHandler(OnParentVisibleChanged);
				ctrl.ParentChanged -= new EventHandler(OnParentVisibleChanged);
				ctrl.Disposed -= new EventHandler(control_Disposed);
				// Clearing the text means a later CreateWindow call does nothing for an item that
				// is being torn down.
				_error = string.Empty;
			}

			private void OnBoundsChanged(object sender, EventArgs e)
			{ UpdateWindow(false); }

			private void OnCreateHandle(object sender, EventArgs e)
			{ CreateWindow(); }

			private void OnDestroyHandle(object sender, EventArgs e)
			{ KillWindow(); }

			private void OnParentVisibleChanged(object sender, EventArgs e)
			{
				// Visibility or parent changes rebuild the window, so the icon always moves into
				// the current parent. If the control is now hidden, it is left without a window.
				KillWindow();
				CreateWindow();
			}

			private void control_Disposed(object sender, EventArgs e)
			{
				// The control is going away, so the item detaches from its events and takes itself
				// out of the provider's list, which lets the control be collected.
				UnwireEvents();
				_provider.RemoveControlItem(this);
			}

			// Create an error window
			private void CreateWindow()
			{
				if (_error.Length > 0) // error text is not empty
				{
					Control ctrl = _control;
					if (_window == null) // this is the first time of error
					{
						// The icon window goes into the control's parent, so it can only be made
						// once the control has a handle, is visible, and has a live parent.
						// Otherwise the item keeps its text, and HandleCreated, VisibleChanged or
						// ParentChanged retries later.
						if (ctrl.Created || ctrl.RecreatingHandle)
						{
							// create window only when the handle of the control is created
							if (ctrl.Visible)
							{
								// and only when control is visible
								Control parent = ctrl.Parent;
								if (parent != null && !parent.Disposing && !parent.IsDisposed)
								{
									// and only when the control has valid parent
									_window = new ErrorWindow(_provider, this);
									parent.Controls.Add(_window);
									// The icon sits outside the control's bounds, in the parent's
									// control collection, so it is brought to the front so sibling
									// controls do not cover it.
									_window.BringToFront();
									_window.Update(false); // must update after window is newly created
								}
							}
						}
					}

					if (_window != null && _provider.ToolTip != null)
					{
						_provider.ToolTip.SetToolTip(_window, _error);
					}

					if (_window != null)
					{
						_window.Phase = _provider.GetPhase(); // get phase

						// if the error icon is set to blink, wake up the timer so that the error icon can appear!
						if (_provider.BlinkStyle == ErrorBlinkStyle.AlwaysBlink)
						{
							_blinkPhase = 0;
						}
						else if (_provider.BlinkStyle == ErrorBlinkStyle.BlinkIfDifferentError)
						{
							// Two phases per blink (one shown, one hidden), so BlinkCount 5 gives
							// 10 timer ticks. In antiphase the count is made odd, so this window
							// starts hidden while an in-phase one starts shown.
							_blinkPhase = _provider.BlinkCount * 2;
							if (_window.Phase)
								_blinkPhase++;
						}
						else // NeverBlink
						{
							_blinkPhase = 0;
						}

						if (_provider.BlinkStyle != ErrorBlinkStyle.NeverBlink)
						{
							_provider.StartBlinking();
						}
					}
				}
			}

			// Destroy an error window
			private void KillWindow()
			{
				if (_window != null) // this is not the first time of error
				{
					_blinkPhase = 0;

					// kill tooltip
					if (_provider.ToolTip != null)
					{
						_provider.ToolTip.SetToolTip(_window, null);
					}

					// destroy window, but keep required references
					Control parent = _window.Parent;
					_window.Dispose();
					_window = null;

					// update parent control
					if (parent != null && !parent.Disposing && !parent.IsDisposed)
					{
						// The icon area is transparent, so the parent is repainted to erase what
						// it drew.
						parent.Invalidate();
					}
				}
			}

			// Return location and size of icon
			internal Rectangle GetImageBounds(bool hovered)
			{
				// Coordinates are in the parent's client space, the same space as _control.Bounds,
				// because the window is a sibling of the control.
				int left = 0;
				int top = 0;

				// load proper image
				Size imgSize = _provider.GetInnerImage(hovered).Size;

				// try to get current control bounds
				Rectangle bounds = _control.Bounds;

				switch (_iconAlignment)
				{
					case ErrorIconAlignment.TopLeft:
					case ErrorIconAlignment.MiddleLeft:
					case ErrorIconAlignment.BottomLeft:
						// Left-aligned icons end _iconPadding pixels before the control's left
						// edge. Right-aligned icons start _iconPadding pixels past its right edge.
						left = bounds.Left - imgSize.Width - _iconPadding;
						break;

					case ErrorIconAlignment.TopRight:
					case ErrorIconAlignment.MiddleRight:
					case ErrorIconAlignment.BottomRight:
						left = bounds.Right + _iconPadding;
						break;
				}

				switch (_iconAlignment)
				{
					case ErrorIconAlignment.TopLeft:
					case ErrorIconAlignment.TopRight:
						top = bounds.Top;
						break;

					case ErrorIconAlignment.MiddleLeft:
					case ErrorIconAlignment.MiddleRight:
						// Vertical centring uses integer division. For example, a 21-pixel control
						// with a 16-pixel image at Top 40 gives top = 40 + 5/2 = 42.
						top = bounds.Top + ((bounds.Height - imgSize.Height) / 2);
						break;

					case ErrorIconAlignment.BottomLeft:
					case ErrorIconAlignment.BottomRight:
						top = bounds.Bottom - imgSize.Height;
						break;
				}

				// return calculated bounds for image area
				return new Rectangle(left, top, imgSize.Width, imgSize.Height);
			}

			internal void UpdateWindow(bool timerCaused)
			{
				if (_window != null)
					_window.Update(timerCaused);
			}
		}
		// window used to display the error icon
		internal class ErrorWindow : Control
		{
			private bool _visible = true;		// indicates whether the icon is visible at current time
			private ControlItem _item;
			private C1SuperErrorProvider _provider;
			private bool _hovered;				// true: mouse is over the error icon
			private bool _phase;				// phase flag

			public ErrorWindow(C1SuperErrorProvider provider, ControlItem item)
			{
				_provider = provider;
				_item = item;
				SetStyle(ControlStyles.Selectable, false);
				SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				SetStyle(ControlStyles.UserPaint, true);
				SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				BackColor = Color.Transparent;
			}

			public bool Phase
			{
				// Phase is only in effect while Antiphased is on. The stored value is kept, so
				// turning Antiphased back on restores the alternating pattern without recreating
				// any windows.
				get { return _phase && _provider.Antiphased; }
				set { _phase = value; }
			}

			public void Update(bool timerCaused)
			{
				// Timer ticks do not change a hovered icon. This keeps the hot image steady and
				// keeps the blink countdown paused while the mouse is over the icon.
				if (timerCaused && _hovered)
					return;

				_visible = true; // default value
				Bounds = _item.GetImageBounds(_hovered);

				if (!_hovered)
				{
					if (_provider.BlinkStyle == ErrorBlinkStyle.AlwaysBlink) // _showIcon is changed back and forth when timer ticks
					{
						// XOR with Phase makes antiphased windows show while the others are
						// hidden. With Antiphased off, Phase is always false, so all icons blink
						// together.
						_visible = _provider.ShowIcon ^ Phase;
					}
					else if (_provider.BlinkStyle == ErrorBlinkStyle.BlinkIfDifferentError) // always blink for _blinkCount times when window is newly created!
					{
						if (_item.ToolTipShown)
						{
							_item.BlinkPhase = 0;
						}
						else
						{
							// show this time if blink phase is even
							_visible = (_item.BlinkPhase & 0x1) == 0;
							if (timerCaused && _item.BlinkPhase > 0)
								_item.BlinkPhase--;
						}
					}
					// ignore the case ErrorBlinkStyle.NeverBlink
				}

				Invalidate();
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				if (_visible)
				{
					e.Graphics.DrawImage(_provider.GetInnerImage(_hovered), ClientRectangle);
				}
			}

			protected override void OnMouseClick(MouseEventArgs e)
			{
				base.OnMouseClick(e);

				IconClickEventArgs ev = new IconClickEventArgs(_item.Control, _item.Error, e.Button, e.Clicks, PointToScreen(e.Location));
				_provider.OnIconClick(ev);
			}

			protected override void OnMouseDoubleClick(MouseEventArgs e)
			{
				base.OnMouseDoubleClick(e);

				IconClickEventArgs ev = new IconClickEventArgs(_item.Control, _item.Error, e.Button, e.Clicks, PointToScreen(e.Location));
				_provider.OnIconDoubleClick(ev);
			}

			protected override void OnMouseEnter(EventArgs e)
			{
				base.OnMouseEnter(e);

				// Hover is only tracked when it would change what is drawn: there is a hot image,
				// or hovering would stop the blink.
				if (_provider.ImageHot != null || _provider.BlinkStyle != ErrorBlinkStyle.NeverBlink)
				{
					_hovered = true;
					Update(false);
				}
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);

				if (_hovered)
				{
					_hovered = false;
					Update(false);
				}
			}
		}

		// a System.ComponentModel.TypeConverter to show the properties of the inner tooltip
		// in the error provider container.
		internal class TooltipConverter : ComponentConverter
		{
			public TooltipConverter()
				: base(typeof (C1SuperTooltip))
			{
			}

			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
		}

		#endregion
	}
}
