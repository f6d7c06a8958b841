using System;
using System.ComponentModel;
using C1.Win.GaldaZo.Design;
using C1.Win.GaldaZo.Localization;

namespace C1.Win.GaldaZo
{
	/// <summary>
	/// Specifies a <see cref="C1.Win.GaldaZo.C1MaskedEdit"/> control's margins. It's a mirror of <see cref="T:System.Drawing.Printing.Margins"/> class.
	/// </summary>
	[TypeConverter(typeof(MarginsConverter))]
	public class Margins : ICloneable
	{
		private int _left;
		private int _right;
		private int _top;
		private int _bottom;

		/// <summary>
		/// Values from before the last change, kept so Changed handlers can see what the margins
		/// used to be.
		/// </summary>
		private int _priorLeft, _priorRight, _priorTop, _priorBottom;

		/// <summary>
		/// Raised by Init only when at least one side actually changes.
		/// </summary>
		internal EventHandler Changed;

		/// <summary>
		/// Creates a new, empty <see cref="Margins"/> object.
		/// </summary>
		public Margins()
		{
			this._priorLeft = this._priorRight = this._priorTop = this._priorBottom = 0;
			this._left = this._right = this._top = this._bottom = 0;
		}

		/// <summary>
		/// Creates a new <see cref="C1.Win.GaldaZo.Margins"/> object.
		/// </summary>
		/// <param name="left">The left margin width.</param>
		/// <param name="right">The right margin width.</param>
		/// <param name="top">The top margin width.</param>
		/// <param name="bottom">The bottom margin width.</param>
		public Margins(int left, int right, int top, int bottom)
		{
			// The prior values are zeroed first because Init copies the current values into them
			// before assigning.
			this._priorLeft = this._priorRight = this._priorTop = this._priorBottom = 0;
			Init(left, right, top, bottom);
		}

		/// <summary>
		/// Gets or sets the left margin width.
		/// </summary>
		[C1Description("Margins.Left", "Gets or sets the left margin, in pixels.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(0)]
		public int Left
		{
			get { return _left; }
			set
			{
				// Setting a side to its current value does nothing, so the prior values keep the
				// last real change.
				if (_left != value)
					Init(value, _right, _top, _bottom);
			}
		}

		/// <summary>
		/// Gets or sets the right margin width.
		/// </summary>
		[C1Description("Margins.Right", "Gets or sets the right margin, in pixels.")]
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Right
		{
			get { return _right; }
			set
			{
				if (_right != value)
					Init(_left, value, _top, _bottom);
			}
		}

		/// <summary>
		/// Gets or sets the top margin width.
		/// </summary>
		[C1Description("Margins.Top", "Gets or sets the top margin, in pixels.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(0)]
		public int Top
		{
			get { return _top; }
			set
			{
				if (_top != value)
					Init(_left, _right, value, _bottom);
			}
		}

		/// <summary>
		/// Gets or sets the bottom margin.
		/// </summary>
		[DefaultValue(0)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[C1Description("Margins.Bottom", "Gets or sets the bottom margin, in pixels.")]
		public int Bottom
		{
			get { return _bottom; }
			set
			{
				if (_bottom != value)
					Init(_left, _right, _top, value);
			}
		}

		internal int OldLeft
		{
			get { return _priorLeft; }
		}

		internal int OldRight
		{
			get { return _priorRight; }
		}

		internal int OldTop
		{
			get { return _priorTop; }
		}

		internal int OldBottom
		{
			get { return _priorBottom; }
		}

		#region ** ICloneable interface members

		/// <summary>
		/// Creates a copy of this <see cref="Margins"/> object.
		/// </summary>
		/// <returns>A new copy of this <see cref="Margins"/> object.</returns>
		public virtual object Clone()
		{
			return new Margins(this._left, this._right, this._top, this._bottom);
		}

		#endregion

		#region ** object overrides

		/// <summary>
		/// <para>Gets a value indicating whether a specified <see cref="Margins"/> object represents the same type as this <see cref="Margins"/> object.</para>
		/// </summary>
		/// <param name="obj">The <see cref="Margins"/> object to test.</param>
		/// <returns>This method returns <see langword="true"/> if <paramref name="obj"/> has the same value as this <see cref="Margins"/> object; otherwise, <see langword="false"/>.</returns>
		public override bool Equals(object obj)
		{
			if (obj == this)
				return true;

			if (! (obj is Margins))
				return false;

			Margins margins = (Margins) obj;
			return 
				margins._left == this._left && 
				margins._right == this._right && 
				margins._top == this._top && 
				margins._bottom == this._bottom;
		}

		/// <summary>
		/// <para>Gets the hash code for this <see cref="Margins"/> object.</para>
		/// </summary>
		/// <returns>The hash code for this <see cref="Margins"/> object.</returns>
		public override int GetHashCode()
		{
			uint right = (uint) _right;
			uint top = (uint) _top;
			uint bottom = (uint) _bottom;
			// Each side is rotated by a different amount before XOR, so margins with the same
			// numbers on different sides hash differently. The shifts are 13, 26 and 7 bits.
			return _left ^ ((int) right << 13 | (int) (right >> 0x13)) ^ ((int) top << 0x1a | (int) (top >> 6)) ^ ((int) bottom << 7 | (int) (bottom >> 0x19));
		}

		/// <summary>
		/// <para>Converts this <see cref="Margins"/> object to a human readable string.</para>
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents this <see cref="Margins"/> object.</returns>
		public override string ToString()
		{
			return "[Margins Left=" + _left + " Right=" + _right + " Top=" + _top + " Bottom=" + _bottom + "]";
		}

		#endregion

		/// <summary>
		/// Sets this margin's corresponding properties in one pass; see also the constructor above.
		/// </summary>
		/// <param name="left">The value for the new left margin.</param>
		/// <param name="right">The value for the new right margin.</param>
		/// <param name="top">The value for the new top margin.</param>
		/// <param name="bottom">The value for the new bottom margin.</param>
		public void Set(int left, int right, int top, int bottom)
		{
			Init(left, right, top, bottom);
		}

		/// <summary>
		/// Sets this margin's properties from a <see cref="T:System.Drawing.Printing.Margins"/> object.
		/// </summary>
		/// <param name="printMargins">The margins to copy.</param>
		public void Set(System.Drawing.Printing.Margins printMargins)
		{
			Set(printMargins.Left, printMargins.Right, printMargins.Top, printMargins.Bottom);
		}

		/// <summary>
		/// Resets the margins to zero.
		/// </summary>
		public void Reset()
		{
			Init(0, 0, 0, 0);
		}

		/// <summary>
		/// Determines if this instance should be declaratively serialized.
		/// </summary>
		public bool ShouldSerialize()
		{
			// OR-ing the sides gives zero only when all four are zero, which is the default state.
			return (_left | _top | _right | _bottom) != 0;
		}

		private void Init(int left, int right, int top, int bottom)
		{
			// Negative values are rejected before anything changes, so a failed call leaves both
			// the current and the prior values as they were.
			if (left < 0 || right < 0 || top < 0 || bottom < 0)
				throw new ArgumentException(GaldaZoStrings.errNegativeMargin);

			// Prior values are always overwritten, even when nothing changes, as can happen from
			// Set or Reset.
			_priorLeft = _left;
			_priorRight = _right;
			_priorTop = _top;
			_priorBottom = _bottom;
			_left = left;
			_right = right;
			_top = top;
			_bottom = bottom;

			if ((Changed != null) && (_left != _priorLeft || _top != _priorTop || _bottom != _priorBottom || _right != _priorRight))
				Changed(this, EventArgs.Empty);
		}
	}
}
