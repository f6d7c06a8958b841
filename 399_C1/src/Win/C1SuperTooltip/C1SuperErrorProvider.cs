using System;
using System.Collections;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing;
using C1.Util.Licensing;
using C1.Win.Localization;
using C1.Win.C1SuperTooltip.Design;

namespace C1.Win.C1SuperTooltip
{
	/// <summary>
	/// Provides a user interface for indicating that a control on a form has an error associated with it.
	/// </summary>
	[ToolboxBitmap(typeof(C1SuperErrorProvider), "C1SuperErrorProvider.png")]
	[ToolboxItemFilter("System.Windows.Forms"), ToolboxItem(true)]
	[Designer(typeof(C1SuperErrorProviderDesigner))]
	[LicenseProvider(typeof(LicenseProvider))]
	[ProvideProperty("Error", typeof(Control))]
	[ProvideProperty("IconAlignment", typeof(Control))]
	[ProvideProperty("IconPadding", typeof(Control))]
	[ComplexBindingProperties("DataSource","DataMember")]
	[C1Description(typeof(Strings), "EP.C1SuperErrorProvider", "Provides a user interface for indicating that a control on a form has an error associated with it.")]	
	public class C1SuperErrorProvider : Component, IExtenderProvider, ISupportInitialize
	{
		#region Class TooltipConverter

					internal class TooltipConverter: ComponentConverter
					{

									public TooltipConverter() : base(typeof(C1SuperTooltip))
									{}

									public override bool GetPropertiesSupported(ITypeDescriptorContext context)
									{return true;}
					}

		#endregion	

	#region Private Constant
				   		            
				private const int c_rateDefault = 250;
				private const int c_cntDefault = 5;
				private const int WIDTH = 16;
				private const int HEIGHT = 16;

	#endregion
	
	#region Private Static Field

				[ThreadStatic]
				private static Icon s_defIcon;

	#endregion

	#region Field

				private C1SuperTooltip _tooltip;
				private System.Windows.Forms.ContainerControl _parentControl;
				private ArrayList _errorItems;

				// data source binding
				private object _dataSource;
				private BindingManagerBase _currentManager;

				// animation
				private Timer _blinkTimer;
				private int _blinkCount;
				private int _blinkRate;
				private ErrorBlinkStyle _blinkStyle;

				// error icon
				private Icon _icon;
				private Image _iconImage;

				// additional images
				private Image _image;
				private Image _imageHot;

				// internals
				private object _tag;
				private string _dataMember = string.Empty;
				private bool _bindInitializing;
				private bool _bindSuspended;
				private bool _showIcon;
				private bool _inPlayback;
				private bool _antiphased = true; // anti-phased blinking
				private bool _inAntiPhase;

				//Events tagging
				private IconClickEventHandler _iconClick;
				private IconClickEventHandler _iconDoubleClick;

	#endregion

				#region " Constructors and Destructor"

