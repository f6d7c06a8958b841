using System;

namespace C1.FenleVel
{
	/// <summary>
	/// Defines the image alignment options.
	/// </summary>
	public struct ImageAlign : IImageAlign
	{
		/// <summary>
		/// Bit flags packed into _flags. Each Boolean property is exactly one bit.
		/// </summary>
		internal const int c_flgStretchHorz     = 0x01;
		internal const int c_flgStretchVert     = 0x02;
		internal const int c_flgKeepAspectRatio = 0x04;
		internal const int c_flgTileHorz        = 0x08;
		internal const int c_flgTileVert        = 0x10;
		/// <summary>
		/// By default the image is placed at the top left, is not stretched or tiled, and keeps its
		/// aspect ratio.
		/// </summary>
		static ImageAlign s_Default             = new ImageAlign(ImageAlignHorzEnum.Left, ImageAlignVertEnum.Top, false, false, true, false, false);

		ImageAlignHorzEnum _alignHorz;
		ImageAlignVertEnum _alignVert;
		int                _flags;

		/// <summary>
		/// Optional formula text for each setting. A null value means the fixed value is used.
		/// </summary>
		string _alignHorzExpr;
		string _alignVertExpr;
		string _stretchHorzExpr;
		string _stretchVertExpr;
		string _keepAspectRatioExpr;
		string _tileHorzExpr;
		string _tileVertExpr;

		#region Constructor
		/// <summary>
		/// All formula fields start as null, because a struct constructor has to assign every
		/// field.
		/// </summary>
		public ImageAlign(ImageAlignHorzEnum alignHorz, ImageAlignVertEnum alignVert, 
			bool stretchHorz, bool stretchVert, bool keepAspectRatio, bool tileHorz, bool tileVert)
		{
			_alignHorz = alignHorz;
			_alignVert = alignVert;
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
			_alignHorzExpr      = null;
			_alignVertExpr      = null;
			_stretchHorzExpr    = null;
			_stretchVertExpr    = null;
			_keepAspectRatioExpr= null;
			_tileHorzExpr       = null;
			_tileVertExpr       = null;
		}
		#endregion

		#region Internal functions
		bool GetFlag(int flagMask)
		{
			return (_flags & flagMask) != 0;
		}

		/// <summary>
		/// Changes only the bits in flagMask and leaves the others as they were.
		/// </summary>
		void SetFlag(int flagMask, bool value)
		{
			if (value)
				_flags |= flagMask;
			else
				_flags &= ~flagMask;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Return a <see cref="System.String"/>
		/// 	that represents the current <see cref="C1.FenleVel.ImageAlign"/>.
		/// </summary>
		/// <returns>
		/// 	A <see cref="System.String"/> that represents the current <see cref="C1.FenleVel.ImageAlign"/>.
		/// </returns>
		public override string ToString()
		{
			return String.Format("{{AlignHorz: {0}, AlignVert: {1}, StretchHorz: {2}, StretchVert: {3}, KeepAspectRatio: {4}, TileHorz: {5}, TileVert: {6}}}", 
				AlignHorz, AlignVert, StretchHorz, StretchVert, KeepAspectRatio, TileHorz, TileVert);
		}
		#endregion

		#region Public properties
		/// <summary>
		/// Gets or sets a value indicating the horizontal alignment.
		/// </summary>
		public ImageAlignHorzEnum AlignHorz
		{
			get { return _alignHorz; }
			set { _alignHorz = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating the vertical alignment.
		/// </summary>
		public ImageAlignVertEnum AlignVert
		{
			get { return _alignVert; }
			set { _alignVert = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the image should be horizontally stretched.
		/// </summary>
		public bool StretchHorz
		{
			get { return GetFlag(c_flgStretchHorz); }
			set { SetFlag(c_flgStretchHorz, value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the image should be vertically stretched.
		/// </summary>
		public bool StretchVert
		{
			get { return GetFlag(c_flgStretchVert); }
			set { SetFlag(c_flgStretchVert, value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the image aspect ratio should be kept.
		/// </summary>
		public bool KeepAspectRatio
		{
			get { return GetFlag(c_flgKeepAspectRatio); }
			set { SetFlag(c_flgKeepAspectRatio, value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the image should be tiled horizontally.
		/// </summary>
		public bool TileHorz
		{
			get { return GetFlag(c_flgTileHorz); }
			set { SetFlag(c_flgTileHorz, value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the image should be tiled vertically.
		/// </summary>
		public bool TileVert
		{
			get { return GetFlag(c_flgTileVert); }
			set { SetFlag(c_flgTileVert, value); }
		}
		/// <summary>
		/// Gets or sets the ImageAlign best fit value.
		 /// </summary>
		public bool BestFit
		{
			get { return StretchHorz && StretchVert && KeepAspectRatio; }
			set 
			{
				// Turning BestFit off clears only KeepAspectRatio, so both stretch flags stay set
				// afterwards. Turning it on sets all three flags.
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
						SetFlag(c_flgKeepAspectRatio, false);
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets the ImageAlign AlignHorzExpr expression.
		/// </summary>
		public string AlignHorzExpr
		{
			get { return _alignHorzExpr; }
			set { _alignHorzExpr = value; }
		}
		/// <summary>
		/// Gets or sets the ImageAlign AlignVertExpr expression.
		/// </summary>
		public string AlignVertExpr
		{
			get { return _alignVertExpr; }
			set { _alignVertExpr = value; }
		}
		/// <summary>
		/// Gets or sets the ImageAlign StretchHorzExpr expression.
		/// </summary>
		public string StretchHorzExpr
		{
			get { return _stretchHorzExpr; }
			set { _stretchHorzExpr = value; }
		}
		/// <summary>
		/// Gets or sets the ImageAlign StretchVertExpr expression.
		/// </summary>
		public string StretchVertExpr
		{
			get { return _stretchVertExpr; }
			set { _stretchVertExpr = value; }
		}
		/// <summary>
		/// Gets or sets the ImageAlign KeepAspectRatioExpr expression.
		/// </summary>
		public string KeepAspectRatioExpr
		{
			get { return _keepAspectRatioExpr; }
			set { _keepAspectRatioExpr = value; }
		}
		/// <summary>
		/// Gets or sets the ImageAlign TileHorzExpr expression.
		/// </summary>
		public string TileHorzExpr
		{
			get { return _tileHorzExpr; }
			set { _tileHorzExpr = value; }
		}
		/// <summary>
		/// Gets or sets the ImageAlign TileVertExpr expression.
		/// </summary>
		public string TileVertExpr
		{
			get { return _tileVertExpr; }
			set { _tileVertExpr = value; }
		}
		/// <summary>
		/// Gets the default <see cref="C1.FenleVel.ImageAlign"/>.
		/// </summary>
		public static ImageAlign Default
		{
			// Returns a copy because this is a struct, so changing the result does not alter the
			// shared default.
			get { return s_Default; }
		}
		#endregion
	}
}
