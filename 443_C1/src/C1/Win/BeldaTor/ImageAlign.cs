using System;
using System.ComponentModel;
using C1.Win.BeldaTor.Serialization;
using SmartAssembly.Attributes;
using C1.Win.Localization;

namespace C1.Win.BeldaTor
{
	#region ImageAlign

	/// <summary>
	/// Defines image attributes.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class ImageAlign : VisualPrimitive, IImageAlign
	{
		#region Defaults
		/// <summary>
		/// These defaults must match ShouldSerialize, which compares against Left, Top and zero
		/// flags directly.
		/// </summary>
		private const ImageAlignHorzEnum c_DefAlignHorz = ImageAlignHorzEnum.Left;
		private const ImageAlignVertEnum c_DefAlignVert = ImageAlignVertEnum.Top;
		private const bool c_DefStretchHorz = false;
		private const bool c_DefStretchVert = false;
		private const bool c_DefKeepAspectRatio = false;
		private const bool c_DefTileHorz = false;
		private const bool c_DefTileVert = false;
		private const int c_DefFlags =			0;
		#endregion

		#region Flag masks
		/// <summary>
		/// The five boolean options are packed into _flags; for example, stretching on both axes
		/// with aspect ratio kept gives 1|2|4 = 7.
		/// </summary>
		private const int c_flgStretchHorz =		1 << 0;
		private const int c_flgStretchVert =		1 << 1;
		private const int c_flgKeepAspectRatio =	1 << 2;
		private const int c_flgTileHorz =			1 << 3;
		private const int c_flgTileVert =			1 << 4;
		#endregion

		#region Properties table

		private class PropsTable : PropsTable<ImageAlign>
		{
			private const string c_AlignHorz = "AlignHorz";
			private const string c_AlignVert = "AlignVert";
			private const string c_StretchHorz = "StretchHorz";
			private const string c_StretchVert = "StretchVert";
			private const string c_KeepAspectRatio = "KeepAspectRatio";
			private const string c_TileHorz = "TileHorz";
			private const string c_TileVert = "TileVert";

			public PropsTable()
			{
				RegisterProp(c_AlignHorz,
					delegate(C1WriterBase w, ImageAlign o)
					{
						w.WriteEnum(c_AlignHorz, o._alignHorz, c_DefAlignHorz);
					},
					delegate(C1ReaderBase r, ImageAlign o)
					{
						o._alignHorz = r.ReadEnum<ImageAlignHorzEnum>();
					});
				RegisterProp(c_AlignVert,
					delegate(C1WriterBase w, ImageAlign o)
					{
						w.WriteEnum(c_AlignVert, o._alignVert, c_DefAlignVert);
					},
					delegate(C1ReaderBase r, ImageAlign o)
					{
						o._alignVert = r.ReadEnum<ImageAlignVertEnum>();
					});
				RegisterProp(c_StretchHorz,
					delegate(C1WriterBase w, ImageAlign o)
					{
						w.WriteBool(c_StretchHorz, o.StretchHorz, c_DefStretchHorz);
					},
					delegate(C1ReaderBase r, ImageAlign o)
					{
						// Each reader sets or clears a single bit, so bits not present in the
						// stream stay at their current value.
						r.ReadFlag(ref o._flags, c_flgStretchHorz);
					});
				RegisterProp(c_StretchVert,
					delegate(C1WriterBase w, ImageAlign o)
					{
						w.WriteBool(c_StretchVert, o.StretchVert, c_DefStretchVert);
					},
					delegate(C1ReaderBase r, ImageAlign o)
					{
						r.ReadFlag(ref o._flags, c_flgStretchVert);
					});
				RegisterProp(c_KeepAspectRatio,
					delegate(C1WriterBase w, ImageAlign o)
					{
						w.WriteBool(c_KeepAspectRatio, o.KeepAspectRatio, c_DefKeepAspectRatio);
					},
					delegate(C1ReaderBase r, ImageAlign o)
					{
						r.ReadFlag(ref o._flags, c_flgKeepAspectRatio);
					});
				RegisterProp(c_TileHorz,
					delegate(C1WriterBase w, ImageAlign o)
					{
						w.WriteBool(c_TileHorz, o.TileHorz, c_DefTileHorz);
					},
					delegate(C1ReaderBase r, ImageAlign o)
					{
						r.ReadFlag(ref o._flags, c_flgTileHorz);
					});
				RegisterProp(c_TileVert,
					delegate(C1WriterBase w, ImageAlign o)
					{
						w.WriteBool(c_TileVert, o.TileVert, c_DefTileVert);
					},
					delegate(C1ReaderBase r, ImageAlign o)
					{
						r.ReadFlag(ref o._flags, c_flgTileVert);
					});
			}
		}

		private static readonly PropsTable s_PropsTable = new PropsTable();

		#endregion
		#region Fields

		private ImageAlignHorzEnum _alignHorz;
		private ImageAlignVertEnum _alignVert;
		private int _flags;

		#endregion

		#region Class instances
		/// <summary>
		/// These shared instances are mutable through the public setters; changing one affects
		/// every user of it.
		/// </summary>
		internal static readonly ImageAlign Default = new ImageAlign();
		internal static readonly ImageAlign CenterImage = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, false, false, false, false, false);
		internal static readonly ImageAlign StretchImage = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center, true, true, false, false, false);
		#endregion

		///<summary>
		///Constructor
		///</summary>
		public ImageAlign()
		{
		}
		///<summary>
		///Constructor
		///</summary>
		public ImageAlign(ImageAlignHorzEnum alignHorz, ImageAlignVertEnum alignVert, bool stretchHorz, bool stretchVert, bool keepAspectRatio, bool tileHorz, bool tileVert)
		{
			_alignHorz = alignHorz;
			_alignVert = alignVert;
			// Starts from zero so that only the flags passed as true are set.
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
		}

		internal override IC1PropsTable GetPropsTable()
		{
			return s_PropsTable;
		}

		internal bool ShouldSerialize()
		{
			return _alignHorz != ImageAlignHorzEnum.Left
				|| _alignVert != ImageAlignVertEnum.Top
				|| _flags != 0;
		}

		private bool GetFlag(int flagMask)
		{
			return (_flags & flagMask) != 0;
		}

		private void SetFlag(int flagMask, bool value)
		{
			if (value)
				_flags |= flagMask;
			else
				_flags &= ~flagMask;
		}

		internal void AssignFrom(IImageAlign source)
		{
			_alignHorz = source.AlignHorz;
			_alignVert = source.AlignVert;
			SetFlag(c_flgStretchHorz, source.StretchHorz);
			SetFlag(c_flgStretchVert, source.StretchVert);
			SetFlag(c_flgKeepAspectRatio, source.KeepAspectRatio);
			SetFlag(c_flgTileHorz, source.TileHorz);
			SetFlag(c_flgTileVert, source.TileVert);
		}

		/// <summary>
		/// Calculates the hash code of the object.
		/// </summary>
		public override int GetHashCodeInt()
		{
			// Alignment values and flag bits are XORed into the same low bits, so distinct
			// settings can collide; Compare decides equality.
			return (int) _alignHorz ^ (int) _alignVert ^ _flags;
		}

		/// <summary>
		/// Creates a new object of the same class.
		/// </summary>
		public override VisualPrimitive CreateSame()
		{
			return new ImageAlign();
		}

		/// <summary>
		/// Assigns all settings from another ImageAlign object.
		/// </summary>
		/// <param name="source">Source of settings.</param>
		public override void AssignFrom(VisualPrimitive source)
		{
			// A source of another type is ignored and leaves this object unchanged.
			ImageAlign src = source as ImageAlign;
			if (src == null)
				return;
			_alignHorz = src._alignHorz;
			_alignVert = src._alignVert;
			_flags = src._flags;
		}
		
		/// <summary>
		/// Compares this object with another visual primitive.
		/// </summary>
		/// <param name="v">Visual primitive to compare with.</param>
		/// <returns>True if the objects exactly the same.</returns>
		public override bool Compare(VisualPrimitive v)
		{
			ImageAlign ia = v as ImageAlign;
			return ia != null
				&& _alignHorz == ia._alignHorz
				&& _alignVert == ia._alignVert
				&& _flags == ia._flags;
		}

		/// <summary>
		/// Returns string represntation of the object.
		/// </summary>
		/// <returns>String represntation of the object of the class.</returns>
		public override string ToString()
		{
			return String.Format("{{AlignHorz: {0}, AlignVert: {1}, StretchHorz: {2}, StretchVert: {3}, KeepAspectRatio: {4}, TileHorz: {5}, TileVert: {6}}}", AlignHorz, AlignVert, StretchHorz, StretchVert, KeepAspectRatio, TileHorz, TileVert);
		}
		#region Properties
		/// <summary>
		/// Specifies the horizontal position of the image.
		/// </summary>
		public ImageAlignHorzEnum AlignHorz
		{
			get { return _alignHorz; }
			set { _alignHorz = value; }
		}
		/// <summary>
		/// Specifies the vertical position of the image.
		/// </summary>
		public ImageAlignVertEnum AlignVert
		{
			get { return _alignVert; }
			set { _alignVert = value; }
		}
		/// <summary>
		/// Specifies whether the image is resized horizontally or not.
		/// </summary>
		public bool StretchHorz
		{
			get { return GetFlag(c_flgStretchHorz); }
			set { SetFlag(c_flgStretchHorz, value); }
		}
		/// <summary>
		/// Specifies whether the image is resized vertically or not.
		/// </summary>
		public bool StretchVert
		{
			get { return GetFlag(c_flgStretchVert); }
			set { SetFlag(c_flgStretchVert, value); }
		}
		/// <summary>
		/// Specifies whether the image is resized with a constant proportion.
		/// </summary>
		public bool KeepAspectRatio
		{
			get { return GetFlag(c_flgKeepAspectRatio); }
			set { SetFlag(c_flgKeepAspectRatio, value); }
		}
		/// <summary>
		/// Specifies whether the image is tiled horizontally within its frame.
		/// </summary>
		public bool TileHorz
		{
			get { return GetFlag(c_flgTileHorz); }
			set { SetFlag(c_flgTileHorz, value); }
		}
		/// <summary>
		/// Specifies whether the image is tiled vertically within its frame.
		/// </summary>
		public bool TileVert
		{
			get { return GetFlag(c_flgTileVert); }
			set { SetFlag(c_flgTileVert, value); }
		}

		/// <summary>
		/// Specifies whether the image is best fit into its frame or not.<br/>
		/// Setting this property to true equivalent to setting StretchHorz, StretchVert and KeepAspectRatio to true.<br/>
		/// Setting this property to false equivalent to setting KeepAspectRatio to false.
		/// </summary>
		public bool BestFit
		{
			set
			{
				// Setting false on an object that is not already best fit does nothing. Setting
				// false on one that is only clears KeepAspectRatio and leaves both stretch flags
				// on.
				if (BestFit != value)
				{
					if (value)
					{
						SetFlag(c_flgStretchHorz, true);
						SetFlag(c_flgStretchVert, true);
						SetFlag(c_flgKeepAspectRatio, true);
					}
					else
						SetFlag(c_flgKeepAspectRatio, false);
				}
			}
			// True only when all three flags are set; tiling flags play no part.
			get { return StretchHorz && StretchVert && KeepAspectRatio; }
		}
		#endregion
	}
	
	#endregion
}