				/// <summary>
				/// Initializes a new instance of the <see cref="C1SuperErrorProvider"/> class.
				/// </summary>
				[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
				public C1SuperErrorProvider()
				{
					if(!LicenseHelper.IsAuthenticAssembly(System.Reflection.Assembly.GetCallingAssembly()))
                        ProviderInfo.Validate(typeof(C1SuperErrorProvider), this);

								_errorItems = new ArrayList();

								_blinkCount = c_cntDefault;
								_blinkRate = c_rateDefault;
								_blinkStyle = ErrorBlinkStyle.BlinkIfDifferentError;

								// default icon
								_icon = DefaultIcon;
								_iconImage = _icon.ToBitmap();
				}


				public C1SuperErrorProvider(System.ComponentModel.IContainer container) : this()
				{
							container.Add(this);
				}

				public C1SuperErrorProvider(ContainerControl parentControl) : this()
				{
							// data source binding
							_parentControl = parentControl;
							parentControl.BindingContextChanged += new EventHandler(Parent_BindingContextChanged);
				}

				protected override void Dispose(bool disposing)
				{
					if (disposing)
					{
						// The timer is disposed first. The StopBlinkTimer call inside Clear
						// tolerates the null timer.
						if (_blinkTimer != null)
						{
							_blinkTimer.Dispose();
							_blinkTimer = null;
						}

						// clear the controls collection, stop timer
						this.Clear();

						// unsubscribe from data source
						Detach(_currentManager);

						_iconImage.Dispose();
					}
					base.Dispose( disposing );
				}


				#endregion


				#region " Event handling "

				[EditorBrowsable(EditorBrowsableState.Never)]
				public void ThemeChanged(object newTheme)
				{
							if (newTheme == null)
										return;

							C1.Win.C1Themes.Shared.ThemeReader t = new C1.Win.C1Themes.Shared.ThemeReader(newTheme);
							System.Drawing.Image newImage = t.GetImage("C1SuperTooltip\\C1SuperErrorProvider\\Image", (System.Drawing.Image)null);
							System.Drawing.Image newImageHot = t.GetImage("C1SuperTooltip\\C1SuperErrorProvider\\ImageHot", (System.Drawing.Image)null);
							// Missing theme entries set these images to null, which falls back to
							// Image or Icon. A null theme leaves everything unchanged.
							Image = newImage;
							ImageHot = newImageHot;
				} 

				#endregion

				#region ISupportInitialize Members
  
				void ISupportInitialize.BeginInit()
				{
					_bindInitializing = true;
				}

				void ISupportInitialize.EndInit()
				{
					// When the data source is itself still initializing, the deferred binding
					// waits for its Initialized event. Otherwise it runs now.
					ISupportInitializeNotification initNotify = _dataSource as ISupportInitializeNotification;
					if (initNotify != null && !initNotify.IsInitialized)
					{
						initNotify.Initialized += new EventHandler(DataSource_Initialized);
					}
					else
					{
						Refresh();
					}
				}

				#endregion

  

				#region IExtenderProvider Members

				bool IExtenderProvider.CanExtend(object extendee)
				{
					// Forms, ToolStrips and ToolBars never receive the Error, IconAlignment and
					// IconPadding properties, because the icon is placed in the control's parent.
					return extendee is Control &&
									!(extendee is Form || extendee is ToolStrip || extendee is ToolBar);
				}

				#endregion



				#region C1SuperErrorProvider Properties

				#region ' GetError, SetError '

				/// <summary>
				/// Gets the description set for the specified control.
				/// </summary>
				/// <param name="control"></param>
				/// <returns>
				/// The description of the control. If this control does not have an associated description,
				/// the <see cref="F:System.String.Empty">String.Empty</see> value is returned.
				/// </returns>
				[DefaultValue(""), Localizable(true)]
				[System.ComponentModel.Editor(typeof(C1SuperTooltipEditor), typeof(UITypeEditor))]
				public string GetError(Control control)
				{
					ErrorEntry item = FindItem(control);
					return item != null ? item.ErrorText : string.Empty;
				}


				/// <summary>
				/// Sets the error description for the specified control.
				/// </summary>
				/// <param name="control"></param>
				/// <param name="value">The error text to display.</param>
				/// <exception cref="T:ArgumentNullException">If control is null.</exception>
				public void SetError(Control control, string value)
				{
					// An entry is created even for empty text. It stays in the list until Clear or
					// the control's disposal.
					GetItem(control).ErrorText = value;
				}

				#endregion

				#region " GetIconAlignment, SetIconAlignment "

				/// <summary>
				/// Gets the current error icon alignment setting.
				/// </summary>
				/// <param name="control"></param>
				/// <returns>
				/// A <see cref="T:ErrorIconAlignment"/> indicating where the error icon will be displayed
				/// relative to the control. <see cref="F:ErrorIconAlignment.MiddleRight"/>
				/// is the default value.
				/// </returns>
				[DefaultValue(ErrorIconAlignment.MiddleRight), Localizable(true)]
				public ErrorIconAlignment GetIconAlignment(Control control)
				{
					ErrorEntry item = FindItem(control);
					return item != null ? item.IconAlignment : ErrorIconAlignment.MiddleRight;
				}


				/// <summary>
				/// Sets where the error icon is placed relative to the control.
				/// </summary>
				/// <param name="control">The control on which to set the icon alignment.</param>
				/// <param name="value">The new icon alignment.</param>
				/// <exception cref="T:ArgumentNullException">If control is a null reference (Nothing in Visual Basic).</exception>
				public void SetIconAlignment(Control control, ErrorIconAlignment value)
				{
					GetItem(control).IconAlignment = value;
				}


				#endregion

				#region " GetIconPadding, SetIconPadding "

				/// <summary>
				/// Gets the amount of extra space to leave between the specified control and the error icon.
				/// </summary>
				/// <param name="control"></param>
				/// <returns>The padding, in pixels.</returns>
				[DefaultValue(0), Localizable(true)]
				public int GetIconPadding(Control control)
				{
					ErrorEntry item = FindItem(control);
					return item != null ? item.IconPadding : 0;
				}


				/// <summary>
				/// Sets the amount of extra space to leave between the specified control and the error icon.
				/// </summary>
				/// <param name="control"></param>
				/// <param name="padding">The padding, in pixels.</param>
				/// <exception cref="T:ArgumentNullException">If control is a null reference (Nothing in Visual Basic).</exception>
				public void SetIconPadding(Control control, int padding)
				{
					GetItem(control).IconPadding = padding;
				}

				#endregion

				#region " Site "

				public override ISite Site 
				{
					set
					{
						base.Site = value;

						// Grab the container control during design-time.
						if (value != null)
						{
							// define parent control for the error provider
							IDesignerHost designer = value.GetService(typeof(IDesignerHost)) as IDesignerHost;
							// At design time, the root component of the designer becomes the
							// ContainerControl when it is a ContainerControl.
							if(designer != null)
							{
								IComponent rootComponent = designer.RootComponent;
								if(rootComponent is ContainerControl)
									ContainerControl = (ContainerControl)rootComponent;
							}
						}
					}
				}
				#endregion

				#region PatentControl

				/// <summary>
				/// The parent control, usually the form, that contains the data-bound controls.
				/// </summary>
                [C1Category(typeof(Strings), "Data")]
                [C1Description(typeof(Strings), "EP.ContainerControl", "The parent control, usually the form, that contains the data-bound controls.")]
                [DefaultValue(null)]				
				public ContainerControl ContainerControl
				{
					get{return _parentControl;}
					set
					{
						// The BindingContextChanged subscription moves from the old parent to the
						// new one before rebinding against it.
						if (!object.ReferenceEquals(_parentControl, value))
						{
							if (_parentControl != null)
								_parentControl.BindingContextChanged -=
												new EventHandler(Parent_BindingContextChanged);
							_parentControl = value;
							if (_parentControl != null)
								_parentControl.BindingContextChanged +=
												new EventHandler(Parent_BindingContextChanged);

							// Reset binding.
							BindToDataAndErrors(_dataSource, _dataMember, true);
						}
					}
				}
				#endregion 

				#region " Tooltip "
				/// <summary>
				/// The tooltip used to display error text.
				/// </summary>
                [C1Category(typeof(Strings), "Appearance")]
                [C1Description(typeof(Strings), "EP.ToolTip", "The associated C1SuperTooltip component displaying the error description text.")]
                [DefaultValue(null)]	
                [TypeConverter(typeof(TooltipConverter))]					
				public C1SuperTooltip ToolTip
				{
					get
					{
						return _tooltip;
					}
					set
					{
						C1SuperTooltip oldTooltip = _tooltip;
						if (!object.ReferenceEquals(oldTooltip, value))
						{
							// detach from the old tooltip
							if (oldTooltip != null)
								oldTooltip.Popup -= new PopupEventHandler(Tooltip_Popup);

							_tooltip = value;

							// attach to the new tooltip
							if (value != null)
								_tooltip.Popup += new PopupEventHandler(Tooltip_Popup);

							// update errors marked to show tooltips
							foreach(ErrorEntry item in _errorItems)
							{
								// Only entries that have text and a live indicator carry tooltip
								// text, so only those are moved from the old tooltip to the new
								// one.
								if(item.ErrorText.Length <= 0 || item.IconControl == null)
									continue;

								// remove old tooltip
								if(oldTooltip != null)
									oldTooltip.SetToolTip(item.IconControl, null);

								// set new tooltip
								if(value != null)
									value.SetToolTip(item.IconControl, item.ErrorText);
							}
						}
					}
				}

				#endregion

				#region " Data binding "
				#region ' DataSource

				/// <summary>
				/// Specifies the source of data to bind errors against.
				/// </summary>
                [DefaultValue(null)]
                [C1Category(typeof(Strings), "Data")]
                [C1Description(typeof(Strings), "EP.DataSource", "Specifies the source of data to bind errors against.")]
                [AttributeProvider(typeof(IListSource))]
				public object DataSource
				{
					get {return _dataSource;}
					set
					{
						// Checks whether the current DataMember exists on the new source. If the
						// lookup throws ArgumentException, the member is cleared so the new source
						// is bound at its root list.
						if (_parentControl != null && value != null && !string.IsNullOrEmpty(_dataMember))
						{
							try
							{
								BindingManagerBase newManager = _parentControl.BindingContext[value, _dataMember];
							}
							catch (ArgumentException)
							{
								_dataMember = "";
							}
						}
						this.BindToDataAndErrors(value, DataMember, false);
					}
				}
				#endregion
				#region ' DataMember

				/// <summary>
				/// Specifies the sub-list of data from the DataSource to bind errors against.
				/// </summary>
                [C1Category(typeof(Strings), "Data")]
                [C1Description(typeof(Strings), "EP.DataMember", "Specifies the sub-list of data from the DataSource to bind errors against.")]
                [DefaultValue("")]
                [Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(UITypeEditor))]					
				public string DataMember
				{
					get{return _dataMember;}
					set
					{
						if (value == null)
							value = string.Empty;
						BindToDataAndErrors(_dataSource, value, false);
					}
				}
	#endregion
	#endregion

