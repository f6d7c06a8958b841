/*
 * Describes how chart gridlines are drawn: by default a dashed light-gray line one unit wide,
 * hidden until Visible is set, with spacing in data units that is either calculated automatically
 * or fixed. Setters call NotifyChanges so the owner can react, and _createPen yields no pen while
 * the grid is hidden.
 */
using System.Drawing.Drawing2D;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Windows.Serialization;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.DorviRo
{
	#region Generate Header...

	[TypeConverter(typeof(C1.Win.DorviRoBase.HiddenPropsTypeConverter))]
	public class ChartGridStyle : ChartLineStyle
	{
		/// <summary>
		/// Kept apart from the base class's m_visible; it drives Visible, IsDefault and whether
		/// _createPen returns a pen, and it starts false.
		/// </summary>
		internal bool visibleFlag;
		internal double spacing;
		#region Generate Body...
		private void _generateStaticData()
		{
			m_Pattern = m_patternMinor = LinePatternEnum.Dash;

			m_color = Color.LightGray;
			m_width = 1;
			m_visible = true;
		}

		internal bool autoSpace = true;

		internal ChartGridStyle()
		{
			this._generateStaticData();
		}

		internal ChartGridStyle(iNotifyChanges owner) : base(owner)
		{
			this._generateStaticData();
		}

		/// <summary>
		/// True only when every setting matches the values from _generateStaticData and the field
		/// defaults; any change, such as a width of 2, makes it false.
		/// </summary>
		internal bool IsDefault
		{
			get
			{
				return (!visibleFlag && autoSpace && spacing == 0 && m_Pattern == LinePatternEnum.Dash && m_patternMinor == LinePatternEnum.Dash && !ShouldSerializeColor() && m_width == 1);
			}
		}

		[C1Description("Gets or sets the gridline visibility.")]
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[System.ComponentModel.DefaultValue(false)]
		[XmlAttribute]
		public bool Visible
		{
			get
			{
				return visibleFlag;
			}
			set
			{
				visibleFlag = value;
				NotifyChanges();
			}
		}

		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[XmlAttribute]
		[System.ComponentModel.DefaultValue(0d)]
		[C1Description("Gets or sets gridline spacing in data coordinate units.")]
		public double Spacing
		{
			get
			{
				return this.spacing;
			}
			set
			{
				if (value != this.spacing)
				{
					this.spacing = value;
					// Only a style with an owner turns off automatic spacing, so setting Spacing
					// on a style without an owner leaves autoSpace as it was.
					if (this.m_owner != null)
					{
						autoSpace = false;
					}
					NotifyChanges();
				}
			}
		}

		[XmlAttribute]
		[C1Description("Gets or sets automatic gridline spacing calculation.")]
		[DefaultValue(true), RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public bool AutoSpace
		{
			get
			{
				return autoSpace;
			}
			set
			{
				autoSpace = value;
				NotifyChanges();
			}
		}

		public override Color Color
		{
			get
			{
				return base.Color;
			}
			set
			{
				base.Color = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeColor()
		{
			return m_color != Color.LightGray;
		}

		public override LinePatternEnum Pattern
		{
			get
			{
				return base.Pattern;
			}
			set
			{
				base.Pattern = value;
			}
		}


		/// <summary>
		/// Returns null when hidden, so callers must handle a missing pen; the caps are cleared on
		/// the base pen before it is returned.
		/// </summary>
		internal override Pen _createPen()
		{
			if (visibleFlag)
			{
				Pen pen = base._createPen();
				if (pen != null)
				{
					pen.StartCap = LineCap.NoAnchor;
					pen.EndCap = LineCap.NoAnchor;			
				}
				return pen;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// For a hidden, automatically spaced grid with spacing 0 the result is "AutoSpace," then
		/// the base text, then ",Spacing=0, Not Visible".
		/// </summary>
		public override string ToString()
		{
			string temp = string.Empty;
			if(this.autoSpace)
				temp = "AutoSpace";
			else
				temp = "ManualSpacing";
			temp = temp + "," + base.ToString() + ",Spacing=" + this.spacing.ToString() + ",";
			if(!this.visibleFlag)
				temp += " Not ";
			temp += "Visible";
			return temp;
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string[] GetHiddenProperties()
		{
			// Forces the base visibility field on each time the hidden property list is requested,
			// whatever the gridline's own Visible value is.
			this.m_visible = true;
			return base.GetHiddenProperties();
		}
		#endregion
	}
	#endregion
}
