using System;
using System.Drawing;
using System.Globalization;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.Localization;

namespace C1.Win.CalviNix
{
	#region C1NavBarButton

	/// <summary>
	/// This class represents a stack button shown in the ButtonStrip or status text shown in 
	/// the BottomStrip of a NavBarControl.
	/// </summary>
	[TypeConverterAttribute(typeof(C1NavBarButton.NavBarButtonTypeConverter))]
	[DefaultProperty("Text")]
	public class C1NavBarButton
	{
		#region Fields

		/// <summary>
		/// Owning panel. It is null after the parameterless constructor until a panel is assigned,
		/// and ID and Visible dereference it without a check.
		/// </summary>
		private C1NavBarPanel _panel;

		private Image _image;
		private Image _smallImage;
		private Color _imageTransparentColor;
		private string _text;
		private string _panelHeader;
		private bool _visible;

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the C1NavbarButton class.
		/// </summary>
		internal C1NavBarButton()
		{
			// Color.Empty means "no transparent colour", and the image setters then leave bitmaps
			// untouched.
			_imageTransparentColor = Color.Empty;
			_text = string.Empty;
			_panelHeader = string.Empty;
			_visible = true;
		}

		/// <summary>
		/// Initializes a new instance of the C1NavBarButton class on the specified C1NavBarPanel.
		/// </summary>
		/// <param name="panel">The C1NavBarPanel that owner this button.</param>
		internal C1NavBarButton(C1NavBarPanel panel)
			: this()
		{
			_panel = panel;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the position of this button in the navigation bar panels collection.
		/// </summary>
		[Browsable(false)]
		public int ID
		{
			get
			{
				// The button has no ID of its own. It reports its panel's ID, which also feeds the
				// default text and the arrangement strings.
				return _panel.ID;
			}
		}

		/// <summary>
		/// Gets or sets the image that is displayed on the button.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1NavBarButton.Image", "Gets or sets the image that is displayed on the button."),
		C1Category(typeof(CommandStrings), "Appearance"),
		DefaultValue(null)
		]
		public System.Drawing.Image Image
		{
			get
			{
				return _image;
			}
			set
			{
				if (_image != value)
				{
					// MakeTransparent alters the caller's Bitmap in place rather than a copy.
					// Non-Bitmap images and icons are stored as given.
					Bitmap bitmap = value as Bitmap;
					if (bitmap != null &&
						_imageTransparentColor != Color.Empty)
					{
						// Icon-format bitmaps are skipped; only other raster formats get the
						// transparent colour applied.
						if (bitmap.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.Icon.Guid)
							bitmap.MakeTransparent(_imageTransparentColor);

						value = bitmap;
					}

					_image = value;
					RedrawButton();
				}
			}
		}

		/// <summary>
		/// Gets or sets the small image that is displayed in the button strip.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1NavBarButton.SmallImage", "Gets or sets the small image that is displayed in the button strip."),
		C1Category(typeof(CommandStrings), "Appearance"),
		DefaultValue(null)
		]
		public System.Drawing.Image SmallImage
		{
			get
			{
				return _smallImage;
			}
			set
			{
				if (_smallImage != value)
				{
					Bitmap bitmap = value as Bitmap;
					if (bitmap != null &&
						_imageTransparentColor != Color.Empty)
					{
						// Same rule as Image: the passed bitmap itself is altered, and icons are
						// left alone.
						if (bitmap.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.Icon.Guid)
							bitmap.MakeTransparent(_imageTransparentColor);

						value = bitmap;
					}

					_smallImage = value;
					RedrawButton();
				}
			}
		}