				#region " Appearance "

				#region " Icon "

				/// <summary>
				/// The icon used to indicate an error (if Image is not specified).
				/// </summary>
				/// <exception cref="T:ArgumentNullException">When the value is null.</exception>
                [Localizable(true)]
                [C1Category(typeof(Strings), "Appearance")]
                [C1Description(typeof(Strings), "EP.Icon", "The icon used to indicate an error (if Image is not specified).")]				
				public Icon Icon
				{
					get{return _icon;}
					set
					{
						if (value == null)
							throw new ArgumentNullException("value");
						if (!object.ReferenceEquals(_icon, value))
						{
							// The bitmap derived from the previous icon is disposed here. The icon
							// itself is not disposed, since by default it is the shared
							// DefaultIcon.
							_iconImage.Dispose();

							_icon = value;
							// The icon variant nearest to 16x16 is taken, so the drawn bitmap is
							// 16x16. The temporary icon is disposed once the bitmap exists.
							Icon bitmapIcon = new Icon(value, WIDTH, HEIGHT);
							_iconImage = bitmapIcon.ToBitmap();
							bitmapIcon.Dispose();

							// Icons are repainted only when no Image is set, because Image takes
							// precedence over Icon.
							if (_image == null)
								UpdateAllIcons(false);
						}
					}
				}


				/// <summary>
				/// Determines whether the icon should be serialized.
				/// </summary>
				/// <returns>
				/// <c>True</c> if the icon should be serialized.
				/// </returns>
				protected bool ShouldSerializeIcon()
				{
					// The icon is serialized only when it is not this thread's default instance.
					return !object.ReferenceEquals(this.Icon, DefaultIcon);
				}


				/// <summary>
				/// Resets the icon to the default error icon.
				/// </summary>
				protected void ResetIcon()
				{
					this.Icon = DefaultIcon;
				}

	#endregion

				#region " Image "

				/// <summary>
				/// The small image (usually 16x16) used to indicate an error instead of the Icon.
				/// </summary>
                [Localizable(true)]
                [DefaultValue(null)]
                [C1Category(typeof(Strings), "Appearance")]
                [C1Description(typeof(Strings), "EP.Image", "The small image (usually 16x16) used to indicate an error instead of the Icon.")]					
				public Image Image
				{
					get{return _image;}
					set
					{
						if (!object.ReferenceEquals(_image, value))
						{
							_image = value;
							// When the Image is changed, refresh the error icons.
							UpdateAllIcons(false);
						}
					}
				}

				/// <summary>
				/// The image that appears next to a control when the mouse hovers over the error icon.
				/// </summary>
                [Localizable(true)]
                [DefaultValue(null)]
                [C1Category(typeof(Strings), "Appearance")]
                [C1Description(typeof(Strings), "EP.ImageHot", "The image that appears next to a control when the mouse hovers over the error icon.")]					
				public Image ImageHot
				{
					get{return _imageHot;}
					set{_imageHot = value;}
				}

				#endregion

				#region " Antiphased "

				/// <summary>
				/// Indicates whether the error icon should blink in different phase for various controls.
				/// </summary>
                [C1Category(typeof(Strings), "Behavior")]
                [C1Description(typeof(Strings), "EP.Antiphased", "Indicates whether the error icon should blink in different phase for various controls.")]
                [DefaultValue(true)]					
				public bool Antiphased
				{
					get{return _antiphased;}
					set{_antiphased = value;}
				}

				#endregion

				#endregion

				#region " Animation "

				#region " BlinkCount "

				/// <summary>
				/// The number of icon blinks when a new error text is set for the control.
				/// </summary>
                [C1Category(typeof(Strings), "Behavior")]
                [C1Description(typeof(Strings), "EP.BlinkCount", "The number of icon blinks when a new error text is set for the control.")]
                [DefaultValue(c_cntDefault)]					
				public int BlinkCount
				{
					get{return _blinkCount;}
					set
					{
						// Zero and negative counts are rejected.
						if (value <= 0)
							throw new ArgumentOutOfRangeException("BlinkCount", value, Strings.Errors.BadBlinkCount);

						_blinkCount = value;
					}
				}

				#endregion

				#region " BlinkRate "

				/// <summary>
				/// The rate in milliseconds at which the error icon blinks.
				/// </summary>
				/// <remarks>Set this property to zero to disable blinking.</remarks>
				/// <exception cref="T:ArgumentOutOfRangeException">When the value is less than zero.</exception>
                [RefreshProperties(RefreshProperties.Repaint)]
                [C1Category(typeof(Strings), "Behavior")]
                [C1Description(typeof(Strings), "EP.BlinkRate", "The rate in milliseconds at which the error icon blinks.")]
                [DefaultValue(c_rateDefault)]					
				public int BlinkRate
				{
					get{return _blinkRate;}
					set
					{
						if (value < 0)
							throw new ArgumentOutOfRangeException("BlinkRate", value, Strings.Errors.BadBlinkRate);
						if (_blinkRate != value)
						{
							_blinkRate = value;
							// Setting the style to NeverBlink stops a running AlwaysBlink timer. A
							// new nonzero rate applies to a running timer at once; otherwise
							// StartBlinkTimer uses it at the next start.
							if (_blinkRate == 0)
								// BlinkRate=0 means the same as BlinkStyle=NeverBlink
								this.BlinkStyle = ErrorBlinkStyle.NeverBlink;
							else if (_blinkTimer != null && _blinkTimer.Enabled)
								_blinkTimer.Interval = value;
							else if (_blinkStyle == ErrorBlinkStyle.AlwaysBlink)
							{
								_showIcon = true;
								this.StartBlinkTimer();
							}
						}
					}
				}

				#endregion

				#region " BlinkStyle "

