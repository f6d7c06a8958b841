/*
 * CheckMark holds the appearance of a CheckBoxField's marker: a style, a symbol and an image for
 * each of the checked, unchecked and indeterminate states, and a font for the symbols. Each public
 * setter ignores a value equal to the current one. On a real change it stores the value, clears
 * the matching cached images on the owning field where needed, and tells the owner through
 * OnPropertyChanged. Saving and loading go through one static PropsTable, which maps each property
 * name to a write lambda and a read lambda. ShouldSerialize and Reset compare against or restore
 * the c_Def constants. AfterRender and ResetValue pass straight through to whichever image holders
 * exist.
 */
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Serialization;
using C1.Win.Localization;
using System.ComponentModel;
using System.Reflection;

namespace C1.Win.FlexReport
{
	/// <summary>
	/// Defines a check mark - a marker (symbol or image) displayed inside <see cref="CheckBoxField"/>.
	/// </summary>
	public class CheckMark : IC1Serializable
	{
		#region private data

		/// <summary>
		/// These defaults are shared by ShouldSerialize, Reset, the DefaultValue attributes and the
		/// PropsTable writers, so changing one changes what counts as a default in all four places.
		/// </summary>
		private const CheckMarkStyle c_DefStyle = CheckMarkStyle.CheckBox;
		private const char c_DefCheckedSymbol = '\0';
		private const char c_DefUncheckedSymbol = '\0';
		private const char c_DefIndeterminateSymbol = '\0';
		/// <summary>
		/// Every setter and OnPropertyChanged call into the owner, and the image setters also read
		/// its ParentReport, so those calls need a non-null owner; the constructor does not check
		/// it.
		/// </summary>
		private CheckBoxField _owner;
		private CheckMarkStyle _style = CheckMarkStyle.CheckBox;
		private char _checkedSymbol;
		private char _uncheckedSymbol;
		private char _indeterminateSymbol;
		/// <summary>
		/// An image holder stays null until an image is assigned or deserialized; null means no
		/// custom image, and each use below checks for it.
		/// </summary>
		private PictureHolder _checkedImage;
		private PictureHolder _uncheckedImage;
		private PictureHolder _indeterminateImage;
		/// <summary>
		/// Created once in the constructor and never replaced; the Font setter copies into it, so
		/// references handed out by the getter stay valid.
		/// </summary>
		private CheckMarkFontHolder _font;

		#endregion

		#region ctor

		internal CheckMark(CheckBoxField owner)
		{
			_owner = owner;
			_font = new CheckMarkFontHolder();
		}

		#endregion

		#region non-public members

		/// <summary>
		/// Returns true as soon as any part differs from its default. An image counts only when its
		/// holder exists and the holder itself reports something worth writing.
		/// </summary>
		internal bool ShouldSerialize()
		{
			return _style != c_DefStyle || _checkedSymbol != c_DefCheckedSymbol || _uncheckedSymbol != c_DefUncheckedSymbol || _indeterminateSymbol != c_DefIndeterminateSymbol ||
				ShouldSerializeCheckedImage() || ShouldSerializeUncheckedImage() || ShouldSerializeIndeterminateImage() || _font.ShouldSerialize();
		}

		/// <summary>
		/// Writes the fields directly, so unlike the setters it neither notifies the owner nor
		/// clears the owner's image caches.
		/// </summary>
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

