namespace C1.Win.GaldaZo
{
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Drawing.Design;
	using System.Security.Permissions;
	using System.Security;
	using System.Globalization;
	using System.Reflection;
	using System.Data;
	using System;
	using System.Drawing;
	using System.Drawing.Imaging;
	using System.IO;
	using C1.Win.GaldaZo.Localization;
	using C1.Util.Win;

	/// <summary>
	/// The <see cref="C1PictureBox"/> control represents a data bound control that displays images stored in a data source field (e.g. image stored in a
	/// field of <see cref="DataTable"/> object).
	/// </summary>
	[ToolboxBitmap(typeof(C1PictureBox), "C1PictureBox.png")]
	[LicenseProvider()]
	[Designer(typeof(C1.Win.GaldaZo.Design.C1PictureBoxDesigner))]
	[C1Description("C1PictureBox", "Represents a data bound control that displays images stored in a data source field.")]
	public class C1PictureBox : System.Windows.Forms.PictureBox, ICustomTypeDescriptor
	{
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
		private const int HTBORDER = 18;
		private const int HTTRANSPARENT = -1;
		private const int UISF_HIDEFOCUS = 1;

		private object _dataSource;
		private string _dataField = "";
		private bool _immediateUpdate = false;
		private bool _imageChanging;
		private bool _focusOnClick = false;

