using System;
using System.Drawing.Printing;
using System.ComponentModel;
using C1.Win.GaldaZo.Design;
using C1.Util;
using C1.Util.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Specifies the margins that are to appear between the text in the control 
	/// and edges of the control. The default is zero for the Left, Right, Top and Bottom properties. 
	/// </summary>
	[TypeConverter(typeof(Design.MarginsConverter))]
	public class Margins : ICloneable
	{
		int margin_l;
		int margin_r;
		int margin_t;
		int margin_b;
		/// <summary>
		/// Values before the last Set, so change handlers can read the old margins.
		/// </summary>
		int old_l;
		int old_r;
		int old_t;
		int old_b;

		internal EventHandler changed;

		/// <summary>
		/// Initializes a new instance of the Margins class.
		/// The default is zero for the Left, Right, Top, and Bottom properties.
		/// </summary>
		public Margins()
		{
			// Both sets start at zero, so nothing reads as changed before the first Set.
			old_l = old_r = old_t = old_b = 0;
			margin_l = margin_r = margin_t = margin_b = 0;
		}

		/// <summary>
		/// Initializes a new instance of the Margins class
		/// using the specified left, right, top, and bottom widths.
		/// </summary>
		public Margins(int left, int right, int top, int bottom)
		{
			old_l = old_r = old_t = old_b = 0;
			Set(left, right, top, bottom);
		}

		/// <summary>
		/// Gets or sets the width of the left margin, in pixels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint),
		 DefaultValue(0),
		 Localization("Margins.Left", "Gets or sets the left margin, in pixels.")
		]
		public int Left  
		{ 
			get { return margin_l;	}
			// Each setter passes the other three values unchanged, so the old values are saved for
			// all four sides.
			set { if (margin_l != value) Set(value, margin_r, margin_t, margin_b); }
		}

		/// <summary>
		/// Gets or sets the width of the right margin, in pixels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint),
		 DefaultValue(0),
		 Localization("Margins.Right", "Gets or sets the right margin, in pixels.")
		]
		public int Right
		{ 
			get { return margin_r;	}
			set { if (margin_r != value) Set(margin_l, value, margin_t, margin_b); }
		}

		/// <summary>
		/// Gets or sets the width of the top margin, in pixels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint),
		 DefaultValue(0),
		 Localization("Margins.Top", "Gets or sets the top margin, in pixels.")
		]
		public int Top
		{ 
			get { return margin_t;	}
			set { if (margin_t != value) Set(margin_l, margin_r, value, margin_b); }
		}

		/// <summary>
		/// Gets or sets the width of the bottom margin, in pixels.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint),
		 DefaultValue(0),
		 Localization("Margins.Bottom", "Gets or sets the bottom margin, in pixels.")
		]
		public int Bottom
		{ 
			get { return margin_b;	}
			set { if (margin_b != value) Set(margin_l, margin_r, margin_t, value); }
		}

		internal int PreviousLeft		{ get { return old_l;	} }
		internal int PreviousRight		{ get { return old_r;	} }
		internal int PreviousTop			{ get { return old_t;	} }
		internal int PreviousBottom		{ get { return old_b;	} }

		/// <summary>
		/// Returns a copy of this Margins object.
		/// </summary>
		public virtual object Clone()
		{
			return new Margins(margin_l, margin_r, margin_t, margin_b);
		}
			
		/// <summary>
		/// Returns whether two Margins objects have the same Left, Right, Top and Bottom properties.
		/// </summary>
		public override bool Equals (object obj)
		{
			if (obj == this)
				return true;
			if (!(obj is Margins))
				return false;
			Margins arg = (Margins)obj;
			return (arg.margin_l == margin_l) &&
				(arg.margin_r == margin_r) &&
				(arg.margin_t == margin_t) &&
				(arg.margin_b == margin_b);
		}

		/// <summary>
		/// Returns the hash code for this instance.
		/// </summary>
		public override int GetHashCode ()
		{
			uint right = (uint) this.margin_r;
			uint top = (uint) this.margin_t;
			uint bottom = (uint) this.margin_b;

			// Each side is rotated by a different amount before XOR, so equal values on different
			// sides do not cancel; margins of 1,1,0,0 hash to 1 ^ (1 << 13) = 8193.
			return this.margin_l ^ (int)(right << 13 | (right >> 19)) ^(int) (top << 26 | (top >> 6))  ^ (int) (bottom << 7 | (bottom >> 25));
		}

		/// <summary>
		/// Returns a string that represents the current object.
		/// </summary>
		public override string ToString ()
		{
			return "[Margins Left=" + margin_l + " Right=" + margin_r + " Top=" + margin_t + " Bottom=" + margin_b + "]";
		}

		/// <summary>
		/// Sets the specified left, right, top, and bottom widths of a Margins object.
		/// </summary>
		public void Set(int left, int right, int top, int bottom)
		{
			// Negative values are rejected before anything changes, so the old values stay as they
			// were.
			if (left < 0 || right < 0 || top < 0 || bottom < 0)
				throw new ArgumentException(InputResources.NegativeMarginMessage);

			// The old values are overwritten even when nothing changes, so Previous* shows the
			// state right before the latest Set.
			old_l = margin_l;
			old_r = margin_r;
			old_t = margin_t;
			old_b = margin_b;

			margin_l = left;
			margin_r = right;
			margin_t = top;
			margin_b = bottom;

			bool notifyChanged = (margin_l != old_l) ||
				(margin_t != old_t) ||
				(margin_b != old_b) ||
				(margin_r != old_r);

			// The handler runs only when at least one side actually changed.
			if (notifyChanged && changed != null)
				changed(this, EventArgs.Empty);
		}

		/// <summary>
		/// Sets the Left, Right, Top, and Bottom properties of a Margins object
		/// to the Left, Right, Top, and Bottom properties of a specified printing Margins object.
		/// </summary>
		public void Set(System.Drawing.Printing.Margins printMargins)
		{
			Set(printMargins.Left, printMargins.Right, printMargins.Top, printMargins.Bottom);
		}

		/// <summary>
		/// Resets the margins to zeros. 
		/// </summary>
		public void Reset()
		{
			Set(0, 0, 0, 0);
		}

		/// <summary>
		/// Determines if the margin  properties should be persisted. This member supports the .NET Compact Framework infrastructure
		/// and is not intended to be used directly from your code.
		/// </summary>
		public bool ShouldSerialize()
		{
			// All margins are non-negative, so the OR is zero only when all four are zero; only
			// all-zero margins are skipped when serializing.
			return !((margin_l | margin_t | margin_r | margin_b) == 0);
		}
	}
}
