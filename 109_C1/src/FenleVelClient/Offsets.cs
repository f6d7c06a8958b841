/*
 * A mutable value type that holds four side lengths as Unit values, each with its own optional
 * expression string. One constructor parses the four sides separately, and the others give every
 * side the same value. The All setter writes all four sides at once. A Has property is true when
 * its side holds a non-empty Unit, and a Reset empties the side and drops its expression. The
 * explicit IOffsets members forward to the public properties.
 */
using System.Drawing.Design;
using System.ComponentModel.Design.Serialization;

namespace C1.FenleVelClient
{	
	/// <include file='Doc/Offsets.xml' path='Offsets/Test/Left/Normal/*' />
	internal struct Offsets : IOffsets
	{		
		#region Private Members
		
		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Left/Normal/*' />
		private Unit _Left;
		
		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Top/Normal/*' />
		private Unit _Top;
		
		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Right/Normal/*' />
		private Unit _Right;
		
		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Bottom/Normal/*' />
		private Unit _Bottom;
		
		#endregion Private Members

		#region Constructor
		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Left/Constructor/*' />
		public Offsets(string left, string top, string right, string bottom)
		{
			// Each string is parsed on its own by Unit's constructor, so the sides can hold
			// different values.
			_Left = new Unit(left);
			_Top = new Unit(top);
			_Right = new Unit(right);
			_Bottom = new Unit(bottom);
		}
		
		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Left/Constructor/*' />
		public Offsets(string all)
		{
			// The string is parsed once, and that single result is assigned to the other three
			// sides.
			_Left = new Unit(all);
			_Top = _Left;
			_Right = _Left;
			_Bottom = _Left;
		}
		
		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Left/Constructor/*' />
		public Offsets(Unit all)
		{
			_Left = all;
			_Top = all;
			_Right = all;
			_Bottom = all;
		}
		
		#endregion Constructor
		
        #region Public Properties

		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Left/Normal/*' />
		public Unit Left
		{
			get
			{
				return(_Left);
			}
			set
			{
				_Left = value;
			}
		}
		
		Unit IOffsets.Left
		{
			get
			{
				return(this.Left);
			}
			set
			{
				this.Left = value;
			}
		}

		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Top/Normal/*' />
		public Unit Top
		{
			get
			{
				return(_Top);
			}
			set
			{
				_Top = value;
			}
		}
		
		Unit IOffsets.Top
		{
			get
			{
				return(this.Top);
			}
			set
			{
				this.Top = value;
			}
		}
		
		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Right/Normal/*' />
		public Unit Right
		{
			get
			{
				return(_Right);
			}
			set
			{
				_Right = value;
			}
		}
		
		Unit IOffsets.Right
		{
			get
			{
				return(this.Right);
			}
			set
			{
				this.Right = value;
			}
		}

		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Bottom/Normal/*' />
		public Unit Bottom
		{
			get
			{
				return(_Bottom);
			}
			set
			{
				_Bottom = value;
			}
		}
		
		Unit IOffsets.Bottom
		{
			get
			{
				return(this.Bottom);
			}
			set
			{
				this.Bottom = value;
			}
		}
		
		/// <include file='Doc/Offsets.xml' path='Offsets/Test/Left/Set/*' />
		public Unit All
		{
			// All has no getter; to read the sides back, use the four side properties.
			set
			{
				_Left = value;
				_Top = value;
				_Right = value;
				_Bottom = value;
			}			
		}

		Unit IOffsets.All
		{
			set
			{
				this.All = value;
			}
		}
		
		#endregion Public Properties
	
		// Has and Reset (IBorders/IGridLines/IOffsets/IImageAlign): a side is set when it holds a value;
		// reset clears the value and its expression

		public bool HasLeft
		{
			// A side counts as set once it holds a non-empty Unit, whichever constructor or setter
			// stored it.
			get { return !_Left.IsEmpty; }
		}

		public void ResetLeft()
		{
			// Reset clears both the value and the side's expression, unlike the Left setter, which
			// leaves the expression alone.
			_Left = Unit.Empty; _LeftExpr = null;
		}

		public bool HasTop
		{
			get { return !_Top.IsEmpty; }
		}

		public void ResetTop()
		{
			_Top = Unit.Empty; _TopExpr = null;
		}

		public bool HasRight
		{
			get { return !_Right.IsEmpty; }
		}

		public void ResetRight()
		{
			_Right = Unit.Empty; _RightExpr = null;
		}

		public bool HasBottom
		{
			get { return !_Bottom.IsEmpty; }
		}

		public void ResetBottom()
		{
			_Bottom = Unit.Empty; _BottomExpr = null;
		}

		/// <summary>
		/// Resets the sides in the order Left, Top, Right, Bottom; each one also drops its
		/// expression.
		/// </summary>
		public void ResetAll()
		{
			ResetLeft();
			ResetTop();
			ResetRight();
			ResetBottom();
		}

		/// <summary>
		/// Expressions are stored apart from the Unit values, and setting a side does not change
		/// its expression.
		/// </summary>
		private string _LeftExpr;
		public string LeftExpr
		{
			get { return _LeftExpr; }
			set { _LeftExpr = value; }
		}

		private string _TopExpr;
		public string TopExpr
		{
			get { return _TopExpr; }
			set { _TopExpr = value; }
		}

		private string _RightExpr;
		public string RightExpr
		{
			get { return _RightExpr; }
			set { _RightExpr = value; }
		}

		private string _BottomExpr;
		public string BottomExpr
		{
			get { return _BottomExpr; }
			set { _BottomExpr = value; }
		}
	}
}