		/// <summary>
		/// Gets or sets the color to treat as transparent in Image and SmallImage images.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1NavBarButton.ImageTransparentColor", "Gets or sets the color to treat as transparent in Image and SmallImage images."),
		C1Category(typeof(CommandStrings), "Appearance")
		]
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

					// Setting the colour back to Empty does not restore pixels already made
					// transparent. Only a non-empty colour is reapplied to both images.
					if (value != Color.Empty)
					{
						Bitmap bitmap = _image as Bitmap;
						if (bitmap != null &&
							bitmap.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.Icon.Guid)
							bitmap.MakeTransparent(_imageTransparentColor);

						bitmap = _smallImage as Bitmap;
						if (bitmap != null &&
							bitmap.RawFormat.Guid != System.Drawing.Imaging.ImageFormat.Icon.Guid)
							bitmap.MakeTransparent(_imageTransparentColor);
					}

					RedrawButton();
				}
			}
		}

		/// <summary>
		/// Returns true if the ImageTransparentColor property has a non-default value.  For internal use only.
		/// </summary>
		protected bool ShouldSerializeImageTransparentColor()
		{
			return _imageTransparentColor != Color.Empty;
		}

		/// <summary>
		/// Sets the ImageTransparentColor property to it's default value.
		/// </summary>
		protected void ResetImageTransparentColor()
		{
			this.ImageTransparentColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets the text displayed on the stack button, or in a tooltip
		/// when the button is in the bottom strip.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1NavBarButton.Text", "Gets or sets the text displayed on the stack button," +
		" or in a tooltip when the button is in the bottom strip."),
		C1Category(typeof(CommandStrings), "Appearance"), Localizable(true)
		]
		public string Text
		{
			get
			{
				// An empty stored text falls back to the default panel name plus ID. For example,
				// ID 3 reads as that name followed by "3". The fallback is never stored.
				return MiscHelper.IsEmptyString(_text) ? CommandStrings.Strings.PanelDefaultName + ID.ToString() : _text;
			}
			set
			{
				if (_text != value)
				{
					// Null is normalised so later length checks on _text and _panelHeader cannot
					// fail.
					_text = Utils.EnsureNotNull(value);
					// With no PanelHeader set, the whole control is repainted without a bounds
					// change. Otherwise only this button is redrawn.
					if (_panelHeader.Length == 0)
						RedrawControl(false);
					else
						RedrawButton();
				}
			}
		}

		/// <summary>
		/// Returns true if the Text property has a value.  For internal use only.
		/// </summary>
		protected bool ShouldSerializeText()
		{
			// Text equal to the generated default is not serialized either, so a value typed to
			// match the fallback is dropped.
			return _text != CommandStrings.Strings.PanelDefaultName + ID.ToString()
				&& !MiscHelper.IsEmptyString(_text);
		}

		/// <summary>
		/// Sets the Text property to it's default value.
		/// </summary>
		protected void ResetImageText()
		{
			this.Text = "";
		}

		/// <summary>
		/// Gets or sets the text shown on the panel header.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1NavBarButton.PanelHeader", "Gets or sets the text shown on the panel header."),
		DefaultValue("")
		]
		public string PanelHeader
		{
			get
			{
				return _panelHeader;
			}
			set
			{
				if (_panelHeader != value)
				{
					_panelHeader = Utils.EnsureNotNull(value);
					this.RedrawControl(false);
				}
			}
		}

		/// <summary>
		/// Gets or sets the visibility of the button.
		/// </summary>
		[
		C1Description(typeof(CommandStrings), "C1NavBarButton.Visible", "Gets or sets the visibility of the button."),
		C1Category(typeof(CommandStrings), "Behavior"), DefaultValue(true), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public bool Visible
		{
			get
			{
				// Visibility lives on the panel, not on _visible. Setting it here changes the
				// panel directly.
				return _panel.PanelVisible;
			}
			set
			{
				_panel.PanelVisible = value;
			}
		}

		/// <summary>
		/// Returns a string representation of the button.
		/// </summary>
		public override string ToString()
		{
			if (_text.Length > 0)
				return _text;

			return CommandStrings.Strings.PanelDefaultName + ID.ToString();
		}

		#endregion

		#region Internal Methods & Properties

		internal C1NavBar Owner
		{
			get
			{
				return _panel == null ? null : _panel.Owner;
			}
		}

		internal C1NavBarPanel Panel
		{
			get
			{
				return _panel;
			}
			set
			{
				_panel = value;
			}
		}

		/// <summary>
		/// Clears the stored state to the same defaults as the constructor. It does not redraw, and
		/// it leaves the panel link in place.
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
		/// Checks the backing fields, not the properties. The Text fallback and panel visibility
		/// are therefore ignored here.
		/// </summary>
		internal bool IsEmpty()
		{
			// if there's anything that is not default, return false:
			if (!_visible) return false;
			if (_panelHeader != "") return false;
			if (!MiscHelper.IsEmptyString(_text)) return false;
			if (!_imageTransparentColor.IsEmpty) return false;
			if (_smallImage != null) return false;
			if (_image != null) return false;

			// default/empty state:
			return true;
		}

		/// <summary>
		/// Updates only the local flag, without touching the panel or redrawing.
		/// </summary>
		internal void IntSetVisible(bool value)
		{
			_visible = value;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// A button that is not yet attached to a panel and bar is silently not drawn.
		/// </summary>
		private void RedrawButton()
		{
			if (Owner != null)
				Owner.RedrawButton(this);
		}

		private void RedrawControl(bool boundsChanged)
		{
			if (Owner != null)
				Owner.RedrawControl(boundsChanged);
		}

		#endregion

		#region NavBarButtonTypeConverter

		/// <summary>
		/// Provides a type converter to convert C1NavbarButton to and from various
		/// other representations for use by the designer and for resource serialization.
		/// </summary>
		public class NavBarButtonTypeConverter : ExpandableObjectConverter
		{
			/// <summary>
			/// Gets a text string to write as resource serialization and to display in the designer.
			/// </summary>
			protected string Text
			{
				get
				{
					// The designer always shows this fixed label, whatever the button's text.
					return "(C1NavBarButton)";
				}
			}

			/// <summary>
			/// Indicates that there are subproperties for this type.
			/// </summary>
			public override bool GetPropertiesSupported(ITypeDescriptorContext context)
			{
				return true;
			}

			/// <summary>
			/// Converts a C1NavbarButton object to a string or a completely new type.
			/// We convert to a string like "(C1NavBarButton)" for display in the designer.
			/// </summary>
			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type type)
			{
				if (type == typeof(string))
				{
					return Text;
				}
				else
				{
					return base.ConvertTo(context, culture, value, type);
				}
			}
		}

		#endregion

		#region ButtonCollection

		/// <summary>
		/// The collection class that stores C1NavBarButton objects that represent the collection of NavBar buttons
		/// to be rearranged on the tasks panel.
		/// </summary>
		public class ButtonCollection : IList
		{
			#region Fields

			private C1NavBar _owner;
			/// <summary>
			/// This is a view over the bar's panel collection. Each button is the Button of the
			/// panel at the same index, so counts and order always match the panels.
			/// </summary>
			private C1NavBarPanel.PanelCollection _innerList;

			#endregion

			#region Constructors

			/// <summary>
			/// Initializes a new instance of the ButtonCollection class. 
			/// </summary>
			/// <param name="owner">The navigation bar </param>
			internal ButtonCollection(C1NavBar owner)
			{
				_owner = owner;
				_innerList = _owner.Panels;
			}

			#endregion

			#region Public Methods

			/// <summary>
			/// Creates a new button and adds it to the button collection.
			/// </summary>
			/// <returns>A instance of C1NavBarButton added to the collection. </returns>
			public C1NavBarButton AddNewButton()
			{
				// The button starts with no panel; Add wraps it in a new one.
				C1NavBarButton button = new C1NavBarButton();
				Add(button);
				return button;
			}

			#endregion

			#region Public Properties

			/// <summary>
			/// Gets the value indicating that this collection is read-only.
			/// </summary>
			public bool IsReadOnly
			{
				get
				{
					return false;
				}
			}
			
			/// <summary>
			/// Gets or sets the Buttons objects in the collection array.
			/// </summary>
			public C1NavBarButton this[int index]
			{
				get
				{
					return get_button(index);
				}
				set
				{
					set_button(check_button(value), index);
				}
			}

			object IList.this[int index]
			{
				get
				{
					return get_button(index);
				}
				set
				{
					set_button(check_button(value), index);
				}
			}

			#endregion

			#region Private Methods

			private void set_button(C1NavBarButton value, int index)
			{
				// An out-of-range index is ignored rather than throwing, unlike IList's usual
				// contract.
				if (index < 0 || index >= _innerList.Count)
				{
					return;
				}

				_innerList[index].Button = value;
			}

			internal C1NavBarButton get_button(int index)
			{
				// An out-of-range index yields null instead of throwing; CopyTo relies on this.
				if (index < 0 || index >= _innerList.Count)
				{
					return null;
				}

				return _innerList[index].Button;
			}

			private C1NavBarButton check_button(object o)
			{
				if (!(o is C1NavBarButton))
				{
					// Anything that is not a C1NavBarButton, including null, throws.
					throw new CalviNixException(CommandStrings.Strings.OnlyOutPagesInOutPages);
				}

				return o as C1NavBarButton;
			}

			#endregion

			#region Internal Methods

			/// <summary>
			/// Parses the string built by the options form: "id|v|id|v...", where v is 1 for
			/// visible, with the final '|' removed. For example, "3|1|1|0" places panel 3 first and
			/// visible, and panel 1 second and hidden.
			/// </summary>
			internal void RearrangeButtons(string s)
			{
				int start = 0;
				// This is the last position where a separator can still be followed by a flag
				// character.
				int last = s.Length - 2;
				int insertAt = 0;
				do
				{
					int p = s.IndexOf('|', start);
					if (p < 0 || p > last)
					{
						break;
					}

					// A non-numeric id throws FormatException from Int32.Parse.
					int id = Int32.Parse(s.Substring(start, p - start));
					bool _visible = s[p + 1] == '1';
					// Skips the separator, the flag and the next separator to reach the following
					// id. For "3|1|1|0", start goes from 0 to 4, then to 8, which ends the loop.
					start = p + 3;
					p = _innerList.IndexOfID(id);
					if (p >= 0)
					{
						C1NavBarPanel panel = _innerList[p];
						panel.PanelVisible = _visible;
						if (p != insertAt)
							_innerList.MoveTo(panel, insertAt);
					}
					// The slot advances even for unknown ids, so a missing panel leaves a gap in
					// the target positions.
					insertAt++;
				} while (start < last);
			}

			#endregion

			#region IList implementation

			/// <summary>
			/// Determines whether the collection contains the specified button.
			/// </summary>
			public bool Contains(object value)
			{
				return value is C1NavBarButton && _innerList.ContainsButton((C1NavBarButton)value);
			}

			/// <summary>
			/// Returns the index of the specified button in the collection.
			/// </summary>
			public int IndexOf(object value)
			{
				C1NavBarButton button = check_button(value);
				return _innerList.IndexOfButton(button);
			}

			/// <summary>
			/// Returns the index in the collection of the panel whose button has the specified id.
			/// </summary>
			public int IndexOfID(int id)
			{
				return _innerList.IndexOfID(id);
			}

			/// <summary>
			/// Gets the value indicating that this collection has no fixed size.
			/// </summary>
			public bool IsFixedSize
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Adds a button to the collection.
			/// </summary>
			public int Add(object value)
			{
				// Each added button gets a fresh panel. Adding the same button twice creates two
				// panels sharing it.
				C1NavBarPanel panel = new C1NavBarPanel(check_button(value));
				return _owner.Panels.Add(panel);
			}

			/// <summary>
			/// Removes all buttons from the collection.
			/// </summary>
			public void Clear()
			{
				_innerList.BeginUpdate();
				_innerList.Clear();
				_innerList.EndUpdate();
			}

			/// <summary>
			/// Inserts a button into the collection at the specified index.
			/// </summary>
			public void Insert(int index, object value)
			{
				C1NavBarButton Button = check_button(value);
				_innerList.BeginUpdate();
				// A button already owned by a panel is moved rather than duplicated.
				C1NavBarPanel panel = _innerList.GetPanelForButton(Button);
				if (panel == null)
				{
					panel = new C1NavBarPanel(Button);
					_owner.Controls.Add(panel);
				}

				// The index is checked against the bar's child controls, which may include more
				// than the panels. An out-of-range index leaves the new panel where Controls.Add
				// put it.
				if (index >= 0 && index < _owner.Controls.Count)
				{
					_owner.Controls.SetChildIndex(panel, index);
				}

				_innerList.EndUpdate();
			}

			/// <summary>
			/// Removes the specified button from the collection.
			/// </summary>
			public void Remove(object value)
			{
				int i = IndexOf(value);
				// Only a non-button throws from IndexOf. A button not present reaches this check.
				if (i < 0)
				{
					throw new CalviNixException(CommandStrings.Strings.ObjectNotInCollection);
				}
				RemoveAt(i);
			}

			/// <summary>
			/// Removes the button at the specified index.
			/// </summary>
			public void RemoveAt(int index)
			{
				if (index < 0 || index >= _innerList.Count)
				{
					return;
				}

				_innerList.RemoveAt(index);
			}

			/// <summary>
			/// Gets the value indicating that access to the collection is not synchronized.
			/// </summary>
			public bool IsSynchronized
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Gets the number of buttons in the collection.
			/// </summary>
			public int Count
			{
				get
				{
					return _innerList.Count;
				}
			}

			/// <summary>
			/// Copies the elements of the collection to an array.
			/// </summary>
			/// <param name="array">The array to copy to.</param>
			/// <param name="index">The index in the array from which to start copying the elements of the collection.</param>
			public void CopyTo(System.Array array, int index)
			{
				CopyTo(0, array, index, Count);
			}

			/// <summary>
			/// Gets an object that can be used to synchronize access to the collection.
			/// </summary>
			public object SyncRoot
			{
				get
				{
					return null;
				}
			}

			/// <summary>
			/// Returns an enumerator that iterates through the collection.
			/// </summary>
			public IEnumerator GetEnumerator()
			{
				return new Enumerator(this);
			}
			#endregion

			#region New methods: not part of IList, but could be useful...

			/// <summary>
			/// Copies all the elements of the collection to the specified one-dimensional array.
			/// </summary>
			/// <param name="array">The one-dimensional array to copy to.</param>
			public void CopyTo(Array array)
			{
				CopyTo(0, array, 0, Count);
			}

			/// <summary>
			/// Copies a range of elements from an Array starting at the specified destination array index.
			/// </summary>
			/// <param name="index">The zero-based starting index of the range of elements to copy.</param>
			/// <param name="array">The one-dimensional Array that is the destination of the elements copied from the collection.</param>
			/// <param name="arrayIndex">The 32-bit integer that represents the index in the array at which to store the data.</param>
			/// <param name="count">The index in the array from which to start copying the elements of the collection.</param>
			public void CopyTo(int index, Array array, int arrayIndex, int count)
			{
				for (int i = index; i < index + count; i++)
				{
					array.SetValue((object)get_button(i), arrayIndex++);
				}
			}

			/// <summary>
			/// Adds the elements of the specified collection to the end of the collection.
			/// </summary>
			/// <param name="c">The collection whose elements should be added to the end of the collection.</param>
			public void AddRange(ICollection c)
			{
				foreach (object o in c)
					Add(o);
			}

			/// <summary>
			/// Removes a range of elements from the collection.
			/// </summary>
			/// <param name="index">The zero-based index at which to begin deleting elements.</param>
			/// <param name="count">The number of elements to delete.</param>
			public void RemoveRange(int index, int count)
			{
				// Removes from the end so the indexes still to be removed are not shifted.
				for (int i = index + count - 1; i >= index; i--)
					RemoveAt(i);
			}
			#endregion

			#region ButtonCollection.Enumerator class

			/// <summary>
			/// Supports a simple iteration over a ButtonCollection.
			/// </summary>
			public class Enumerator : IEnumerator
			{
				private ButtonCollection _owner;
				private int _idx = -1;

				internal Enumerator(ButtonCollection owner)
				{
					_owner = owner;
				}

				/// <summary>
				/// Sets the enumerator to its initial position.
				/// </summary>
				public void Reset()
				{
					_idx = -1;
				}

				/// <summary>
				/// Gets the current button.
				/// </summary>
				public object Current
				{
					get
					{
						// There is no version check. Changing the collection while enumerating
						// gives shifted or null items instead of an exception.
						return _owner.get_button(_idx);
					}
				}

				/// <summary>
				/// Advances the enumerator to the next button.
				/// </summary>
				public bool MoveNext()
				{
					return ++_idx < _owner.Count;
				}
			}
			#endregion
		}

		#endregion
	}

	#endregion
}
