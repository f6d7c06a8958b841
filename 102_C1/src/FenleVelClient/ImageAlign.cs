/*
 * Holds how an image is placed in its area: a horizontal and a vertical alignment, plus five
 * on/off options packed as bits into one integer, with an expression string kept beside each
 * setting. Every boolean property reads and writes that integer through GetFlag and SetFlag, and
 * BestFit reads or writes three of the bits at once. Because this is a struct, copies are
 * independent: changing a copy taken from a variable or from Default leaves the source untouched.
 */
namespace C1.FenleVelClient
{
	[SmartAssembly.Attributes.DoNotObfuscateType]
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal struct ImageAlign : IImageAlign
	{
		/// <summary>
		/// Each flag is a distinct bit (1, 2, 4, 8, 16), so flags combine with OR; for example,
		/// stretchHorz plus keepAspectRatio gives 0x0005.
		/// </summary>
		internal const int c_flgStretchHorz = 0x0001; //Definition for the stretchHorz flag
		internal const int c_flgStretchVert = 0x0002; //Definition for the stretchVert flag
		internal const int c_flgKeepAspectRatio = 0x0004; //Definition for the keepAspectRatio flag
		internal const int c_flgTileHorz = 0x0008; //Definition for the tileHorz flag
		internal const int c_flgTileVert = 0x0010; //Definition for the tileVert flag

		ImageAlignHorzEnum _alignHorz; //alignment horz
		ImageAlignVertEnum _alignVert; //alignment vert
		int                _flags; //flags word containing the stretch, tile and aspect ratio flags
		/// <summary>
		/// These expression strings are paired with the settings, but nothing in this struct reads
		/// them, and they stay null until they are set.
		/// </summary>
		private string _alignHorzExpr;
		private string _alignVertExpr;
		private string _stretchHorzExpr;
		private string _stretchVertExpr;
		private string _keepAspectRatioExpr;
		private string _tileHorzExpr;
		private string _tileVertExpr;

		//constructor taking alignment and 5 flags
		public ImageAlign(ImageAlignHorzEnum alignHorz, ImageAlignVertEnum alignVert,
						  bool stretchHorz, bool stretchVert, bool keepAspectRatio,
						  bool tileHorz, bool tileVert)
		{
			_alignHorz = alignHorz;
			_alignVert = alignVert;
			// A struct constructor must assign every field, which is why _flags starts at zero
			// here and each expression field is set to null below.
			_flags = 0;
			if (stretchHorz)
				_flags |= c_flgStretchHorz;
			if (stretchVert)
				_flags |= c_flgStretchVert;
			if (keepAspectRatio)
				_flags |= c_flgKeepAspectRatio;
			if (tileHorz)
				_flags |= c_flgTileHorz;
			if (tileVert)
				_flags |= c_flgTileVert;
			_alignHorzExpr = null;
			_alignVertExpr = null;
			_stretchHorzExpr = null;
			_stretchVertExpr = null;
			_keepAspectRatioExpr = null;
			_tileHorzExpr = null;
			_tileVertExpr = null;
		}

		//get the state of a specific flag
		bool GetFlag(int flagMask)
		{
			// Returns true if any bit of the mask is set; with the single-bit constants above,
			// that means exactly the one flag.
			return (_flags & flagMask) != 0;
		}

		//change the state of a specific flag
		void SetFlag(int flagMask, bool value)
		{
			// Setting ORs the bit in, and clearing ANDs with the complement, so the other bits are
			// kept: clearing mask 0x0004 on 0x0007 gives 0x0003.
			if (value)
				_flags |= flagMask;
			else
				_flags &= ~flagMask;
		}

		//ToString method for debugging
		public override string ToString()
		{
			// The doubled braces print literal braces around the list, for example {AlignHorz:
			// Left, AlignVert: Top, ...}.
			return string.Format("{{AlignHorz: {0}, AlignVert: {1}, StretchHorz: {2}, StretchVert: {3}, KeepAspectRatio: {4}, TileHorz: {5}, TileVert: {6}}}",
				AlignHorz, AlignVert, StretchHorz, StretchVert, KeepAspectRatio, TileHorz, TileVert);
		}

		//horizontal Align enum
		public ImageAlignHorzEnum AlignHorz 
		{
			get { return _alignHorz; }
			set { _alignHorz = value; }
		}

		//Vertical Align enum
		public ImageAlignVertEnum AlignVert 
		{
			get { return _alignVert; }
			set { _alignVert = value; }
		}

		//boolean flag StretchHorz
		public bool StretchHorz
		{
			get { return GetFlag(c_flgStretchHorz); }
			set { SetFlag(c_flgStretchHorz, value); }
		}

		//boolean flag StretchVert
		public bool StretchVert
		{
			get { return GetFlag(c_flgStretchVert); }
			set { SetFlag(c_flgStretchVert, value); }
		}

		//boolean flag KeepAspectRatio
		public bool KeepAspectRatio
		{
			get { return GetFlag(c_flgKeepAspectRatio); }
			set { SetFlag(c_flgKeepAspectRatio, value); }
		}

		//boolean flag TileHorz
		public bool TileHorz
		{
			get { return GetFlag(c_flgTileHorz); }
			set { SetFlag(c_flgTileHorz, value); }
		}

		//boolean flag TileVert
		public bool TileVert
		{
			get { return GetFlag(c_flgTileVert); }
			set { SetFlag(c_flgTileVert, value); }
		}

		//preset: StrechHorz, StretchVert, KeepAspectRatio
		public bool BestFit
		{
			// True only when all three bits are on; any two of them alone do not count.
			get { return StretchHorz && StretchVert && KeepAspectRatio; }
			set
			{
				// When the current state already matches the value, nothing changes, so setting
				// false when only the stretch bits are on leaves them as they are.
				if (BestFit != value)
				{
					if (value)
					{
						SetFlag(c_flgStretchHorz, true);
						SetFlag(c_flgStretchVert, true);
						SetFlag(c_flgKeepAspectRatio, true);
					}
					else
					{
						// Turning BestFit off clears only KeepAspectRatio and keeps both stretch
						// bits, so 0x0007 becomes 0x0003 and StretchHorz and StretchVert still
						// read true.
						SetFlag(c_flgKeepAspectRatio, false);
					}
				}
			}
		}

		public string AlignHorzExpr
		{
			get { return _alignHorzExpr; }
			set { _alignHorzExpr = value; }
		}

		public string AlignVertExpr
		{
			get { return _alignVertExpr; }
			set { _alignVertExpr = value; }
		}

		public string StretchHorzExpr
		{
			get { return _stretchHorzExpr; }
			set { _stretchHorzExpr = value; }
		}

		public string StretchVertExpr
		{
			get { return _stretchVertExpr; }
			set { _stretchVertExpr = value; }
		}

		public string KeepAspectRatioExpr
		{
			get { return _keepAspectRatioExpr; }
			set { _keepAspectRatioExpr = value; }
		}

		public string TileHorzExpr
		{
			get { return _tileHorzExpr; }
			set { _tileHorzExpr = value; }
		}

		public string TileVertExpr
		{
			get { return _tileVertExpr; }
			set { _tileVertExpr = value; }
		}

		/// <summary>
		/// Left and Top alignment with only KeepAspectRatio set (flags 0x0004), so Default.BestFit
		/// is false.
		/// </summary>
		private static ImageAlign s_Default = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top,
			false, false, true, false, false);

		/// <summary>
		/// Returns a copy of the stored struct, so changes made to the result never reach
		/// s_Default.
		/// </summary>
		public static ImageAlign Default { get { return s_Default; } }
	}
}