		/// <summary>
		/// Follows the ShouldSerializeX/ResetX naming that component-model designers look up by
		/// reflection for the CheckedImage property.
		/// </summary>
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeCheckedImage()
		{
			return _checkedImage != null && _checkedImage.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		private void ResetCheckedImage()
		{
			// Drops the holder entirely rather than clearing its contents; a later
			// ShouldSerializeCheckedImage then returns false.
			_checkedImage = null;
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeUncheckedImage()
		{
			return _uncheckedImage != null && _uncheckedImage.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		private void ResetUncheckedImage()
		{
			_uncheckedImage = null;
		}

		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeIndeterminateImage()
		{
			return _indeterminateImage != null && _indeterminateImage.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		private void ResetIndeterminateImage()
		{
			_indeterminateImage = null;
		}

		/// <summary>
		/// Also consulted by the PropsTable Font writer, so the font is written only when this
		/// returns true.
		/// </summary>
		[Obfuscation(Exclude = true)]
		private bool ShouldSerializeFont()
		{
			return _font.ShouldSerialize();
		}

		[Obfuscation(Exclude = true)]
		private void ResetFont()
		{
			_font.Reset();
		}

		#endregion

		#region public members

		#region properties

		/// <summary>
		/// Determines the style of the check mark.
		/// </summary>
		[C1Category(typeof(AttrStrings), "Appearance")]
		[C1Description(typeof(AttrStrings), "CheckMark.Style", "Determines the style of the check mark.")]
		[DefaultValue(c_DefStyle)]
		public CheckMarkStyle Style
		{
			get { return _style; }
			set
			{
				// Changing the style clears all three of the owner's per-state images, since the
				// style decides what each state shows. Symbols and images set earlier are kept.
				if (_style == value)
					return;
				_style = value;
				_owner.ResetCheckedImage();
				_owner.ResetUncheckedImage();
				_owner.ResetIndeterminateImage();
				OnPropertyChanged("Style");
			}
		}

		/// <summary>
		/// The checked symbol (used if <see cref="Style"/> is <see cref="CheckMarkStyle.CustomSymbol"/>).
		/// </summary>
		[C1Category(typeof(AttrStrings), "Symbols")]
		[C1Description(typeof(AttrStrings), "CheckMark.CheckedSymbol", "The checked symbol (used if Style is CustomSymbol).")]
		[DefaultValue(c_DefCheckedSymbol)]
		public char CheckedSymbol
		{
			get { return _checkedSymbol; }
			set
			{
				// The equality check keeps repeated assignments of the same symbol from notifying
				// the owner.
				if (_checkedSymbol == value)
					return;
				_checkedSymbol = value;
				OnPropertyChanged("CheckedSymbol");
			}
		}

		/// <summary>
		/// The unchecked symbol (used if <see cref="Style"/> is <see cref="CheckMarkStyle.CustomSymbol"/>).
		/// </summary>
		[C1Category(typeof(AttrStrings), "Symbols")]
		[C1Description(typeof(AttrStrings), "CheckMark.UncheckedSymbol", "The unchecked symbol (used if Style is CustomSymbol).")]
		[DefaultValue(c_DefUncheckedSymbol)]
		public char UncheckedSymbol
		{
			get { return _uncheckedSymbol; }
			set
			{
				if (_uncheckedSymbol == value)
					return;
				_uncheckedSymbol = value;
				OnPropertyChanged("UncheckedSymbol");
			}
		}

		/// <summary>
		/// The indeterminate symbol (used if <see cref="Style"/> is <see cref="CheckMarkStyle.CustomSymbol"/>).
		/// </summary>
		[C1Category(typeof(AttrStrings), "Symbols")]
		[C1Description(typeof(AttrStrings), "CheckMark.IndeterminateSymbol", "The indeterminate symbol (used if Style is CustomSymbol).")]
		[DefaultValue(c_DefIndeterminateSymbol)]
		public char IndeterminateSymbol
		{
			get { return _indeterminateSymbol; }
			set
			{
				if (_indeterminateSymbol == value)
					return;
				_indeterminateSymbol = value;
				OnPropertyChanged("IndeterminateSymbol");
			}
		}

		/// <summary>
		/// The checked image (used if <see cref="Style"/> is <see cref="CheckMarkStyle.CustomImage"/>).
		/// </summary>
		[C1Category(typeof(AttrStrings), "Image")]
		[C1Description(typeof(AttrStrings), "CheckMark.CheckedImage", "The checked image (used if Style is CustomImage).")]
		public object CheckedImage
		{
			get { return _checkedImage; }
			set
			{
				// PictureHolder.IsSameAs lets an equal assignment return early. Otherwise the
				// value is wrapped with the base path BraneLia derives from the owner's report,
				// and only the owner's checked-image cache is cleared.
				if (PictureHolder.IsSameAs(_checkedImage, value))
					return;
				_checkedImage = PictureHolder.FromObject(value, BraneLia.GetActualBasePath(_owner.ParentReport));
				_owner.ResetCheckedImage();
				OnPropertyChanged("CheckedImage");
			}
		}

		/// <summary>
		/// The unchecked image (used if <see cref="Style"/> is <see cref="CheckMarkStyle.CustomImage"/>).
		/// </summary>
		[C1Category(typeof(AttrStrings), "Image")]
		[C1Description(typeof(AttrStrings), "CheckMark.UncheckedImage", "The unchecked image (used if Style is CustomImage).")]
		public object UncheckedImage
		{
			get { return _uncheckedImage; }
			set
			{
				if (PictureHolder.IsSameAs(_uncheckedImage, value))
					return;
				_uncheckedImage = PictureHolder.FromObject(value, BraneLia.GetActualBasePath(_owner.ParentReport));
				_owner.ResetUncheckedImage();
				OnPropertyChanged("UncheckedImage");
			}
		}

		/// <summary>
		/// The indeterminate image (used if <see cref="Style"/> is <see cref="CheckMarkStyle.CustomImage"/>).
		/// </summary>
		[C1Category(typeof(AttrStrings), "Image")]
		[C1Description(typeof(AttrStrings), "CheckMark.IndeterminateImage", "The indeterminate image (used if Style is CustomImage).")]
		public object IndeterminateImage
		{
			get { return _indeterminateImage; }
			set
			{
				if (PictureHolder.IsSameAs(_indeterminateImage, value))
					return;
				_indeterminateImage = PictureHolder.FromObject(value, BraneLia.GetActualBasePath(_owner.ParentReport));
				_owner.ResetIndeterminateImage();
				OnPropertyChanged("IndeterminateImage");
			}
		}

		/// <summary>
		/// The font used to draw the check mark symbol.
		/// </summary>
		[C1Category(typeof(AttrStrings), "Symbols")]
		[C1Description(typeof(AttrStrings), "CheckMark.Font", "The font used to draw the check mark symbol.")]
		public FontHolder Font
		{
			get { return _font; }
			set
			{
				// AssignFrom returning false stops the setter before any cache reset or
				// notification. The holder is updated in place rather than swapped.
				if (!_font.AssignFrom(value))
					return;
				_owner.ResetCheckMarkStyleCache();
				OnPropertyChanged("Font");
			}
		}

		#endregion

		/// <summary>
		/// Returns a string representation of the CheckMark.
		/// </summary>
		/// <returns>A string representation of the CheckMark.</returns>
		public override string ToString()
		{
			// Gives "(CheckMark)" for this class, or the subclass name in parentheses for a
			// derived type.
			return "(" + GetType().Name + ")";
		}

		/// <summary>
		/// Copies parameters of the source CheckMark.
		/// </summary>
		/// <param name="source">The CheckMark to copy from.</param>
		public void AssignFrom(CheckMark source)
		{
			// Copies fields directly with no notifications or owner cache resets. The source must
			// be non-null, and the owner is not copied, so this mark stays bound to its own field.
			_style = source._style;
			_checkedSymbol = source._checkedSymbol;
			_uncheckedSymbol = source._uncheckedSymbol;
			_indeterminateSymbol = source._indeterminateSymbol;
			PictureHolder.Assign(ref _checkedImage, source._checkedImage);
			PictureHolder.Assign(ref _uncheckedImage, source._uncheckedImage);
			PictureHolder.Assign(ref _indeterminateImage, source._indeterminateImage);
			_font.AssignFrom(source._font);
		}

		#region IC1Serializable Members

		/// <summary>
		/// All instances share the same static table.
		/// </summary>
		internal IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		} 

		void IC1Serializable.Serialize(C1WriterBase writer)
		{
			GetPropsTable().Serialize(writer, this);
		}

		void IC1Serializable.Deserialize(C1ReaderBase reader)
		{
			GetPropsTable().Deserialize(reader, this);
		}

		/// <summary>
		/// Left empty because GetPropsTable().Deserialize does the per-property reading.
		/// </summary>
		void IC1Serializable.ReadProp(C1ReaderBase reader)
		{
		}

		#endregion

		#endregion

		#region internal members

		/// <summary>
		/// Only holders that exist are told; a null image state is skipped.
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

		/// <summary>
		/// Same null-skipping pass as AfterRender, calling ResetValue on each existing image
		/// holder.
		/// </summary>
		internal void ResetValue()
		{
			if (_checkedImage != null)
				_checkedImage.ResetValue();
			if (_uncheckedImage != null)
				_uncheckedImage.ResetValue();
			if (_indeterminateImage != null)
				_indeterminateImage.ResetValue();
		}

		#endregion

		#region event invoker

		/// <summary>
		/// Notify the CheckBoxField about the property changed event. 
		/// </summary>
		/// <param name="propertyName">The name of the property that's value has been changed. Value are not used.</param>
		protected virtual void OnPropertyChanged(string propertyName)
		{
			// propertyName is ignored; the owner gets one notification with no property name.
			_owner.OnPropertyChanged();
		}

		#endregion

		#region internal classes

		/// <summary>
		/// Each RegisterProp call pairs a stored name with a writer and a reader over the private
		/// fields. Scalar writers receive the default constant along with the value; image and font
		/// writers skip writing on their own.
		/// </summary>
		internal class PropsTable : C1PropsTable<CheckMark>
		{
			private const string c_Style = "Style";
			private const string c_CheckedSymbol = "CheckedSymbol";
			private const string c_UncheckedSymbol = "UncheckedSymbol";
			private const string c_IndeterminateSymbol = "IndeterminateSymbol";
			private const string c_CheckedImage = "CheckedImage";
			private const string c_UncheckedImage = "UncheckedImage";
			private const string c_IndeterminateImage = "IndeterminateImage";
			private const string c_Font = "Font";

			public PropsTable()
			{
				RegisterProp(c_Style,
					(w, o) => w.WriteEnum(c_Style, o._style, CheckMark.c_DefStyle),
					(r, o) => o._style = r.ReadEnum<CheckMarkStyle>());
				RegisterProp(c_CheckedSymbol,
					(w, o) => w.WriteChar(c_CheckedSymbol, o._checkedSymbol, CheckMark.c_DefCheckedSymbol),
					(r, o) => o._checkedSymbol = r.ReadChar());
				RegisterProp(c_UncheckedSymbol,
					(w, o) => w.WriteChar(c_UncheckedSymbol, o._uncheckedSymbol, CheckMark.c_DefUncheckedSymbol),
					(r, o) => o._uncheckedSymbol = r.ReadChar());
				RegisterProp(c_IndeterminateSymbol,
					(w, o) => w.WriteChar(c_IndeterminateSymbol, o._indeterminateSymbol, CheckMark.c_DefIndeterminateSymbol),
					(r, o) => o._indeterminateSymbol = r.ReadChar());
				RegisterProp(c_CheckedImage,
					(w, o) =>
					{
						// A null image is simply not written, so on load that key is absent and
						// the field keeps its current value.
						if (o._checkedImage != null)
							w.WriteObject(c_CheckedImage, o._checkedImage, false, false);
					},
					(r, o) =>
					{
						// The reader always allocates a fresh holder, so a loaded image replaces
						// any earlier holder rather than updating it.
						o._checkedImage = new PictureHolder();
						r.ReadObject(o._checkedImage, null);
					});
				RegisterProp(c_UncheckedImage,
					(w, o) =>
					{
						if (o._uncheckedImage != null)
							w.WriteObject(c_UncheckedImage, o._uncheckedImage, false, false);
					},
					(r, o) =>
					{
						o._uncheckedImage = new PictureHolder();
						r.ReadObject(o._uncheckedImage, null);
					});
				RegisterProp(c_IndeterminateImage,
					(w, o) =>
					{
						if (o._indeterminateImage != null)
							w.WriteObject(c_IndeterminateImage, o._indeterminateImage, false, false);
					},
					(r, o) =>
					{
						o._indeterminateImage = new PictureHolder();
						r.ReadObject(o._indeterminateImage, null);
					});
				RegisterProp(c_Font,
					(w, o) =>
					{
						// Uses the same test as ShouldSerialize, so a font left at its default is
						// not saved. The reader fills the existing _font.
						if (o.ShouldSerializeFont())
							w.WriteFont(c_Font, o._font);
					},
					(r, o) => r.ReadFont(o._font));
			}
		}

		/// <summary>
		/// FontHolder whose default is a 9-point WingDings font, built with a null base argument.
		/// </summary>
		private class CheckMarkFontHolder : FontHolder
		{
			private const string c_DefFontName = "WingDings";
			private const float c_DefFontSize = 9f;
			/// <summary>
			/// Created once when the type initializes and shared by every CheckMarkFontHolder.
			/// </summary>
			private static readonly System.Drawing.Font DefFont = new System.Drawing.Font(c_DefFontName, c_DefFontSize);

			public CheckMarkFontHolder()
				: base(null)
			{
			}

			internal override System.Drawing.Font GetDefaultFont()
			{
				return DefFont;
			}
		}

		#endregion

		/// <summary>
		/// Built once by a static initializer and returned by GetPropsTable for every instance.
		/// </summary>
		private static readonly PropsTable s_PropsTable = new PropsTable();
	}
}
