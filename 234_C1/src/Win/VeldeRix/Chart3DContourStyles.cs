/*
 * Pairs a contour style collection with its color collection and links them in the constructor.
 * Through that link, color edits rebuild the styles, and the styles read their gradient from the
 * colors. ColorSet reports Custom whenever the styles differ from their defaults, and setting it
 * loads the chosen colors and then rebuilds the styles. The ShouldSerialize methods keep default
 * colors and styles out of serialized output.
 */
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.DorviRoBase;

namespace C1.Win.VeldeRix
{
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Chart3DContourStyles
	{
		internal Chart3DContourStylesCollection StyleList = new Chart3DContourStylesCollection();
		internal Chart3DColorsCollection ColorList = new Chart3DColorsCollection();

		internal Chart3DContourStyles()
		{	
			// Both directions are set here; Chart3DColorsCollection calls ContourStyles.Rebuild
			// and would fail without this link.
			StyleList.GradientColors = ColorList;
			ColorList.ContourStyles = StyleList;
		}

		/// <summary>
		/// Gets colors collection for contour
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets colors collection for contour")]
		[SerializedType(typeof(Color))]
		public Chart3DColorsCollection Colors
		{
			get{return ColorList;}
		}

		public bool ShouldSerializeColors()
		{
			// Colors are written only when they form a custom set that is not the default
			// Black/Red pair; a predefined set is captured by the ColorSet value alone.
			return ColorSet == ColorSetEnum.Custom && (!ColorList.IsDefaultColors());
		}

		/// <summary>
		/// Gets or set first color for contour
		/// </summary>
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or set first color for contour")]
		internal Color Color1
		{
			get{return StyleList.StartColor;}
			set{StyleList.StartColor = value;}
		}

		/// <summary>
		/// Gets or set second color for contour
		/// </summary>
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or set second color for contour")]
		internal Color Color2
		{
			get{return StyleList.EndColor;}
			set{StyleList.EndColor = value;}
		}

		/// <summary>
		/// Gets contour style collection
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets contour style collection")]
		[DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		[SerializedType(typeof(Chart3DContourStyle))]		
		public Chart3DContourStylesCollection Styles
		{
			get{return StyleList;}
		}

		public bool ShouldSerializeStyles()
		{
			return (!StyleList.isDefault);
		}

		/// <summary>
		/// Gets or sets predefined colors for contour styles
		/// </summary>
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets predefined colors for contour styles")]
		[DefaultValue(ColorSetEnum.Custom)]
		public ColorSetEnum ColorSet
		{
			get
			{
				if(!StyleList.isDefault)
					return ColorSetEnum.Custom;
				return ColorList.ColorSet;
			}
			set
			{
				ColorList.ColorSet = value;
				// Rebuilds for any predefined set, or for Custom with at least two colors. Custom
				// with zero or one color leaves the styles untouched.
				if(value != ColorSetEnum.Custom || (value == ColorSetEnum.Custom && ColorList.Count>1))
					StyleList.Rebuild();
			}
		}

		internal ColorSetEnum ColorSetInternal
		{
			get
			{
				return ColorList.ColorSet;
			}
		}

		public void Reset()
		{
			ColorList.ResetColors();
			Styles.ResetStyles();
			// Each level drops its contourStyle reference, and then the owner is notified once.
			if(StyleList.Owner!=null && StyleList.Owner.Levels!=null)
			{
				foreach(Chart3DContourLevel level in StyleList.Owner.Levels)
					level.contourStyle = null;
				StyleList.Owner.NotifyChanges();
			}
		}

		public Chart3DContourStyle this[int i]
		{
			get{return Styles[i];}
		}
		internal bool EqualsDefault()
		{
			// True only when neither colors nor styles would be serialized and the reported set is
			// Custom.
			return (!ShouldSerializeColors() && !ShouldSerializeStyles() && ColorSet == ColorSetEnum.Custom);
		}
	}
}