				/// <summary>
				/// Controls whether the error icon blinks when an error is set.
				/// </summary>
                [C1Category(typeof(Strings), "Behavior")]
                [C1Description(typeof(Strings), "EP.BlinkStyle", "Controls whether the error icon blinks when an error is set.")]
                [DefaultValue(ErrorBlinkStyle.BlinkIfDifferentError)]					
				public ErrorBlinkStyle BlinkStyle
				{
					get
					{
						// A zero BlinkRate reports NeverBlink whatever style is stored. The stored
						// style is kept for when the rate becomes nonzero again.
						return _blinkRate == 0 ? ErrorBlinkStyle.NeverBlink : _blinkStyle;
					}
					set
					{
						ErrorBlinkStyle oldValue = _blinkStyle;
						if (oldValue != value)
						{
							_blinkStyle = value;
							// AlwaysBlink starts the timer immediately with icons in the shown
							// phase. Leaving AlwaysBlink stops the timer, even if some countdowns
							// remain.
							if (value == ErrorBlinkStyle.AlwaysBlink && _blinkRate != 0)
							{
								_showIcon = true;
								this.StartBlinkTimer();
							}
							else if (oldValue == ErrorBlinkStyle.AlwaysBlink)
								this.StopBlinkTimer();
						}
					}
				}

	#endregion

				#endregion

				#region " Misc "

				/// <summary>
				/// Used-defined data associated with the component.
				/// </summary>
                [C1Category(typeof(Strings), "Data")]
                [C1Description(typeof(Strings), "EP.Tag", "Used-defined data associated with the component.")]
                [DefaultValue(null)]
                [Bindable(true)]
                [Localizable(false)]
                [TypeConverter(typeof(StringConverter))]					
				public object Tag
				{
					get{return _tag;}
					set{_tag = value;}
				}
	#endregion

				#endregion

				
				#region C1SuperErrorProvider Events


				#region " IconClick "

				/// <summary>
				/// Occurs when the error icon is clicked by the mouse.
				/// </summary>
                [C1Category(typeof(Strings), "Action")]
                [C1Description(typeof(Strings), "EP.IconClick", "Occurs when the error icon is clicked by the mouse.")]					
				public event IconClickEventHandler IconClick
				{
					add {_iconClick += value;}
					remove {_iconClick -= value;}
				}

				/// <summary>
				/// Raises the IconClick event.
				/// </summary>
				/// <param name="e">Event data.</param>
				protected virtual void OnIconClick(IconClickEventArgs e)
				{
					if (_iconClick != null)
						_iconClick(this, e);
				}

				#endregion

				#region " IconDoubleClick "

				/// <summary>
				/// Occurs when the error icon is clicked two or more times.
				/// </summary>
                [C1Category(typeof(Strings), "Action")]
                [C1Description(typeof(Strings), "EP.IconDoubleClick", "Occurs when the error icon is clicked two or more times.")]					
				public event IconClickEventHandler IconDoubleClick
				{
					add {_iconDoubleClick += value;}
					remove {_iconDoubleClick -= value;}
				}

				/// <summary>
				/// Raises the IconDoubleClick event.
				/// </summary>
				/// <param name="e">Event data.</param>
				protected virtual void OnIconDoubleClick(IconClickEventArgs e)
				{
					if (_iconDoubleClick != null)
						_iconDoubleClick(this, e);
				}

				#endregion					
	#endregion

				#region ' Methods '

				[EditorBrowsable(EditorBrowsableState.Never)]
				public void ShowAboutBox()
				{
							ProviderInfo.ShowAboutBox(this);
				}


				/// <summary>
				/// Binds the error provider to the given source and member of data.
				/// </summary>
				/// <param name="newDataSource"></param>
				/// <param name="newDataMember"></param>
				public void BindToDataAndErrors(object newDataSource, string newDataMember)
				{
					BindToDataAndErrors(newDataSource, newDataMember, false);
				}


				/// <summary>
				/// Reads the errors of the current data item again and shows them next to the bound controls.
				/// </summary>
				public void UpdateBinding()
				{
					Binding_CurrentItemChanged(_currentManager, System.EventArgs.Empty);
				}

				/// <summary>
				/// Clears error descriptions for all controls.
				/// </summary>
				/// <remarks>This method stops any blinking that may be occurring.</remarks>
				public void Clear()
				{
					// The timer is stopped before the entries are released, so no tick reaches a
					// released entry.
					StopBlinkTimer();
					foreach (ErrorEntry item in this._errorItems)
						item.Release();
					_errorItems.Clear();
				}

				#endregion


		#region " Event handling "

				void DataSource_Initialized(object sender, EventArgs e)
				{
					ISupportInitializeNotification initNotify = DataSource as ISupportInitializeNotification;
					if (initNotify != null)
					{
						initNotify.Initialized -= new EventHandler(DataSource_Initialized);
					}
					Refresh();
				}


				/// <summary>
				/// Index -1 with an empty list means the list was reset to nothing.
				/// Binding_CurrentItemChanged returns early on an empty list, so the errors are
				/// cleared here instead.
				/// </summary>
				private void CurrencyManager_ItemChanged(object sender, ItemChangedEventArgs e)
				{
					BindingsCollection bindings = _currentManager.Bindings;
					int count = bindings.Count;

					// dataset scrolling
					if (e.Index == -1 && _currentManager.Count == 0)
					{
						// no items in list, so clear all errors
						for (int i = 0; i < count; i++)
						{
							if (bindings[i].Control != null)
								SetError(bindings[i].Control, string.Empty);
						}
					}
					else // go to current row in the list
						Binding_CurrentItemChanged(sender, e);
				}


				/// <summary>
				/// Rebuilds all bound errors from the current item's IDataErrorInfo. Returns early
				/// on an empty list or when the item has no error info.
				/// </summary>
				void Binding_CurrentItemChanged(object sender, EventArgs e)
				{
					if (_currentManager.Count == 0)
						// Nothing to report...
						return;

					// Retrieve the error interface from current data object.
					IDataErrorInfo cInfo = _currentManager.Current as IDataErrorInfo;

					// Apparently no error supported.
					if (cInfo == null)
						return;

					// Countdowns are zeroed first. Controls whose error text stays the same stop
					// blinking, and only changed texts restart it through SetError.
					foreach (ErrorEntry item in _errorItems)
					{
						item.BlinkCountRemaining = 0;
					}

					// Existing bindings.
					BindingsCollection bindings = _currentManager.Bindings;
					int count = bindings.Count;

					// Retrieves all binding error strings.
					Hashtable errors = new Hashtable(count);

					for (int i = 0; i < count; i++)
					{
						Binding b = bindings[i];
						Control control = b.Control;

						// Binding without a control is of no interest.
						if (control == null)
							continue;

						// Error information for specified property.	
						string error = cInfo[b.BindingMemberInfo.BindingField];
						if (error == null)
							error = string.Empty;


						// Combine with existing errors for multiple bindings.
						string oldErrors = string.Empty;
						if (errors.Contains(control))
						{
							oldErrors = (string)errors[control];
						}

						// Several bindings on one control are joined with line breaks. For
						// example, "Required" and "Too long" become "Required\r\nToo long".
						if (oldErrors.Length == 0)
						{
							oldErrors = error;
						}
						else
						{
							oldErrors = oldErrors + "\r\n" + error;
						}

						// Map error text.
						errors[control] = oldErrors;
					}

					// Assign to error provider.
					foreach (DictionaryEntry entry in errors)
					{
						// Controls with no error receive String.Empty, which removes their icon.
						SetError((Control) entry.Key, (string) entry.Value);
					}
				}


