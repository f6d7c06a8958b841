using System.ComponentModel;
#if WINFORMS
using C1.Win.BeldaTor.Util;
using Font = C1.Win.BeldaTor.Util.Font;
#else
using C1.Xaml.Document.Util;
using Font = C1.Xaml.Document.Util.Font;
#endif

#if !WINFORMS
using Windows.UI.Xaml;
#endif
using System.Linq.Expressions;

#if WINFORMS
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Serialization;
namespace C1.Win.FlexReport
#else
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.Serialization;
namespace C1.Xaml.FlexReport
#endif
{
	/// <summary>
	/// Renders checkbox in Glyph or Image style
	/// </summary>
	public class CheckMark : IC1Serializable
	{
		private const CheckMarkStyle c_DefStyle = CheckMarkStyle.CheckBox;
		private const char c_DefCheckedSymbol = default(char);
		private const char c_DefUncheckedSymbol = default(char);
		private const char c_DefIndeterminateSymbol = default(char);

		/// <summary>
		/// The owner must not be null: every setter that changes a value dereferences it. The font
		/// holder is created here and replaced only by copying into it, so Font never returns null.
		/// </summary>
		internal CheckMark(CheckBoxField owner)
		{
			_owner = owner;
			_font = new CheckMarkFontHolder();
		}

		internal bool ShouldSerialize()
		{
			// Images count only when their holder has something of its own to save. An empty
			// holder alone does not force the check mark to be written.
			return _style != c_DefStyle
				|| _checkedSymbol != c_DefCheckedSymbol
				|| _uncheckedSymbol != c_DefUncheckedSymbol
				|| _indeterminateSymbol != c_DefIndeterminateSymbol
				|| ShouldSerializeCheckedImage()
				|| ShouldSerializeUncheckedImage()
				|| ShouldSerializeIndeterminateImage()
				|| _font.ShouldSerialize();
		}

		internal void Reset()
		{
			_style = c_DefStyle;
			_checkedSymbol = c_DefCheckedSymbol;
			_uncheckedSymbol = c_DefUncheckedSymbol;
			_indeterminateSymbol = c_DefIndeterminateSymbol;

			ResetCheckedImage();
			ResetUncheckedImage();
			ResetIndeterminateImage();
			_font.Reset();
		}

		//  serialization
		internal IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		/// <summary>
		/// Specifies Checkbox style
		/// </summary>
		[DefaultValue(c_DefStyle)]
		public CheckMarkStyle Style
		{
			get
			{
				return _style;
			}
			set
			{
				if (_style != value)
				{
					_style = value;
					
					// A new style invalidates the owner's cached pictures for all three states,
					// even those set from images, so each is rebuilt for the new style.
					_owner.ResetCheckedImage();
					_owner.ResetUncheckedImage();
					_owner.ResetIndeterminateImage();

					OnPropertyChanged("Style");
				}
			}
		}

		/// <summary>
		/// Symbol to display if value is checked
		/// </summary>
		[DefaultValue(c_DefCheckedSymbol)]
		public char CheckedSymbol
		{
			get
			{
				return _checkedSymbol;
			}
			set
			{
				if (_checkedSymbol != value)
				{
					_checkedSymbol = value;
					OnPropertyChanged("CheckedSymbol");
				}
			}
		}

		/// <summary>
		/// Symbol to display if value is unchecked
		/// </summary>
		[DefaultValue(c_DefUncheckedSymbol)]
		public char UncheckedSymbol
		{
			get
			{
				return _uncheckedSymbol;
			}
			set
			{
				if (_uncheckedSymbol != value)
				{
					_uncheckedSymbol = value;
					OnPropertyChanged("UncheckedSymbol");
				}
			}
		}

		/// <summary>
		/// Symbol to display if value is indeterminate
		/// </summary>
		[DefaultValue(c_DefIndeterminateSymbol)]
		public char IndeterminateSymbol
		{
			get
			{
				return _indeterminateSymbol;
			}
			set
			{
				if (_indeterminateSymbol != value)
				{
					_indeterminateSymbol = value;
					OnPropertyChanged("IndeterminateSymbol");
				}
			}
		}

		/// <summary>
		/// Picture for Checked State. Accepts String, IPicture or PictureHolder.
		/// </summary>
		public object CheckedImage
		{
			get
			{
				return _checkedImage;
			}
			set
			{
				if (!PictureHolder.IsSameAs(_checkedImage, value))
				{
					// The value is resolved against the report's base path, so a relative file
					// name depends on where the report lives. Only this state's cached picture is
					// dropped on the owner.
					_checkedImage = PictureHolder.FromObject(value, BraneLia.GetActualBasePath(_owner.ParentReport));
					_owner.ResetCheckedImage();
					OnPropertyChanged("CheckedImage");
				}
			}
		}

		/// <summary>
		/// Picture for Unchecked State. Accepts String, IPicture or PictureHolder.
		/// </summary>		
		public object UncheckedImage
		{
			get
			{
				return _uncheckedImage;
			}
			set
			{
				if (!PictureHolder.IsSameAs(_uncheckedImage, value))
				{
					_uncheckedImage = PictureHolder.FromObject(value, BraneLia.GetActualBasePath(_owner.ParentReport));
					_owner.ResetUncheckedImage();
					OnPropertyChanged("UncheckedImage");
				}
			}
		}

		/// <summary>
		/// Picture for Indeterminate State. Accepts String, IPicture or PictureHolder.
		/// </summary>
		public object IndeterminateImage
		{
			get
			{
				return _indeterminateImage;
			}
			set
			{
				if (!PictureHolder.IsSameAs(_indeterminateImage, value))
				{
					_indeterminateImage = PictureHolder.FromObject(value, BraneLia.GetActualBasePath(_owner.ParentReport));
					_owner.ResetIndeterminateImage();
					OnPropertyChanged("IndeterminateImage");
				}
			}
		}

		/// <summary>
		/// Gets or sets the font.
		/// </summary>
		public FontHolder Font
		{
			get
			{
				return _font;
			}
			set
			{
				// Copies into the existing holder rather than storing the given instance. The
				// owner cache is reset and the change raised only when the copy reports a
				// difference.
				if (_font.AssignFrom(value))
				{
					_owner.ResetCheckMarkStyleCache();
					OnPropertyChanged("Font");
				}
			}
		}

		/// <summary>
		/// Gets the viewer's default string representation
		/// </summary>
		public override string ToString()
		{
			// Uses the runtime type, so a CheckMark shows "(CheckMark)" and a derived type shows
			// its own name.
			return "(" + GetType().Name + ")";
		}

		/// <summary>
		/// Copies properties from another CheckMark object
		/// </summary>
		public void AssignFrom(CheckMark source)
		{
			_style = source._style;
			_checkedSymbol = source._checkedSymbol;
			_uncheckedSymbol = source._uncheckedSymbol;
			_indeterminateSymbol = source._indeterminateSymbol;

			PictureHolder.Assign(ref _checkedImage, source._checkedImage);
			PictureHolder.Assign(ref _uncheckedImage, source._uncheckedImage);
			PictureHolder.Assign(ref _indeterminateImage, source._indeterminateImage);

			_font.AssignFrom(source._font);
		}

		/// <summary>
		/// Images are optional, so each is checked for null before being passed on.
		/// </summary>
		internal void AfterRender()
		{
			if (_checkedImage != null)
				_checkedImage.AfterRender();
			if (_uncheckedImage != null)
				_uncheckedImage.AfterRender();
			if (_indeterminateImage != null)
				_indeterminateImage.AfterRender();
		}

		internal void ResetValue()
		{
			if(_checkedImage != null)
				_checkedImage.ResetValue();
			if (_uncheckedImage != null)
				_uncheckedImage.ResetValue();
			if (_indeterminateImage != null)
				_indeterminateImage.ResetValue();
		}

		/// <summary>
		/// Every property change is forwarded to the owner the same way, regardless of the name
		/// passed.
		/// </summary>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			_owner.OnPropertyChanged();
		}

		/// <summary>
		/// One table is shared by all instances; it holds only delegates that take the instance as
		/// a parameter.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
		internal class PropsTable : C1PropsTable<CheckMark>
		{
			public PropsTable()
			{
				RegisterProp(c_Style, delegate(C1WriterBase w, CheckMark o)
				{
					w.WriteEnum(c_Style, o._style, c_DefStyle);
				}, delegate(C1ReaderBase r, CheckMark o)
				{
					o._style = r.ReadEnum<CheckMarkStyle>();
				});

				RegisterProp(c_CheckedSymbol, delegate(C1WriterBase w, CheckMark o)
				{
					w.WriteChar(c_CheckedSymbol, o._checkedSymbol, c_DefCheckedSymbol);
				}, delegate(C1ReaderBase r, CheckMark o)
				{
					o._checkedSymbol = r.ReadChar();
				});

				RegisterProp(c_UncheckedSymbol, delegate(C1WriterBase w, CheckMark o)
				{
					w.WriteChar(c_UncheckedSymbol, o._uncheckedSymbol, c_DefUncheckedSymbol);
				}, delegate(C1ReaderBase r, CheckMark o)
				{
					o._uncheckedSymbol = r.ReadChar();
				});

				RegisterProp(c_IndeterminateSymbol, delegate(C1WriterBase w, CheckMark o)
				{
					w.WriteChar(c_IndeterminateSymbol, o._indeterminateSymbol, c_DefIndeterminateSymbol);
				}, delegate(C1ReaderBase r, CheckMark o)
				{
					o._indeterminateSymbol = r.ReadChar();
				});

				RegisterProp(c_CheckedImage, delegate(C1WriterBase w, CheckMark o)
				{
					// A null image writes nothing, so on load the field keeps whatever it held
					// before.
					if (o._checkedImage != null)
						w.WriteObject(c_CheckedImage, o._checkedImage, false, false);
				}, delegate(C1ReaderBase r, CheckMark o)
				{
					// Reading always replaces any existing holder with a fresh one, so earlier
					// picture state on this object is not merged with the loaded one.
					o._checkedImage = new PictureHolder();
					r.ReadObject(o._checkedImage, null);
				});

				RegisterProp(c_UncheckedImage, delegate(C1WriterBase w, CheckMark o)
				{
					if (o._uncheckedImage != null)
						w.WriteObject(c_UncheckedImage, o._uncheckedImage, false, false);
				}, delegate(C1ReaderBase r, CheckMark o)
				{
					o._uncheckedImage = new PictureHolder();
					r.ReadObject(o._uncheckedImage, null);
				});

				RegisterProp(c_IndeterminateImage, delegate(C1WriterBase w, CheckMark o)
				{
					if (o._indeterminateImage != null)
						w.WriteObject(c_IndeterminateImage, o._indeterminateImage, false, false);
				}, delegate(C1ReaderBase r, CheckMark o)
				{
					o._indeterminateImage = new PictureHolder();
					r.ReadObject(o._indeterminateImage, null);
				});

				RegisterProp(c_Font, delegate(C1WriterBase w, CheckMark o)
				{
					if (o.ShouldSerializeFont())
						w.WriteFont(c_Font, o._font);
				}, delegate(C1ReaderBase r, CheckMark o)
				{
					// The font is read into the existing holder, keeping the instance the owner
					// already sees.
					r.ReadFont(o._font);
				});
			}

			/// <summary>
			/// These names are the keys in saved report definitions; renaming one stops older
			/// reports from loading that setting.
			/// </summary>
			private const string c_Style = "Style";
			private const string c_CheckedSymbol = "CheckedSymbol";
			private const string c_UncheckedSymbol = "UncheckedSymbol";
			private const string c_IndeterminateSymbol = "IndeterminateSymbol";
			private const string c_CheckedImage = "CheckedImage";
			private const string c_UncheckedImage = "UncheckedImage";
			private const string c_IndeterminateImage = "IndeterminateImage";
			private const string c_Font = "Font";
		}

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			GetPropsTable().Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			GetPropsTable().Deserialize(reader, this);
		}

		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}

		private bool ShouldSerializeCheckedImage()
		{
			return _checkedImage != null && _checkedImage.ShouldSerialize();
		}

		/// <summary>
		/// Clears only this object's holder. The Style setter resets the owner's cached pictures
		/// instead.
		/// </summary>
		private void ResetCheckedImage()
		{
			_checkedImage = null;
		}

		private bool ShouldSerializeUncheckedImage()
		{
			return _uncheckedImage != null && _uncheckedImage.ShouldSerialize();
		}

		private void ResetUncheckedImage()
		{
			_uncheckedImage = null;
		}

		private bool ShouldSerializeIndeterminateImage()
		{
			return _indeterminateImage != null && _indeterminateImage.ShouldSerialize();
		}

		private void ResetIndeterminateImage()
		{
			_indeterminateImage = null;
		}

		private bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		private void ResetFont()
		{
			_font.Reset();
		}

		private CheckBoxField _owner;
		private CheckMarkStyle _style = c_DefStyle;
		private char _checkedSymbol;
		private char _uncheckedSymbol;
		private char _indeterminateSymbol;
		private PictureHolder _checkedImage;
		private PictureHolder _uncheckedImage;
		private PictureHolder _indeterminateImage;
		private CheckMarkFontHolder _font;

		private class CheckMarkFontHolder : FontHolder
		{
			private const string c_DefFontName = "WingDings";
			private const float c_DefFontSize = 9;
			/// <summary>
			/// Passes no owner to the base holder. Unset fonts fall back to 9 point WingDings.
			/// </summary>
			public CheckMarkFontHolder()
				: base(null)
			{ }

			internal override Font GetDefaultFont()
			{
				return DefFont;
			}

			/// <summary>
			/// One shared default instance serves every check mark's font holder.
			/// </summary>
			private static readonly Font DefFont = new Font(c_DefFontName, c_DefFontSize);
		}
	}
}
