/*
 * Holds the settings of an interactive WinForms control placed in a document (value, read-only and
 * printable flags, status text, tooltip, cursor, and a lazily created list of input actions), and
 * builds, sizes and renders that control. Every public setter wraps its change in
 * BeforeChangeProperty/AfterChangeProperty, which pass the change on to the owner when one is set.
 * The Value getter and setter also call the owner's OnGetValue/OnSetValue, which can rewrite the
 * stored value by reference. Subclasses supply the control type and the name prefix. CreateControl
 * and InitControl copy the owner's font, colors and the cursor onto a new control and can hook its
 * events, so that matching input actions run through the owner's container. GetAutoSizeMm and
 * GetControlImage read the owner's font, so OwnerReference must be set before they are used.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Drawing.Design;
using C1.Win32;
using C1.C1PrintDocument.Util;
using C1.C1PrintDocument.DocEngine.Src;

namespace C1.C1PrintDocument
{
	#region Class: InputInfoBase ===============================================
	
	//- Public Classes --------------------------------------------
	public abstract class InputInfoBase : ICloneable
	{
		//- Constants --------------------------
		public const string c_ValueProperty = "Value";
		public const string c_ReadOnlyProperty = "ReadOnly";
		public const string c_PrintableProperty = "Printable";
		public const string c_StatusTextProperty = "StatusText";
		public const string c_ToolTipProperty = "ToolTip";
		public const string c_InputActionsProperty = "InputActions";
		public const string c_CursorProperty = "Cursor";
		public const string c_NameProperty = "Name";
		public const int c_DefaultHorzPaddingPixels = 6;
		public const int c_DefaultVertPaddingPixels = 6;

		//- Private data members -------------
		IInputInfoOwner m_owner = null;	
		string m_name = string.Empty;	// we need auto-generated name to support "Copy-Paste" functionality
		object m_value = null;			// object-value depended by input value	
		bool m_readOnly = false;
		bool m_printable = true;
		string m_statusText = string.Empty;		
		string m_toolTip = string.Empty;				
		InputActions m_inputActions = null;
		Cursor m_cursor = Cursors.Default;

		/// <summary>
		/// Shared by every instance of every subclass; each constructor increments it, so names get
		/// increasing numeric suffixes (if it holds 4, the next instance is named prefix + "5").
		/// </summary>
		static int s_autoNameID = 0;

		/// <summary>
		/// Delegates are created once per instance, so every control hooked by InitControl gets the
		/// same handler objects.
		/// </summary>
		EventHandler m_controlEnterHandler = null;
		EventHandler m_controlLeaveHandler = null;
		EventHandler m_controlClickHandler = null;
		EventHandler m_controlMouseEnterHandler = null;
		EventHandler m_controlMouseLeaveHandler = null;
		MouseEventHandler m_controlMouseDownHandler = null;
		MouseEventHandler m_controlMouseUpHandler = null;
		CollectionChangedEventHandler m_inputActionsCollectionChangedHandler = null;

		//- Public members -------------------
		public InputInfoBase()
		{
			s_autoNameID++;
			m_name = GetAutoNamePrefix() + s_autoNameID.ToString();
			// GetDefaultCursor is virtual and runs here, before any derived constructor body, so
			// an override must not depend on fields that a derived constructor sets.
			m_cursor = GetDefaultCursor();
			m_controlEnterHandler = new EventHandler(OnControlEnter);
			m_controlLeaveHandler = new EventHandler(OnControlLeave);
			m_controlClickHandler = new EventHandler(OnControlClick);
			m_controlMouseEnterHandler = new EventHandler(OnControlMouseEnter);
			m_controlMouseLeaveHandler = new EventHandler(OnControlMouseLeave);
			m_controlMouseDownHandler = new MouseEventHandler(OnControlMouseDown);
			m_controlMouseUpHandler = new MouseEventHandler(OnControlMouseUp);
			m_inputActionsCollectionChangedHandler = new CollectionChangedEventHandler(OnInputActionsChanged);
		}

		public virtual void AssignFrom(InputInfoBase source)
		{
			// The "*" name with null values tells the owner that all properties change at once,
			// because InternalAssign writes the fields directly without per-property
			// notifications.
			BeforeChangeProperty("*", null, null);
			InternalAssign(source);
			AfterChangeProperty("*", null, null);
		}

		[
		EditorBrowsable(EditorBrowsableState.Never),
		]
		public virtual SizeF GetAutoSizeMm(double width, double height)
		{
			// Width and height are in millimetres, and -1 marks a dimension to measure. Text is
			// measured in screen pixels, padding is added, and the result is converted to mm. At
			// 96 DPI, a width of 50 mm gives round(50*96/25.4)=189 px minus 6 px padding, so text
			// wraps within 183 px.
			int horzPaddingPixels, vertPaddingPixels;
			string text = GetTextForMeasureAutoSize();
			GetPaddingsForMeasureAutoSizePixels(out horzPaddingPixels, out vertPaddingPixels);
			// calc output size
			SizeF sizeIn100GDIMeasure;
			// A Graphics object made from a null window handle measures against the screen, which
			// matches the ScreenDpiX/ScreenDpiY values used for the conversions below.
			using (Graphics gr = Graphics.FromHwnd(IntPtr.Zero))
			{
				using (StringFormat sf = new StringFormat(StringFormat.GenericTypographic))
				{
					gr.PageUnit = GraphicsUnit.Pixel;
					// lay out whole lines only and keep trailing spaces
					sf.FormatFlags = StringFormatFlags.LineLimit | StringFormatFlags.MeasureTrailingSpaces;
					// With width -1 the text is measured at its natural single-line width.
					// Otherwise it wraps within the available pixel width.
					if (width == -1)
					{
						sf.FormatFlags |= StringFormatFlags.NoWrap;
						sizeIn100GDIMeasure = gr.MeasureString(text, this.m_owner.Font);
					}
					else
					{
						int textAvailableWidthPixels = NativeMethods.RoundToInt(width * GraphicsUtil.ScreenDpiX / 25.4f) - horzPaddingPixels;
						sizeIn100GDIMeasure = gr.MeasureString(text, this.m_owner.Font, textAvailableWidthPixels);
					}
				}
			}
			// Pixels to mm: px * 25.4 / dpi, so 96 px at 96 DPI is 25.4 mm; the 6 px padding adds
			// about 1.59 mm.
			SizeF result = new SizeF(
				sizeIn100GDIMeasure.Width * 25.4f / GraphicsUtil.ScreenDpiX, 
				sizeIn100GDIMeasure.Height * 25.4f / GraphicsUtil.ScreenDpiY);

			result.Width += horzPaddingPixels * 25.4f / GraphicsUtil.ScreenDpiX;
			result.Height += vertPaddingPixels * 25.4f / GraphicsUtil.ScreenDpiY;
			// A dimension passed in by the caller is returned unchanged; only a dimension given as
			// -1 comes from measurement.
			if (height != -1) result.Height = (float)height;
			if (width != -1) result.Width = (float)width;
			return result;
		}
		[
		EditorBrowsable(EditorBrowsableState.Never),
		]
		public virtual Control CreateControl(bool setEvents)
		{
			Type controlType = GetControlType();
			// The control type returned by GetControlType needs a public parameterless constructor
			// for Activator to build it.
			Control control = (Control)Activator.CreateInstance(controlType);
			this.InitControl(control, setEvents);
			return control;
		}
		[
		EditorBrowsable(EditorBrowsableState.Advanced)
		]
		public virtual Image GetControlImage(Control control, Size controlPixelsSize)
		{
			// With no control given, a temporary control is built at the requested pixel size with
			// the owner's font and disposed in the finally block; a control passed in is left to
			// the caller.
			Control cloneControl;
			if (control == null)
			{
				cloneControl = CreateControl(false);
				cloneControl.Size = controlPixelsSize;
				cloneControl.Font = this.m_owner.Font;
			}
			else
			{
				cloneControl = control;
			}

			try
			{
				// Subclasses whose controls need a parent window to paint for WM_PRINT say so by
				// overriding IsControlNeededParentForWmPrint. A zero-size form is shown without
				// activation so focus is not taken.
				if (cloneControl.Parent == null && IsControlNeededParentForWmPrint())
				{
					using (HiddenParentForm fakeForm = new HiddenParentForm())
					{
						fakeForm.ShowWithoutActivation();
						cloneControl.Parent = fakeForm;
						Image result = C1PrintDocument.GetControlImage(cloneControl, false);
						// The parent is cleared before the using block ends because disposing a
						// Form also disposes its child controls.
						cloneControl.Parent = null;
						return result;
					}
				}
				else
				{
					return C1PrintDocument.GetControlImage(cloneControl, false);
				}
			}
			finally
			{
				if (control == null)
				{
					cloneControl.Dispose();
					cloneControl = null;
				}
			}
		}

		//- Propeties
		[
		EditorBrowsable(EditorBrowsableState.Advanced),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public IInputInfoOwner Owner
		{
			get { return this.m_owner; }
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string Name
		{
			get { return m_name; }
			set
			{
				// Each setter notifies only on a real change, always in the order
				// BeforeChangeProperty, field write, AfterChangeProperty.
				if (m_name != value)
				{
					object oldValue = m_name;
					BeforeChangeProperty(InputInfoBase.c_NameProperty, oldValue, value);
					m_name = value;
					AfterChangeProperty(InputInfoBase.c_NameProperty, oldValue, value);
				}
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public object Value
		{
			get
			{
				// The owner may refresh m_value by reference before it is returned.
				this.OnGetValue();
				return m_value;
			}
			set
			{
				// Comparing object references means a new boxed value equal to the stored one,
				// such as another boxed 5, still counts as a change.
				if (m_value != value)
				{
					object oldValue = m_value;
					BeforeChangeProperty(InputInfoBase.c_ValueProperty, m_value, value);
					m_value = value;
					// OnSetValue runs after the write and before AfterChangeProperty, so the owner
					// can adjust the stored value. AfterChangeProperty still receives the value
					// passed to the setter.
					OnSetValue();
					AfterChangeProperty(InputInfoBase.c_ValueProperty, oldValue, value);
				} // if
			}
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool ReadOnly
		{
			get { return m_readOnly; }
			set
			{
				if (m_readOnly != value)
				{
					bool oldValue = m_readOnly;
					BeforeChangeProperty(InputInfoBase.c_ReadOnlyProperty, m_readOnly, value);
					m_readOnly = value;
					AfterChangeProperty(InputInfoBase.c_ReadOnlyProperty, oldValue, value);
				} // if
			}
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool Printable
		{
			get { return m_printable; }
			set
			{
				if (m_printable != value)
				{
					bool oldValue = m_printable;
					BeforeChangeProperty(InputInfoBase.c_PrintableProperty, m_printable, value);
					m_printable = value;
					AfterChangeProperty(InputInfoBase.c_PrintableProperty, oldValue, value);
				} // if
			}
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string StatusText
		{
			get { return m_statusText; }
			set
			{
				if (m_statusText != value)
				{
					string oldValue = m_statusText;
					BeforeChangeProperty(InputInfoBase.c_StatusTextProperty, m_statusText, value);
					m_statusText = value;
					AfterChangeProperty(InputInfoBase.c_StatusTextProperty, oldValue, value);
				} // if
			}
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string ToolTip
		{
			get { return m_toolTip; }
			set
			{
				if (m_toolTip != value)
				{
					string oldValue = m_toolTip;
					BeforeChangeProperty(InputInfoBase.c_ToolTipProperty, m_toolTip, value);
					m_toolTip = value;
					AfterChangeProperty(InputInfoBase.c_ToolTipProperty, oldValue, value);
				} // if
			}
		}
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public Cursor Cursor
		{
			get { return m_cursor; }
			set
			{
				// Cursors are compared by reference.
				if (m_cursor != value)
				{
					Cursor oldValue = m_cursor;
					BeforeChangeProperty(InputInfoBase.c_CursorProperty, oldValue, value);
					m_cursor = value;
					AfterChangeProperty(InputInfoBase.c_CursorProperty, oldValue, value);
				} // if
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public InputActions InputActions
		{
			get
			{
				// Reading this property creates an empty collection and subscribes to its
				// CollectionChanged event, so edits reach the owner; HasInputActions checks
				// without creating one.
				if (m_inputActions == null)
				{
					m_inputActions = new InputActions(this);
					m_inputActions.CollectionChanged += m_inputActionsCollectionChangedHandler;
				}
				return m_inputActions; 
			}
		}

		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool HasInputActions
		{
			get { return m_inputActions != null && m_inputActions.Count > 0; }
		}

		//- Internals -------------------------
		internal object RawValue 
		{
			// Reads and writes the field directly, with no owner hooks and no change
			// notifications.
			get { return m_value; }
			set { m_value = value; }
		}

		/// <summary>
		/// Set by the owning render object right after it creates this instance.
		/// </summary>
		internal IInputInfoOwner OwnerReference 
		{
			get { return this.m_owner; }
			set { this.m_owner = value; }
		}

		internal void InitControlWithoutEvents(Control control)
		{
			this.InitControl(control, false);
		}

		//- Protected internals ---------------
		protected internal virtual Font GetControlScaledFont(Font originalFont, float zoomFactor)
		{
			// Only the size is multiplied by the zoom, so a 10 pt font at zoom 1.5 becomes 15 pt.
			// A new Font is returned on every call.
			return new Font(originalFont.FontFamily, originalFont.Size * zoomFactor, originalFont.Style,
				originalFont.Unit, originalFont.GdiCharSet, originalFont.GdiVerticalFont);
		}

		//- Protected methods -----------------
		protected abstract Type GetControlType();
		protected abstract string GetAutoNamePrefix();

		protected virtual bool IsControlNeededParentForWmPrint()
		{
			return false;
		}

		protected virtual string GetTextForMeasureAutoSize()
		{
			return string.Empty;
		}
		/// <summary>
		/// Returns 6 px on each axis unless overridden.
		/// </summary>
		protected virtual void GetPaddingsForMeasureAutoSizePixels(out int horz, out int vert)
		{
			horz = InputInfoBase.c_DefaultHorzPaddingPixels;
			vert = InputInfoBase.c_DefaultVertPaddingPixels;
		}

		protected virtual void OnGetValue()
		{
			if (this.m_owner != null)
			{
				this.m_owner.OnGetValue(this, ref m_value);
			} // if
		}
		protected virtual void OnSetValue()
		{
			if (this.m_owner != null)
			{
				this.m_owner.OnSetValue(this, ref m_value);
			} // if
		}

		protected virtual void BeforeChangeProperty(string propertyName, object oldValue, object newValue)
		{
			if (this.m_owner != null)
			{
				this.m_owner.BeforeChangeProperty(this, propertyName, oldValue, newValue);
			} // if
		}
		protected virtual void AfterChangeProperty(string propertyName, object oldValue, object newValue)
		{
			if (this.m_owner != null)
			{
				this.m_owner.AfterChangeProperty(this, propertyName, oldValue, newValue);
			} // if
		}

		/// <summary>
		/// Name is not copied here; Clone and RenderInputBase.AssignFrom copy it separately.
		/// Reading source.Value runs the source's OnGetValue. If the source has no input actions,
		/// this instance keeps its own.
		/// </summary>
		protected virtual void InternalAssign(InputInfoBase source)
		{
			this.m_value = source.Value;
			this.m_readOnly = source.ReadOnly;
			this.m_printable = source.Printable;
			this.m_statusText = source.StatusText;
			this.m_toolTip = source.ToolTip;
			this.m_cursor = source.Cursor;
			if (source.HasInputActions)
				this.InputActions.AssignFrom(source.InputActions);
		}

		/// <summary>
		/// Decides whether a transparent owner back color is replaced by white on the control.
		/// </summary>
		protected virtual bool ForceBackColorToWhite()
		{
			return true;
		}

		protected virtual Cursor GetDefaultCursor()
		{
			return Cursors.Default;
		}

		protected virtual void InitControl(Control control, bool setEvents)
		{
			IRenderInputControlParent container = GetContainer();
			// The zoom is 1 when there is no container. This line reads m_owner, so an owner is
			// required.
			control.Font = GetControlScaledFont(this.m_owner.Font, container == null ? 1f : container.ZoomFactor);
			// The cursor is set only when it differs from Cursors.Default; otherwise the control
			// keeps its own cursor.
			if (m_cursor != Cursors.Default)
				control.Cursor = m_cursor;
			if (this.m_owner.BackColor != Color.Transparent)
				control.BackColor = this.m_owner.BackColor;
			else if (this.ForceBackColorToWhite())
				// on default - white background color
				control.BackColor = Color.White;
			if (this.m_owner.ForeColor != Color.Transparent)
				control.ForeColor = this.m_owner.ForeColor;
			// GetControlImage creates controls with setEvents false, so rendered images never run
			// input actions.
			if (setEvents)
			{
				control.Enter += m_controlEnterHandler;
				control.Leave += m_controlLeaveHandler;
				control.Click += m_controlClickHandler;
				control.MouseEnter += m_controlMouseEnterHandler;
				control.MouseLeave += m_controlMouseLeaveHandler;
				control.MouseDown += m_controlMouseDownHandler;
				control.MouseUp += m_controlMouseUpHandler;
			}
		}

		/// <summary>
		/// Returns null when there is no owner or the owner has no container; every control event
		/// handler below then returns without doing anything.
		/// </summary>
		protected IRenderInputControlParent GetContainer()
		{
			if (this.Owner == null)
				return null;
			else 
				return this.Owner.Container;
		}

		//- Protected event handlers ---------
		protected virtual void OnInputActionsChanged(GeneralCollection sender, CollectionChangedEventArgs e)
		{
			if (this.m_owner != null)
			{
				// The collection is passed as both the old and the new value, because it changes
				// in place.
				this.m_owner.AfterChangeCollectionProperty(this, c_InputActionsProperty, sender, sender, e);
			} // if
		}

		protected virtual void OnControlEnter(object sender, EventArgs e)
		{
			IRenderInputControlParent container = GetContainer();
			if (container == null) return;
			// The status text is shown on Enter and cleared on Leave, and selection is reset
			// before the Enter actions run.
			if (this.m_statusText != null)
				container.SetStatusText(this.m_statusText);
			container.ResetSelection();
			// Reading InputActions creates an empty collection if none exists yet, so this call
			// never finds a null collection.
			this.InputActions.ExecuteAction(UserActionEnum.Enter, container);
		}
		protected virtual void OnControlLeave(object sender, EventArgs e)
		{
			IRenderInputControlParent container = GetContainer();
			if (container == null) return;
			if (this.m_statusText != null)
				container.SetStatusText(string.Empty);
			this.InputActions.ExecuteAction(UserActionEnum.Leave, container);
		}
		protected virtual void OnControlClick(object sender, EventArgs e)
		{
			IRenderInputControlParent container = GetContainer();
			if (container == null) return;
			this.InputActions.ExecuteAction(UserActionEnum.Click, container);
		}
		protected virtual void OnControlMouseEnter(object sender, EventArgs e)
		{
			IRenderInputControlParent container = GetContainer();
			if (container == null) return;
			this.InputActions.ExecuteAction(UserActionEnum.MouseEnter, container);
		}
		protected virtual void OnControlMouseLeave(object sender, EventArgs e)
		{
			IRenderInputControlParent container = GetContainer();
			if (container == null) return;
			this.InputActions.ExecuteAction(UserActionEnum.MouseLeave, container);
		}
		protected virtual void OnControlMouseDown(object sender, MouseEventArgs e)
		{
			IRenderInputControlParent container = GetContainer();
			if (container == null) return;
			this.InputActions.ExecuteAction(UserActionEnum.MouseDown, container);
		}
		protected virtual void OnControlMouseUp(object sender, MouseEventArgs e)
		{
			IRenderInputControlParent container = GetContainer();
			if (container == null) return;
			this.InputActions.ExecuteAction(UserActionEnum.MouseUp, container);
		}

		#region ICloneable Members
		object ICloneable.Clone()
		{
			// The new instance of the same runtime type takes a fresh auto-name from the counter.
			// That name is then replaced by this one, so the clone shares the name. The clone has
			// no owner, so its setters send no notifications.
			InputInfoBase returnObject = (InputInfoBase)Activator.CreateInstance(this.GetType());
			returnObject.AssignFrom(this);
			returnObject.Name = this.Name;
			return returnObject;
		}
		#endregion

		#region Serialization -----------------------
		/// <summary>
		/// The Serialized* properties read and write fields directly, with no notifications, under
		/// short XML attribute names; values equal to DefaultValue are omitted.
		/// </summary>
		[
		XmlAttribute("n"),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(""),
		]
		public string SerializedName { get { return m_name; } set { m_name = value; } }
		
		[
		XmlAttribute("ro"),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(false),
		]
		public bool SerializedReadOnly { get { return m_readOnly; } set { m_readOnly = value; } }

		[
		XmlAttribute("pr"),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(true),
		]
		public bool SerializedPrintable { get { return m_printable; } set { m_printable = value; } }

		[
		XmlAttribute("st"),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(""),
		]
		public string SerializedStatusText { get { return m_statusText; } set { m_statusText = value; } }

		[
		XmlAttribute("tp"),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(""),
		]
		public string SerializedToolTip { get { return m_toolTip; } set { m_toolTip = value; } }

		[
		XmlElement("ia"),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(null),
		]
		public InputActions SerializedInputActions { get { return m_inputActions; } set { m_inputActions = value; m_inputActions.Ic_InputInfo = this; m_inputActions.CollectionChanged += m_inputActionsCollectionChangedHandler; } }

		[
		XmlAttribute("cr"),
		EditorBrowsable(EditorBrowsableState.Never),
		DefaultValue(null),
		]
		public Cursor SerializedCursor { get { return (m_cursor == GetDefaultCursor()) ? null : m_cursor; } set { m_cursor = value; } }
		#endregion

		/// <summary>
		/// A zero-size form used only as a temporary parent window for WM_PRINT rendering.
		/// </summary>
		private class HiddenParentForm : Form
		{
			/// <summary>
			/// The Win32 ShowWindow command that shows a window without activating it.
			/// </summary>
			private const int SW_SHOWNA = 8;

			public HiddenParentForm()
			{
				this.SetBounds(0, 0, 0, 0);
			}

			public new void ShowWithoutActivation()
			{
				NativeMethods.ShowWindow(this.Handle, SW_SHOWNA);
			}
		}
	}
	#endregion
}
