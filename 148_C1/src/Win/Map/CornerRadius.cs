/*
 * CornerRadius holds four corner radii as attributes named TopLeft, TopRight, BottomLeft and
 * BottomRight, and every setter rejects negative values. A shared static instance with all four
 * set to 0 is used as the base whenever no base is given. All reads and writes the four corners at
 * once. It reports -1 when the corners differ, and its serialize and reset helpers just combine
 * the per-corner ones.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace C1.Win.Map
{
	[TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class CornerRadius : StyleObject
	{
		#region Constants
		private static readonly CornerRadius _baseCornerRadius;
		/// <summary>
		/// When this runs, _baseCornerRadius is still null, so the ?? in the constructor leaves the
		/// shared default itself with no base; only afterwards are its four zeros set.
		/// </summary>
		static CornerRadius()
		{
			_baseCornerRadius = new CornerRadius(null, null);
			_baseCornerRadius.SetAttribute("TopLeft", 0);
			_baseCornerRadius.SetAttribute("TopRight", 0);
			_baseCornerRadius.SetAttribute("BottomLeft", 0);
			_baseCornerRadius.SetAttribute("BottomRight", 0);
		}
		#endregion

		#region Ctor
		public CornerRadius(CornerRadius parentRadius) :
			this(null, parentRadius)
		{ }

		/// <summary>
		/// Any CornerRadius created without a base gets the shared zero-radius default as its base.
		/// </summary>
		public CornerRadius(CornerRadius baseRadius, CornerRadius parentRadius) :
			base(baseRadius ?? _baseCornerRadius, parentRadius)
		{ }
		#endregion

		#region Overrides
		#region Properties
		[C1Category("Appearance")]
		[C1Description("CornerRadius.All", "Gets or sets the radius of all corners.")]
		[NotifyParentProperty(true)]
		[RefreshProperties(RefreshProperties.All)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int All
		{
			get
			{
				// -1 marks corners that differ; for example, radii 4, 4, 4 and 0 read as -1.
				if (TopLeft == TopRight &&
					TopLeft == BottomLeft &&
					TopLeft == BottomRight)
					return TopLeft;
				return -1;
			}
			set
			{
				// The check runs before any corner is written, so a -1 read from a mixed state
				// cannot be written back, and no corner changes when it throws.
				if (value < 0)
					throw new ArgumentException(Strings.CornerRadius.ValidCornerRadius);
				
				TopLeft =
					TopRight =
					BottomLeft =
					BottomRight =
					value;
			}
		}
		/// <summary>
		/// All is hidden from designer serialization, so this only mirrors whether any one corner
		/// holds its own attribute.
		/// </summary>
		public bool ShouldSerializeAll()
		{
			return ShouldSerializeTopLeft() ||
				ShouldSerializeTopRight() ||
				ShouldSerializeBottomLeft() ||
				ShouldSerializeBottomRight();
		}
		public void ResetAll()
		{
			ResetTopLeft();
			ResetTopRight();
			ResetBottomLeft();
			ResetBottomRight();
		}

		[C1Category("Appearance")]
		[C1Description("CornerRadius.TopLeft", "Gets or sets the radius of top left corner.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public int TopLeft
		{
			// The cast to int matches the int values the setters and the static default store
			// under this key.
			get { return (int)GetAttribute("TopLeft"); }
			set
			{
				// The check is repeated in each corner setter, so setting a single corner enforces
				// the same non-negative rule as All.
				if (value < 0)
					throw new ArgumentException(Strings.CornerRadius.ValidCornerRadius);
				SetAttribute("TopLeft", value);
			}
		}
		public bool ShouldSerializeTopLeft()
		{
			return HasAttribute("TopLeft");
		}
		public void ResetTopLeft()
		{
			RemoveAttribute("TopLeft");
		}

		[C1Category("Appearance")]
		[C1Description("CornerRadius.TopRight", "Gets or sets the radius of top right corner.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public int TopRight
		{
			get { return (int)GetAttribute("TopRight"); }
			set
			{
				if (value < 0)
					throw new ArgumentException(Strings.CornerRadius.ValidCornerRadius);
				SetAttribute("TopRight", value);
			}
		}
		public bool ShouldSerializeTopRight()
		{
			return HasAttribute("TopRight");
		}
		public void ResetTopRight()
		{
			RemoveAttribute("TopRight");
		}

		[C1Category("Appearance")]
		[C1Description("CornerRadius.BottomLeft", "Gets or sets the radius of bottom left corner.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public int BottomLeft
		{
			get { return (int)GetAttribute("BottomLeft"); }
			set
			{
				if (value < 0)
					throw new ArgumentException(Strings.CornerRadius.ValidCornerRadius);
				SetAttribute("BottomLeft", value);
			}
		}
		public bool ShouldSerializeBottomLeft()
		{
			return HasAttribute("BottomLeft");
		}
		public void ResetBottomLeft()
		{
			RemoveAttribute("BottomLeft");
		}

		[C1Category("Appearance")]
		[C1Description("CornerRadius.BottomRight", "Gets or sets the radius of bottom right corner.")]
		[RefreshProperties(RefreshProperties.All)]
		[NotifyParentProperty(true)]
		public int BottomRight
		{
			get { return (int)GetAttribute("BottomRight"); }
			set
			{
				if (value < 0)
					throw new ArgumentException(Strings.CornerRadius.ValidCornerRadius);
				SetAttribute("BottomRight", value);
			}
		}
		public bool ShouldSerializeBottomRight()
		{
			return HasAttribute("BottomRight");
		}
		public void ResetBottomRight()
		{
			RemoveAttribute("BottomRight");
		}
		#endregion
		#endregion
	}
}