				/// <summary>
				/// The error from a completed push or pull replaces whatever text the control had.
				/// A null error becomes empty and clears the icon.
				/// </summary>
				void Binding_BindingComplete(object sender, BindingCompleteEventArgs e)
				{
					Binding b = e.Binding;
					if (b != null && b.Control != null)
					{
						SetError(b.Control, e.ErrorText == null ? string.Empty : e.ErrorText);
					}
				}


				/// <summary>
				/// A new BindingContext yields a different manager for the same source and member,
				/// so the binding is forced.
				/// </summary>
				void Parent_BindingContextChanged(object sender, EventArgs e)
				{
					BindToDataAndErrors(DataSource, DataMember, true);
				}


				/// <summary>
				/// Animates icon
				/// </summary>
				void TickAnimate(object sender, EventArgs e)
				{
					// When not in AlwaysBlink, the timer stops on the first tick where no entry
					// has blinks left. That tick still repaints once. ShowIcon is flipped only
					// after the icons are repainted.
					if (_blinkTimer != null)
					{
						if (BlinkStyle != ErrorBlinkStyle.AlwaysBlink)
						{
							// Check the state and stop the timer if there are no entries that
							// ask for blinking.
							ArrayList array = this._errorItems;
							int count = array.Count;
							bool someitemsleft = false;
							for (int i = 0; i < count; i++)
							{
								if (((ErrorEntry)array[i]).BlinkCountRemaining > 0)
								{
									someitemsleft = true;
									break;
								}
							}
							if (!someitemsleft)
								_blinkTimer.Stop();
						}

						// Update icons for all items.
						UpdateAllIcons(true);

						// Animate indicators.
						_showIcon = !_showIcon;
					}
				}


				/// <summary>
				/// Marks the entry whose icon popped up the tooltip. RefreshState then stops that
				/// icon's blinking.
				/// </summary>
				void Tooltip_Popup(object sender, PopupEventArgs e)
				{
					Control control = e.Control;
					foreach(ErrorEntry item in _errorItems)
					{
						if (object.ReferenceEquals(item.IconControl, control))
						{
							item.IsIconShown = true;
							return;
						}
					}
				}

				#endregion



				#region " Internal workings (Properties and Methods)"

				#region " DefaultIcon "

					/// <summary>
					/// One instance is cached per thread, because the field is ThreadStatic.
					/// ShouldSerializeIcon compares against this instance by reference.
					/// </summary>
					static Icon DefaultIcon 
					{
						get 
						{
							if (s_defIcon == null) 
							{
								lock(typeof(C1SuperErrorProvider)) 
								{
									if (s_defIcon == null)
									{
										s_defIcon = new Icon(typeof(C1SuperErrorProvider), "Error.ico");
									}
								}
							}
							return s_defIcon;
						}
					}

				#endregion

				#region " ShowIcon"

				internal bool ShowIcon 
				{
					get {return this._showIcon;}
					set {_showIcon = value;}
				}

				#endregion

				/// <summary>
				/// Fallback order: ImageHot (hover only), then Image, then the icon's bitmap. The
				/// result is never null, because the constructor and the Icon setter always set
				/// _iconImage.
				/// </summary>
				internal Image GetIconImage(bool forTooltip)
				{
					Image image = null;

					// icon shown in popup when the mouse is over the icon
					if (forTooltip)
					{
						image = _imageHot;
					}
							
					// Otherwise use the image associated with this error provider...
					if (image == null)
					{
						image = _image;
					}

					// ...or the icon image.
					if (image == null)
					{
						image = _iconImage;
					}

					return image;
				}

				/// <summary>
				/// Flips the shared phase and returns the new value. This gives the sequence true,
				/// false, true... across calls.
				/// </summary>
				internal bool ToggleAlternateFlag()
				{
					return _inAntiPhase = !_inAntiPhase;
				}


				private ErrorEntry FindItem(Control control)
				{
					if(control == null)
						return null;
					int i = 0;
					return FindItem(control, control.GetHashCode(), ref i);
				}

				private ErrorEntry GetItem(Control control)
				{
					if(control == null)
						throw new ArgumentNullException("control");

					int hash = control.GetHashCode();
					// binary search if we have it
					int idx = 0;
					ErrorEntry item = FindItem(control, hash, ref idx);

					if(item == null)
					{
						// add it
						item = new ErrorEntry(this, control, hash);
						// Inserting at the index FindItem reported keeps the list sorted. An
						// unsorted list would make the binary search miss entries.
						_errorItems.Insert(idx, item);
					}
					return item;
				}

				internal void RemoveErrorEntry(ErrorEntry item)
				{
					int i = 0;
					if(FindItem(item.TargetControl, item.ControlKey, ref i) != null)
						_errorItems.RemoveAt(i);
				}

				/// <summary>
				/// Binary search over _errorItems, which is kept sorted by ControlKey (the
				/// control's hash code). Different controls can share a hash, so on a hash hit both
				/// neighbouring directions are scanned for the exact reference. On return, idx is
				/// the match's index, or else the index where an entry for this control must be
				/// inserted to keep the order.
				/// </summary>
				private ErrorEntry FindItem(Control control, int hash, ref int idx)
				{
					ArrayList array = this._errorItems;
					int count = array.Count;

					ErrorEntry item = null;

					// find index in the hashcode-sorted array (manual binary search)
					int lo = 0;
					int hi = count - 1;
					int index = 0;
					while(lo <= hi) 
					{
						index = (lo + hi) >> 1;
						item = (ErrorEntry)array[index];

						if (hash < item.ControlKey)
						{
							hi = index - 1;
						}
						else if (hash > item.ControlKey)
						{
							lo = index + 1;
						}
						else 
						{
							// Equal hash found: keeping lo == index leaves lo <= hi, which sends
							// control into the scans below. A miss leaves lo > hi with lo as the
							// insertion point.
							lo = index;
							break;
						}
					}				

					// if the match is in that found index or below or above it
					if (lo <= hi) 
					{
						// look from index down for the control
						hi = lo + 1;
						// Scan downward from the probed index through the run of equal keys. The
						// upward scan then starts at index + 1.
						while (true)
						{
							if (object.ReferenceEquals(item.TargetControl, control))
							{
								idx = index;
								return item;
							}

							if (--index < 0)
								break;
							item = (ErrorEntry)array[index];
							if (item.ControlKey != hash)
								break;
						}

						// look from index up for the control
						while (hi < count) 
						{
							item = (ErrorEntry)array[hi];
							if (item.ControlKey != hash) break;
							if (object.ReferenceEquals(item.TargetControl, control)) 
							{
								idx = hi;
								return item;
							}
							hi++;
						}

						// No entry in the run of equal keys matched. Insert just past that run, so
						// the order by key still holds.
						lo = hi;
					}

					idx = lo;
					return null;
				}


