/*
 * A mutable value type that holds a horizontal and a vertical image alignment plus five on/off
 * options packed as bits of one int mask. The constructor builds the mask from five booleans. The
 * public properties read and write single bits through IsFlagSet and SetFlag, and the explicit
 * IImageAlign members forward to those public properties, so both routes share one storage.
 * BestFit is derived from three of the bits rather than stored. Each setting also carries an
 * expression string; Reset methods clear both the value and its expression, and every Has property
 * reports true.
 */
using System.ComponentModel.Design.Serialization;
using System.Drawing.Design;

namespace C1.FenleVelClient
{
	/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignHorz/Normal/*' />
	internal struct ImageAlign : IImageAlign
	{
		/// <summary>
		/// Each flag is a distinct power of two so they combine without overlap in
		/// _ImageAlignFlags; for example, stretching both ways while keeping the aspect ratio gives
		/// 1 | 2 | 4 = 7.
		/// </summary>
		internal const int STRETCHHORZ_FLAG = 1;
		internal const int STRETCHVERT_FLAG = 2;
		internal const int KEEPASPECTRATIO_FLAG = 4;
		internal const int TILEHORZ_FLAG = 8;
		internal const int TILEVERT_FLAG = 16;

		#region Private Members

		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignHorz/Normal/*' />
		private ImageAlignHorzEnum _AlignHorz;
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignVert/Normal/*' />
		private ImageAlignVertEnum _AlignVert;
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignHorz/Normal/*' />
		private int _ImageAlignFlags;

		#endregion Private Members
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/Public/Normal/*' />
		public ImageAlign(ImageAlignHorzEnum alignHorz, ImageAlignVertEnum alignVert, bool stretchHorz, bool stretchVert, bool keepAspectRatio, bool tileHorz, bool tileVert)
		{
			_AlignHorz = alignHorz;
			_AlignVert = alignVert;
			// The mask starts with no options set, and each true argument ORs in its own bit; all
			// five true gives 31.
			_ImageAlignFlags = 0;
			if (stretchHorz)
			{
				_ImageAlignFlags |= STRETCHHORZ_FLAG;
			}
			if (stretchVert)
			{
				_ImageAlignFlags |= STRETCHVERT_FLAG;
			}
			if (keepAspectRatio)
			{
				_ImageAlignFlags |= KEEPASPECTRATIO_FLAG;
			}
			if (tileHorz)
			{
				_ImageAlignFlags |= TILEHORZ_FLAG;
			}
			if (tileVert)
			{
				_ImageAlignFlags |= TILEVERT_FLAG;
			}
		}
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/Public/Normal/*' />
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignHorz/Normal/*' />
		private bool IsFlagSet(int flag)
		{
			// A nonzero AND means the bit is on; with a mask of 5 and flag 4 the AND is 4, so the
			// result is true, while flag 2 gives 0 and false.
			return((_ImageAlignFlags & flag) != 0);
		}
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignHorz/Normal/*' />
		private void SetFlag(int flag, bool val)
		{
			// Setting ORs the bit in, so setting an already-set bit leaves the mask unchanged.
			if (val)
			{
				_ImageAlignFlags |= flag;
			}
			else
			{
				// Clearing ANDs with the complement so the other bits survive; a mask of 7 cleared
				// of flag 2 becomes 7 & ~2 = 5.
				_ImageAlignFlags &= ~flag;
			}
		}
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignHorz/Normal/*' />
		public override string ToString()
		{
			// The doubled braces print as literal braces, and the values are read through the
			// properties, so the flags appear as true or false rather than as the raw mask.
			return string.Format("{{AlignHorz: {0}, AlignVert: {1}, StretchHorz: {2}, StretchVert: {3}, KeepAspectRatio: {4}, TileHorz: {5}, TileVert: {6}}}", this.AlignHorz, this.AlignVert, this.StretchHorz, this.StretchVert, this.KeepAspectRatio, this.TileHorz, this.TileVert);
		}
		
		#region Public Properties
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignHorz/Normal/*' />
		public ImageAlignHorzEnum AlignHorz
		{
			get
			{
				return(_AlignHorz);
			}
			set
			{
				_AlignHorz = value;
			}
		}
		
		/// <summary>
		/// The explicit interface members forward to the public properties, so a change made
		/// through IImageAlign goes through the same bit logic.
		/// </summary>
		ImageAlignHorzEnum IImageAlign.AlignHorz
		{
			get
			{
				return(this.AlignHorz);
			}
			set
			{
				this.AlignHorz = value;
			}
		}
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignVert/Normal/*' />
		public ImageAlignVertEnum AlignVert
		{
			get
			{
				return(_AlignVert);
			}
			set
			{
				_AlignVert = value;
			}
		}

		ImageAlignVertEnum IImageAlign.AlignVert
		{
			get
			{
				return(this.AlignVert);
			}
			set
			{
				this.AlignVert = value;
			}
		}
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/StretchHorz/Set/*' />
		public bool StretchHorz
		{
			get
			{
				return(IsFlagSet(STRETCHHORZ_FLAG));
			}
			set
			{
				SetFlag(STRETCHHORZ_FLAG, value);
			}
		}
		
		bool IImageAlign.StretchHorz
		{
			get
			{
				return(this.StretchHorz);
			}
			set
			{
				this.StretchHorz = value;
			}
		}
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/StretchVert/Set/*' />
		public bool StretchVert
		{
			get
			{
				return(IsFlagSet(STRETCHVERT_FLAG));
			}
			set
			{
				SetFlag(STRETCHVERT_FLAG, value);
			}
		}
		
		bool IImageAlign.StretchVert
		{
			get
			{
				return(this.StretchVert);
			}
			set
			{
				this.StretchVert = value;
			}
		}
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/KeepAspectRatio/Set/*' />
		public bool KeepAspectRatio
		{
			get
			{
				return(IsFlagSet(KEEPASPECTRATIO_FLAG));
			}
			set
			{
				SetFlag(KEEPASPECTRATIO_FLAG, value);
			}
		}
		
		bool IImageAlign.KeepAspectRatio
		{
			get
			{
				return(this.KeepAspectRatio);
			}
			set
			{
				this.KeepAspectRatio = value;
			}
		}

		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/TileHorz/Set/*' />
		public bool TileHorz
		{
			get
			{
				return(IsFlagSet(TILEHORZ_FLAG));
			}
			set
			{
				SetFlag(TILEHORZ_FLAG, value);
			}
		}
		
		bool IImageAlign.TileHorz
		{
			get
			{
				return(this.TileHorz);
			}
			set
			{
				this.TileHorz = value;
			}
		}
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/TileVert/Set/*' />
		public bool TileVert
		{
			get
			{
				return(IsFlagSet(TILEVERT_FLAG));
			}
			set
			{
				SetFlag(TILEVERT_FLAG, value);
			}
		}
		
		bool IImageAlign.TileVert
		{
			get
			{
				return(this.TileVert);
			}
			set
			{
				this.TileVert = value;
			}
		}
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/StretchHorz/Set/*' />
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/StretchVert/Set/*' />
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/KeepAspectRatio/Set/*' />
		public bool BestFit
		{
			get
			{
				// True only when all three bits are set: a mask of 7 gives true, while a mask of 3
				// (stretch without aspect ratio) gives false.
				return(StretchHorz && StretchVert && KeepAspectRatio);
			}
			set
			{
				// Nothing happens when the requested state already holds, so setting false on a
				// value that is not best fit leaves the stretch bits untouched.
				if (BestFit != value)
				{
					if (value)
					{
						// Turning BestFit on sets all three bits and leaves the tile bits as they
						// were.
						SetFlag(STRETCHHORZ_FLAG, true);
						SetFlag(STRETCHVERT_FLAG, true);
						SetFlag(KEEPASPECTRATIO_FLAG, true);
					}
					else
					{
						// Turning BestFit off clears only KeepAspectRatio; both stretch bits stay
						// set, which is already enough to make the getter return false.
						SetFlag(KEEPASPECTRATIO_FLAG, false);
					}
				}
			}
		}
		
		bool IImageAlign.BestFit
		{
			get
			{
				return(this.BestFit);
			}
			set
			{
				this.BestFit = value;
			}
		}
		#endregion Public Properties
		
		#region Class Members
		
		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignHorz/Normal/*' />
		private static ImageAlign _Default = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, true, false, false);

		/// <include file='Doc/ImageAlign.xml' path='ImageAlign/Test/AlignHorz/Normal/*' />
		public static ImageAlign Default
		{
			// Because ImageAlign is a struct, each read returns a copy, so a caller that changes
			// the result does not alter the shared default of Left, Top and KeepAspectRatio only.
			get
			{
				return(_Default);
			}
		}
		
		#endregion Class Members

		// Has, Reset and Expr (IImageAlign): a value of its own holds every setting, so each is set;
		// reset gives the setting's default and drops its expression

		private string _AlignHorzExpr;
		/// <summary>
		/// The expression is stored next to the value and is not read or checked by anything in
		/// this type.
		/// </summary>
		public string AlignHorzExpr
		{
			get { return _AlignHorzExpr; }
			set { _AlignHorzExpr = value; }
		}

		public bool HasAlignHorz
		{
			// The alignment field always holds some enum value, so this never reports false.
			get { return true; }
		}

		public void ResetAlignHorz()
		{
			// The reset uses the enum's zero value rather than the Left held by Default, and it
			// also drops the expression.
			_AlignHorz = default(ImageAlignHorzEnum); _AlignHorzExpr = null;
		}

		private string _AlignVertExpr;
		public string AlignVertExpr
		{
			get { return _AlignVertExpr; }
			set { _AlignVertExpr = value; }
		}

		public bool HasAlignVert
		{
			get { return true; }
		}

		public void ResetAlignVert()
		{
			_AlignVert = default(ImageAlignVertEnum); _AlignVertExpr = null;
		}

		private string _StretchHorzExpr;
		public string StretchHorzExpr
		{
			get { return _StretchHorzExpr; }
			set { _StretchHorzExpr = value; }
		}

		public bool HasStretchHorz
		{
			get { return true; }
		}

		public void ResetStretchHorz()
		{
			// Only this setting's bit is cleared; the other four options keep their state.
			_ImageAlignFlags &= ~STRETCHHORZ_FLAG; _StretchHorzExpr = null;
		}

		private string _StretchVertExpr;
		public string StretchVertExpr
		{
			get { return _StretchVertExpr; }
			set { _StretchVertExpr = value; }
		}

		public bool HasStretchVert
		{
			get { return true; }
		}

		public void ResetStretchVert()
		{
			_ImageAlignFlags &= ~STRETCHVERT_FLAG; _StretchVertExpr = null;
		}

		private string _KeepAspectRatioExpr;
		public string KeepAspectRatioExpr
		{
			get { return _KeepAspectRatioExpr; }
			set { _KeepAspectRatioExpr = value; }
		}

		public bool HasKeepAspectRatio
		{
			get { return true; }
		}

		public void ResetKeepAspectRatio()
		{
			_ImageAlignFlags &= ~KEEPASPECTRATIO_FLAG; _KeepAspectRatioExpr = null;
		}

		private string _TileHorzExpr;
		public string TileHorzExpr
		{
			get { return _TileHorzExpr; }
			set { _TileHorzExpr = value; }
		}

		public bool HasTileHorz
		{
			get { return true; }
		}

		public void ResetTileHorz()
		{
			_ImageAlignFlags &= ~TILEHORZ_FLAG; _TileHorzExpr = null;
		}

		private string _TileVertExpr;
		public string TileVertExpr
		{
			get { return _TileVertExpr; }
			set { _TileVertExpr = value; }
		}

		public bool HasTileVert
		{
			get { return true; }
		}

		public void ResetTileVert()
		{
			_ImageAlignFlags &= ~TILEVERT_FLAG; _TileVertExpr = null;
		}

		/// <summary>
		/// Runs all seven resets in turn, so afterwards the mask is 0 and every expression is null.
		/// </summary>
		public void ResetAll()
		{
			ResetAlignHorz();
			ResetAlignVert();
			ResetStretchHorz();
			ResetStretchVert();
			ResetKeepAspectRatio();
			ResetTileHorz();
			ResetTileVert();
		}
	}
}
