/*
 * Holds the background color, foreground color and font for one field, kept as attributes of a
 * Style object from the static context in FieldStyleCollection. Each value is either inherited or
 * local: a flag per value starts true and its setter clears it. While the flag is true and a
 * Parent exists, the getter returns the parent's value. FieldStyleCollection assigns Parent and
 * calls InheritFrom, which copies values set on the All style into this one without marking them
 * as set. Only locally set values are cloned, written by WriteXml and restored by ReadXml, which
 * goes through the public setters.
 */
using System;
using C1.Win.BrateTra.Util.Styles;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Security.Permissions;
using C1.Win.BrateTra.Util;
using System.ComponentModel.Design.Serialization;
using System.Xml;
using C1.Win.RenvaLin.Localization;

namespace C1.Win.RenvaLin
{
	[TypeConverter(typeof(FieldStyleConverter))]
	public class FieldStyle : INotifyPropertyChanged, IDisposable, ICloneable
	{
        #region Private Fields

		/// <summary>
		/// True means the value comes from Parent when there is one. Only the matching setter
		/// changes it, and nothing ever sets it back to true.
		/// </summary>
		private bool inheritBackColor = true;
		private bool inheritForeColor = true;
		private bool inheritFont = true;
		private StyleField styleField;
		private string customFieldName;
		private Style style;
		private FieldStyle parent;
		private FieldStyleCollection owner;
        #endregion

        #region Constructor

		/// <summary>
		/// Takes a fresh Style from the shared context; Dispose removes it again.
		/// </summary>
		public FieldStyle()
		{
			style = FieldStyleCollection.CreateStyle();
		}

		public FieldStyle(StyleField @field, string fieldName) : this()
		{
			styleField = @field;
			customFieldName = fieldName;
		}

		/// <summary>
		/// Wraps an existing Style instead of creating one.
		/// </summary>
		internal FieldStyle(Style style, StyleField field, string fieldName)
		{
			this.style = style;
			styleField = field;
			customFieldName = fieldName;
		}
        #endregion

        #region Public Members

		[C1Description("FieldStyle.Field", "Specifies the field that is applied.")]
		[DefaultValue(StyleField.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StyleField Field
		{
			get
			{
				return styleField;
			}
			set
			{
				styleField = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("FieldStyle.FieldName", "Specifies the name of field when Field is StyleField.Custom.")]
		public string FieldName
		{
			get
			{
				return customFieldName;
			}
			set
			{
				customFieldName = value;
			}
		}

		[C1Description("FieldStyle.BackColor", "Specifies the background color of the cell that represents the field.")]
		public Color BackColor
		{
			get
			{
				if (this.inheritBackColor && (this.parent != null))
				{
					return this.parent.BackColor;
				}
				return this.GetColor("BackColor");
			}
			set
			{
				// Compares the new value with this object's own stored color, not the inherited
				// one. No event is raised when the stored color is already equal.
				if (this.GetColor("BackColor") != value)
				{
					this.SetColor("BackColor", value);
					this.inheritBackColor = false;
					this.RaisePropertyChanged("BackColor");
				}
			}
		}

		private bool ShouldSerializeBackColor()
		{
			return this.IsBackColorSet();
		}

		[C1Description("FieldStyle.ForeColor", "Specifies the foreground color of the cell that represents the field.")]
		public Color ForeColor
		{
			get
			{
				if (this.inheritForeColor && (this.parent != null))
				{
					return this.parent.ForeColor;
				}
				return this.GetColor("ForeColor");
			}
			set
			{
				if (this.GetColor("ForeColor") != value)
				{
					this.SetColor("ForeColor", value);
					this.inheritForeColor = false;
					this.RaisePropertyChanged("ForeColor");
				}
			}
		}

		private bool ShouldSerializeForeColor()
		{
			return this.IsForeColorSet();
		}

		[C1Description("FieldStyle.Font", "Specifies the font of the cell that represents the field.")]
		public Font Font
		{
			get
			{
				if (this.inheritFont && (this.parent != null))
				{
					return this.parent.Font;
				}
				return (Font)this.style.GetAttribute("Font");
			}
			set
			{
				// Unlike the color setters, this setter always stores the font, clears the inherit
				// flag and raises PropertyChanged, even when the font is the same.
				this.style.SetAttribute("Font", value);
				this.inheritFont = false;
				this.RaisePropertyChanged("Font");
			}
		}

		private bool ShouldSerializeFont()
		{
			return this.IsFontSet();
		}
		#endregion

        #region Internal Members

		internal FieldStyleCollection Owner
		{
			get
			{
				return this.owner;
			}
			set
			{
				this.owner = value;
			}
		}

		internal FieldStyle Parent
		{
			get
			{
				return this.parent;
			}
			set
			{
				this.parent = value;
			}
		}

		internal Style Style
		{
			get
			{
				return this.style;
			}
		}

		internal string StyleName
		{
			get
			{
				return this.style.GetName();
			}
		}
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Methods

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, e);
			}
		}

		internal void RaisePropertyChanged(string propertyName)
		{
			this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}
        #endregion
        #region IDisposable Members

		/// <summary>
		/// Disposes the font only when it was set locally and is not a system font, so an inherited
		/// font is never disposed here. The Style is then removed from its context and emptied.
		/// </summary>
		public void Dispose()
		{
			Font font = this.Font;
			if (this.IsFontSet() && !font.IsSystemFont)
			{
				font.Dispose();
			}
			this.style.GetContext().RemoveStyle(this.style);
			this.style.Clear();
		}
        #endregion