				/// <summary>
				/// Ends the initialization phase and performs the binding that was suspended during
				/// it, if any.
				/// </summary>
				private void Refresh()
				{
					_bindInitializing = false;
					if (_bindSuspended)
					{
						_bindSuspended = false;
						BindToDataAndErrors(DataSource, DataMember, true);
					}
				}


				/// <summary>
				/// Reentrant calls made while binding is in progress are ignored. force rebinds
				/// even when the source and member are unchanged, for example after the parent or
				/// its BindingContext changes.
				/// </summary>
				private void BindToDataAndErrors(object newDataSource, string newDataMember, bool force)
				{
					if (!_inPlayback)
					{
						_inPlayback = true;
						try
						{
							if ((!ReferenceEquals(_dataSource, newDataSource) || _dataMember != newDataMember) || force)
							{
								// We can set the datasource;  and then the datamember.
								// We cannot set the datamember without setting the datasource.
								// reset the data source and data member, so processing is redone (probably because the parent changed).
								_dataSource = newDataSource;
								_dataMember = newDataMember;
							  
								// During BeginInit/EndInit only the new values are stored. The
								// actual binding is deferred until Refresh.
								if (_bindInitializing)
								{
									_bindSuspended = true;
								}
								else
								{
									Detach(_currentManager);

									// Without a parent, data source or BindingContext there is no
									// manager. Errors are then not read from data.
									if (_parentControl != null && _dataSource != null && _parentControl.BindingContext != null)
										_currentManager = _parentControl.BindingContext[_dataSource, _dataMember];
									else
										_currentManager = null;

									Attach(_currentManager);
								}
							}
						}
						finally
						{
							_inPlayback = false;
						}
					}
				}


				/// <summary>
				/// Besides subscribing, this pushes the current item's errors at once, so icons
				/// appear without waiting for navigation.
				/// </summary>
				private void Attach(BindingManagerBase manager)
				{
					if (manager != null)
					{
						manager.CurrentChanged += new EventHandler(Binding_CurrentItemChanged);
						manager.BindingComplete += new BindingCompleteEventHandler(Binding_BindingComplete);

						CurrencyManager cu = manager as CurrencyManager;

						if (cu != null)
						{
							cu.ItemChanged += new ItemChangedEventHandler(CurrencyManager_ItemChanged);
							cu.Bindings.CollectionChanged += new System.ComponentModel.CollectionChangeEventHandler(Bindings_CollectionChanged);
						}

						// Force setting the errors.
						Binding_CurrentItemChanged(_currentManager, System.EventArgs.Empty);
					}                
				}


				private void Detach(BindingManagerBase manager)
				{
					if (manager != null)
					{
						manager.CurrentChanged -= new EventHandler(Binding_CurrentItemChanged);
						manager.BindingComplete -= new BindingCompleteEventHandler(Binding_BindingComplete);

						CurrencyManager cu = manager as CurrencyManager;

						if (cu != null)
						{
							cu.ItemChanged -= new ItemChangedEventHandler(CurrencyManager_ItemChanged);
							cu.Bindings.CollectionChanged -= new System.ComponentModel.CollectionChangeEventHandler(Bindings_CollectionChanged);
						}
					}
				}


				/// <summary>
				/// Adding or removing bindings changes which controls get errors, so all errors are
				/// re-read.
				/// </summary>
				private void Bindings_CollectionChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e)
				{
					Binding_CurrentItemChanged(_currentManager, System.EventArgs.Empty);
				}

				/// <summary>
				/// Starts the blink timer if it is not running yet.
				/// </summary>
				internal void StartBlinkTimer()
				{
					// Initialize timer object.
					if (_blinkTimer == null)
					{
						_blinkTimer = new Timer();
						_blinkTimer.Tick += new EventHandler(this.TickAnimate);
					}

					if (!_blinkTimer.Enabled)
					{
						// The interval is read only when the timer starts. Later rate changes
						// reach it through the BlinkRate setter.
						_blinkTimer.Interval = _blinkRate;
						_blinkTimer.Enabled = true;
					}
				}

				/// <summary>
				/// Stops blinking.
				/// </summary>
				internal void StopBlinkTimer()
				{
					if (_blinkTimer != null && _blinkTimer.Enabled)
					{
						_blinkTimer.Enabled = false;
						// Each icon is redrawn once with tick=false, so no blink countdown is
						// consumed.
						UpdateAllIcons(false);
					}
				}

				internal void UpdateAllIcons(bool tick)
				{
					ArrayList array = this._errorItems;
					int count = array.Count;
					for (int i = 0; i < count; i++)
						((ErrorEntry)array[i]).RefreshIcon(tick);
				}




				#region Nested Types
				/// <summary>
				/// This class describes an error icon associated with a single control.
				/// </summary>
				internal class ErrorEntry
				{
					#region Private Fields

								private ErrorIconControl _indicator;
								private C1SuperErrorProvider _provider;
								private System.Windows.Forms.Control _control;
								private int _blinkCount;
								private string _error = string.Empty;
								private ErrorIconAlignment _align = ErrorIconAlignment.MiddleRight;
								private int _padding;
								private int _key;
								private bool _popup;

					#endregion

					#region Constructors and Destructors

								/// <summary>
								/// The key is the hash taken once here. Lookups and removal search
								/// by this stored value, so the list order depends on it never
								/// being recomputed.
								/// </summary>
								public ErrorEntry(C1SuperErrorProvider provider, Control control, int key)
								{
									_provider = provider;
									_control = control;
									_key = key;
									SetEvents();
								}

								/// <summary>
								/// Used by Clear. Removing the entry from the list is left to the
								/// caller.
								/// </summary>
								public void Release()
								{
									ClearIndicator();
									ClearEvents();
								}

					#endregion

					#region Internal Properties

								internal int ControlKey {get {return _key;}}

								internal Control TargetControl {get {return _control;}}

