using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.TalleRen.Util
{
	/// <summary>
	/// this encapsulates a Font and and allows you to manage it independently
	/// Used on design time to keep a reference to the font while the user
	/// is working on the object, so the actual font is only changed on OK
	/// or Apply and not with every small change while editing
	/// NOTE: this works around .NET bugs that prevent us from setting Font properties
	/// w/o the runtime serializer complaining if the font has not changed.
	/// </summary>
	[Editor(typeof(FontHolderEditor), typeof(UITypeEditor))]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class FontHolder
	{
		internal Font _font;
		internal IFontOwner _owner;

		internal FontHolder(IFontOwner owner, Font font) 
		{ 
			_owner = owner;
			_font = font;
		}

		internal FontHolder(IFontOwner owner) 
		{ 
			_owner = owner;
			// This owner-bound holder defaults to Arial 9 points.
			_font = new Font("Arial", 9);
		}

		/// <summary>
		/// Initializes a new instance of the FontHolder class.
		/// </summary>
		/// <param name="font">The System.Drawing.Font object from which to create this FontHolder.</param>
		public FontHolder(Font font) 
		{
			_font = font;
		}

		/// <summary>
		/// Converts a C1.TalleRen.Util.FontHolder to a System.Drawing.Font implicitly.
		/// </summary>
		/// <param name="fontHolder">An instance of FontHolder</param>
		/// <returns>The System.Drawing.Font encapsulated by the C1.TalleRen.Util.FontHolder.</returns>
		public static implicit operator Font(FontHolder fontHolder)
		{
			// A null holder throws here rather than converting to a null Font.
			return fontHolder.Font;
		}

		/// <summary>
		/// Converts a System.Drawing.Font to a C1.TalleRen.Util.FontHolder implicitly.
		/// </summary>
		/// <param name="f">The System.Drawing.Font to convert.</param>
		/// <returns>A C1.TalleRen.Util.FontHolder equivalent to the specified System.Drawing.Font.</returns>
		public static implicit operator FontHolder(Font f)
		{
			// A holder made from a Font has no owner, so later edits notify no one.
			return new FontHolder(null, f);
		}

		// toggle one style bit
		private FontStyle GetStyle(FontStyle s, bool on)
		{
			// styles are a flags enumeration
			return (on) ? _font.Style | s : (_font.Style & ~(s));
		}

		// set font and invalidate owner
		private void SetFont(Font f)
		{
			_font = f;
			// Every property setter builds a new Font and never changes the existing one, so the
			// owner sees each change only through this callback.
			if (_owner != null)
			{
				_owner.OnFontChanged();
			}
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		/// <returns>A string that represents the current C1.TalleRen.Util.FontHolder.</returns>
		public override string ToString()
		{
			if (_font == null)
				return "null";

			return String.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}, {1}pt, {2}", _font.Name, _font.Size, _font.Style);
		}

		//---------------------------------------------------------
		#region object model

		/// <summary>
		/// Gets or sets an encapsulated System.Drawing.Font.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public Font Font
		{
			get { return _font; }
			set { SetFont(value); }
		}

		/// <summary>
		/// Gets or sets the name of the font.
		/// </summary>
		public string Name
		{
			get { return _font.Name; }
			set
			{
				// Fonts are always recreated from the current name, size and style; unit and
				// character set are not carried over, except by the GdiCharSet setter.
				C1.Util.Win.Win32.FixFPU();
				SetFont(new System.Drawing.Font(value, Size, _font.Style));
			}
		}

		/// <summary>
		/// Gets or sets the size of the font, measured in points.
		/// </summary>
		public float Size
		{
			get { return _font.Size; }
			set
			{
				C1.Util.Win.Win32.FixFPU();
				SetFont(new System.Drawing.Font(Name, value, _font.Style));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this encapsulated System.Drawing.Font is bold.
		/// </summary>
		[DefaultValue(false)]
		public bool Bold
		{
			get { return _font.Bold; }
			set
			{
				C1.Util.Win.Win32.FixFPU();
				SetFont(new System.Drawing.Font(Name, Size, GetStyle(FontStyle.Bold, value)));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this encapsulated System.Drawing.Font is italic.
		/// </summary>
		[DefaultValue(false)]
		public bool Italic
		{
			get { return _font.Italic; }
			set
			{
				C1.Util.Win.Win32.FixFPU();
				SetFont(new System.Drawing.Font(Name, Size, GetStyle(FontStyle.Italic, value)));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this encapsulated System.Drawing.Font is underlined.
		/// </summary>
		[DefaultValue(false)]
		public bool Underline
		{
			get { return _font.Underline; }
			set
			{
				C1.Util.Win.Win32.FixFPU();
				SetFont(new System.Drawing.Font(Name, Size, GetStyle(FontStyle.Underline, value)));
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this encapsulated System.Drawing.Font is strikethrough.
		/// </summary>
		[DefaultValue(false)]
		public bool Strikethrough
		{
			get { return _font.Strikeout; }
			set
			{
				C1.Util.Win.Win32.FixFPU();
				SetFont(new System.Drawing.Font(Name, Size, GetStyle(FontStyle.Strikeout, value)));
			}
		}
		/// <summary>
		/// Gets or sets the GDI character set of this font.
		/// </summary>
		public byte GdiCharSet
		{
			get { return _font.GdiCharSet; }
			set
			{
				C1.Util.Win.Win32.FixFPU();
				// The size is taken as points when the character set is set.
				SetFont(new Font(Name, Size, _font.Style, GraphicsUnit.Point, value));
			}
		}
		#endregion
	}


	/// <summary>
	/// FontHolderEditor provides a UITypeEditor for C1.TalleRen.Util.FontHolder objects.
	/// This way, the FontDialog is shown on design-time when editing
	/// properties of such fonts.
	/// </summary>
	internal class FontHolderEditor : UITypeEditor
	{
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The modal dialog is offered only when there is an instance being edited; otherwise
			// the default style applies and the value is returned unchanged.
			return (context == null || context.Instance == null) ? 
				base.GetEditStyle(context) : UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(
			ITypeDescriptorContext context,
			IServiceProvider provider,
			object value)
		{
			if (context == null || context.Instance == null)
				return value;

			FontHolder fontHolder = value as FontHolder;
			using (FontDialog dlg = new FontDialog())
			{
				dlg.AllowVerticalFonts = false;
                dlg.Font = (fontHolder != null) ? fontHolder.Font : Control.DefaultFont;
				if (dlg.ShowDialog() == DialogResult.OK)
					fontHolder = new FontHolder(null, dlg.Font);
			}

			return fontHolder;
		}
	}
}
