/*
 * Keeps four on/off compatibility switches as bits of one integer, each property reading or
 * writing its own bit through GetFlag and SetFlag. AssignFrom copies every switch at once, Reset
 * clears them all to false, and ShouldSerialize reports whether any switch differs from that
 * default.
 */
using System.ComponentModel;
using C1.FenleVel.Localization;

namespace C1.Win.FenleVel
{
	public class CompatibilityOptions
	{
		/// <summary>
		/// These defaults feed the DefaultValue attributes and agree with c_DefFlags, where every
		/// bit is cleared.
		/// </summary>
		private const bool c_DefLegacyPageBorder = false;
		private const bool c_DefLegacyMouseTrack = false;
		private const bool c_DefHideMarginsOnSingleClick = false;
		private const bool c_DefDefaultSmoothingMode = false;

		/// <summary>
		/// Each mask is a distinct single bit, so switches never overlap; LegacyMouseTrack plus
		/// DefaultSmoothingMode gives 0x2 | 0x8 = 0xA.
		/// </summary>
		private const int c_flgLegacyPageBorder = 0x1;
		private const int c_flgLegacyMouseTrack = 0x2;
		private const int c_flgHideMarginsOnSingleClick = 0x4;
		private const int c_flgDefaultSmoothingMode = 0x8;

		private const int c_DefFlags = 0x0;

		/// <summary>
		/// All four properties share this one field, so copying or resetting it changes every
		/// switch together.
		/// </summary>
		private int _flags;

		public void AssignFrom(CompatibilityOptions source)
		{
			_flags = source._flags;
		}

		public void Reset()
		{
			_flags = c_DefFlags;
		}

		public bool ShouldSerialize()
		{
			// Any set bit makes this true; for example, _flags of 0x4 returns true.
			return _flags != c_DefFlags;
		}

		[DefaultValue(c_DefLegacyPageBorder)]
		[C1Description(typeof(Strings), "CompatibilityOptions.LegacyPageBorder", "Indicates whether FenleVelPane should use legacy method to draw shadows around pages.")]
		public bool LegacyPageBorder
		{
			get
			{
				return GetFlag(_flags, c_flgLegacyPageBorder);
			}
			set
			{
				SetFlag(ref _flags, c_flgLegacyPageBorder, value);
			}
		}

		[DefaultValue(c_DefLegacyMouseTrack)]
		[C1Description(typeof(Strings), "CompatibilityOptions.LegacyMouseTrack", "Indicates whether FenleVelPane should use legacy method to draw mouse tracks on rulers if TrackMousePosition is true.")]
		public bool LegacyMouseTrack
		{
			get
			{
				return GetFlag(_flags, c_flgLegacyMouseTrack);
			}
			set
			{
				SetFlag(ref _flags, c_flgLegacyMouseTrack, value);
			}
		}

		[DefaultValue(c_DefHideMarginsOnSingleClick)]
		[C1Description(typeof(Strings), "CompatibilityOptions.HideMarginsOnSingleClick", "Indicates whether a single mouse click (rather than a double click) should hide/show page margins in FenleVelPane.")]
		public bool HideMarginsOnSingleClick
		{
			get
			{
				return GetFlag(_flags, c_flgHideMarginsOnSingleClick);
			}
			set
			{
				SetFlag(ref _flags, c_flgHideMarginsOnSingleClick, value);
			}
		}

		[DefaultValue(c_DefDefaultSmoothingMode)]
		[C1Description(typeof(Strings), "CompatibilityOptions.DefaultSmoothingMode", "Indicates whether default System.Drawing.Drawing2D.SmoothingMode is used to draw preview pages. If this value is false, pages are drawn using antialiased smoothing mode.")]
		public bool DefaultSmoothingMode
		{
			get
			{
				return GetFlag(_flags, c_flgDefaultSmoothingMode);
			}
			set
			{
				SetFlag(ref _flags, c_flgDefaultSmoothingMode, value);
			}
		}

		internal static bool GetFlag(int flags, int flagMask)
		{
			return (flags & flagMask) != 0;
		}

		internal static void SetFlag(ref int flags, int flagMask, bool value)
		{
			// OR sets the mask's bit, while AND with its complement clears only that bit; clearing
			// 0x2 from 0xB gives 0x9.
			if (value)
				flags |= flagMask;
			else
				flags &= ~flagMask;
		}
	}
}
