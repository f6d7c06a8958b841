using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using C1.Win.CalviNix.Localization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// The C1NavBarButton object is used to enable and display buttons for C1NavBar.
    /// Use the properties of this collection to manage the details of a button.
	/// </summary>
	[DefaultProperty("Text")]
	[TypeConverter(typeof(NavBarButtonTypeConverter))]	
	public class C1NavBarButton
	{
		private C1NavBarPanel _panel;
		private Image _image;
		private Image _smallImage;
		private Color _imageTransparentColor;
		private string _text;
		private string _panelHeader;
		private bool _visible;

		#region Ctors

		internal C1NavBarButton()
		{
			_imageTransparentColor = Color.Empty;
			_text = string.Empty;
			_panelHeader = string.Empty;
			_visible = true;
		}

		internal C1NavBarButton(C1NavBarPanel panel)
			: this()
		{
			_panel = panel;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets the ID of this button.
		/// </summary>
		[Browsable(false)]
		public int ID
		{
			get
			{
				// Throws if the button has no panel, which is the case for a button built with the
				// parameterless constructor until it is attached.
				return _panel.ID;
			}
		}

		/// <summary>
		/// Gets or sets the image that is displayed on the button.
		/// </summary>
		/// <value>An <see cref="Image"/> that represents the image that is displayed in the stack panel when the panel is expanded.</value>
		/// <remarks>This image is displayed above the button text on the panel while the panel is expanded.</remarks>
		[C1Description("C1NavBarButton.Image", "Gets or sets the image that is displayed on the button.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		public Image Image
		{
			get { return _image; }
			set
			{
				if (_image != value)
				{
					// Only bitmaps can be made transparent; other image types are stored
					// unchanged.
					Bitmap b = value as Bitmap;
					if (b != null && _imageTransparentColor != Color.Empty)
					{
						// don't allow to make icons transparent.
						if (b.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.Icon.Guid)
						{
							// MakeTransparent changes the caller's bitmap in place, so the same
							// bitmap shared elsewhere also loses that color.
							b.MakeTransparent(_imageTransparentColor);
						}
						value = b;
					}

					_image = value;
					RedrawButton();
				}
			}
		}

		/// <summary>
		/// Gets or sets the small image that is displayed in the button strip.
		/// </summary>
		/// <value>An <see cref="Image"/> that represents the small image that is displayed in the bottom strip button.</value>
		/// <remarks>This image is displayed to the left of the button text in the bottom strip.</remarks>
		[C1Description("C1NavBarButton.SmallImage", "Gets or sets the small image that is displayed in the button strip.")]
		[C1Category("Appearance")]
		[DefaultValue(null)]
		public Image SmallImage
		{
			get { return _smallImage; }
			set
			{
				if (_smallImage != value)
				{
					Bitmap b = value as Bitmap;
					if (b != null && _imageTransparentColor != Color.Empty)
					{
						if (b.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.Icon.Guid)
						{
							b.MakeTransparent(_imageTransparentColor);
						}
						value = b;
					}

					_smallImage = value;
					RedrawButton();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color to treat as transparent in <see cref="Image"/> and <see cref="SmallImage"/> images.
		/// </summary>
		/// <value>A <see cref="Color"/> that represents the Image Transparent Color.</value>
		[C1Description("C1NavBarButton.ImageTransparentColor", "Gets or sets the color to treat as transparent in Image and SmallImage images.")]
		[C1Category("Appearance")]
		public Color ImageTransparentColor
		{	
			get
			{
				return _imageTransparentColor;
			}
			set
			{
				if (_imageTransparentColor != value)
				{
					_imageTransparentColor = value;
					// Setting the color back to Empty does not restore pixels already made
					// transparent; only later images are left untouched.
					if (value != Color.Empty)
					{
						// don't allow to make icons transparent.
						Bitmap b = _image as Bitmap;
						if (b != null && b.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.Icon.Guid)
						{
							b.MakeTransparent(_imageTransparentColor);
						}
						b = _smallImage as Bitmap;
						if (b != null && b.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.Icon.Guid)
						{
							b.MakeTransparent(_imageTransparentColor);
						}
					}
					RedrawButton();
				}
			}
		}
		/// <summary>
		/// Determines whether the <see cref="ImageTransparentColor"/> property should be serialized at design time.
		/// </summary>
		/// <returns>true if the property should be persisted; otherwise, false.</returns>
		/// <remarks>Used by the designer to determine whether the <see cref="C1NavBarButton.ImageTransparentColor"/> property needs to be serialized.</remarks>
		protected bool ShouldSerializeImageTransparentColor()
		{
			return _imageTransparentColor != Color.Empty;
		}
		
		/// <summary>
		/// Resets the <see cref="ImageTransparentColor"/> property back to its default value.
		/// </summary>
		/// <remarks>Used by the designer to reset the <see cref="ImageTransparentColor"/> property to its default value. </remarks>	   
		protected void ResetImageTransparentColor()
		{
			ImageTransparentColor = Color.Empty;
		}
		
		/// <summary>
        /// Gets or sets the text displayed on the stack button, or in a tooltip when the button is in the bottom strip.
		/// </summary>
		/// <value>A <see cref="String"/> that represents the button text.</value>
		/// <remarks>The text displayed in the tooltip when the button is in the bottom strip, and as the button text when in the stack. </remarks>
		[C1Category("Appearance")]
		[C1Description("C1NavBarButton.Text", "Gets or sets the text displayed on the stack button, or in a tooltip when the button is in the bottom strip.")]
		[Localizable(true)]
		public string Text
		{
			get 
			{
				// An empty or null-like text falls back to the default panel name plus ID, e.g. ID
				// 3 gives the default name followed by 3.
				if (MiscHelper.IsEmptyString(_text))
					return Strings.PanelDefaultName + ID.ToString();
				return _text; 
			}
			set 
			{
                if (_text != value)
                {
					_text = Utils.EnsureNotNull(value);
					// With no header the text is also shown as the panel header, so the whole
					// control is redrawn instead of just the button.
					if (_panelHeader.Length == 0)
					{
						RedrawControl(false);
					}
					else
					{
						RedrawButton();
					}
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="Text"/> property should be serialized at design time.
		/// </summary>
		/// <returns>true if the property should be persisted; otherwise, false.</returns>
		/// <remarks>Used by the designer to determine whether the <see cref="C1NavBarButton.Text"/> property needs to be serialized.</remarks>
		protected bool ShouldSerializeText()
		{
            // The generated default name is not persisted, so renumbering IDs will not leave stale
            // names in designer code.
            return _text != Strings.PanelDefaultName + ID.ToString() && !MiscHelper.IsEmptyString(_text);
		}
		
		/// <summary>
		/// Resets the <see cref="Text"/> property back to its default value.
		/// </summary>
		/// <remarks>Used by the designer to reset the <see cref="Text"/> property to its default value. </remarks>	   
		protected void ResetImageText()
		{
			// Empty text makes Text return the generated default name again.
			Text = "";
		}
		
		/// <summary>
        /// Gets or sets the text shown on the panel header.
		/// </summary>
		/// <value>A <see cref="String"/> that represents the panel header.</value>
		/// <remarks>Used as the panel header when the panel is expanded. </remarks>
		[C1Description("C1NavBarButton.PanelHeader", "Gets or sets the text shown on the panel header.")]
		[DefaultValue("")]
		public string PanelHeader
		{
			get { return _panelHeader; }
			set
			{
				if (_panelHeader != value)
				{
					_panelHeader = Utils.EnsureNotNull(value);
					RedrawControl(false);
				}
			}
		}
		/// <summary>
		/// Gets or sets visibility of the button.
		/// </summary>
		/// <value>A <see cref="Boolean"/> value that indicates whether the button is visible.</value>
		/// <remarks>If false, then the button is hidden, and there is no way to see which panel this button corresponds to.</remarks>
		[C1Category("Behavior")]
		[C1Description("C1NavBarButton.Visible", "Gets or sets the visibility of the button.")]
		[DefaultValue(true)]
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Visible
		{
			// Visibility lives on the panel; the private _visible field is not read here.
			get { return _panel.PanelVisible; }
			set
			{
				_panel.PanelVisible = value;
			}
		}
		#endregion

		#region Methods

		/// <summary>
		/// Returns a <see cref="String"/> representation of this button.
		/// </summary>
		/// <returns>The format of the returned string is "C1NavBarButton", or Text if Text is not empty string.</returns>
		public override string ToString()
		{
			// Unlike Text, this checks only for a zero length, not MiscHelper.IsEmptyString.
			if (_text.Length > 0)
			{
				return _text;
			}
			else
			{
				return Strings.PanelDefaultName + ID.ToString();
			}
		}

		#endregion

		#region Internal

		internal C1NavBar Owner
		{
			get
			{ 
				if (_panel != null)
				{
					return _panel.Owner;
				}
				return null;
			}
		}

		internal C1NavBarPanel Panel
		{
			get { return _panel; }
			set { _panel = value; }
		}

		/// <summary>
		/// Clears fields directly without redrawing; the caller is responsible for refreshing the
		/// owner.
		/// </summary>
		internal void Reset()
		{
			_visible = true;
			_panelHeader = "";
			_text = "";
			_imageTransparentColor = Color.Empty;
			_smallImage = null;
			_image = null;
		}

		/// <summary>
		/// True only when every property is at its default, so the button needs no serialization.
		/// </summary>
		internal bool IsEmpty()
		{
			if (!_visible)
				return false;
			if (_panelHeader != "")
				return false;
			if (!MiscHelper.IsEmptyString(_text))
				return false;
			if (!_imageTransparentColor.IsEmpty)
				return false;
			if (_smallImage != null)
				return false;
			if (_image != null) 
				return false;
			return true;
		}

		internal void IntSetVisible(bool value)
		{
			_visible = value;
		}

		#endregion

		#region Private

		private void RedrawButton()
		{
			// A button not yet attached to a panel, or a panel without owner, silently skips
			// redrawing.
			if (Owner != null)
			{
				Owner.RedrawButton(this);
			}
		}

		private void RedrawControl(bool boundsChanged)
		{
			if (Owner != null)
			{
				Owner.RedrawControl(boundsChanged);
			}
		}

		#endregion

		#region NavBarButtonTypeConverter

		/// <summary>
		/// Provides a type converter to convert <see cref="C1NavBarButton"/> objects to and from various other representations.
		/// </summary>
		public class NavBarButtonTypeConverter : ExpandableObjectConverter
		{
			/// <summary>
			/// Gets the text shown for a <see cref="C1NavBarButton"/> object in the properties browser.
			/// </summary>
			protected string Text { get { return "(C1NavBarButton)"; } }

			/// <summary>
			/// Gets a value indicating whether this converter supports properties.
			/// </summary>
			/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
			/// <returns>
			///		<see langword="true"/> if the <see cref="GetPropertiesSupported"/> method is supported; otherwise, <see langword="false"/>.
			/// </returns>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// Converts the given value to the specified type using the specified context and culture information.
			/// </summary>
			/// <param name="context">An <see cref="ITypeDescriptorContext"/> that provides a format context.</param>
			/// <param name="culture">The <see cref="CultureInfo"/> to use to perform the conversion.</param>
			/// <param name="value">The <see cref="Object"/> to convert.</param>
			/// <param name="type">The <see cref="Type"/> to convert the value parameter to.</param>
			/// <returns>An <see cref="Object"/> that represents the converted value.</returns>
			/// <exception cref="ArgumentNullException">The <paramref name="type"/> parameter is null.</exception>
			/// <exception cref="NotSupportedException">The conversion cannot be performed.</exception>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
				object value, Type type)
			{
				if (type == typeof(string))
				{
					return Text;
				}
				return base.ConvertTo(context, culture, value, type);
			}
		}

		#endregion

		#region ButtonCollection

		/// <summary>
		/// List of buttons.
		/// </summary>
		public class ButtonCollection : IList
		{
			private C1NavBar _owner;
			private C1NavBarPanel.PanelCollection _innerList;
			internal ButtonCollection(C1NavBar owner)
			{
				_owner = owner;
				// The collection is a view over the owner's panels; buttons are stored on panels,
				// not in a separate list.
				_innerList = _owner.Panels;
			}

			/// <summary>
			/// Creates a new button.
			/// </summary>
			/// <returns>The new button.</returns>
			public C1NavBarButton AddNewButton()
			{
				C1NavBarButton b = new C1NavBarButton();
				Add(b);
				return b;
			}

			// helpers to avoid exceptions

			void set_button(C1NavBarButton value, int index)
			{
				// Out-of-range indexes are ignored instead of throwing, unlike a standard IList.
				if (index >= 0 && index < _innerList.Count)
				{
					_innerList[index].Button = value;
				}
			}

			internal C1NavBarButton get_button(int index)
			{
				if (index >= 0 && index < _innerList.Count)
				{
					return _innerList[index].Button;
				}
				return null;
		}

			C1NavBarButton check_button(object o)
			{
				C1NavBarButton b = o as C1NavBarButton;
				// Null is rejected here too, since null is not a C1NavBarButton.
				if (!(o is C1NavBarButton)) { throw new CalviNixException(Strings.OnlyOutPagesInOutPages); }
				return b;
			}

			/// <summary>
			/// Expects the format produced by the options form: "id|v|id|v" with v as 1 or 0, e.g.
			/// "5|1|2|0" puts panel 5 first visible and panel 2 second hidden.
			/// </summary>
			internal void RearrangeButtons(string s)
			{
				int pos = 0;
				// Stops parsing when fewer than two characters remain after a separator, so a
				// trailing id without a flag is ignored.
				int len = s.Length - 2;
				int dstIdx = 0;

				do
				{
					int i = s.IndexOf('|', pos);
					if (i < 0 || i > len)
						break;
					// A non-numeric id throws FormatException from int.Parse.
					int id = int.Parse(s.Substring(pos, i - pos));
					bool visible = s[i + 1] == '1';
					// Skips the separator, the flag and the following separator.
					pos = i + 3;

					i = _innerList.IndexOfID(id);

					if (i >= 0)
					{
						C1NavBarPanel panel = _innerList[i];
						panel.PanelVisible = visible;
						if (i != dstIdx)
						{
							_innerList.MoveTo(panel, dstIdx);
						}
					}
					// Advances even when the id is not found, so unknown ids leave a gap position
					// held by whatever panel is there.
					++dstIdx;
				}
				while (pos < len);
			}

			#region Public interface

			// IList members

			/// <summary>Gets a value indicating whether the ButtonCollection is read-only.</summary>
			public bool IsReadOnly
			{
				get { return false; }
			}

			/// <summary>Gets or sets the C1NavBarButton at the specified index.</summary>
			public C1NavBarButton this[int index]
			{
				get { return get_button(index); }
				set { set_button(check_button(value), index); }
			}
			object IList.this[int index]
			{
				get { return get_button(index); }
				set { set_button(check_button(value), index); }
			}

			/// <summary>Determines whether the ButtonCollection contains a specific element.</summary>
			/// <param name="value">The Object to locate in the ButtonCollection.</param>
			/// <returns>true if the Object is found in the ButtonCollection; otherwise, false.</returns>
			public bool Contains(object value)
			{
				return value is C1NavBarButton && _innerList.ContainsButton((C1NavBarButton)value);
			}

			/// <summary>Returns the zero-based index of the first occurrence of the C1NavBarButton in the ButtonCollection.</summary>
			/// <param name="value">The C1NavBarButton to locate in the ButtonCollection.</param>
			/// <returns>The zero-based index of the first occurrence of value in the ButtonCollection, if found; otherwise, -1.</returns>
			public int IndexOf(object value)
		{
				C1NavBarButton button = check_button(value);
				return _innerList.IndexOfButton(button);
			}

			/// <summary>Returns the zero-based index of the first occurrence of the C1NavBarButton with specified ID in the ButtonCollection.</summary>
			/// <param name="id">The ID of button to locate in the ButtonCollection.</param>
			/// <returns>The zero-based index of the first occurrence of button with specified ID in the ButtonCollection, if found; otherwise, -1.</returns>
			public int IndexOfID(int id)
			{
				return _innerList.IndexOfID(id);
			}

			/// <summary>Gets a value indicating whether the ButtonCollection has a fixed size.</summary>
			public bool IsFixedSize
			{
				get { return false; }
			}

			/// <summary>Adds a C1NavBarButton to the end of the ButtonCollection.</summary>
			/// <param name="value">The C1NavBarButton to be added to the end of the ButtonCollection. The value can be null.</param>
			/// <returns>The ButtonCollection index at which the value has been added.</returns>
			public int Add(object value)
			{
				// Every added button gets a fresh panel; adding the same button twice creates two
				// panels.
				C1NavBarPanel panel = new C1NavBarPanel(check_button(value));
				return _owner.Panels.Add(panel);
			}

			/// <summary>Removes all elements from the ButtonCollection.</summary>
			public void Clear()
			{
				_innerList.BeginUpdate();
				_innerList.Clear();
				_innerList.EndUpdate();
			}

			/// <summary>Inserts a C1NavBarButton object into the ButtonCollection at the specified index.</summary>
			/// <param name="index">The zero-based index at which value should be inserted. </param>
			/// <param name="value">The C1NavBarButton to insert.</param>
			public void Insert(int index, object value)
			{
				C1NavBarButton btn = check_button(value);

				_innerList.BeginUpdate();
				C1NavBarPanel panel = _innerList.GetPanelForButton(btn);
				if (panel == null)
				{
					panel = new C1NavBarPanel(btn);
					// A button with no panel is added as a new child control before it is
					// positioned.
					_owner.Controls.Add(panel);
				}
				// The index is checked against all child controls of the owner, not only panels;
				// an out-of-range index leaves the panel at the end.
				if (index >= 0 && index < _owner.Controls.Count)
				{
					_owner.Controls.SetChildIndex(panel, index);
				}
				_innerList.EndUpdate();
			}

			/// <summary>
			/// Removes the first occurrence of a specific object from the ButtonCollection 
			/// and also remove panel associated with this button.
			/// </summary>
			/// <param name="value">The Object to remove from the ButtonCollection.</param>
			public void Remove(object value)
			{
				int idx = IndexOf(value);
				if (idx < 0)
					throw new CalviNixException(Strings.ObjectNotInCollection);
				RemoveAt(idx);
			}

			/// <summary>
			/// Removes the C1NavBarButton and stack panel associated with that button 
			/// at the specified index.
			/// </summary>
			/// <param name="index">The zero-based index of the button to remove.</param>
			public void RemoveAt(int index)
			{
				if (index >= 0 && index < _innerList.Count)
				{
					_innerList.RemoveAt(index);
				}
			}

			/// <summary>Gets a value indicating whether access to the ButtonCollection is synchronized (thread-safe).</summary>
			public bool IsSynchronized
			{
				get { return false; }
			}

			/// <summary>Gets the number of elements contained in the ButtonCollection.</summary>
			public int Count
			{
				get { return _innerList.Count; }
			}

			/// <summary>Copies the entire ButtonCollection to a compatible one-dimensional Array, starting at the specified index of the target array.</summary>
			/// <param name="array">The one-dimensional Array that is the destination of the elements copied from ButtonCollection. The Array must have zero-based indexing.</param>
			/// <param name="index">The zero-based index in array at which copying begins.</param>
			public void CopyTo(Array array, int index)
			{
				CopyTo(0, array, index, Count);
			}

			/// <summary>Gets an object that can be used to synchronize access to the ButtonCollection.</summary>
			public object SyncRoot
			{
				// Returns null, so callers cannot lock on this collection.
				get { return null; }
			}

			/// <summary>Returns an enumerator that can iterate through the ButtonCollection.</summary>
			/// <returns>An IEnumerator for the entire ButtonCollection.</returns>
			public IEnumerator GetEnumerator()
			{
				return new Enumerator(this);
			}

			#endregion

			#region ICollection/IEnumerable-like typesafe methods			

			/// <summary>Copies the entire ButtonCollection to a one-dimensional array.</summary>
			/// <param name="array">The one-dimensional array that is the destination of the elements copied from ButtonCollection.</param>
			public void CopyTo(Array array)
			{
				CopyTo(0, array, 0, Count);
			}

			/// <summary>Copies a range of elements from the ButtonCollection to a one-dimensional array, starting at the specified index of the target array.</summary>
			/// <param name="index">The zero-based index of the first element in the ButtonCollection to copy.</param>
			/// <param name="array">The one-dimensional array that is the destination of the elements copied from ButtonCollection.</param>
			/// <param name="arrayIndex">The zero-based index at which copying begins.</param>
			/// <param name="count">The number of elements to copy.</param>
			public void CopyTo(int index, Array array, int arrayIndex, int count)
			{
				for (int i = index; i < index + count; ++i)
				{
					// get_button returns null for out-of-range positions, so a count past the end
					// writes nulls instead of throwing.
					array.SetValue(this.get_button(i), arrayIndex++);
				}
			}

			#endregion

			/// <summary>Adds the elements of an ICollection to the end of the ButtonCollection.</summary>
			/// <param name="c">The ICollection whose elements should be added to the end of the ButtonCollection.</param>
			public void AddRange(ICollection c)
			{
				foreach (object button in c)
				{
					Add(button);
				}
			}

			/// <summary>Removes a range of elements from the ButtonCollection.</summary>
			/// <param name="index">The zero-based starting index of the range of elements to remove. </param>
			/// <param name="count">The number of elements to remove.</param>
			public void RemoveRange(int index, int count)
			{
				// Removes from the highest index down so earlier indexes stay valid while
				// removing.
				for (int i = index + count - 1; i >= index; --i)
				{
					RemoveAt(i);
				}
			}
	
			/// <summary>Enumerator for ButtonCollection.</summary>
			public class Enumerator : IEnumerator
			{
				private ButtonCollection _owner;
				private int _idx = -1;

				internal Enumerator(ButtonCollection owner)
				{
					_owner = owner;
				}

				/// <summary>Sets the enumerator to its initial position, which is before the first element in the collection.</summary>
				public void Reset()
				{
					_idx = -1;
				}

				/// <summary>
				/// Gets the current element in the collection.
				/// </summary>
				public object Current { get { return _owner.get_button(_idx); } }

				/// <summary>Advances the enumerator to the next element of the collection.</summary>
				/// <returns>true if the enumerator was successfully advanced to the next element; false if the enumerator has passed the end of the collection.</returns>
				public bool MoveNext()
				{
					// Count is read on every step, so removals during enumeration shorten the walk
					// rather than throwing.
					return ++_idx < _owner.Count;
				}
			}
		}

		#endregion
	}
}