								internal ErrorIconControl IconControl {get {return _indicator;}}

								internal string ErrorText
								{
									get {return _error;}
									set
									{
										if (value == null)
											value = string.Empty;
										// Under AlwaysBlink, setting the same text still runs the
										// update. Under the other styles, an unchanged text does
										// not restart blinking. Any change clears the popped-up
										// mark, so the new error can blink again.
										if (_error != value || _provider.BlinkStyle == ErrorBlinkStyle.AlwaysBlink)
										{
											_error = value;

											_popup = false;

											if (value.Length == 0) 
											{
												ClearIndicator();
											} 
											else 
											{
												CreateIndicator();
											}
								
										}
									}
								}

								internal ErrorIconAlignment IconAlignment
								{
									get {return _align;}
									set
									{
										if (_align != value)
										{
											_align = value;
											RefreshIcon(false);
										}
									}
								}

								internal int IconPadding
								{
									get {return _padding;}
									set
									{
										if (_padding != value)
										{
											_padding = value;
											this.RefreshIcon(false);
										}
									}
								}

								internal int BlinkCountRemaining
								{
									get {return _blinkCount;}
									set {_blinkCount = value;}
								}

								internal bool IsIconShown
								{
									get {return _popup;}
									set {_popup = value;}
								}

					#endregion
				
					#region Private and Internal Methods

								private void SetEvents()
								{
									Control control = _control;
									control.HandleCreated += new EventHandler(ChildControl_HandleCreated);
									control.HandleDestroyed += new EventHandler(ChildControl_HandleDestroyed);
									control.LocationChanged += new EventHandler(ChildControl_VisualChange);
									control.SizeChanged += new EventHandler(ChildControl_VisualChange);
									control.VisibleChanged += new EventHandler(ChildControl_VisibleOrParentChanged);
									control.ParentChanged += new EventHandler(ChildControl_VisibleOrParentChanged);
									control.Disposed += new EventHandler(Control_Disposed);
								}

								private void ClearEvents()
								{
									Control control = _control;
									control.HandleCreated -= new EventHandler(ChildControl_HandleCreated);
									control.HandleDestroyed -= new EventHandler(ChildControl_HandleDestroyed);
									control.LocationChanged -= new EventHandler(ChildControl_VisualChange);
									control.SizeChanged -= new EventHandler(ChildControl_VisualChange);
									control.VisibleChanged -= new EventHandler(ChildControl_VisibleOrParentChanged);
									control.ParentChanged -= new EventHandler(ChildControl_VisibleOrParentChanged);
									control.Disposed -= new EventHandler(Control_Disposed);
									_error = string.Empty;
								}

								private void ChildControl_VisualChange(object sender, EventArgs e)
								{
									RefreshIcon(false);
								}

								/// <summary>
								/// An event has fired indicating that the handle has been created for the bound control. We now parent the indicator control to the control's
								/// parent.
								/// </summary>
								/// <param name="sender"></param>
								/// <param name="e"></param>
								private void ChildControl_HandleCreated(object sender, EventArgs e)
								{
									CreateIndicator();
								}


								/// <summary>
								/// An event has fired indicating that the handle for the bound control is being released. We now remove our indicator control.
								/// </summary>
								/// <param name="sender"></param>
								/// <param name="e"></param>
								private void ChildControl_HandleDestroyed(object sender, EventArgs e)
								{
									ClearIndicator();
								}


								/// <summary>
								/// Hiding or reparenting the control rebuilds the indicator. A
								/// hidden control gets none, and a moved control gets one inside
								/// its new parent.
								/// </summary>
								private void ChildControl_VisibleOrParentChanged(object sender, EventArgs e)
								{
									ClearIndicator();
									CreateIndicator();
								}


								/// <summary>
								/// An event has fired indicating that the bound control is being disposed. We unhook from it and
								/// remove this entry from the provider in response.
								/// </summary>
								/// <param name="sender"></param>
								/// <param name="e"></param>
								private void Control_Disposed(object sender, EventArgs e)
								{
									// The entry unhooks itself and leaves the provider's list when
									// its control is disposed. It is found by its stored key.
									ClearEvents();
									_provider.RemoveErrorEntry(this);
								}

								/// <summary>
								/// An indicator is created only when there is error text, the
								/// control has (or is recreating) a handle, the control is visible,
								/// and its parent is alive. Otherwise the handle, visibility and
								/// parent events call this again later. When an indicator already
								/// exists, only the tooltip text and blink countdown are refreshed.
								/// </summary>
								private void CreateIndicator()
								{
									if (_error.Length > 0)
									{
										Control control = _control;
										if (_indicator == null)
										{
											// only create the indicator when the handle is ready
											if (control.Created || control.RecreatingHandle)
											{
												if (control.Visible)
												{
													Control controlParent = control.Parent;
													if (controlParent != null && !(controlParent.Disposing || controlParent.IsDisposed))
													{
														_indicator = new ErrorIconControl(_provider, this);
														controlParent.Controls.Add(_indicator);
														_indicator.BringToFront();
														_indicator.RefreshState(false);
													}
												}
											}
										}

										// The tooltip text is refreshed on every call, even for an
										// existing indicator, so it follows the current error
										// text.
										if (_indicator!=null && _provider.ToolTip != null)
											_provider.ToolTip.SetToolTip(_indicator, _error);
										if (_indicator!=null)
										{
											// Each new indicator takes the next value of the
											// provider-wide alternating flag. Consecutive
											// indicators therefore start in opposite phases, but
											// only when Antiphased is on.
											_indicator.IsBlinkVisible = _provider.ToggleAlternateFlag();

											// Start blinking.
											if (_provider.BlinkStyle == ErrorBlinkStyle.BlinkIfDifferentError)
											{
												// Each blink is one hidden tick plus one shown tick,
												// so the count is doubled. With BlinkCount 5 this
												// gives 10 ticks. An indicator in the opposite phase
												// gets 11, so its first frame is hidden.
												_blinkCount = _provider.BlinkCount * 2;

												// Blink at least once.
												if (_indicator.IsBlinkVisible)
													_blinkCount++;
											}
											else
												_blinkCount = 0;

											// We blink when instructed.
											if (_provider.BlinkStyle != ErrorBlinkStyle.NeverBlink)
												_provider.StartBlinkTimer();
										}
									}
								}

								/// <summary>
								/// The tooltip is detached before the indicator is disposed. The
								/// former parent is invalidated to erase the area the transparent
								/// icon covered.
								/// </summary>
								private void ClearIndicator()
								{
									if (_indicator != null)
									{
										_blinkCount = 0;
										if (_provider.ToolTip != null)
										{
											// remove tooltip. needed for cleanup
											_provider.ToolTip.SetToolTip(_indicator, null);
										}
										Control parent = _indicator.Parent;
										_indicator.Dispose();
										_indicator = null;
										if (parent != null && !(parent.Disposing || parent.IsDisposed))
										{
											parent.Invalidate();
										}
									}
								}

