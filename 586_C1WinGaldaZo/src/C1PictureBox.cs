using System;

using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Globalization;
using System.Security.Permissions;
using System.Security;
using C1.Util.Localization;
using System.Diagnostics;
using System.Reflection;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Displays an image in an autosizable rectangle without editing facilities.
	/// </summary>
	#region Conditional Compilation NONTRIAL
	#if !TRIAL
	[LicenseProvider (typeof (ProviderInfo))]
	#if !BLACKBOX
	[Designer (typeof (C1.Win.GaldaZo.Design.C1PictureBoxDesigner))]
	#endif
	[ToolboxBitmap (typeof (C1PictureBox))]
	#endif
	#endregion
	public class C1PictureBox : PictureBox, ICustomTypeDescriptor, IAssemblyProvider
	{
		private static readonly object CBindingFormatting = new object ();
		private static readonly object CBindingParsing = new object ();
		private static readonly object CImageChanged = new object ();
		private License LicenseOnly = null;
		private object DataSource_ = null;
		private string DataField_ = "";
		private bool m_immediateUpdate = false;
		private bool bImageSetInside = false;
		private Assembly mCallingAssembly = Assembly.GetCallingAssembly();

		/// <summary>
		/// Initializes a new instance of C1PictureBox.
		/// </summary>
		public C1PictureBox ()
		{
			LicenseOnly = System.ComponentModel.LicenseManager.Validate (typeof (C1.Win.GaldaZo.C1PictureBox), this);
			DataBindings.CollectionChanged += new CollectionChangeEventHandler(onDataBindingsCollectionChanged);
		}

		/// <summary>
		/// Disposes the LicenseProvider.
		/// </summary>
		protected override void Dispose ( bool disposing )
		{
			if (disposing && LicenseOnly != null)
			{
				LicenseOnly.Dispose ();
				LicenseOnly = null;
			}

			base.Dispose (disposing);
		}

		/// <summary>
		/// Provides information about the source of data to which the control is bound.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[DefaultValue(null)]
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design")]
		[C1Category("Data")]
		[LocalizationAttribute("C1PictureBox.DataSource", "The data source object to which the control is bound.")]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[RefreshProperties (RefreshProperties.Repaint)]
		#endif
		#endregion
		public object DataSource
		{
			get
			{
				return DataSource_;
			}
			set
			{
				if (!object.Equals (value, DataSource_))
				{
					try
					{
						SetDataBinding (value, DataField_);
						if (value == null)
							DataField_ = "";
					}
					catch (Exception)
					{
						DataSource_ = value;
						DataField_ = "";
					}
				}
			}
		}


		/// <summary>
		/// Specifies the property member of the DataSource object to which the current control is bound.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[DefaultValue("")]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
		[C1Category("Data")]
		[LocalizationAttribute("C1PictureBox.DataField", "The field of the data source object to which the control is bound.")]
		[Editor(typeof(C1.Win.GaldaZo.Design.DataMemberListOrFieldFieldEditor), typeof(System.Drawing.Design.UITypeEditor))] 
		[MergableProperty(false)]
		#endif
		#endregion
		public string DataField
		{
			get
			{
				return DataField_;
			}
			set
			{
				if (DataSource_ == null)
				{
					DataField_ = value;
				}
				else
				{
					string oldValue = DataField_;
					try
					{
						SetDataBinding (DataSource_, value);
					}
					catch (Exception)
					{
						SetDataBinding (DataSource_, oldValue);
					}
				}
			}
		}

		
		/// <summary>
		/// Gets or sets whether the image should be put into the data source right
		/// after the Image property has been changed or it shouldn't be put there
		/// until the following call of the CurrencyManager.EndCurrentEdit() method.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[C1Category("Data")]
		[LocalizationAttribute("C1PictureBox.ImmediateUpdate", "Gets or sets whether the image should be put into the data source right after the Image property has been changed or it shouldn't be put there until the following call of the CurrencyManager.EndCurrentEdit() method.")]
		[DefaultValue(false)]
		#endif
		#endregion
		public bool ImmediateUpdate
		{
			get
			{
				return m_immediateUpdate;
			}
			set
			{
				m_immediateUpdate = value;
			}
		}

		/// <summary>
		/// Specifies the image displayed in the control.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[C1Category("Appearance")]
		[LocalizationAttribute("C1PictureBox.Image", "The image displayed in the control.")]
		[DefaultValue(null)]
		#endif
		#endregion
		public new Image Image
		{
			get
			{
				return base.Image;
			}
			set
			{
				if (!bImageSetInside)
				{
					bImageSetInside = true;
					try
					{
						base.Image = value;
						OnImageChanged (EventArgs.Empty);
						if (m_immediateUpdate)
						{
							Binding focused = DataBindings["Image"];
							if (focused != null)
							{
								BindingManagerBase manager = focused.BindingManagerBase;
								if (manager != null && manager.Count > 0
									&& manager.Position >= 0)
								{
									// push data into the data source
									// Binding.PullData()
									MethodInfo method = typeof(Binding).GetMethod("PullData",
										BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance,
										null,
										new Type[] {},
										null);
									if (method != null)
									{
										method.Invoke(focused,
											BindingFlags.Default, null, null,
											CultureInfo.InvariantCulture);
									}
								}
							}
						}
					}
					finally
					{
						bImageSetInside = false;
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether the control can receive the focus.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[DefaultValue(false)]
		[Browsable(true)]
		[DesignerSerializationVisibility (DesignerSerializationVisibility.Visible)]
		#endif
		#endregion
		new public bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
				base.SetStyle (ControlStyles.Selectable, true);
				base.UpdateStyles ();
			}
		}

		/// <summary>
		/// Copies an image into an array of bytes.
		/// </summary>
		/// <param name="image">image object.</param>
		/// <param name="format">Format in wich the image should be saved.</param>
		public static byte[] ImageToByteArray (Image image, ImageFormat format)
		{
			if (image == null)
				return null;

			byte[] result = null;
			MemoryStream ms = new MemoryStream ();
			try
			{
				image.Save (ms, format);
			}
			catch
			{
				ms.Close ();
				return null;
			}

			result = ms.ToArray ();
			ms.Close ();

			return result;
		}

		private static Image ImageFromByteArrayCore (byte[] buffer, int offset)
		{
			if (buffer == null)
				return null;

            Image result = null;
			if (buffer.Length > offset)
			{
				MemoryStream ms = new MemoryStream (buffer, offset, buffer.Length - offset);
				try
				{
					result = Image.FromStream (ms);
				}
				catch (Exception)
				{	// error converting BLOB to image
				}
			}

			return result;
		}

		/// <summary>
		/// Copies a stream of bytes into an image.
		/// </summary>
		/// <param name="buffer">Buffer array of bytes containing the image.</param>
		public static Image ImageFromByteArray (byte[] buffer)
		{
			if (buffer == null ||
				buffer.Length == 0)
				return null;

			Image image = ImageFromByteArrayCore (buffer, 0);
			if (image == null)
				image = ImageFromByteArrayCore (buffer, 78);
			if (image == null)
				image = ImageFromByteArrayCore (buffer, 82);

			return image;
		}

		/// <summary>
		/// Copies the image from the control.
		/// </summary>
		public void CopyImage () 
		{
			if (Image != null)
				Clipboard.SetDataObject (Image, true); 
		}

		/// <summary>
		/// Pastes the image from the clipboard.
		/// </summary>
		public void PasteImage ()
		{
			IDataObject data = Clipboard.GetDataObject ();
			if (data != null)
			{
				if (data.GetDataPresent (DataFormats.Bitmap)) 
					Image = (Image)data.GetData (DataFormats.Bitmap);
			}
		}

		private void SetDataBinding (object dataSource, string dataField)
		{
			Binding focused = DataBindings["Image"];
			if (focused != null)
				DataBindings.Remove (focused);
			if (!InternalUtils.IsNullOrDBNull (dataSource) && !InternalUtils.IsNullOrEmpty (dataField))
				DataBindings.Add (new Binding ("Image", dataSource, dataField));
			else
				DataSource_ = dataSource;

		}

		/// <summary>
		/// Called when a mouse button is pressed while the pointer is on the control.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (TabStop)
				Focus ();
			base.OnMouseDown (e);
		}

		/// <summary>
		/// This member overrides Control.OnGotFocus(EventArgs).
		/// </summary>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus (e);		
			Invalidate ();
			if (Visible && IsHandleCreated)
				CustomWndProc (0x0085, new IntPtr (1), (IntPtr)0);
		}

		/// <summary>
		/// This member overrides Control.OnLostFocus(EventArgs).
		/// </summary>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus (e);
			Invalidate ();
			if (Visible && IsHandleCreated)
				CustomWndProc (0x0085, new IntPtr (1), (IntPtr)0);
		}

		private IntPtr CustomWndProc (int msg, IntPtr wParam, IntPtr lParam)
		{
			Message msgStruct = Message.Create (Handle, msg, wParam, lParam);

			WndProc (ref msgStruct);
			return msgStruct.Result;
		}

		private void DrawFocus ()
		{
			IntPtr hdc = NativeMethods.GetWindowDC (Handle);
			Graphics gr = null; 
			try
			{
				gr = Graphics.FromHdc (hdc);
				ControlPaint.DrawFocusRectangle (gr, ClientRectangle);
			}
			finally
			{
				if (gr != null)
					gr.Dispose ();
				NativeMethods.ReleaseDC (Handle, hdc);
			}
		}

		private object GetFormatedImage (object val)
		{
			ConvertEventArgs cevent = new  ConvertEventArgs (val, typeof (Image));
			OnBindingFormatting (cevent);

			if (cevent.DesiredType != typeof (Image) || cevent.Value is Image)
				return cevent.Value;

			Image image = null;
			if (cevent.Value is byte[])
			{
				byte[] buf = (byte[])cevent.Value;
				image = ImageFromByteArray (buf);
			}

			return image;
		}

		private object GetParsedImage (object val)
		{
			Type type = typeof (object);
			Binding focused = DataBindings["Image"];
			if (focused != null && focused.BindingManagerBase != null)
			{
				PropertyDescriptorCollection pdc =
					focused.BindingManagerBase.GetItemProperties ();
				PropertyDescriptor pd =
					pdc[focused.BindingMemberInfo.BindingField];
				if (pd != null)
					type = pd.PropertyType;
			}

			ConvertEventArgs cevent = new ConvertEventArgs (val, type);
			OnBindingParsing (cevent);

			return cevent.Value;
		}

		/// <summary>
		/// Occurs when Image is retrieved from the data source.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[C1Category("Data")]
		[LocalizationAttribute("C1PictureBox.BindingFormatting", "Occurs when Image is retrieved from the data source.")]
		#endif
		#endregion
		public event ConvertEventHandler BindingFormatting
		{
			add
			{
				Events.AddHandler (CBindingFormatting, value);
			}
			remove
			{
				Events.RemoveHandler (CBindingFormatting, value);
			}
		}

		/// <summary>
		/// Raises an event.
		/// </summary>
		protected virtual void OnBindingFormatting (ConvertEventArgs e)
		{
			ConvertEventHandler eh =
				Events[CBindingFormatting] as ConvertEventHandler;
			if (eh != null)
				eh (this, e);
		}

		/// <summary>
		/// Occurs when Image is stored in the data source.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[C1Category("Data")]
		[LocalizationAttribute("C1PictureBox.BindingParsing", "Occurs when Image is stored in the data source.")]
		#endif
		#endregion
		public event ConvertEventHandler BindingParsing
		{
			add
			{
				Events.AddHandler (CBindingParsing, value);
			}
			remove
			{
				Events.RemoveHandler (CBindingParsing, value);
			}
		}

		/// <summary>
		/// Raises an event.
		/// </summary>
		protected virtual void OnBindingParsing (ConvertEventArgs e)
		{
			ConvertEventHandler eh =
				Events[CBindingParsing] as ConvertEventHandler;
			if (eh != null)
				eh (this, e);
		}

		/// <summary>
		/// Occurs when the Image changes.
		/// </summary>
		#region Conditional Compilation NONTRIAL
		#if !TRIAL
		[C1Category("Property Changed")]
		[LocalizationAttribute("C1PictureBox.ImageChanged", "Occurs when the Image changes.")]
		#endif
		#endregion
		public event EventHandler ImageChanged
		{
			add
			{
				Events.AddHandler (CImageChanged, value);
			}
			remove
			{
				Events.RemoveHandler (CImageChanged, value);
			}
		}

		/// <summary>
		/// Raises the ImageChanged event.
		/// </summary>
		protected virtual void OnImageChanged (EventArgs e)
		{
			EventHandler eh = Events[CImageChanged] as EventHandler;
			if (eh != null)
				eh (this, e);
		}

		/// <summary>
		/// Flags previously set within SetStyle are set to the specified value.
		/// </summary>
		protected override void WndProc (ref Message m)
		{
			base.WndProc (ref m);
			if (m.Msg == 0x84 && (int)m.Result == 18)
				m.Result = new IntPtr (-1);
			switch (m.Msg)
			{
				case 0x000F:	// WM_PAINT
				case 0x0085:	// WM_NCPAINT
				case 0x00B1:	// EM_SETSEL
				case 0x0100:	// WM_KEYDOWN
				case 0x0101:	// WM_KEYUP
				case 0x0102:	// WM_CHAR
				case 0x0104:	// WM_SYSKEYDOWN
				case 0x0105:	// WM_SYSKEYUP
				case 0x0200:	// WM_MOUSEMOVE
				case 0x0201:	// WM_LBUTTONDOWN
				case 0x02A3:	// WM_MOUSELEAVE
					if (!DesignMode &&
						TabStop &&
						Focused &&
						IsHandleCreated)
						DrawFocus ();
					break;
				default:
					return;
			}
		}

		/// <summary>
		/// Raises the Resize event.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
 			base.OnResize (e);
			Invalidate ();
		}

		private void onDataBindingsCollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			Binding focused = DataBindings["Image"];
			if (focused != null)
			{
				if (e.Element != null &&
					!e.Element.Equals (focused))
					return;

				DataSource_ = focused.DataSource;
				DataField_ = focused.BindingMemberInfo.BindingMember;
			}
			else
				DataField_ = "";
		}

		Assembly IAssemblyProvider.GetCallingAssembly()
		{
			return mCallingAssembly;
		}

		#region ICustomTypeDescriptor Members

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes (this, true);
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName (this, true);
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName (this, true);
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter (this, true);
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent (this, true);
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty (this, true);
		}

		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor (this, editorBaseType, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents (this, true);
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents (this, attributes, true);
		}

		private PropertyDescriptorCollection WrapProperties (PropertyDescriptorCollection orgColl)
		{
			if (DesignMode)
				return orgColl;

			PropertyDescriptor[] newColl = new PropertyDescriptor[orgColl.Count];
			for (int i = 0; i < orgColl.Count; i++)
			{
				PropertyDescriptor pdOrig = orgColl[i];

				if(pdOrig.Name == "Image")
					newColl[i] = new ConvertingPropertyDescriptor(pdOrig, new ConvertCallback(GetFormatedImage), 
						new ConvertCallback(GetParsedImage));
				else
					newColl[i] = pdOrig;
			}
			return new PropertyDescriptorCollection (newColl);
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return WrapProperties (TypeDescriptor.GetProperties (this, true));
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return WrapProperties (TypeDescriptor.GetProperties (this, true));
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}

		#endregion
	}
}