		/// <summary>
		/// Creates a new instance of the <see cref="C1PictureBox"/> class.
		/// </summary>
		public C1PictureBox()
		{
			ProviderInfo.Validate(typeof(C1PictureBox), this);
			this.DataBindings.CollectionChanged += new CollectionChangeEventHandler(DataBindingChanged);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		#region DataBinding properties

		/// <summary>
		/// Gets or sets the data source object to which the <see cref="C1PictureBox"/> is bound.
		/// </summary>
		[C1Description("C1PictureBox.DataSource", "The data source object to which the control is bound.")]
		[C1Category("Data")]
		[DefaultValue(null)]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[MergableProperty(false)]
		public object DataSource
		{
			get
			{
				return _dataSource;
			}
			set
			{
				if (!object.Equals(value, _dataSource))
				{
					try
					{
						SetDataBinding(value, _dataField);
						// Clearing the source also clears the field so that a later source is not
						// bound to a field left over from the old one.
						if (value == null)
							_dataField = "";
					}
					catch (Exception)
					{
						// When the binding cannot be created, the source is still stored but the
						// field is cleared, so the control ends up unbound rather than half bound.
						_dataSource = value;
						_dataField = "";
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the field of the data source object to which the <see cref="Image"/> property is bound.
		/// </summary>
		[C1Description("C1PictureBox.DataField", "The field of the data source object to which the control is bound.")]
		[C1Category("Data")]
		[DefaultValue("")]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[MergableProperty(false)]
		public string DataField
		{
			get { return _dataField; }
			set
			{
				if (_dataSource == null)
				{
					_dataField = value;
				}
				else
				{
					// Binding can be created successfully 
					// but can fail when accessing(for instance zero-length string is used as the value of the parameter) 
					string oldDataField = _dataField;
					try
					{
						SetDataBinding(_dataSource, value);
					}
					catch (Exception)
					{
						SetDataBinding(_dataSource, oldDataField);
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Gets or sets whether the image should be put into the data source right after the Image property has been changed or it shouldn't be put there
		/// until the following call of the CurrencyManager.EndCurrentEdit() method.
		/// </summary>
		[C1Description("C1PictureBox.ImmediateUpdate", "Gets or sets whether the image should be put into the data source right after the Image property has been changed or it shouldn't be put there until the following call of the CurrencyManager.EndCurrentEdit() method.")]
		[C1Category("Data")]
		[DefaultValue(false)]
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
		/// Gets or sets the image displayed in the control.
		/// </summary>
		[C1Description("C1PictureBox.Image", "The image displayed in the control.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		public new System.Drawing.Image Image
		{
			get
			{
				return base.Image;
			}
			set
			{
				// Guards against re-entry: setting the base image or pulling data into the source
				// can call this setter again, and without the flag that would recurse and raise
				// ImageChanged repeatedly.
				if (!this._imageChanging)
				{
					this._imageChanging = true;
					try
					{
						base.Image = value;
						this.OnImageChanged(EventArgs.Empty);
						if (this._immediateUpdate)
						{
							Binding dataBinding = this.DataBindings["Image"];
							if (dataBinding != null)
							{
								BindingManagerBase m = dataBinding.BindingManagerBase;
								if (m != null)
								{
									// Writing back needs a current row: an empty list or a
									// position of -1 has nothing to receive the image.
									if ((m.Count > 0) && (m.Position >= 0))
									{
										// PushData() haven't been called ever
										// so we can't call EndCurrentEdit()
										// replaced by call of the private "PullData" Binding method
										MethodInfo updateMethod = typeof(Binding).GetMethod("PullData",
											BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public,
											null, new Type[] { }, null);
										if (updateMethod != null)
											updateMethod.Invoke(dataBinding, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
									}
								}
							}
						}
					}
					finally
					{
						this._imageChanging = false;
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the picture box receives focus when clicked.
		/// </summary>
		[C1Description("C1PictureBox.FocusOnClick", "Gets or sets the value indicating whether the picture box receives focus when clicked.")]
		[C1Category("Appearance")]
		[DefaultValue(false)]
		public bool FocusOnClick
		{
			get
			{
				return _focusOnClick;
			}
			set
			{
				_focusOnClick = value;
				// Tab navigation is enabled exactly when clicking gives focus, keeping keyboard
				// and mouse focus behaviour consistent.
				TabStop = value;
			}
		}

		/// <summary>
		/// Converts the <see cref="System.Drawing.Image"/> into Byte Array.
		/// </summary>
		/// <param name="image">image to convert</param>
		/// <param name="format">image format</param>
		/// <returns>Byte array containing the image and format info</returns>
		static public Byte[] ImageToByteArray(System.Drawing.Image image, ImageFormat format)
		{
			if (image == null)
				return null;

			Byte[] result = null;
			MemoryStream memStream = new MemoryStream();
			try
			{
				image.Save(memStream, format);
			}
			catch
			{
				memStream.Close();
				return null;
			}

			result = memStream.ToArray();

			memStream.Close();
			return result;
		}

		static private Image ImageFromByteArray(byte[] buffer, int ofs)
		{
			if (buffer == null)
				return null;
			
			Image result = null;
			// An offset at or past the end leaves no bytes to decode, so null is returned.
			if (buffer.Length > ofs)
			{
				MemoryStream memStream = new MemoryStream(buffer, ofs, buffer.Length - ofs);
				try
				{
					result = Image.FromStream(memStream);
				}
				catch (Exception)
				{
				}
				memStream.Close();
			}

			return result;
		}

		/// <summary>
		/// Converts the byte arrays into <see cref="Image"/>.
		/// </summary>
		/// <param name="buffer">Source byte array</param>
		/// <returns>Image or null</returns>
		static public Image ImageFromByteArray(byte[] buffer)
		{
			if ((buffer == null) || (buffer.Length == 0))
				return null;

			// A failed decode yields null rather than throwing, so each offset is tried in turn;
			// the first that produces an image wins. Offsets 78 and 82 skip a fixed-length header
			// placed before the image bytes, so a buffer of 100 bytes read at offset 78 hands 22
			// bytes to the decoder.
			Image result = ImageFromByteArray(buffer, 0);
			if (result == null)
				result = ImageFromByteArray(buffer, 78);

			if (result == null)
				result = ImageFromByteArray(buffer, 82);

			return result;
		}

		/// <summary>
		/// Copies the current image to the clipboard.
		/// </summary>
		public void CopyImage()
		{
			if (Image != null)
				System.Windows.Forms.Clipboard.SetDataObject(Image, true);
		}

		/// <summary>
		/// Pastes the image from the clipboard to the control.
		/// </summary>
		public void PasteImage()
		{
			IDataObject clipboardData = System.Windows.Forms.Clipboard.GetDataObject();
			if (clipboardData != null)
			{
				// Only bitmap data is accepted; other clipboard contents leave the image
				// unchanged.
				if (clipboardData.GetDataPresent(System.Windows.Forms.DataFormats.Bitmap))
					this.Image = (Image)clipboardData.GetData(DataFormats.Bitmap);
			}
		}

		private void SetDataBinding(object dataSource, string dataField)
		{
			Binding binding = this.DataBindings["Image"];
			if (binding != null)
				this.DataBindings.Remove(binding);
  
			// A binding is created only when both a source and a field are present; otherwise the
			// source is just remembered, so a field set later can complete the binding.
			if ((!Util.IsObjectDbNull(dataSource)) && (!Util.IsStringEmpty(dataField)))
				this.DataBindings.Add(new Binding("Image", dataSource, dataField));
			else
				_dataSource = dataSource;
		}

		private object DataBindingFormat(object value)
		{
			ConvertEventArgs e = new ConvertEventArgs
				(value, typeof(Image));
			this.OnBindingFormatting(e);
			// A handler that supplies an image, or asks for a type other than Image, takes over
			// the conversion and its value is returned unchanged. Otherwise byte arrays are
			// decoded, and any other value becomes null.
			if (e.DesiredType != typeof(Image) || e.Value is Image)
				return e.Value;

			Image result = null;
			if (e.Value is byte[])
				result = ImageFromByteArray((byte[])e.Value);
			return result;
		}

		private object DataBindingParse(object value)
		{
			// The target type defaults to object and is narrowed to the bound field's type when it
			// can be found, so BindingParsing handlers know what the data source expects.
			Type type = typeof(object);

			Binding binding = this.DataBindings["Image"];
			if (binding != null)
			{
				if (binding.BindingManagerBase != null)
				{
					PropertyDescriptor pd = binding.BindingManagerBase.GetItemProperties()[binding.BindingMemberInfo.BindingField];
					if (pd != null)
						type = pd.PropertyType;
				}
			}

			ConvertEventArgs e = new ConvertEventArgs(value, type);
			this.OnBindingParsing(e);
			return e.Value;
		}

		private IntPtr SendMessageInternal(int msg, IntPtr wParam, IntPtr lParam)
		{
			// The message goes straight to WndProc rather than through the message queue, so its
			// result is available at once and the focus-frame drawing in WndProc runs before this
			// returns.
			Message m = Message.Create(this.Handle, msg, wParam, lParam);
			WndProc(ref m);

			return m.Result;
		}

		private void DrawFocusRectangle()
		{
			// The window DC covers the non-client area too, so the frame is drawn over what the
			// border painting produced; the DC must be released even when drawing throws.
			IntPtr hDC = C1.Util.Win.Win32.GetWindowDC(this.Handle);
			Graphics g = null;
			try
			{
				g = Graphics.FromHdc(hDC);
				ControlPaint.DrawFocusRectangle(g, ClientRectangle);
			}
			finally
			{
				if (g != null)
					g.Dispose();

				C1.Util.Win.Win32.ReleaseDC(this.Handle, hDC);
			}
		}

		#region Events

		/// <summary>
		/// Occurs when <see cref="Image"/> is retrieved from the data source.
		/// </summary>
		[C1Description("C1PictureBox.BindingFormatting", "Occurs when Image is retrieved from the data source.")]
		[C1Category("Data")]
		public event ConvertEventHandler BindingFormatting
		{
			add { this.Events.AddHandler(EVENT_BindingFormatting, value); }
			remove { this.Events.RemoveHandler(EVENT_BindingFormatting, value); }
		}

		/// <summary>
		/// Raises the <see cref="BindingFormatting"/> event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnBindingFormatting(ConvertEventArgs e)
		{
			ConvertEventHandler h = this.Events[EVENT_BindingFormatting]
				as ConvertEventHandler;
			if (h != null)
				h(this, e);
		}

		private static readonly object EVENT_BindingFormatting = new object();

		/// <summary>
		/// Occurs when <see cref="Image"/> is stored in the data source.
		/// </summary>
		[C1Description("C1PictureBox.BindingParsing", "Occurs when Image is stored in the data source.")]
		[C1Category("Data")]
		public event ConvertEventHandler BindingParsing
		{
			add { this.Events.AddHandler(EVENT_BindingParsing, value); }
			remove { this.Events.RemoveHandler(EVENT_BindingParsing, value); }
		}

		/// <summary>
		/// Raises the <see cref="BindingParsing"/> event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnBindingParsing(ConvertEventArgs e)
		{
			ConvertEventHandler h = this.Events[EVENT_BindingParsing]
				as ConvertEventHandler;
			if (h != null)
				h(this, e);
		}

		private static readonly object EVENT_BindingParsing = new object();

		/// <summary>
		/// Occurs when the <see cref="Image"/> changes.
		/// </summary>
		[C1Description("C1PictureBox.ImageChanged", "Occurs when the Image changes.")]
		[C1Category("Property Changed")]
		public event EventHandler ImageChanged
		{
			add { this.Events.AddHandler(EVENT_ImageChanged, value); }
			remove { this.Events.RemoveHandler(EVENT_ImageChanged, value); }
		}

		/// <summary>
		/// Raises the <see cref="ImageChanged"/> event.
		/// </summary>
		/// <param name="e">Event arguments</param>
		protected virtual void OnImageChanged(EventArgs e)
		{
			EventHandler h = this.Events[EVENT_ImageChanged] as EventHandler;
			if (h != null)
				h(this, e);
		}

		private static readonly object EVENT_ImageChanged = new object();

		#endregion

		/// <summary>
		/// This override method handles the <b>MouseDown</b> event.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (_focusOnClick)
				this.Focus();
			base.OnMouseDown(e);
		}

		/// <summary>
		/// This override method handles the <b>GotFocus</b> event.
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);
			this.Invalidate();

			if (this.Visible && this.IsHandleCreated)
				this.SendMessageInternal(WM_NCPAINT, (IntPtr)UISF_HIDEFOCUS, IntPtr.Zero);
		}

		/// <summary>
		/// This override method handles the <b>LostFocus</b> event.
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			this.Invalidate();

			if (this.Visible && this.IsHandleCreated)
				this.SendMessageInternal(WM_NCPAINT, (IntPtr)UISF_HIDEFOCUS, IntPtr.Zero);
		}
		
		[SecurityPermission(SecurityAction.LinkDemand, 
			 Flags=SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message m)
		{
			base.WndProc(ref m);
			
			// fix MouseLeave event
			if (m.Msg == WM_NCHITTEST && (int)m.Result == HTBORDER)
				m.Result = (IntPtr)HTTRANSPARENT;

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
					// The focus frame is drawn after the base handling of every message that can
					// repaint the control or change its state, so it stays visible on top of
					// whatever that message drew. It is drawn only at run time, when
					// focus-on-click is on and the control has focus.
					if (!this.DesignMode && _focusOnClick && this.Focused)
					{
						if (IsHandleCreated)
							this.DrawFocusRectangle();
					}
					break;
			}
		}
		
		private void DataBindingChanged(object sender, CollectionChangeEventArgs e)
		{
			Binding binding = this.DataBindings["Image"];
			if (binding != null)
			{
				// Changes to bindings other than the Image binding are ignored; a null element
				// means the whole collection changed, so the cached source and field are refreshed
				// from the Image binding.
				if ((e.Element != null) && (!e.Element.Equals(binding)))
					return;
				this._dataSource = binding.DataSource;
				this._dataField = binding.BindingMemberInfo.BindingMember;
			}
			else
				this._dataField = "";
		}

		#region ICustomTypeDescriptor implementation

		/// <summary>
		/// Returns a collection of custom attributes for this instance of a 
		/// component.
		/// </summary>
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}

		/// <summary>
		/// Returns the class name of this instance of a component.
		/// </summary>
		string ICustomTypeDescriptor.GetClassName()
		{ 
			return TypeDescriptor.GetClassName(this, true); 
		}

		/// <summary>
		/// Returns the name of this instance of a component.
		/// </summary>
		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}
 
		/// <summary>
		/// Returns a type converter for this instance of a component.
		/// </summary>
		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}

		/// <summary>
		/// Returns the default event for this instance of a component.
		/// </summary>
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}
 
		/// <summary>
		/// Returns the default property for this instance of a component.
		/// </summary>
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}

		/// <summary>
		/// Returns an editor of the specified type for this instance of a 
		/// component.
		/// </summary>
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}
 
		/// <summary>
		/// Returns the events for this instance of a component.
		/// </summary>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}
 
		/// <summary>
		/// Returns the events for this instance of a component by using the 
		/// attribute array as a filter.
		/// </summary>
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute [] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}

		private PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection pdc)
		{

			// The designer sees the plain descriptors; only at run time is Image wrapped so bound
			// values go through the format and parse conversions.
			if (DesignMode)
				return pdc;

			PropertyDescriptor [] on = new PropertyDescriptor[pdc.Count];
			for (int i = 0; i < pdc.Count; i++)
			{
				PropertyDescriptor tpd = pdc[i];
				if (tpd.Name == "Image")
					on[i] = new ValuePropertyDescriptor(tpd, 
						new BindingValueChangeDelegate(DataBindingFormat), 
						new BindingValueChangeDelegate(DataBindingParse));
				else
					on[i] = tpd;
			}
			return new PropertyDescriptorCollection(on);
		}

		/// <summary>
		/// Returns the properties for this instance of a component.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
            return this.FilterProperties(TypeDescriptor.GetProperties(this, true));
		}
 
		/// <summary>
		/// Returns the properties for this instance of a component using the 
		/// attribute array as a filter.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute [] attributes)
		{
            return this.FilterProperties(TypeDescriptor.GetProperties(this, true));
		}
 
		/// <summary>
		/// Returns an object that contains the property described by the 
		/// specified property descriptor.
		/// </summary>
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
            return this;

		}

		#endregion
	}
}