								/// <summary>
								/// Coordinates are in the parent's client space, the same space as
								/// the control's Bounds. Example: a control at (100,50) sized
								/// 120x20, with a 16x16 image and padding 2, gives MiddleRight
								/// (222,52) and MiddleLeft (82,52). A negative padding moves the
								/// icon over the control.
								/// </summary>
								internal Rectangle GetIconBounds(bool hot)
								{
									int x = 0;
									int y = 0;
									Size size = _provider.GetIconImage(hot).Size;
									Rectangle bounds = _control.Bounds;

									switch (_align)
									{
										case ErrorIconAlignment.TopLeft:
										case ErrorIconAlignment.MiddleLeft:
										case ErrorIconAlignment.BottomLeft:
											x = bounds.Left - size.Width - _padding;
											break;
										case ErrorIconAlignment.TopRight:
										case ErrorIconAlignment.MiddleRight:
										case ErrorIconAlignment.BottomRight:
											x = bounds.Right + _padding;
											break;
									}

									switch (_align)
									{
										case ErrorIconAlignment.TopLeft:
										case ErrorIconAlignment.TopRight:
											y = bounds.Top;
											break;
										case ErrorIconAlignment.MiddleLeft:
										case ErrorIconAlignment.MiddleRight:
											y = bounds.Top + (bounds.Height - size.Height) / 2;
											break;
										case ErrorIconAlignment.BottomLeft:
										case ErrorIconAlignment.BottomRight:
											y = bounds.Bottom - size.Height;
											break;
									}

									return new Rectangle(x, y, size.Width, size.Height);
								}

								/// <summary>
								/// Refreshes the indicator of this entry.
								/// </summary>
								/// <param name="tick"></param>
								internal void RefreshIcon(bool tick)
								{
									if (_indicator != null)
									{
										_indicator.RefreshState(tick);
									}
								}
			
					#endregion
				}

				
				
				internal class ErrorIconControl : Control
				{
					#region Private Fields

						private ErrorEntry _item;
						private C1SuperErrorProvider _provider;
						
						private bool _mouseHover;
						private bool _drawErrorIcon = true;
						private bool _inAntiPhase;

					#endregion

					#region Constructor

					public ErrorIconControl(C1SuperErrorProvider provider, ErrorEntry item)
					{
						_provider = provider;
						_item = item;

						// The icon never takes focus or tab stops.
						this.SetStyle(ControlStyles.Selectable, false);
						this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
						this.SetStyle(ControlStyles.UserPaint, true);
						this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
						// A transparent BackColor is accepted only because
						// SupportsTransparentBackColor was set above. Reordering these lines makes
						// the assignment throw.
						this.BackColor = Color.Transparent;
					}

					#endregion

					#region Internal Properties

										/// <summary>
										/// This is always false when the provider's Antiphased is
										/// off, so every icon blinks in the same phase.
										/// </summary>
										internal bool IsBlinkVisible
										{
												get{return _inAntiPhase && _provider.Antiphased;}
												set{_inAntiPhase = value;}
										}

					#endregion
				
					#region Internal Methods

					/// <summary>
					/// Updates the bounds and the drawing state of the icon.
					/// </summary>
					/// <param name="tick"></param>
					internal void RefreshState(bool tick)
					{
						// don't blink while the mouse is over the icon
						if (tick && _mouseHover) return;

						// Timer ticks are ignored while the mouse is over the icon, so the
						// countdown pauses and the icon stays steady. With AlwaysBlink the frame
						// is ShowIcon XOR IsBlinkVisible, so icons in opposite phases alternate.
						// Once the tooltip has popped up, the blink countdown is dropped to zero.
						_drawErrorIcon = true;
						this.Bounds = _item.GetIconBounds(_mouseHover);

						// adjust drawing state
						if (!_mouseHover)
							if (_provider.BlinkStyle == ErrorBlinkStyle.AlwaysBlink)
								_drawErrorIcon = _provider.ShowIcon ^ this.IsBlinkVisible;
							else if (_provider.BlinkStyle == ErrorBlinkStyle.NeverBlink)
								// nothing to do, always draw
								;
							else
							{
								// toggle between drawing and not drawing, on each tick
								if (_item.IsIconShown)
								{
									_item.BlinkCountRemaining = 0;
								}
								// Blink the error icon ONLY if the error record changes, and is not empty.
								else
								{
									// Even remaining counts draw and odd ones hide. The count only
									// drops on timer ticks and ends at 0, which is a drawn frame.
									// Example: 3 hidden, 2 drawn, 1 hidden, 0 drawn.
									_drawErrorIcon = (_item.BlinkCountRemaining & 1) == 0;

									// count down from last blink
									if (tick && _item.BlinkCountRemaining > 0)
										_item.BlinkCountRemaining--;
								}
							}
						Invalidate();
					}

					#endregion

					#region Overriden Events Handling

					protected override void OnPaint(PaintEventArgs e)
					{
						if (_drawErrorIcon)
							e.Graphics.DrawImage(_provider.GetIconImage(_mouseHover), this.ClientRectangle);
					}

					protected override void OnMouseClick(MouseEventArgs e)
					{
						base.OnMouseClick (e);
						IconClickEventArgs clk = new IconClickEventArgs(_item.TargetControl, _item.ErrorText, 
							e.Button, e.Clicks, this.PointToScreen(e.Location));
						_provider.OnIconClick(clk);
					}

					protected override void OnMouseDoubleClick(MouseEventArgs e)
					{
						base.OnMouseDoubleClick (e);
						IconClickEventArgs clk = new IconClickEventArgs(_item.TargetControl, _item.ErrorText, 
							e.Button, e.Clicks, this.PointToScreen(e.Location));
						_provider.OnIconDoubleClick(clk);
					}

					protected override void OnMouseEnter(EventArgs e)
					{
						base.OnMouseEnter (e);
						// Hover is tracked only when there is a hot image or blinking to suspend.
						// Otherwise the icon ignores the mouse entirely.
						if (_provider.ImageHot!= null || _provider.BlinkStyle!= ErrorBlinkStyle.NeverBlink)
						{
							_mouseHover = true;
							this.RefreshState(false);
						}
					}

					protected override void OnMouseLeave(EventArgs e)
					{
						base.OnMouseLeave (e);
						if (_mouseHover)
						{
							_mouseHover = false;
							this.RefreshState(false);
						}
					}


					#endregion
				}

	#endregion		
	#endregion
	}
}