        #region ICloneable Members

        public object Clone()
		{
			// The copy gets its own Style and a cloned Font, because Dispose on either object may
			// dispose a locally set font. Parent, Owner and inherited values are not copied.
			FieldStyle @style = new FieldStyle(FieldStyleCollection.CreateStyle(), this.styleField, this.customFieldName);
			if (this.IsBackColorSet())
			{
				@style.BackColor = this.BackColor;
			}
			if (this.IsForeColorSet())
			{
				@style.ForeColor = this.ForeColor;
			}
			if (this.IsFontSet())
			{
				@style.Font = (Font)this.Font.Clone();
			}
			return @style;
		}

        #endregion

        #region Private Methods

        /// <summary>
        /// A value counts as set only when the Style holds it and it was assigned locally. Values
        /// copied in by InheritFrom are stored but still flagged as inherited.
        /// </summary>
        internal bool IsBackColorSet()
		{
			if (this.HasAttribute("BackColor"))
			{
				return !this.inheritBackColor;
			}
			return false;
		}

		internal bool IsForeColorSet()
		{
			if (this.HasAttribute("ForeColor"))
			{
				return !this.inheritForeColor;
			}
			return false;
		}

		internal bool IsFontSet()
		{
			if (this.HasAttribute("Font"))
			{
				return !this.inheritFont;
			}
			return false;
		}

		/// <summary>
		/// Copies the source's locally set values into this Style only where this object still
		/// inherits. The inherit flags stay true, so the copied values are neither serialized nor
		/// cloned.
		/// </summary>
		internal void InheritFrom(FieldStyle source)
		{
			if (this.inheritBackColor && source.IsBackColorSet())
			{
				this.SetColor("BackColor", source.BackColor);
			}
			if (this.inheritForeColor && source.IsForeColorSet())
			{
				this.SetColor("ForeColor", source.ForeColor);
			}
			if (this.inheritFont && source.IsFontSet())
			{
				this.style.SetAttribute("Font", source.Font);
			}
		}

		private bool HasAttribute(string name)
		{
			return this.style.HasAttribute(name);
		}

		private Color GetColor(string name)
		{
			// The stored attribute is the SolidBrush written by SetColor. A stored color equal to
			// the nearest displayable Control color is reported as SystemColors.Control, so that
			// system color survives a set-then-get round trip.
			Color control = ((SolidBrush)this.style.GetAttribute(name)).Color;
			if (control == this.GetNearestColor(SystemColors.Control))
			{
				control = SystemColors.Control;
			}
			return control;
		}

		private Color GetNearestColor(Color color)
		{
			// Opaque colors come back unchanged. Other colors are matched against the screen's
			// device context, opened with Graphics.FromHwnd(IntPtr.Zero), after asserting the
			// unmanaged-code permission.
			if (color.A == 0xff)
			{
				return color;
			}
			SecurityPermission permission = new SecurityPermission(SecurityPermissionFlag.UnmanagedCode); 
			permission.Assert();

            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                return graphics.GetNearestColor(color);
            }
		}

		private void SetColor(string name, Color color)
		{
			if (color.Equals(SystemColors.Control))
			{
				color = this.GetNearestColor(color);
			}
			// System colors use the shared brushes from SystemBrushes; any other color gets a new
			// SolidBrush.
			Brush brush = color.IsSystemColor ? SystemBrushes.FromSystemColor(color) : new SolidBrush(color); 
			this.style.SetAttribute(name, brush);
		}

		internal void WriteXml(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);
			// The field name is written only for custom fields, and each color or font only when
			// set locally, so inherited values are not persisted.
			XmlAttributeHelper.WriteAttribute<StyleField>(writer, "field", this.Field, StyleField.All);
			if (this.Field == StyleField.CustomField)
			{
				writer.WriteAttributeString("fieldName", this.FieldName);
			}
			if (this.ShouldSerializeBackColor())
			{
				writer.WriteAttributeString("backColor", GanttHelpers.ColorToString(this.BackColor));
			}
			if (this.ShouldSerializeForeColor())
			{
				writer.WriteAttributeString("foreColor", GanttHelpers.ColorToString(this.ForeColor));
			}
			if (this.ShouldSerializeFont())
			{
				writer.WriteAttributeString("font", GanttHelpers.FontToString(this.Font));
			}
			writer.WriteEndElement();
		}

		internal void ReadXml(XmlNode node)
		{
			// Values go through the public setters, so every attribute present becomes a local
			// value and raises PropertyChanged, while absent attributes leave current values
			// alone. An empty fieldName keeps the previous custom name.
			this.Field = XmlAttributeHelper.ReadAttribute<StyleField>(node, "field", StyleField.All);
			string text = string.Empty;
			if (this.Field == StyleField.CustomField)
			{
				text = XmlAttributeHelper.ReadAttribute(node, "fieldName", string.Empty);
				if (text.Length > 0)
				{
					this.customFieldName = text;
				}
			}
			text = XmlAttributeHelper.ReadAttribute(node, "backColor", string.Empty);
			if (text.Length > 0)
			{
				this.BackColor = GanttHelpers.StringToColor(text);
			}
			text = XmlAttributeHelper.ReadAttribute(node, "foreColor", string.Empty);
			if (text.Length > 0)
			{
				this.ForeColor = GanttHelpers.StringToColor(text);
			}
			text = XmlAttributeHelper.ReadAttribute(node, "font", string.Empty);
			if (text.Length > 0)
			{
				this.Font = GanttHelpers.StringToFont(text);
			}
        }
        #endregion
    }
}
