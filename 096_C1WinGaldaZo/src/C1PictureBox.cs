using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Globalization;
using System.Security.Permissions;
using System.Drawing.Imaging;
using System.Drawing.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// The C1PictureBox control is an extended version of the PictureBox control.
	/// It allows you to enable two-way data bindings, initiate copy/paste operations, etc.
	/// </summary>
	[Designer(typeof(C1.Win.GaldaZo.Design.C1PictureBoxDesigner)), ToolboxBitmap(typeof(C1PictureBox), "C1PictureBox.png"), LicenseProvider()]
	public class C1PictureBox : System.Windows.Forms.PictureBox,  ICustomTypeDescriptor
	{
		#region Events...

		/// <summary>
		/// Keys into the Events list; each one identifies a single event's handlers.
		/// </summary>
		private static readonly object EventBindingFormatting = new object();
		private static readonly object EventBindingParsing = new object();
		private static readonly object EventImageChanged = new object();

		#endregion Events...

		#region internal fields...

		private const int WM_NCHITTEST = 0x84;
		private const int HTBORDER = 18;
		private const int EM_SETSEL = 0xB1;
		private const int WM_KEYDOWN = 0x100;
		private const int WM_KEYUP = 0x101;
		private const int WM_CHAR = 0x102;
		private const int WM_SYSKEYDOWN = 0x104;
		private const int WM_SYSKEYUP = 0x105;
		private const int WM_MOUSEMOVE = 0x200;
		private const int WM_LBUTTONDOWN = 0x201;
		private const int WM_MOUSELEAVE = 0x2A3;

		private object		_dataSource ;
		private string		_dataMember = "" ;

		private bool		_immediateUpdate = false ;

		private bool _refreshingImage = false;


		// This variable allows us to focus the PictureBox.
		private bool _focusOnClick = false;
		
		#endregion internal fields...

		#region ctor and dtor...

		/// <summary>
		/// Initializes a new instance of the <see cref="C1PictureBox"/> class.
		/// </summary>
		public C1PictureBox()
		{
			// Licensing.
			C1.Util.Licensing.ProviderInfo.Validate(typeof(C1.Win.GaldaZo.C1PictureBox), this);
			DataBindings.CollectionChanged += new CollectionChangeEventHandler(this.DataBindings_CollectionChanged);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the C1PictureBox and optionally releases the managed resources.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources</param>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#endregion ctor and dtor...
		
		#region public...

		#region data properties...

		/// <summary>
		/// Gets or sets the list or table object to which the control is bound.
		/// </summary>
		[DefaultValue((string) null),
		TypeConverter("System.Windows.Forms.Design.DataSourceConverter, System.Design"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.Repaint),
		MergableProperty( false ),
		C1Category("Data"),
		C1Description("C1PictureBox.DataSource","The data source object to which the control is bound.")]
		public object DataSource
		{
			get
			{
				return _dataSource ;
			}
			set
			{
				// Assigning the current source is a no-op. When BindTo adds a binding, _dataSource
				// is filled in by DataBindings_CollectionChanged, not here.
				if ( ! object.Equals( value, _dataSource ) )
				{
					try
					{
						BindTo( value, _dataMember ) ;
						if(value == null)
							_dataMember = "";
					}
					catch ( System.Exception )
					{
						// A failed bind keeps the new source but drops the member, so no Image
						// binding remains.
						_dataSource = value ;
						_dataMember = "";
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the field from the data source object to which the control is bound.
		/// </summary>
		[C1Description("C1PictureBox.DataField","The field of the data source object to which the control is bound.")]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[DefaultValue( "" )]
		[Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(UITypeEditor)), C1Category("Data")]
		[MergableProperty(false)]
		public string DataField
		{
			get
			{
				return _dataMember ;
			}
			set
			{
				// Without a source the member is only remembered and is used when DataSource is
				// set later.
				if( _dataSource != null )
				{
					string oldValue = _dataMember ;
					try
					{
						BindTo( _dataSource ,  value ) ;
					}
					catch ( System.Exception )
					{
						// Rebinds with the previous member. An exception from this second attempt
						// is not caught.
						BindTo( _dataSource, oldValue );
					}
				}
				else
				{
					_dataMember = value;
				}
			}
		}

		#endregion data properties...

		#region other properties...

		/// <summary>
		/// Gets or sets whether the image should be put into the data source right after
		/// the <see cref="C1PictureBox.Image"/> property has been changed or it shouldn't
		/// be put there until the following call of the <see cref="CurrencyManager.EndCurrentEdit"/> method.
		/// </summary>
		[C1Category("Data"),
		DefaultValue(false),
		C1Description("C1PictureBox.ImmediateUpdate","Gets or sets whether the image should be put into the data source right after the Image property has been changed or it shouldn't be put there until the following call of the CurrencyManager.EndCurrentEdit() method.")]
		public bool ImmediateUpdate
		{
			get
			{
				return _immediateUpdate ;
			}
			set
			{
				_immediateUpdate = value ;
			}
		}
		
		/// <summary>
		/// Gets or sets the image displayed in the control.
		/// </summary>
		[DefaultValue((string) null),
		C1Description("C1PictureBox.Image","The image displayed in the control."),
		C1Category("Appearance")]
		public new System.Drawing.Image Image
		{
			get
			{
				return base.Image;
			}
			set
			{
				// Nested sets made while this assignment is running, e.g. from an ImageChanged
				// handler, are dropped, not queued. The flag is cleared in finally so a throwing
				// handler cannot leave later sets blocked.
				if( !_refreshingImage )
				{
					_refreshingImage = true;
					try
					{
						base.Image = value;
						// ImageChanged fires before the value is pushed to the data source, so
						// handlers see the new image while the bound field still holds the old
						// one.
						OnImageChanged( EventArgs.Empty );

						// When false, the bound field only takes the image when the binding pulls
						// on its own, for example on EndCurrentEdit.
						if( _immediateUpdate )
						{
							Binding b = DataBindings["Image"];
							if (b != null)
							{
								BindingManagerBase mgr = b.BindingManagerBase;
								// Only pulls when the manager has a current row; an empty list or
								// Position -1 leaves nothing to write into. PullData is looked up
								// by reflection because it is not public, so if the lookup fails
								// the immediate update does nothing.
								if (mgr != null && mgr.Count > 0 && mgr.Position >= 0)
								{
									// Get PullData. Internal method!
									MethodInfo mi = typeof(Binding).GetMethod("PullData", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, null, new Type[]{}, null);
									// If the method was found - invoke it.
									if( mi != null )
										mi.Invoke(b, BindingFlags.Default, null, null, CultureInfo.InvariantCulture);
								}
							}
						}
					}
					finally
					{
						_refreshingImage = false;
					}
				}	
			}
		}

		/// <summary>
		/// Gets or sets the value indicating whether the picture box receives focus when clicked.
		/// </summary>
		[DefaultValue(false),
		C1Description("C1PictureBox.FocusOnClick","Gets or sets the value indicating whether the picture box receives focus when clicked."),
		C1Category("Appearance")]
		public bool FocusOnClick
		{
			get
			{
				return _focusOnClick;
			}
			set
			{
				_focusOnClick = value; 
				// TabStop follows this flag so the control is in the tab order only when it can
				// take focus.
				TabStop = value;
			}
		}






		#endregion other properties...

		#region static methods...
		/// <summary>
		/// Converts an <see cref="System.Drawing.Image"/> to a <see cref="System.Byte"/> array.
		/// Be sure that this image was loaded in 24-bit color format for quality images.
		/// </summary>
		/// <param name="image">The image to convert</param>
		/// <param name="format">Targeted format of the image.</param>
		/// <returns>The buffer containing the image, or null if could not find a suitable encoding for the targeted image.</returns>
		static public byte[] ImageToByteArray ( Image image, ImageFormat format )
		{
			// A null image gives null, as does any failure while saving in the requested format.
			if( image == null )
				return null;

			byte[] mybytearray = null;
			MemoryStream ms = new MemoryStream();
			try
			{
				image.Save(ms, format);
			}
			catch
			{
				ms.Close();
				return null;
			}
			mybytearray = ms.ToArray();
			ms.Close();
			return mybytearray;
		}

		static private Image ImageFromByteArray (byte[] buffer, int iOffset )
		{
			if (buffer == null)
				return null;

			Image ret = null;
			// An offset at or past the end gives null, and decode errors are swallowed into null.
			if ( buffer.Length > iOffset )
			{
				// The stream covers the buffer from the offset to the end, e.g. a 100-byte buffer
				// at offset 78 gives 22 bytes.
				MemoryStream ms = new MemoryStream(buffer,iOffset,buffer.Length-iOffset);
				try
				{
					ret = Image.FromStream(ms);
				}
				catch(Exception)
				{
				}
				ms.Close();
			}
			return ret;
		}

		/// <summary>
		/// Converts a <see cref="System.Byte"/> array to a <see cref="System.Drawing.Image"/>.
		/// It tests against several format.
		/// </summary>
		/// <param name="buffer">The buffer to convert.</param>
		/// <returns> </returns>
		static public Image ImageFromByteArray(byte[] buffer)
		{
			// A null or empty buffer gives null without attempting a decode.
			if (buffer == null || buffer.Length == 0)
				return null;

			// Offsets are tried in this order and the first one that decodes wins; null if none
			// does.
			Image ret = ImageFromByteArray( buffer, 0 );
			// Other format are stored with an inmutable prefix.
			if( ret == null )
				ret = ImageFromByteArray( buffer, 78 );
			if(ret == null)
				ret = ImageFromByteArray( buffer, 82 );

			return ret;
		}

		#endregion static methods...

		#region methods...

		/// <summary>
        /// Copies the <see cref="Image"/> of the C1PictureBox control to the clipboard.
		/// </summary>
		public void CopyImage()
		{
			if (Image != null)
				System.Windows.Forms.Clipboard.SetDataObject(Image, true);
		}

		/// <summary>
		/// Pastes the <see cref="Image"/> stored in the clipboard into the C1PictureBox control.
		/// </summary>
		public void PasteImage()
		{

			IDataObject data = System.Windows.Forms.Clipboard.GetDataObject();
			if (data != null && data.GetDataPresent(DataFormats.Bitmap))
				this.Image = (System.Drawing.Image)data.GetData(DataFormats.Bitmap);

		}

		#endregion methods...

		#endregion public...
		
		#region private...

		private void BindTo( object dataSource , string dataMember )
		{
			// assign local attributes.
			Binding b = DataBindings["Image"];
			if(b != null)
				DataBindings.Remove(b);
			// Any existing Image binding is removed first, so there is at most one. A new one is
			// added only when the source is not null or DBNull and the member is not empty.
			// Otherwise just the source is stored.
			if ( ! Util.IsObjectDbNull(dataSource) && ! Util.IsStringEmpty(dataMember))
				DataBindings.Add(new System.Windows.Forms.Binding("Image", dataSource, dataMember));
			else
				_dataSource = dataSource;
		}

		private object OnFormatItem( object item )
		{
			ConvertEventArgs f = new ConvertEventArgs(item,typeof(Image));
			OnBindingFormatting(f);
			// A handler that supplied an Image or changed DesiredType has its value returned as
			// is. Otherwise a byte array is decoded, and any other value, such as DBNull, yields
			// null and clears the picture.
			if (f.DesiredType != typeof(Image) || f.Value is Image)
				return f.Value;
			
			Image image = null;
			if( f.Value is byte[] )
				image = ImageFromByteArray((byte[])f.Value);
			return image;
		}

		private object OnParseItem( object value )
		{
			// Falls back to object when there is no manager or the field has no descriptor.
			// Without a BindingParsing handler, the Image itself is returned unchanged to the data
			// source.
			Type returnType = typeof(object);

			Binding theBinding = DataBindings["Image"];

			if (theBinding != null  ) 
			{
				if(theBinding.BindingManagerBase != null)
				{
					PropertyDescriptor prop = theBinding.BindingManagerBase.GetItemProperties()[theBinding.BindingMemberInfo.BindingField];
					if( prop != null)
						returnType = prop.PropertyType;
				}
			}

			ConvertEventArgs e = new ConvertEventArgs(value,returnType);
			OnBindingParsing(e);
			return e.Value;
		}

		// Fix the super protected-method.
		private IntPtr SendMessage(int msg, IntPtr wparam, IntPtr lparam) 
		{
			// The message goes straight to this control's WndProc, not through the window message
			// queue. Reading Handle creates the handle if it is missing, so callers check
			// IsHandleCreated first.
			Message m = Message.Create(this.Handle , msg , wparam, lparam);
			WndProc(ref m);
			return m.Result;
		}

		private void DrawBorder()
		{
			// The window DC includes the nonclient area. It is released in finally so a drawing
			// failure does not leak it.
			IntPtr hdc = Win32.GetWindowDC(this.Handle);
			Graphics g = null;
			try
			{
				g = Graphics.FromHdc(hdc);
				ControlPaint.DrawFocusRectangle(g, this.ClientRectangle);
			}
			finally
			{
				if (g != null)
					g.Dispose();
				Win32.ReleaseDC(this.Handle, hdc);
			}
		}
        #endregion private...

		#region ...Events implementation...

		#region BindingFormatting event implementation...

		/// <summary>
		/// Occurs after <see cref="Image"/> is retrieved form the data source.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1PictureBox.BindingFormatting", "Occurs when Image is retrieved from the data source.")]
		public event ConvertEventHandler BindingFormatting
		{
			add{ Events.AddHandler( EventBindingFormatting, value ); }
			remove{ Events.RemoveHandler( EventBindingFormatting, value ); }
		}

		/// <summary>
		/// Raises the <see cref="BindingFormatting"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ConvertEventArgs"/> that contains the event data. </param>
		protected virtual void OnBindingFormatting( ConvertEventArgs e )
		{
			ConvertEventHandler eh = ( Events[EventBindingFormatting] as ConvertEventHandler ) ;
			if ( eh != null )
				eh( this , e ) ;
		}
		#endregion	

		#region BindingParsing event implementation...

		/// <summary>
		/// Occurs after <see cref="Image"/> is stored in the data source.
		/// </summary>
		[C1Category("Data")]
		[C1Description("C1PictureBox.BindingParsing", "Occurs when Image is stored in the data source.")]
		public event ConvertEventHandler BindingParsing
		{
			add{ Events.AddHandler( EventBindingParsing, value ); }
			remove{ Events.RemoveHandler( EventBindingParsing, value ); }
		}

		/// <summary>
		/// Raises the <see cref="BindingParsing"/> event.
		/// </summary>
		/// <param name="e">An <see cref="ConvertEventArgs"/> that contains the event data. </param>
		protected virtual void OnBindingParsing( ConvertEventArgs e )
		{ 
			ConvertEventHandler eh = ( Events[EventBindingParsing] as ConvertEventHandler ) ;
			if ( eh != null )
				eh( this , e ) ;
		}
		#endregion	

		#region ImageChanged event implementation...
		/// <summary>
		/// Occurs when the <see cref="Image"/> property value changes.
		/// </summary>
		[C1Category("Property Changed")]
		[C1Description("C1PictureBox.ImageChanged", "Occurs when the Image changes.")]
		public event EventHandler ImageChanged
		{
			add{ Events.AddHandler( EventImageChanged, value ); }
			remove{ Events.RemoveHandler( EventImageChanged, value ); }
		}

		/// <summary>
		/// Raises the <see cref="ImageChanged"/> event.
		/// </summary>
		/// <param name="e">An <see cref="EventArgs"/> that contains the event data. </param>
		protected virtual void OnImageChanged( System.EventArgs e )
		{ 
			EventHandler eh = ( Events[EventImageChanged] as EventHandler ) ;
			if ( eh != null )
				eh( this , e ) ;
		}
		#endregion	

		
		/// <summary>
		/// Raises the <see cref="Control.MouseDown"/> event.
		/// </summary>
		/// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Focus is taken before the base call so MouseDown handlers already see the control
			// focused.
			if (this._focusOnClick)
				this.Focus();
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Raises the <see cref="Control.GotFocus"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			this.Invalidate();
			// Forces a nonclient repaint so the focus rectangle is drawn or erased. It is skipped
			// when hidden or without a handle, since SendMessage would otherwise create one.
			if (this.Visible && this.IsHandleCreated)
				this.SendMessage(WM.NCPAINT, (IntPtr)1, IntPtr.Zero);
		}

		/// <summary>
		/// Raises the <see cref="Control.LostFocus"/> event.
		/// </summary>
		/// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
		protected override void OnLostFocus(EventArgs e)
		{
			base.OnLostFocus(e);
			this.Invalidate();
			if (this.Visible && this.IsHandleCreated)
				this.SendMessage(WM.NCPAINT, (IntPtr)1, IntPtr.Zero);
		}

		/// <summary>
		/// Processes Windows messages.
		/// </summary>
		/// <overloads>
		/// See <see cref="WndProc"/> of member <see cref="Control"/>.
		/// </overloads>
		/// <param name="m">The Windows <see cref="Message"/> to process.</param>
		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void  WndProc( ref Message m)
		{
			// The base call runs first so its hit-test result is available to be overridden.
			base.WndProc(ref m);
			// Fix the default hit-test behaviour first.
			if( m.Msg == WM_NCHITTEST && m.Result == (IntPtr)HTBORDER )
				m.Result = (IntPtr)(-1);
			// After these messages the focus rectangle is drawn again.
			switch(m.Msg)
			{
				case WM.PAINT:
				case WM.NCPAINT:
				case EM_SETSEL:
				case WM_KEYDOWN:
				case WM_KEYUP:
				case WM_CHAR:
				case WM_SYSKEYDOWN:
				case WM_SYSKEYUP:
				case WM_MOUSEMOVE:
				case WM_LBUTTONDOWN:
				case WM_MOUSELEAVE:
					// Each of these messages can paint over the focus rectangle, so it is redrawn
					// only when focused, FocusOnClick is set and not in design mode.
					if(!DesignMode && _focusOnClick && Focused)
					{
						if (IsHandleCreated) DrawBorder();
					}
					break;
			}
		}
		#endregion ...Events implementation

		#region Custom TypeDescriptorStuff
		private void DataBindings_CollectionChanged(object sender, CollectionChangeEventArgs e)
		{
			Binding b = DataBindings["Image"];
			// A null Element, e.g. after a clear or refresh, resyncs from the Image binding. A
			// change that concerns another binding is ignored.
			if (b != null)
			{
				// The change doesn't concern image. No need to update our internal fields.
				if (e.Element != null && !e.Element.Equals(b))
					return;
				// Take all BindingMembers from Binding.
				_dataSource = b.DataSource;
				_dataMember = b.BindingMemberInfo.BindingMember;
			}
			else // Image Binding Was Removed
				_dataMember = "";
		}

		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes( this, true );
		}

		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName( this, true );
		}

		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName( this, true );
		}

		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter( this, true );
		}

		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent( this, true );
		}

		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty( this, true );
		}

		object ICustomTypeDescriptor.GetEditor( Type editorBaseType )
		{
			return TypeDescriptor.GetEditor( this, editorBaseType, true );
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents( this, true );
		}

		EventDescriptorCollection ICustomTypeDescriptor.GetEvents( Attribute[] attributes )
		{
			return TypeDescriptor.GetEvents( this, attributes, true );
		}

		/// <summary>
		/// Outside design mode, the Image descriptor is wrapped so binding reads and writes go
		/// through OnFormatItem and OnParseItem. A new collection is built so the one passed in is
		/// not altered.
		/// </summary>
		private PropertyDescriptorCollection UpdateProperties( PropertyDescriptorCollection descriptors )
		{
			// At design time we leave the native descriptor alone.
			if ( DesignMode ) 
				return descriptors ;

			int nlen = descriptors.Count ;
			PropertyDescriptor[] descriptorsCopy = new PropertyDescriptor[nlen];
			for( int i = 0; i < nlen; i++ ) 
			{
				PropertyDescriptor pd= descriptors[i] ;
				if ( pd.Name == "Image" ) 
					descriptorsCopy[i] = new ValuePropertyDescriptor( pd , new BindingValueChangeDelegate(OnFormatItem) , new BindingValueChangeDelegate(OnParseItem) ) ;
				else
					descriptorsCopy[i] = pd ;
			}
			return new PropertyDescriptorCollection( descriptorsCopy );
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return UpdateProperties( TypeDescriptor.GetProperties( this, true ) ) ;
		}

		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) 
		{
			// The attribute filter is ignored; the same set as the unfiltered call is returned.
			return UpdateProperties( TypeDescriptor.GetProperties(this, true) ) ;
		}

		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
		#endregion
	}
}
