using System;
using System.Reflection;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.C1SuperTooltip.Localization;
using C1.Win.C1Themes.Shared;

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// Represents a component that provides user interface for indicating that a control on form has an error associated with it.
	/// </summary>
	[LicenseProvider(typeof(LicenseProvider))]
	[Designer(typeof(Design.C1SuperErrorProviderDesigner))]
	[ToolboxItemFilter("System.Windows.Forms")]
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(C1SuperErrorProvider), "C1SuperErrorProvider.png")]
	[C1Description("EP.C1SuperErrorProvider", "Represents a component that provides user interface for indicating that a control on form has an error associated with it.")]
	[ComplexBindingProperties("DataSource", "DataMember")]
	[ProvideProperty("Error", typeof(Control))]
	[ProvideProperty("IconAlignment", typeof(Control))]
	[ProvideProperty("IconPadding", typeof(Control))]
	public class C1SuperErrorProvider : Component, IExtenderProvider, ISupportInitialize, IC1ThemeControl
	{
		#region ** fields

		private const int DefaultBlinkCount = 5;
		private const int DefaultBlinkRate = 250;

		private C1SuperTooltip _tooltip;
		private ContainerControl _parentControl;
		private ArrayList _items; // ArrayList<ControlItem>
		private object _dataSource;
		private BindingManagerBase _errorManager;
		private Timer _timer;
		private int _blinkCount;
		private int _blinkRate;
		private ErrorBlinkStyle _blinkStyle;
		private Icon _icon;
		private Image _iconImage;
		private Image _image;
		private Image _hotImage;
		private object _userData;
		[ThreadStatic]
		private static Icon _defaultIcon;
		private string _dataMember = string.Empty;
		private bool _antiphased = true;
		private bool _setErrorManagerOnEndInit;
		private bool _inSetErrorManager;
		private bool _initializing;
		private bool _showIcon;
		private bool _phase;

		#endregion

		#region ** initialization

		/// <summary>
		/// Initializes a new instance of the C1SuperErrorProvider class.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public C1SuperErrorProvider()
		{
			// License validation is skipped when the caller is signed the same way as this
			// assembly.
			if (!Utils.SameSignature(Assembly.GetCallingAssembly()))
			{
				C1.Util.Licensing.ProviderInfo.Validate(typeof(C1SuperErrorProvider), this);
			}
			this._blinkCount = DefaultBlinkCount;
			this._blinkRate = DefaultBlinkRate;
			this._blinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;
			this._items = new ArrayList();
			this._icon = DefaultIcon;
			this._iconImage = _icon.ToBitmap();
		}

		/// <summary>
		/// Initializes a new instance of the C1SuperErrorProvider class.
		/// </summary>
		/// <param name="container">The container in which the Component will be placed.</param>
		public C1SuperErrorProvider(IContainer container) : this()
		{
			container.Add(this);
		}

		/// <summary>
		/// Initializes a new instance of the C1SuperErrorProvider class.
		/// </summary>
		/// <param name="parentControl">The parent control to attach event listeners to and to display error icons on.</param>
		public C1SuperErrorProvider(ContainerControl parentControl) : this()
		{
			this._parentControl = parentControl;
			parentControl.BindingContextChanged += ParentControl_BindingContextChanged;
		}

		///	<summary>Clean up any resources being used.</summary>
		protected override void	Dispose(bool disposing)
		{
			if (disposing)
			{
				if (this._timer != null)
				{
					this._timer.Dispose();
					this._timer = null;
				}
				// Clear disposes every item and its window. The images set through Image and
				// ImageHot are not disposed here; only the icon bitmap built inside the component
				// is.
				this.Clear();
				this.UnwireEvents(this._errorManager);
				this._iconImage.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		#region ** IC1ThemeControl

		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ThemeChanged(object newTheme)
		{
			if (newTheme == null)
			{
				return;
			}
			var t = new ThemeReader(newTheme);
			var image = t.GetImage(@"C1SuperTooltip\C1SuperErrorProvider\Image", null);
			var imageHot = t.GetImage(@"C1SuperTooltip\C1SuperErrorProvider\ImageHot", null);

			Image = image;
			ImageHot = imageHot;
		}

		#endregion

		#region ** ISupportInitialize

		void ISupportInitialize.BeginInit()
		{
			this._initializing = true;
		}

		void ISupportInitialize.EndInit()
		{
			// If the data source is still initializing, binding waits for its Initialized event,
			// because a BindingContext lookup on a half-built source can fail.
			ISupportInitializeNotification notification = (this._dataSource as ISupportInitializeNotification);
			if ((notification != null) && !notification.IsInitialized)
			{
				notification.Initialized += this.DataSource_Initialized;
			}
			else
			{
				this.EndInitCore();
			}
		}

		#endregion

		#region ** IExtenderProvider

		bool IExtenderProvider.CanExtend(object extendee)
		{
			// Forms and tool strips are excluded; an icon placed beside a control requires that
			// control to have a parent that can host the icon window.
			return ((extendee is Control) && !(extendee is Form) && !(extendee is ToolStrip));
		}

		/// <summary>
		/// Gets the error description string for the specified control.
		/// </summary>
		/// <remarks>The error description string specifies the text displayed when the user
		/// clicks the error icon. If the description string is null or is a zero-length
		/// string, no error icon is displayed.</remarks>
		/// <participate>No</participate>
		[DefaultValue("")]
		[Editor(typeof(Design.C1SuperTooltipEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[Localizable(true)]
		public string GetError(Control control)
		{
			ControlItem item = this.GetControlItem(control);
			if (item != null)
			{
				return item.Error;
			}
			return string.Empty;
		}

		/// <summary>
		/// Sets the error description string for the specified control.
		/// </summary>
		/// <param name="control">The Control to set the error description string for.</param>
		/// <param name="value">The error description string.</param>
		/// <remarks>The error description string specifies the text that displays when
		/// the user moves the mouse over an error icon. If the value is null or is
		/// a zero-length string, no error icon is displayed.</remarks>
		/// <participate>No</participate>
		public void SetError(Control control, string value)
		{
			ControlItem item = this.EnsureControlItem(control);
			item.Error = value;
		}

		/// <summary>
		/// Gets the alignment of the error icon for the specified control relative to the control.
		/// </summary>
		/// <remarks>The error icon alignment is the alignment of the error icon relative to the
		/// control. The available alignment options are in the ErrorIconAlignment enumeration.
		/// The default value is ErrorIconAlignment.MiddleRight.</remarks>
		/// <participate>No</participate>
		[Localizable(true)]
		[DefaultValue(ErrorIconAlignment.MiddleRight)]
		public ErrorIconAlignment GetIconAlignment(Control control)
		{
			ControlItem item = this.GetControlItem(control);
			if (item != null)
			{
				return item.IconAlignment;
			}
			return ErrorIconAlignment.MiddleRight;
		}

		/// <summary>
		/// Sets the alignment of the error icon for the specified control relative to the control.
		/// </summary>
		/// <param name="control">The Control to set the IconAlignment value for.</param>
		/// <param name="value">One of the ErrorIconAlignment enum values.</param>
		/// <remarks>The error icon alignment is the alignment of the error icon relative to the
		/// control. The available alignment options are in the ErrorIconAlignment enumeration.
		/// The default value is ErrorIconAlignment.MiddleRight.</remarks>
		/// <participate>No</participate>
		public void SetIconAlignment(Control control, ErrorIconAlignment value)
		{
			ControlItem item = this.EnsureControlItem(control);
			item.IconAlignment = value;
		}

		/// <summary>
		/// Gets the minimum distance, measured in pixels, between the error icon and the control.
		/// </summary>
		/// <remarks>The error icon padding is the minimum distance, measured in pixels, between
		/// the error icon and the control and is only applicable to the values of the
		/// IconAlignment property that place the error icon to either the right or left of
		/// the control (TopRight, MiddleRight, BottomRight, TopLeft, BottomLeft, MiddleLeft).
		/// The default value is 0.</remarks>
		/// <participate>No</participate>
		[Localizable(true)]
		[DefaultValue(0)]
		public int GetIconPadding(Control control)
		{
			ControlItem item = this.GetControlItem(control);
			if (item != null)
			{
				return item.IconPadding;
			}
			return 0;
		}

		/// <summary>
		/// Sets the minimum distance, measured in pixels, between the error icon and the control.
		/// </summary>
		/// <param name="control">The Control to add an ErrorIconPadding to.</param>
		/// <param name="padding">The minimum distance in pixels.</param>
		/// <remarks>The error icon padding is the minimum distance, measured in pixels, between
		/// the error icon and the control and is only applicable to the values of the
		/// IconAlignment property that place the error icon to either the right or left of
		/// the control (TopRight, MiddleRight, BottomRight, TopLeft, BottomLeft, MiddleLeft).
		/// The default value is 0.</remarks>
		/// <participate>No</participate>
		public void SetIconPadding(Control control, int padding)
		{
			ControlItem item = this.EnsureControlItem(control);
			item.IconPadding = padding;
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets the site of the component.
		/// </summary>
		public override ISite Site
		{
			set
			{
				base.Site = value;
				if (value != null)
				{
					IDesignerHost host = (value.GetService(typeof(IDesignerHost)) as IDesignerHost);
					if (host != null)
					{
						IComponent baseComponent = host.RootComponent;
						if (baseComponent is ContainerControl)
						{
							this.ContainerControl = (ContainerControl)baseComponent;
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the parent control, usually the form, that contains the data-bound controls.
		/// </summary>
		[C1Category("Data")]
		[C1Description("EP.ContainerControl", "The parent control, usually the form, that contains the data-bound controls.")]
		[DefaultValue(null)]
		public ContainerControl ContainerControl
		{
			get
			{
				return this._parentControl;
			}
			set
			{
				if (this._parentControl != value)
				{
					if (this._parentControl != null)
					{
						this._parentControl.BindingContextChanged -= ParentControl_BindingContextChanged;
					}
					this._parentControl = value;
					if (this._parentControl != null)
					{
						this._parentControl.BindingContextChanged += ParentControl_BindingContextChanged;
					}
					this.Set_ErrorManager(DataSource, DataMember, true);
				}
			}
		}

		/// <summary>
		/// Gets or sets associated C1SuperTooltip component used for displaying the error description texts.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("EP.ToolTip", "The associated C1SuperTooltip component displaying the error description text.")]
		[TypeConverter(typeof(TooltipConverter))]
		[DefaultValue(null)]
		public C1SuperTooltip ToolTip
		{
			get
			{
				return this._tooltip;
			}
			set
			{
				C1SuperTooltip tooltip = this._tooltip;
				if (tooltip != value)
				{
					if (tooltip != null)
					{
						tooltip.Popup -= ToolTip_Popup;
					}
					this._tooltip = value;
					if (value != null)
					{
						value.Popup += ToolTip_Popup;
					}
					foreach (ControlItem item in this._items)
					{
						// Only items with a visible icon window carry a tooltip, so only those
						// move from the old tooltip to the new one.
						if ((item.Error.Length > 0) && (item.Window != null))
						{
							if (tooltip != null)
							{
								tooltip.SetToolTip(item.Window, null);
							}
							if (value != null)
							{
								value.SetToolTip(item.Window, item.Error);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the source of data to bind errors against.
		/// </summary>
		[C1Category("Data")]
		[AttributeProvider(typeof(IListSource))]
		[C1Description("EP.DataSource", "Specifies the source of data to bind errors against.")]
		[DefaultValue(null)]
		public object DataSource
		{
			get
			{
				return this._dataSource;
			}
			set
			{
				// When a DataMember is already set, this pre-checks that the member exists on the
				// new source. An ArgumentException drops the member, so Set_ErrorManager below
				// binds to the whole source instead of throwing.
				if (((this._parentControl != null) && (value != null)) && !string.IsNullOrEmpty(this._dataMember))
				{
					try
					{
						BindingManagerBase newManager = this._parentControl.BindingContext[value, this._dataMember];
					}
					catch (ArgumentException)
					{
						this._dataMember = "";
					}
				}
				this.Set_ErrorManager(value, this.DataMember, false);
			}
		}

		/// <summary>
		/// Gets or sets the sub-list of data from the DataSource to bind errors against.
		/// </summary>
		[C1Category("Data")]
		[C1Description("EP.DataMember", "Specifies the sub-list of data from the DataSource to bind errors against.")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
		public string DataMember
		{
			get
			{
				return this._dataMember;
			}
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				this.Set_ErrorManager(this.DataSource, value, false);
			}
		}

		/// <summary>
		/// Gets or sets the icon used to indicate an error (if Image is not specified).
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("EP.Icon", "The icon used to indicate an error (if Image is not specified).")]
		[Localizable(true)]
		public Icon Icon
		{
			get
			{
				return this._icon;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("value");
				}
				// The icon is cached as a 16x16 bitmap. For example, a 32x32 icon is resampled
				// through the Icon(Icon, 16, 16) constructor, and the old bitmap is disposed
				// before it is replaced.
				if (this._icon != value)
				{
					this._iconImage.Dispose();
					this._icon = value;
					Icon smallIcon = new Icon(value, 0x10, 0x10);
					this._iconImage = smallIcon.ToBitmap();
					smallIcon.Dispose();
					// When Image is set it takes priority in GetInnerImage, so an icon change only
					// needs a redraw when no Image is set.
					if (this._image == null)
					{
						this.Update(false);
					}
				}
			}
		}

		/// <exclude/>
		protected bool ShouldSerializeIcon()
		{
			return (this.Icon != DefaultIcon);
		}

		/// <exclude/>
		protected void ResetIcon()
		{
			this.Icon = DefaultIcon;
		}

		/// <summary>
		/// Gets or sets the small image (usually 16x16) used to indicate an error instead of the Icon.
		/// </summary>
		[C1Category("Appearance")]
		[Localizable(true)]
		[DefaultValue(null)]
		[C1Description("EP.Image", "The small image (usually 16x16) used to indicate an error instead of the Icon.")]
		public Image Image
		{
			get
			{
				return this._image;
			}
			set
			{
				if (this._image != value)
				{
					this._image = value;
					Update(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the image that is displayed next to a control when the mouse pointer hovers over the icon.
		/// </summary>
		[C1Category("Appearance")]
		[Localizable(true)]
		[DefaultValue(null)]
		[C1Description("EP.ImageHot", "The image that appears next to a control when the mouse hovers over the error icon.")]
		public Image ImageHot
		{
			get
			{
				return this._hotImage;
			}
			set
			{
				this._hotImage = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether error icons should blink in different phase for various controls.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("EP.Antiphased", "Indicates whether the error icon should blink in different phase for various controls.")]
		[DefaultValue(true)]
		public bool Antiphased
		{
			get
			{
				return this._antiphased;
			}
			set
			{
				this._antiphased = value;
			}
		}

		/// <summary>
		/// Gets or sets the number of times an error icon blink when a new error text is set for the control.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("EP.BlinkCount", "The number of icon blinks when a new error text is set for the control.")]
		[DefaultValue(DefaultBlinkCount)]
		public int BlinkCount
		{
			get
			{
				return this._blinkCount;
			}
			set
			{
				if (value <= 0)
				{
					throw new ArgumentOutOfRangeException("BlinkCount", value, DesignStrings.Errors.BadBlinkCount);
				}
				this._blinkCount = value;
			}
		}

		/// <summary>
		/// Gets or sets the rate in milliseconds at which the error icon blinks.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("EP.BlinkRate", "The rate in milliseconds at which the error icon blinks.")]
		[DefaultValue(DefaultBlinkRate)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int BlinkRate
		{
			get
			{
				return this._blinkRate;
			}
			set
			{
				if (value < 0)
				{
					throw new ArgumentOutOfRangeException("BlinkRate", value, DesignStrings.Errors.BadBlinkRate);
				}
				if (this._blinkRate != value)
				{
					this._blinkRate = value;
					// A rate of zero turns blinking off for good; the BlinkStyle getter reports
					// NeverBlink whenever the rate is zero.
					if (this._blinkRate == 0)
					{
						this.BlinkStyle = ErrorBlinkStyle.NeverBlink;
					}
					else if ((this._timer != null) && this._timer.Enabled)
					{
						this._timer.Interval = value;
					}
					else if (this._blinkStyle == ErrorBlinkStyle.AlwaysBlink)
					{
						this._showIcon = true;
						this.StartBlinking();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets a value whether or not the error icon blinks when an error is set.
		/// </summary>
		[C1Category("Behavior")]
		[C1Description("EP.BlinkStyle", "Controls whether the error icon blinks when an error is set.")]
		[DefaultValue(ErrorBlinkStyle.BlinkIfDifferentError)]
		public ErrorBlinkStyle BlinkStyle
		{
			get
			{
				if (this._blinkRate == 0)
				{
					return ErrorBlinkStyle.NeverBlink;
				}
				return this._blinkStyle;
			}
			set
			{
				ErrorBlinkStyle oldValue = this._blinkStyle;
				if (oldValue != value)
				{
					this._blinkStyle = value;
					// AlwaysBlink runs the timer without stopping, while leaving AlwaysBlink stops
					// it. The other styles start the timer from CreateWindow when an error
					// appears.
					if (value == ErrorBlinkStyle.AlwaysBlink && this._blinkRate != 0)
					{
						this._showIcon = true;
						this.StartBlinking();
					}
					else if (oldValue == ErrorBlinkStyle.AlwaysBlink)
					{
						this.StopBlinking();
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the user-defined data associated with the component.
		/// </summary>
		[C1Category("Data")]
		[TypeConverter(typeof(StringConverter))]
		[DefaultValue(null)]
		[C1Description("EP.Tag", "Used-defined data associated with the component.")]
		[Bindable(true)]
		[Localizable(false)]
		public object Tag
		{
			get
			{
				return this._userData;
			}
			set
			{
				this._userData = value;
			}
		}

		#endregion

		#region ** events

		/// <summary>The event raised when the error icon is clicked by the mouse.</summary>
		/// <remarks><para>The Event handler receives an argument of type
		/// <see cref="IconClickEventArgs"/> containing data related to this event.</para></remarks>
		[C1Category("Action")]
		[C1Description("EP.IconClick", "Occurs when the error icon is clicked by the mouse.")]
		public event IconClickEventHandler IconClick;

		/// <exclude/>
		protected virtual void OnIconClick(IconClickEventArgs e)
		{
			if (this.IconClick != null)
			{
				this.IconClick(this, e);
			}
		}

		/// <summary>The event raised when the error icon is clicked two or more times.</summary>
		/// <remarks><para>The Event handler receives an argument of type
		/// <see cref="IconClickEventArgs"/> containing data related to this event.</para></remarks>
		[C1Category("Action")]
		[C1Description("EP.IconDoubleClick", "Occurs when the error icon is clicked two or more times.")]
		public event IconClickEventHandler IconDoubleClick;

		/// <exclude/>
		protected virtual void OnIconDoubleClick(IconClickEventArgs e)
		{
			if (this.IconDoubleClick != null)
			{
				this.IconDoubleClick(this, e);
			}
		}

		#endregion

		#region ** methods
		/// <summary>
		/// Displays the About Box dialog box.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ShowAboutBox()
		{
			C1.Util.Licensing.ProviderInfo.ShowAboutBox(this);
		}

		/// <summary>
		/// Sets the data source and data member bindings to use as the error source.
		/// </summary>
		/// <param name="newDataSource">The new data source for the C1SuperErrorProvider to use.</param>
		/// <param name="newDataMember">The property or list to set the bindings for.</param>
		/// <remarks>The property or list specified by newDataMember can either be a
		/// property name or a property and a list. An example would be "Order.ShipDate",
		/// where Order is a property or list, and ShipDate is a property in Order.</remarks>
		/// <participate>No</participate>
		public void BindToDataAndErrors(object newDataSource, string newDataMember)
		{
			this.Set_ErrorManager(newDataSource, newDataMember, false);
		}

		/// <summary>
		/// Forces the bindings for the current DataSource and DataMember to be updated.
		/// </summary>
		/// <participate>No</participate>
		public void UpdateBinding()
		{
			this.ErrorManager_CurrentChanged(this._errorManager, EventArgs.Empty);
		}

		/// <summary>
		/// Clears the errors for all the controls managed by this error provider.
		/// </summary>
		/// <participate>No</participate>
		public void Clear()
		{
			// Blinking stops before the items go, so no tick runs against windows that are being
			// disposed.
			this.StopBlinking();
			foreach (object item in this._items)
			{
				((ControlItem)item).Dispose();
			}
			this._items.Clear();
		}
		#endregion

		#region ** event handlers

		private void DataSource_Initialized(object sender, EventArgs e)
		{
			ISupportInitializeNotification notification = (this.DataSource as ISupportInitializeNotification);
			if (notification != null)
			{
				// This is a one-shot handler: it unsubscribes before finishing init, so a later
				// Initialized raise does not rebind again.
				notification.Initialized -= DataSource_Initialized;
			}
			this.EndInitCore();
		}

		private void ErrorManager_BindingsChanged(object sender, CollectionChangeEventArgs e)
		{
			this.ErrorManager_CurrentChanged(this._errorManager, e);
		}

		private void ErrorManager_BindingComplete(object sender, BindingCompleteEventArgs e)
		{
			Binding binding = e.Binding;
			if ((binding != null) && (binding.Control != null))
			{
				// A null ErrorText becomes empty, which removes the icon for that control.
				this.SetError(binding.Control, (e.ErrorText == null) ? string.Empty : e.ErrorText);
			}
		}

		/// <summary>
		/// Builds one error string per control from the current record's IDataErrorInfo. An empty
		/// list or a record that does not implement the interface leaves the existing errors
		/// untouched.
		/// </summary>
		private void ErrorManager_CurrentChanged(object sender, EventArgs e)
		{
			if (this._errorManager != null && this._errorManager.Count != 0)
			{
				IDataErrorInfo info = (this._errorManager.Current as IDataErrorInfo);
				if (info != null)
				{
					// Clearing every blink phase first means only controls whose error actually
					// changes start blinking again, through CreateWindow.
					foreach (object item in this._items)
					{
						((ControlItem)item).BlinkPhase = 0;
					}

					BindingsCollection bindings = this._errorManager.Bindings;
					int count = bindings.Count;
					Hashtable errors = new Hashtable(count);
					for (int i = 0; i < count; i++)
					{
						Binding binding = bindings[i];
						Control key = binding.Control;
						if (key != null)
						{
							string fieldError = info[binding.BindingMemberInfo.BindingField];
							if (fieldError == null)
							{
								fieldError = string.Empty;
							}
							string controlError = string.Empty;
							// Several bindings can target one control, so their field errors are
							// joined with CRLF. For example, "Too long" and "Required" become "Too
							// long\r\nRequired"; an empty first error is replaced instead of
							// leaving a blank first line.
							if (errors.Contains(key))
							{
								controlError = (string)errors[key];
							}
							if (controlError.Length == 0)
							{
								controlError = fieldError;
							}
							else
							{
								controlError = controlError + "\r\n" + fieldError;
							}
							errors[key] = controlError;
						}
					}
					foreach (DictionaryEntry entry in errors)
					{
						this.SetError((Control)entry.Key, (string)entry.Value);
					}
				}
			}
		}

		private void ErrorManager_ItemChanged(object sender, ItemChangedEventArgs e)
		{
			BindingsCollection bindings = this._errorManager.Bindings;
			int count = bindings.Count;
			// An ItemChanged with index -1 on an empty list means the list was reset to nothing,
			// so every bound control's error is cleared rather than read from a missing current
			// record.
			if ((e.Index == -1) && (this._errorManager.Count == 0))
			{
				for (int i = 0; i < count; i++)
				{
					if (bindings[i].Control != null)
					{
						this.SetError(bindings[i].Control, string.Empty);
					}
				}
				return;
			}
			this.ErrorManager_CurrentChanged(sender, e);
		}

		private void ParentControl_BindingContextChanged(object sender, EventArgs e)
		{
			this.Set_ErrorManager(this.DataSource, this.DataMember, true);
		}

		private void Timer_Tick(object sender, EventArgs e)
		{
			if (this._timer != null)
			{
				// In the countdown styles the timer stops once no item has blink phases left; this
				// tick still runs Update so each icon is left in its final state.
				if (this.BlinkStyle != ErrorBlinkStyle.AlwaysBlink)
				{
					ArrayList items = this._items;
					int count = items.Count;
					bool blinking = false;
					for (int i = 0; i < count; i++)
					{
						if (((ControlItem)items[i]).BlinkPhase > 0)
						{
							blinking = true;
							break;
						}
					}
					if (!blinking)
					{
						this._timer.Stop();
					}
				}
				this.Update(true);
				// This shared toggle drives AlwaysBlink visibility; each window XORs it with its
				// own phase to blink in step or out of step.
				this._showIcon = !this._showIcon;
			}
		}

		private void ToolTip_Popup(object sender, PopupEventArgs e)
		{
			Control owner = e.Control;
			foreach (ControlItem item in this._items)
			{
				if (item.Window == owner)
				{
					item.ToolTipShown = true;
					return;
				}
			}
		}
		#endregion

		#region ** implementation

		private static Icon DefaultIcon
		{
			get
			{
				// Double-checked lazy creation. The field is thread-static, so each thread loads
				// its own icon; the lock only guards creation within one thread's access.
				if (_defaultIcon == null)
				{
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
			get
			{
				return this._showIcon;
			}
			set
			{
				this._showIcon = value;
			}
		}

		internal Image GetInnerImage(bool hovered)
		{
			Image image = null;
			if (hovered)
			{
				image = _hotImage;
			}
			if (image == null)
			{
				image = this._image;
			}
			if (image == null)
			{
				image = this._iconImage;
			}
			return image;
		}

		/// <summary>
		/// Flips the shared phase and returns the new value, so windows created one after another
		/// alternate phases and antiphased icons blink opposite each other.
		/// </summary>
		internal bool GetPhase()
		{
			return (this._phase = !this._phase);
		}

		private ControlItem GetControlItem(Control control)
		{
			if (control != null)
			{
				int index = 0;
				return this.SearchItem(control, control.GetHashCode(), out index);
			}
			return null;
		}

		private ControlItem EnsureControlItem(Control control)
		{
			if (control == null)
			{
				throw new ArgumentNullException("control");
			}
			// The hash code is read once and stored in the item, so the sorted position never
			// moves even if the control's hash code would later differ.
			int hashCode = control.GetHashCode();
			int index = 0;
			ControlItem item = this.SearchItem(control, hashCode, out index);
			if (item == null)
			{
				item = new ControlItem(this, control, hashCode);
				// Inserting at the index SearchItem returned is what keeps _items sorted for later
				// binary searches.
				this._items.Insert(index, item);
			}
			return item;
		}

		internal void RemoveControlItem(ControlItem item)
		{
			int index = 0;
			// The item's stored hash code is used for the lookup, not a fresh one, so it finds the
			// slot the item was filed under.
			if (this.SearchItem(item.Control, item.HashCode, out index) != null)
			{
				this._items.RemoveAt(index);
			}
		}

		/// <summary>
		/// Binary search over _items, which is kept sorted by the hash code captured when each item
		/// was created. Distinct controls can share a hash code, so after a hit the scan walks left
		/// and then right across the run of equal codes, comparing by reference. On a miss, index
		/// is the position where an item for this code can be inserted while keeping the list in
		/// order.
		/// </summary>
		private ControlItem SearchItem(Control control, int code, out int index)
		{
			ArrayList items = this._items;
			int count = items.Count;
			ControlItem item = null;
			int low = 0;
			int high = count - 1;
			while (low <= high)
			{
				int mid = (low + high) >> 1;
				item = (ControlItem)items[mid];
				if (code < item.HashCode)
				{
					high = mid - 1;
					continue;
				}
				if (code > item.HashCode)
				{
					low = mid + 1;
					continue;
				}
				// A matching code ends the search with low at the hit and high still at or above
				// it, so the check below tells a hit apart from an exhausted range.
				low = mid;
				break;
			}
			if (low <= high)
			{
				// The left walk starts at the hit itself, so the right walk starts one past it.
				high = low + 1;
				do
				{
					if (item.Control == control)
					{
						index = low;
						return item;
					}
					low--;
					if (low < 0)
					{
						break;
					}
					item = (ControlItem)items[low];
				}
				while (item.HashCode == code);
				while (high < count)
				{
					item = (ControlItem)items[high];
					if (item.HashCode != code)
					{
						break;
					}
					if (item.Control == control)
					{
						index = high;
						return item;
					}
					high++;
				}
				// No control matched inside the run of equal codes, so a new item goes just after
				// that run.
				low = high;
			}
			index = low;
			return null;
		}

		private void EndInitCore()
		{
			this._initializing = false;
			if (this._setErrorManagerOnEndInit)
			{
				this._setErrorManagerOnEndInit = false;
				this.Set_ErrorManager(this.DataSource, this.DataMember, true);
			}
		}

		private void Set_ErrorManager(object newDataSource, string newDataMember, bool force)
		{
			// Guards against re-entry, since wiring a manager raises CurrentChanged synchronously
			// and handlers may set DataSource or DataMember again.
			if (!this._inSetErrorManager)
			{
				this._inSetErrorManager = true;
				try
				{
					// The non-short-circuit | means the comparison is always evaluated, and force
					// rebinds even when source and member are unchanged, for example after the
					// parent's BindingContext changes.
					if (((this._dataSource != newDataSource) || (this._dataMember != newDataMember)) | force)
					{
						this._dataSource = newDataSource;
						this._dataMember = newDataMember;
						// While inside BeginInit/EndInit the source and member are only recorded;
						// the manager is built in EndInitCore, once every designer property has
						// been assigned.
						if (this._initializing)
						{
							this._setErrorManagerOnEndInit = true;
						}
						else
						{
							// Handlers come off the old manager before it is replaced, so a stale
							// manager can never call back into this provider.
							this.UnwireEvents(this._errorManager);
							if (((this._parentControl != null) && (this._dataSource != null)) && (this._parentControl.BindingContext != null))
							{
								this._errorManager = this._parentControl.BindingContext[this._dataSource, this._dataMember];
							}
							else
							{
								this._errorManager = null;
							}
							this.WireEvents(this._errorManager);
						}
					}
				}
				finally
				{
					this._inSetErrorManager = false;
				}
			}
		}

		private void WireEvents(BindingManagerBase listManager)
		{
			if (listManager != null)
			{
				listManager.CurrentChanged += ErrorManager_CurrentChanged;
				listManager.BindingComplete += ErrorManager_BindingComplete;
				CurrencyManager manager = (listManager as CurrencyManager);
				if (manager != null)
				{
					manager.ItemChanged += ErrorManager_ItemChanged;
					manager.Bindings.CollectionChanged += ErrorManager_BindingsChanged;
				}
				// Pulls the current record's errors right away so icons appear without waiting for
				// the first position change.
				this.ErrorManager_CurrentChanged(this._errorManager, EventArgs.Empty);
			}
		}

		private void UnwireEvents(BindingManagerBase listManager)
		{
			if (listManager != null)
			{
				listManager.CurrentChanged -= ErrorManager_CurrentChanged;
				listManager.BindingComplete -= ErrorManager_BindingComplete;
				CurrencyManager manager = (listManager as CurrencyManager);
				if (manager != null)
				{
					manager.ItemChanged -= ErrorManager_ItemChanged;
					manager.Bindings.CollectionChanged -= ErrorManager_BindingsChanged;
				}
			}
		}

		internal void StartBlinking()
		{
			if (this._timer == null)
			{
				this._timer = new Timer();
				this._timer.Tick += Timer_Tick;
			}
			if (!this._timer.Enabled)
			{
				this._timer.Interval = this._blinkRate;
				this._timer.Enabled = true;
			}
		}

		internal void StopBlinking()
		{
			if (this._timer != null && this._timer.Enabled)
			{
				this._timer.Enabled = false;
				this.Update(false);
			}
		}

		internal void Update(bool timerCaused)
		{
			foreach (object item in this._items)
			{
				((ControlItem)item).UpdateWindow(timerCaused);
			}
		}
		#endregion

		#region ** nested types

		/// <summary>
		/// Per-control state: error text, alignment, padding and blink countdown. It also owns the
		/// icon window and keeps that window's lifetime in step with the control's handle,
		/// visibility and disposal.
		/// </summary>
		internal class ControlItem
		{
			private ErrorWindow _window;
			private C1SuperErrorProvider _provider;
			private Control _control;
			private string _error = string.Empty;
			private int _blinkPhase;
			private int _iconPadding;
			private int _hashCode;
			private bool _toolTipShown;
			private ErrorIconAlignment _iconAlignment = ErrorIconAlignment.MiddleRight;

			public ControlItem(C1SuperErrorProvider provider, Control control, int hashCode)
			{
				this._provider = provider;
				this._control = control;
				this._hashCode = hashCode;
				this.WireEvents();
			}

			public void Dispose()
			{
				this.KillWindow();
				this.UnwireEvents();
			}

			public int HashCode
			{
				get
				{
					return this._hashCode;
				}
			}

			public Control Control
			{
				get
				{
					return this._control;
				}
			}

			public ErrorWindow Window
			{
				get
				{
					return this._window;
				}
			}

			public string Error
			{
				get
				{
					return this._error;
				}
				set
				{
					if (value == null)
					{
						value = string.Empty;
					}
					// With AlwaysBlink even an unchanged error goes through again, recreating the
					// window state and restarting blinking.
					if ((this._error != value) || (this._provider.BlinkStyle == ErrorBlinkStyle.AlwaysBlink))
					{
						this._error = value;
						// Any new error counts as unseen, so the countdown blink runs again until
						// its tooltip pops up.
						this._toolTipShown = false;
						if (value.Length == 0)
						{
							this.KillWindow();
						}
						else
						{
							this.CreateWindow();
						}
					}
				}
			}

			public ErrorIconAlignment IconAlignment
			{
				get
				{
					return this._iconAlignment;
				}
				set
				{
					if (this._iconAlignment != value)
					{
						this._iconAlignment = value;
						this.UpdateWindow(false);
					}
				}
			}

			public int IconPadding
			{
				get
				{
					return this._iconPadding;
				}
				set
				{
					if (this._iconPadding != value)
					{
						this._iconPadding = value;
						this.UpdateWindow(false);
					}
				}
			}

			public int BlinkPhase
			{
				get
				{
					return this._blinkPhase;
				}
				set
				{
					this._blinkPhase = value;
				}
			}

			public bool ToolTipShown
			{
				get
				{
					return this._toolTipShown;
				}
				set
				{
					this._toolTipShown = value;
				}
			}

			private void WireEvents()
			{
				Control control = this._control;
				control.HandleCreated += OnCreateHandle;
				control.HandleDestroyed += OnDestroyHandle;
				control.LocationChanged += OnBoundsChanged;
				control.SizeChanged += OnBoundsChanged;
				control.VisibleChanged += OnParentVisibleChanged;
				control.ParentChanged += OnParentVisibleChanged;
				control.Disposed += control_Disposed;
			}

			private void UnwireEvents()
			{
				Control control = this._control;
				control.HandleCreated -= OnCreateHandle;
				control.HandleDestroyed -= OnDestroyHandle;
				control.LocationChanged -= OnBoundsChanged;
				control.SizeChanged -= OnBoundsChanged;
				control.VisibleChanged -= OnParentVisibleChanged;
				control.ParentChanged -= OnParentVisibleChanged;
				control.Disposed -= control_Disposed;
				// The error is cleared so the item no longer counts as showing an icon once it is
				// detached.
				this._error = string.Empty;
			}

			private void OnBoundsChanged(object sender, EventArgs e)
			{
				this.UpdateWindow(false);
			}

			private void OnCreateHandle(object sender, EventArgs e)
			{
				this.CreateWindow();
			}

			private void OnDestroyHandle(object sender, EventArgs e)
			{
				this.KillWindow();
			}

			/// <summary>
			/// A change of visibility or parent means the window may belong to another parent or
			/// should be hidden, so it is rebuilt from scratch; CreateWindow adds nothing while the
			/// control is hidden.
			/// </summary>
			private void OnParentVisibleChanged(object sender, EventArgs e)
			{
				this.KillWindow();
				this.CreateWindow();
			}

			/// <summary>
			/// When the control is disposed its item leaves the provider's list and drops its
			/// handlers, so the control is not kept alive.
			/// </summary>
			private void control_Disposed(object sender, EventArgs e)
			{
				this.UnwireEvents();
				this._provider.RemoveControlItem(this);
			}
			private void CreateWindow()
			{
				if (this._error.Length > 0)
				{
					Control c = this._control;
					// The icon window is a sibling in the control's parent, so it needs a created
					// or recreating handle, visibility and a live parent.
					if (this._window == null && (c.Created || c.RecreatingHandle) && c.Visible)
					{
						Control parent = c.Parent;
						if (parent != null && !parent.Disposing && !parent.IsDisposed)
						{
							this._window = new ErrorWindow(this._provider, this);
							parent.Controls.Add(this._window);
							this._window.BringToFront();
							this._window.Update(false);
						}
					}
					if (this._window != null && this._provider.ToolTip != null)
					{
						this._provider.ToolTip.SetToolTip(this._window, this._error);
					}
					if (this._window != null)
					{
						this._window.Phase = this._provider.GetPhase();
						if (this._provider.BlinkStyle == ErrorBlinkStyle.BlinkIfDifferentError)
						{
							// Each blink takes two phase steps, hidden and then shown, so
							// BlinkCount 5 gives 10 steps. An odd start, 11, when the window phase
							// is set shifts this icon by half a blink, because visibility follows
							// even phases.
							this._blinkPhase = this._provider.BlinkCount * 2;
							if (this._window.Phase)
							{
								this._blinkPhase++;
							}
						}
						else
						{
							this._blinkPhase = 0;
						}
						if (this._provider.BlinkStyle != ErrorBlinkStyle.NeverBlink)
						{
							this._provider.StartBlinking();
						}
					}
				}
			}

			private void KillWindow()
			{
				if (this._window != null)
				{
					this._blinkPhase = 0;
					if (this._provider.ToolTip != null)
					{
						this._provider.ToolTip.SetToolTip(this._window, null);
					}
					Control parent = this._window.Parent;
					this._window.Dispose();
					this._window = null;
					if (parent != null && !parent.Disposing && !parent.IsDisposed)
					{
						parent.Invalidate();
					}
				}
			}

			internal Rectangle GetImageBounds(bool hovered)
			{
				int x = 0;
				int y = 0;
				Size size = this._provider.GetInnerImage(hovered).Size;
				Rectangle rectangle	= this._control.Bounds;

				switch (this._iconAlignment)
				{
					case ErrorIconAlignment.TopLeft:
					case ErrorIconAlignment.MiddleLeft:
					case ErrorIconAlignment.BottomLeft:
						// Left alignments put the icon just outside the left edge. For example, a
						// control at Left 100 with a 16-pixel image and padding 2 gets x = 82.
						// Coordinates are in the parent's client space, the same as
						// Control.Bounds.
						x = rectangle.Left - size.Width - this._iconPadding;
						break;

					case ErrorIconAlignment.TopRight:
					case ErrorIconAlignment.MiddleRight:
					case ErrorIconAlignment.BottomRight:
						x = rectangle.Right + this._iconPadding;
						break;
				}

				switch (this._iconAlignment)
				{
					case ErrorIconAlignment.TopLeft:
					case ErrorIconAlignment.TopRight:
						y = rectangle.Top;
						break;

					case ErrorIconAlignment.MiddleLeft:
					case ErrorIconAlignment.MiddleRight:
						// Centred vertically. For example, a height-23 control with a 16-pixel
						// image at Top 40 gives y = 40 + 3 = 43; integer division drops the
						// remainder.
						y = rectangle.Top + ((rectangle.Height - size.Height)/2);
						break;

					case ErrorIconAlignment.BottomLeft:
					case ErrorIconAlignment.BottomRight:
						y = rectangle.Bottom - size.Height;
						break;
				}
				return new Rectangle(x, y, size.Width, size.Height);
			}

			internal void UpdateWindow(bool timerCaused)
			{
				if (this._window != null)
				{
					this._window.Update(timerCaused);
				}
			}
		}

		/// <summary>
		/// The icon itself, a transparent, non-selectable child of the target control's parent. It
		/// paints the provider's image and turns mouse clicks into provider events.
		/// </summary>
		internal class ErrorWindow : Control
		{
			private ControlItem _item;
			private C1SuperErrorProvider _provider;
			private bool _hovered;
			private bool _phase;
			private bool _visible = true;

			public ErrorWindow(C1SuperErrorProvider provider, ControlItem item)
			{
				this._provider = provider;
				this._item = item;
				this.SetStyle(ControlStyles.Selectable, false);
				this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
				this.SetStyle(ControlStyles.UserPaint, true);
				this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
				this.BackColor = Color.Transparent;
			}

			public bool Phase
			{
				get
				{
					// With Antiphased off, every window reports phase false, so all icons blink
					// together.
					return this._phase && this._provider.Antiphased;
				}
				set
				{
					this._phase = value;
				}
			}

			public void Update(bool timerCaused)
			{
				// While the pointer hovers, timer ticks do not change the icon, so it stays steady
				// and does not count down.
				if (timerCaused && this._hovered)
				{
					return;
				}
				this._visible = true;
				this.Bounds = this._item.GetImageBounds(this._hovered);
				if (!this._hovered)
				{
					if (this._provider.BlinkStyle == ErrorBlinkStyle.AlwaysBlink)
					{
						this._visible = (this._provider.ShowIcon ^ this.Phase);
					}
					else if (this._provider.BlinkStyle == ErrorBlinkStyle.BlinkIfDifferentError)
					{
						// Once the tooltip has shown, the error counts as seen and the countdown
						// stops with the icon visible.
						if (this._item.ToolTipShown)
						{
							this._item.BlinkPhase = 0;
						}
						else
						{
							// Even phase shows the icon and odd phase hides it. Countdown happens
							// only on timer ticks, so redraws from layout changes do not shorten
							// the blinking.
							this._visible = ((this._item.BlinkPhase & 1) == 0);
							if (timerCaused && (this._item.BlinkPhase > 0))
							{
								this._item.BlinkPhase--;
							}
						}
					}
				}
				this.Invalidate(false);
			}

			protected override void OnPaint(PaintEventArgs e)
			{
				if (this._visible)
				{
					e.Graphics.DrawImage(this._provider.GetInnerImage(this._hovered), this.ClientRectangle);
				}
			}

			protected override void OnMouseClick(MouseEventArgs e)
			{
				base.OnMouseClick(e);
				// The click point is converted to screen coordinates, so handlers can place popups
				// without knowing the parent.
				IconClickEventArgs args = new IconClickEventArgs(this._item.Control, this._item.Error, e.Button, e.Clicks, this.PointToScreen(e.Location));
				this._provider.OnIconClick(args);
			}

			protected override void OnMouseDoubleClick(MouseEventArgs e)
			{
				base.OnMouseDoubleClick(e);
				IconClickEventArgs args = new IconClickEventArgs(this._item.Control, this._item.Error, e.Button, e.Clicks, this.PointToScreen(e.Location));
				this._provider.OnIconDoubleClick(args);
			}

			protected override void OnMouseEnter(EventArgs e)
			{
				base.OnMouseEnter(e);
				// Hover is tracked only when it changes something: a hot image to swap in, or
				// blinking to pause.
				if ((this._provider.ImageHot != null) || (this._provider.BlinkStyle != ErrorBlinkStyle.NeverBlink))
				{
					this._hovered = true;
					this.Update(false);
				}
			}

			protected override void OnMouseLeave(EventArgs e)
			{
				base.OnMouseLeave(e);
				if (this._hovered)
				{
					this._hovered = false;
					this.Update(false);
				}
			}
		}

		internal class TooltipConverter : ComponentConverter
		{
			public TooltipConverter()
				: base(typeof(C1SuperTooltip))
			{ }

			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}
		}
		#endregion
	}

}
