using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Data;
using System.Data.OleDb;
using System.Resources;
using System.IO;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;

using C1.Util.Win;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	#region C1PictureBox

	/// <summary>
	/// C1PictureBox extends the PictureBox control with data-binding support.
	/// </summary>
	[ToolboxBitmap(typeof(C1PictureBox), "C1PictureBox.png")
	, C1Description("C1PictureBox", "Represents a data bound control that displays images stored in a data source field.")
	, LicenseProvider(typeof(C1LicenseProvider))
	, Designer(typeof(C1PictureBoxDesigner))
	]
	public class C1PictureBox : System.Windows.Forms.PictureBox, ICustomTypeDescriptor
	{
		private static readonly object EventBindingFormatting = new object();
		private static readonly object EventBindingParsing = new object();
		private static readonly object EventImageChanged = new object();

		private const int WM_PAINT = 0x000F;
		private const int WM_NCHITTEST = 0x0084;
		private const int WM_NCPAINT = 0x0085;
		private const int EM_SETSEL = 0x00B1;
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_KEYUP = 0x0101;
		private const int WM_CHAR = 0x0102;
		private const int WM_SYSKEYDOWN = 0x0104;
		private const int WM_SYSKEYUP = 0x0105;
		private const int WM_MOUSEMOVE = 0x0200;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_MOUSELEAVE = 0x02A3;

		public C1PictureBox()
			: base()
		{
            ComponentRegistry.m_a(typeof(C1PictureBox));
			this.DataBindings.CollectionChanged += new CollectionChangeEventHandler(OnDataBindingsCollectionChanged);
		}

		#region ** fields
		//
		
		private object			_dataSource = null;
		private string			_dataMember = "";
		private bool			_immediateUpdate = false;
		private bool			_settingImage = false;
		private bool			_focusOnClick = false;
		
		#endregion

		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose( disposing );
		}

		#endregion

		#region ** properties

		/// <summary>
		/// Gets or sets the data source object to which the control is bound.
		/// </summary>
		[
		DefaultValue(null),
		C1Category("Data"),
		C1Description("C1PictureBox.DataSource", "The data source object to which the control is bound."),
		RefreshProperties(RefreshProperties.Repaint),  
		MergableProperty(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")
		]
		public object DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				// SetBinding may throw for a source or member that cannot be bound; the source is
				// then still kept and the member cleared, so the property never stays at its old
				// value.
				if (!object.Equals(value, _dataSource))
				{
					try 
					{
						SetBinding(value, this._dataMember);
						if (value == null)
							this._dataMember = "";
					}
					catch (Exception)
					{
						this._dataSource = value;
						this._dataMember = "";
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the field of the data source object to which the control is bound.
		/// </summary>
		[
		DefaultValue(""),
		C1Category("Data"),
		C1Description("C1PictureBox.DataField", "The field of the data source object to which the control is bound."),
		Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor)),
		MergableProperty(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public string DataField
		{
			get
			{
				return _dataMember;
			}
			set
			{
				if (DataSource != null)
				{
					string oldMember = _dataMember;
					try 
					{
						SetBinding(DataSource, value);
					}
					catch (Exception)
					{
						// A member that cannot be bound reverts to the previous member, so the
						// control keeps its last working binding.
						SetBinding(DataSource, oldMember);
					}
				}
				else
				{
					this._dataMember = value;
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the image should be put into the data source right after 
		/// the <b>Image</b> property has been changed or it shouldn't be put there until the following 
		/// call of the <see cref="CurrencyManager.EndCurrentEdit"/> method.
		/// </summary>
		[
		DefaultValue(false),
		C1Category("Data"),
		C1Description("C1PictureBox.ImmediateUpdate", "Gets or sets whether the image should be put into the data source right after the Image property has been changed or it shouldn't be put there until the following call of the CurrencyManager.EndCurrentEdit() method.")
		]
		public bool ImmediateUpdate
		{
			get
			{
				return _immediateUpdate;
			}
			set
			{
				_immediateUpdate = value;
			}
		}

		/// <summary>
		/// The image displayed in the control.
		/// </summary>
		[
		DefaultValue(null),
		C1Category("Appearance"),
		C1Description("C1PictureBox.Image", "The image displayed in the control.")
		]
		public new System.Drawing.Image Image
		{
			get
			{
				return base.Image;
			}
			set
			{
				// Setting base.Image and pulling data can cause the binding to set Image again;
				// this flag stops that re-entry so the event and the write happen once per change.
				if (_settingImage)
					return;

				_settingImage = true;
				try
				{
					base.Image = value;
					this.OnImageChanged(EventArgs.Empty);
					if (ImmediateUpdate)
					{
						Binding b = DataBindings[nameof(Image)];
						if (b != null)
						{
							// Pushing the value only makes sense while the binding manager points
							// at a row; with an empty list or a position of -1 there is no row to
							// write into.
							if (b.BindingManagerBase != null && b.BindingManagerBase.Count > 0 && b.BindingManagerBase.Position >= 0)
							{
								// PullData is not public on Binding, so it is found by reflection;
								// if it cannot be found the image simply waits for the next
								// EndCurrentEdit instead of failing.
								MethodInfo pull = typeof(Binding).GetMethod("PullData",
									BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[] { }, null);
								if (pull != null)
									pull.Invoke(b, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
							}
						}
					}
				}
				finally
				{
					// Cleared in finally so that a throwing ImageChanged handler or PullData call
					// does not leave the setter ignoring all later assignments.
					_settingImage = false;
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the picture box 
		/// receives focus when clicked.
		/// </summary>
		[
		DefaultValue(false),
		C1Category("Appearance"),
		C1Description("C1PictureBox.FocusOnClick", "Gets or sets the value indicating whether the picture box receives focus when clicked.")
		]
		public bool FocusOnClick
		{
			get
			{
				return _focusOnClick;
			}
			set
			{
				// Keyboard tabbing follows the same setting, so a box that takes focus by click
				// can also be reached by Tab.
				_focusOnClick = value;
				TabStop = value;
			}
		}
		#endregion

		#region ** static methods

		/// <summary>
		/// Converts the specified <see cref="Image"/> into byte array.
		/// </summary>
		/// <param name="image"><see cref="Image"/> to convert into byte array.</param>
		/// <param name="format">Format of the image.
		/// For all possible formats see <see cref="System.Drawing.Imaging.ImageFormat"/> class.</param>
		/// <returns>
		/// A byte array where the specified image is stored (if image is null - returns null).
		/// </returns>
		public static byte[] ImageToByteArray(System.Drawing.Image image, System.Drawing.Imaging.ImageFormat format)
		{
			if (image == null)
				return null;

			byte[] buffer = null;

			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			try
			{
				// Any save failure, such as an encoder missing for the format, gives null rather
				// than an exception.
				image.Save(stream, format);
			}
			catch
			{
				stream.Close();
				return null;
			}

			buffer = stream.ToArray();

			stream.Close();

			return buffer;
		}

		private static Image ImageFromByteStreamSkipBytes(byte[] imageBuffer, int n)
		{
			if (imageBuffer == null)
				return null;

			System.Drawing.Image result = null;

			// A buffer no longer than the skip count cannot hold an image past the header, so null
			// is returned without trying.
			if (imageBuffer.Length > n)
			{
				MemoryStream imageStream = new MemoryStream(imageBuffer, n, imageBuffer.Length - n);
				try
				{
					// Decoding errors are swallowed so that the caller can try the next header
					// offset; null means the bytes could not be read at this offset.
					result = System.Drawing.Image.FromStream(imageStream);
				}
				catch (Exception)
				{
				}
				// The decoded image keeps reading from its stream, so the stream is closed only
				// when no image was produced.
				if (result == null)
					imageStream.Close();
			}

			return result;
		}

		/// <summary>
		/// Gets an <see cref="Image"/> from the specified byte array.
		/// </summary>
		/// <param name="buffer">Byte array with image data.</param>
		/// <returns>The <see cref="Image"/> built from the contents of the specified byte array, or null
		/// if specified byte array is null or doesn't refer to the bitmap.</returns>
		public static System.Drawing.Image ImageFromByteArray(byte[] buffer)
		{
			if (buffer == null || buffer.Length == 0)
				return null;

			System.Drawing.Image netImage = null;
			
			// The bytes are first read as a plain image; if that fails, the same buffer is retried
			// with 78 and then 82 leading bytes skipped, which lets stored blobs with a fixed
			// header in front of the image data still load.
			netImage = ImageFromByteStreamSkipBytes(buffer, 0);
			// skip special headers
			if (netImage == null)
				netImage = ImageFromByteStreamSkipBytes(buffer, 78);
			if(netImage == null)
				netImage = ImageFromByteStreamSkipBytes(buffer, 82);

			return netImage;
		}
		#endregion

		#region ** methods

		/// <summary>
		/// Copies the image currently displayed in the box to the control's system 
		/// clipboard object.
		/// </summary>
		public void CopyImage()
		{
			if (Image == null)
				return;

      // The image stays on the clipboard after the application exits.
      Clipboard.SetDataObject(Image, true);
		}

		/// <summary>
		/// Replaces the image in the picture box with the one stored in the system 
		/// clipboard.
		/// </summary>
		public void PasteImage()
		{
			IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
			if(data != null && data.GetDataPresent(DataFormats.Bitmap))
			{
				// Goes through the Image setter, so ImageChanged fires and ImmediateUpdate is
				// honoured for pasted images.
				Image = (Image)data.GetData(DataFormats.Bitmap);
			}
		}

		/// <summary>
		/// Any existing Image binding is always removed first, so there is at most one. A new
		/// binding is added only when both the source and the member are set; otherwise just the
		/// source is stored, and no binding remains.
		/// </summary>
		private void SetBinding(object value, string dataMember)
		{
			Binding b = DataBindings[nameof(Image)];
			if (b != null)
			{
				DataBindings.Remove(b);
			}
			if (!TextHelper.IsNullOrDBNull(value) && !TextHelper.IsNullOrEmptyString(dataMember))
			{
				DataBindings.Add(new Binding(nameof(Image), value, dataMember));
			}
			else
			{
				_dataSource = value;
			}
		}

		private object OnBindingFormatting(object value)
		{
			ConvertEventArgs e = new ConvertEventArgs(value, typeof(System.Drawing.Image));
			OnBindingFormatting(e);
            // A handler may supply an Image itself or ask for a different type; in either case its
            // value is used as it is. Otherwise only a byte array is converted, and any other
            // value, including DBNull, gives null.
            if (e.DesiredType != typeof(System.Drawing.Image) || e.Value is System.Drawing.Image)
				return e.Value;
			object newValue = null;
			if (e.Value is byte[])
				newValue = ImageFromByteArray((byte[])e.Value);
			return newValue;
		}

		private object OnBindingParsing(object value)
		{
			Type t = typeof(object);
			Binding b = DataBindings[nameof(Image)];
			if (b != null && b.BindingManagerBase != null)
			{
				// The target type is the type of the bound field, so BindingParsing handlers know
				// what the data source expects; it stays object when the field cannot be found.
				PropertyDescriptor pd = b.BindingManagerBase.GetItemProperties()[b.BindingMemberInfo.BindingField];
				if (pd != null)
				{
					t = pd.PropertyType;
				}
			}
			ConvertEventArgs e = new ConvertEventArgs(value, t);
			OnBindingParsing(e);
			return e.Value;
		}

		private IntPtr DoWindowsMessage(int msg, IntPtr wParam, IntPtr lParam)
		{
			Message m = Message.Create(Handle, msg, wParam, lParam);
			WndProc(ref m);
			return m.Result;
		}

		private void DrawFocusRect()
		{
			// The whole-window DC is used so the rectangle can be drawn over the non-client area
			// too; it must always be released, hence the finally block.
			IntPtr dc = Win32.GetWindowDC(Handle);
			Graphics g = null;
			try
			{
				g = Graphics.FromHdc(dc);
				ControlPaint.DrawFocusRectangle(g, ClientRectangle);
			}
			finally
			{
				if (g != null)
					g.Dispose();
				Win32.ReleaseDC(Handle, dc);
			}
		}

		#endregion

		#region ** events

		/// <summary>
		/// Occurs when <see cref="Image"/> is retrieved from the data source.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1PictureBox.BindingFormatting", "Occurs when Image is retrieved from the data source.")]
		public event ConvertEventHandler BindingFormatting
		{
			add
			{
				Events.AddHandler(EventBindingFormatting, value);
			}
			remove
			{
				Events.RemoveHandler(EventBindingFormatting, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="BindingFormatting"/> event.
		/// </summary>
		/// <param name="e"><see cref="ConvertEventArgs"/> that contains the event data</param>
		/// <remarks>
		/// Inheritors should call base class's method in their overrides to ensure
		/// that the event is fired.
		/// </remarks>
		protected virtual void OnBindingFormatting(ConvertEventArgs e)
		{
			ConvertEventHandler handler = Events[EventBindingFormatting] as ConvertEventHandler;
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Occurs when <see cref="Image"/> is stored in the data source.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1PictureBox.BindingParsing", "Occurs when Image is stored in the data source.")]
		public event ConvertEventHandler BindingParsing
		{
			add
			{
				Events.AddHandler(EventBindingParsing, value);
			}
			remove
			{
				Events.RemoveHandler(EventBindingParsing, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="BindingParsing"/> event.
		/// </summary>
		/// <param name="e"><see cref="ConvertEventArgs"/> that contains the event data</param>
		/// <remarks>
		/// Inheritors should call base class's method in their overrides to ensure
		/// that the event is fired.
		/// </remarks>
		protected virtual void OnBindingParsing(ConvertEventArgs e)
		{
			ConvertEventHandler handler = Events[EventBindingParsing] as ConvertEventHandler;
			if (handler != null)
				handler(this, e);
		}

		/// <summary>
		/// Occurs when the <b>Image</b> changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1PictureBox.ImageChanged", "Occurs when the Image changes.")]
		public event EventHandler ImageChanged
		{
			add
			{
				Events.AddHandler(EventImageChanged, value);
			}
			remove
			{
				Events.RemoveHandler(EventImageChanged, value);
			}
		}

		/// <summary>
		/// Raises the <see cref="ImageChanged"/> event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains the event data</param>
		/// <remarks>
		/// Inheritors should call base class's method in their overrides to ensure
		/// that the event is fired.
		/// </remarks>
		protected virtual void OnImageChanged(EventArgs e)
		{
			EventHandler handler = Events[EventImageChanged] as EventHandler;
			if (handler != null)
				handler(this, e);
		}
		#endregion

		#region ** protected overrided methods

		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e"><see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Focus is taken before the base handler runs, so MouseDown subscribers already see
			// the control focused.
			if (_focusOnClick)
				Focus();
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.GotFocus"/> event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Invalidate();
			// WM_NCPAINT is sent directly so the frame is redrawn at once and the focus rectangle
			// is added or erased when focus changes.
			if (Visible && IsHandleCreated)
				DoWindowsMessage(WM_NCPAINT, (IntPtr)1, IntPtr.Zero);
		}

		/// <summary>
		/// Raises the <see cref="Control.LostFocus"/> event.
		/// </summary>
		/// <param name="e"><see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			Invalidate();
			if (Visible && IsHandleCreated)
				DoWindowsMessage(WM_NCPAINT, (IntPtr)1, IntPtr.Zero);
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			base.WndProc (ref m);

			// A hit on the border is reported as transparent, so mouse messages there go to the
			// window underneath.
			if (m.Msg == WM_NCHITTEST && m.Result.ToInt32() == 18) // HTBORDER
				m.Result = (IntPtr)(-1); // HTTRANSPARENT

			switch (m.Msg)
			{
				case WM_PAINT:
				case WM_NCPAINT:
				case EM_SETSEL:
				case WM_KEYDOWN:
				case WM_KEYUP:
				case WM_CHAR:
				case WM_SYSKEYDOWN:
				case WM_SYSKEYUP:
				case WM_MOUSEMOVE:
				case WM_LBUTTONDOWN:
				case WM_MOUSELEAVE:
					// The focus rectangle is drawn over the window after each message that may
					// have repainted or changed it, and only at run time when FocusOnClick is on
					// and the control has focus.
					if (!DesignMode && _focusOnClick && Focused && IsHandleCreated)
						DrawFocusRect();
					break;
			}
		}
		#endregion

		#region ** private eventhandlers

		/// <summary>
		/// Keeps DataSource and DataField in step with bindings added or removed through
		/// DataBindings directly. Changes to other bindings are ignored while an Image binding
		/// exists.
		/// </summary>
		private void OnDataBindingsCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			Binding b = DataBindings[nameof(Image)];
			if (b != null)
			{
				if (e.Element != null && !e.Element.Equals(b))
					return;
				_dataSource = b.DataSource;
				_dataMember = b.BindingMemberInfo.BindingMember;
			}
			else
			{
				_dataMember = "";
			}
		}

		#endregion

		#region ** Implementation of ICustomTypeDescriptor interface

		AttributeCollection System.ComponentModel.ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		String System.ComponentModel.ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}

		String System.ComponentModel.ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}

		TypeConverter System.ComponentModel.ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		EventDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}

		PropertyDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}

		EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}

		EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		/// <summary>
		/// Outside design mode the Image descriptor is wrapped so bound values pass through
		/// OnBindingFormatting and OnBindingParsing, which turns stored bytes into images. In
		/// design mode the plain descriptors are returned so the designer sees the ordinary
		/// property.
		/// </summary>
		private PropertyDescriptorCollection PDC(PropertyDescriptorCollection base_pdc)
		{
			if (DesignMode)
				return base_pdc;
			PropertyDescriptor[] properties = new PropertyDescriptor[base_pdc.Count];
			for (int i = 0; i < base_pdc.Count; i ++)
			{
				PropertyDescriptor descr = base_pdc[i];
				if (descr.Name == nameof(Image))
				{
					properties[i] = new ConvertingPropertyDescriptor(descr,
						new ValueTransform(this.OnBindingFormatting),
						new ValueTransform(this.OnBindingParsing));
				}
				else
				{
					properties[i] = descr;
				}
			}
			return new PropertyDescriptorCollection(properties);
		}

		PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties()
		{
			return PDC(TypeDescriptor.GetProperties(this, true));
		}

		PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			// The attribute filter is not applied; both overloads return the same full set.
			return PDC(TypeDescriptor.GetProperties(this, true));
		}

		object System.ComponentModel.ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		#endregion
	}
	#endregion
}
