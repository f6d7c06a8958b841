/*
 * Supplies property-grid support for a navigation bar control's style objects. A converter shows
 * any object as its short type name in parentheses and refuses conversion from strings. An
 * abstract base style keeps a reference to its owning control and implements ICustomTypeDescriptor
 * so that nested style properties with no child properties are hidden. The concrete grip, panel
 * header and section header styles follow one pattern: setters ignore unchanged or out-of-range
 * values, store the new value, ask the owner to lay out again, then raise the owner's
 * style-changed notification. ShouldSerialize and ResetStyle in each subclass add their own fields
 * to the base class result.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Globalization;
using C1.Win.Localization;
using C1.Win.CalviNix.Designers;
using C1.Util;
using System.Security.Permissions;
using C1.Util.Win;
using System.Media;
#pragma warning disable 1591

namespace C1.Win.CalviNix
{
	// auxiliary generic type converter,
	// used to prevent from calling System.ComponentModel.ExpandableObjectConverter.ConvertToString()
	class C1GenericExpandableConverter : ExpandableObjectConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// don't convert from string to avoid calling TypeConverter for the
			// CalviNixDock.ToolWindowBounds collection when XmlSerializer is used.
			if (sourceType == typeof(string))
				return false;
			// Source types other than string use the ExpandableObjectConverter rules.
			return base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture,
			object value, Type destinationType)
		{
			// The text is the runtime type's name after its last dot. For example,
			// "System.Drawing.Font" becomes "(Font)". A nested type gives "Outer+Inner", so it
			// becomes "(Outer+Inner)".
			if (destinationType == typeof(string) && value != null)
			{
				string s = value.GetType().ToString();
				int p = s.LastIndexOf('.');
				if (p != -1) {
					s = s.Substring(p + 1);
				}
				return "(" + s + ")";
			}
			// A null value, or any destination type other than string, goes to the base converter.
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	#region NavBar Styles
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public abstract class NavBarBaseStyle : ICustomTypeDescriptor
	{
		internal enum StyleKind
		{
			Main,
			Item,
			Button,
			Group,
			SectionHeader,
			PanelHeader,
			Grip,
		}

		/// <summary>
		/// RaiseStyleChanged checks this field for null. Renderer, ShouldSerialize(Color) and
		/// FilterMembers use it directly.
		/// </summary>
		private C1NavBar _owner = null;

		internal NavBarBaseStyle(C1NavBar owner)
		{
			_owner = owner;
		}

		protected C1NavBar Owner {
			get { return _owner; }
		}

		internal LinkRendererBase Renderer {
			get { return _owner.Renderer; }
		}


		/// <summary>
		/// A color is written out only when it is set (not Color.Empty) and the owner, cast to
		/// IThemeElement, returns false from Style().
		/// </summary>
		protected bool ShouldSerialize(Color field)
		{
			return !field.Equals(Color.Empty) && !((C1.Win.C1Themes.Shared.IThemeElement)Owner).Style();
		}

		protected void RaiseStyleChanged() {
			if (_owner != null) {
				_owner.OnStyleChanged();
			}
		}

		internal abstract bool ShouldSerialize();
		internal abstract void ResetStyle();

		#region States
		/// <summary>
		/// SectionHeader, PanelHeader and Grip have no case here and fall through to
		/// GlyphState.Default.
		/// </summary>
		internal static GlyphState ToAppearance(StyleKind kind)
		{
			switch (kind)
			{
				case StyleKind.Item:
					return GlyphState.Selected;
				case StyleKind.Button:
					return GlyphState.Hot;
				case StyleKind.Main:
					return GlyphState.Normal;
				case StyleKind.Group:
					return GlyphState.Pressed;
			}
			return GlyphState.Default;
		}
		#endregion

		/// <summary>
		/// Gives the runtime type's short name, for example "(NavBarGripStyle)" for a grip style.
		/// </summary>
		public override string ToString()
		{
			return "(" + this.GetType().Name + ")" ;
		}
		#region ICustomTypeDescriptor implementation
		/// <summary>
		/// Returns filtered members
		/// </summary>
		internal virtual PropertyDescriptorCollection GetFilteredProps(PropertyDescriptorCollection pdc) { return pdc; }

		/// <summary>
		/// Passing true makes TypeDescriptor skip this object's own ICustomTypeDescriptor, so the
		/// delegating calls do not come back here.
		/// </summary>
		TypeConverter ICustomTypeDescriptor.GetConverter()
		{
			return TypeDescriptor.GetConverter(this, true);
		}
		EventDescriptor ICustomTypeDescriptor.GetDefaultEvent()
		{
			return TypeDescriptor.GetDefaultEvent(this, true);
		}
		PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty()
		{
			return TypeDescriptor.GetDefaultProperty(this, true);
		}
		object ICustomTypeDescriptor.GetEditor(Type editorBaseType)
		{
			return TypeDescriptor.GetEditor(this, editorBaseType, true);
		}
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes)
		{
			return TypeDescriptor.GetEvents(this, attributes, true);
		}
		EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
		{
			return TypeDescriptor.GetEvents(this, true);
		}
		/// <summary>
		/// Only the two property queries change the standard result, through FilterMembers.
		/// </summary>
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes)
		{
			return FilterMembers(TypeDescriptor.GetProperties(this, attributes, true));
		}
		PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties()
		{
			return FilterMembers(TypeDescriptor.GetProperties(this, true));
		}
		object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd)
		{
			return this;
		}
		AttributeCollection ICustomTypeDescriptor.GetAttributes()
		{
			return TypeDescriptor.GetAttributes(this, true);
		}
		string ICustomTypeDescriptor.GetClassName()
		{
			return TypeDescriptor.GetClassName(this, true);
		}
		string ICustomTypeDescriptor.GetComponentName()
		{
			return TypeDescriptor.GetComponentName(this, true);
		}
		#endregion

		/// <summary>
		/// Walks up the base-type chain and returns true when the property's type is
		/// NavBarBaseStyle or derives from it.
		/// </summary>
		bool _NeedsGetPropsFilter(Type type)
		{
			for (Type k = type; k != null; k = k.BaseType)
			{
				if (k == typeof(NavBarBaseStyle))
					return true;
			}
			return false;
		}
		/// <summary>
		/// While the owner is initializing, the full collection is returned unchanged. Otherwise,
		/// properties that are not styles are always kept. A style-typed property is kept only if
		/// its current value has at least one child property. The result then goes through the
		/// virtual GetFilteredProps hook, which by default returns it as is.
		/// </summary>
		PropertyDescriptorCollection FilterMembers(PropertyDescriptorCollection originalPdc)
		{
			if (Owner.Initializing)
				return originalPdc;

			// keep members with non empty sub members or are not a NavBarBaseStyle
			List<PropertyDescriptor> pdList = new List<PropertyDescriptor>();
			foreach (PropertyDescriptor pd in originalPdc)
			{
				if (!_NeedsGetPropsFilter(pd.PropertyType))
				{
					pdList.Add(pd);
					continue;
				}
				PropertyDescriptorCollection pChildlds = pd.GetChildProperties(pd.GetValue(this));
				if (pChildlds.Count > 0)
					pdList.Add(pd);
			}
			PropertyDescriptorCollection filteredPdc = new PropertyDescriptorCollection(pdList.ToArray());
			return this.GetFilteredProps(filteredPdc);
		}
	}

	/// <summary>
	/// Grip style with a default height of 9 and zero margins. The constructor calls ResetStyle
	/// after the base constructor has run.
	/// </summary>
	public class NavBarGripStyle : NavBarButtonStyle
	{
		#region Private members
		int _height = 9;
		Padding _margins = new Padding(0);
		#endregion

		public NavBarGripStyle(C1NavBar owner)
			:base(owner, StyleKind.Grip)
		{
			ResetStyle();
		}
		#region Public members
		/// <summary>
		/// Gets or sets the height of the grip.
		/// </summary>
		[DefaultValue(9)]
		public int Height
		{
			get { return _height; }
			set
			{
				// Any int is accepted. An equal value skips both the layout and the notification.
				if (!_height.Equals(value))
				{
					_height = value;
					Owner.PerformLayout(true);
					RaiseStyleChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the margins of the grip.
		/// </summary>
		public Padding Margins
		{
			get { return _margins; }
			set
			{
				if (!_margins.Equals(value))
				{
					_margins = value;
					Owner.PerformLayout(true);
					RaiseStyleChanged();
				}
			}
		}
		#endregion
		#region Serialization
		/// <summary>
		/// Gets a value that indicates whether should serialize or reset grip panel margins.
		/// </summary>
		protected internal bool ShouldSerializeMargins()
		{
			// Margins are serialized only when they differ from an all-zero Padding.
			return !_margins.Equals(new Padding(0));
		}

		#endregion
		internal override bool ShouldSerialize()
		{
			// Any one difference is enough. For example, a height of 12 with default margins still
			// returns true.
			return _height != 9 || ShouldSerializeMargins() || base.ShouldSerialize();
		}

		/// <summary>
		/// Writes the fields directly instead of using the setters, so resetting triggers no layout
		/// and no style-changed notification from these two fields.
		/// </summary>
		internal override void ResetStyle()
		{
			_height = 9;
			_margins = new Padding(0);
			base.ResetStyle();
		}
	}

	/// <summary>
	/// Header style for the active panel. The base gets a default height of 24 and two fonts that
	/// all instances share.
	/// </summary>
	public class NavBarPanelHeaderStyle : NavBarHeaderStyle
	{
		#region Private members
		private Image _image = null;
		private Color _imageColor = Color.Empty;
		#endregion
		#region Default fonts
		/// <summary>
		/// Static fonts, so every panel header style instance refers to the same two Font objects.
		/// </summary>
		static Font _dfPanelHeaderFont = new Font("Arial", 12, FontStyle.Bold);
		static Font _dfPanelHeadercaptionFont = new Font("Tahoma", 8, FontStyle.Regular);
		#endregion
		internal NavBarPanelHeaderStyle(C1NavBar owner)
			:base(owner, StyleKind.PanelHeader, _dfPanelHeaderFont, _dfPanelHeadercaptionFont, 24)
		{
			ResetStyle();
		}
		#region Public members
		/// <summary>
		/// Gets or sets the panel header height
		/// </summary>
		public override int Height
		{
			get { return base.Height; }
			set {
				// Only values strictly between 0 and the owner's height are stored. With an owner
				// 300 pixels tall, 40 is accepted, while 0 or 300 are ignored without an error.
				if (base.Height != value && value > 0 && value < Owner.Height)
				{
					base.Height = value;
					Owner.PerformLayout(true);
					RaiseStyleChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the image that is displayed on the header of the active panel.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(CommandStrings), "C1NavBar.PanelHeaderImage", "Gets or sets the image that is displayed on the header of the active panel.")]
		[C1.Win.Localization.C1Category(typeof(CommandStrings), "Appearance")]
		[DefaultValue(null)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Image Image
		{
			get { return _image; }
			set
			{
				if (_image != value)
				{ 
					// When a transparent color is set, a bitmap that is not an icon has that color
					// made transparent in place. Bitmap.MakeTransparent modifies the caller's
					// bitmap object.
					if (value is Bitmap && _imageColor != Color.Empty)
					{
						Bitmap bm = value as Bitmap;
						if (bm.RawFormat.Guid != ImageFormat.Icon.Guid)
							bm.MakeTransparent(_imageColor);
						value = bm;
					}
					_image = value;
					// The owner is told the image changed before the style-changed notification.
					Owner.OnImageSizeChanged();
					RaiseStyleChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the color to treat as transparent in PanelHeaderImage images.
		/// </summary>
		[C1.Win.Localization.C1Description(typeof(CommandStrings), "C1NavBar.PanelHeaderImageTransparentColor", "Gets or sets the color to treat as transparent in PanelHeaderImage images.")]
		[C1.Win.Localization.C1Category(typeof(CommandStrings), "Appearance")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public Color ImageTransparentColor
		{
			get { return _imageColor; }
			set
			{
				if (_imageColor != value)
				{
					_imageColor = value;
					// A non-empty color is applied to the current bitmap at once. Setting
					// Color.Empty later does not restore pixels that were already made
					// transparent.
					if (value != Color.Empty)
					{
						Bitmap bm = _image as Bitmap;
						if (bm != null && bm.RawFormat.Guid != ImageFormat.Icon.Guid)
							bm.MakeTransparent(_imageColor);
					}
					Owner.OnImageSizeChanged();
					RaiseStyleChanged();
				}
			}
		}
		#endregion
		#region Private helpers
		internal bool HasImageTransparentColor()
		{
			return _imageColor != Color.Empty;
		}
		#endregion

		internal override bool ShouldSerialize()
		{
			return _image != null || HasImageTransparentColor() || base.ShouldSerialize();
		}

		/// <summary>
		/// The image field is cleared directly, but the color goes through its setter. If a color
		/// was set, the owner gets OnImageSizeChanged and a style-changed notification. During
		/// construction the color is already Empty, so the setter does nothing.
		/// </summary>
		internal override void ResetStyle()
		{
			_image = null;
			ImageTransparentColor = Color.Empty;
			base.ResetStyle();
		}
	}

	/// <summary>
	/// Section header style with a default height of 17. The same static font is passed for both
	/// font slots.
	/// </summary>
	public class NavBarSectionHeaderStyle : NavBarHeaderStyle
	{
		private static Font _dfSectionHeaderFont = new Font("Tahoma", 8, FontStyle.Regular);
		private int _indent = 5;

		internal NavBarSectionHeaderStyle(C1NavBar owner)
			:base(owner, StyleKind.SectionHeader, _dfSectionHeaderFont, _dfSectionHeaderFont, 17)
		{
		}

		#region Public members
		/// <summary>
		/// Gets or sets the panel header height.
		/// </summary>
		public override int Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				// Accepts values above 5 and below half the owner's height, using integer
				// division. An owner 100 pixels tall allows 6 through 49. Each panel is laid out
				// before the owner.
				if (base.Height != value && value > 5 && value < Owner.Height / 2)
				{
					base.Height = value;
					for (int i = 0; i < Owner.Panels.Count; i++)
						Owner.Panels[i].PerformLayout();
					Owner.PerformLayout(false);
					RaiseStyleChanged();
				}
			}
		}
		/// <summary>
		/// Gets or sets the space before text caption in a section header.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(5)]
		[C1.Win.Localization.C1Category(typeof(CommandStrings), "Appearance")]
		[C1.Win.Localization.C1Description(typeof(CommandStrings), "C1NavBar.SectionHeaderIndent", "Gets or sets the space before text caption in a section header.")]
		public int Indent
		{
			get { return _indent; }
			set
			{
				// Accepts values from 1 up to one less than the owner's width.
				if (_indent != value && value > 0 && value < Owner.Width)
				{
					_indent = value;
					Owner.PerformLayout(false);
					RaiseStyleChanged();
				}
			}
		}
		#endregion

		internal override bool ShouldSerialize()
		{
			return _indent != 5 || base.ShouldSerialize();
		}

		/// <summary>
		/// Restores only the indent, then defers to the base. The constructor does not call this
		/// method; the default of 5 comes from the field initializer.
		/// </summary>
		internal override void ResetStyle()
		{
			_indent = 5;
			base.ResetStyle();
		}
	}

	#endregion
}
