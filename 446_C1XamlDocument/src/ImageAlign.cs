using C1.Xaml.Document.Serialization;
using System.ComponentModel;
using Windows.UI.Xaml;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Defines properties for setting the alignment of an image.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class ImageAlign : VisualPrimitive, IImageAlign
    {
        /// <summary>
        /// A fresh instance, so Left/Top with no flags set, the same state ShouldSerialize treats
        /// as default.
        /// </summary>
        internal static readonly ImageAlign Default = new ImageAlign();
        /// <summary>
        /// Centered with every flag clear, so the image keeps its own size.
        /// </summary>
        internal static readonly ImageAlign CenterImage = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center,
                                                            false, false, false, false, false);
        /// <summary>
        /// Stretch both ways sets flags 0x01 | 0x02 = 3 but leaves KeepAspectRatio clear, so
        /// BestFit reads false for this instance.
        /// </summary>
        internal static readonly ImageAlign StretchImage = new ImageAlign(ImageAlignHorzEnum.Center, ImageAlignVertEnum.Center,
                                                            true, true, false, false, false);

        private const ImageAlignHorzEnum c_DefAlignHorz = ImageAlignHorzEnum.Left;
        private const ImageAlignVertEnum c_DefAlignVert = ImageAlignVertEnum.Top;
        private const bool c_DefStretchHorz = false;
        private const bool c_DefStretchVert = false;
        private const bool c_DefKeepAspectRatio = false;
        private const bool c_DefTileHorz = false;
        private const bool c_DefTileVert = false;

        /// <summary>
        /// Each option below owns one bit of _flags. A new flag needs an unused bit, its own
        /// PropsTable entry and a line in the full constructor and in AssignFrom(IImageAlign).
        /// </summary>
        private const int c_DefFlags = 0;
        private const int c_flgStretchHorz = 0x01;
        private const int c_flgStretchVert = 0x02;
        private const int c_flgKeepAspectRatio = 0x04;
        private const int c_flgTileHorz = 0x08;
        private const int c_flgTileVert = 0x10;

        /// <summary>
        /// Each writer passes the same default the c_Def constants hold, so a value equal to its
        /// default can be left out of the output. Each flag reader sets only its own bit in _flags.
        /// </summary>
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
                RegisterProp(c_AlignHorz, (w, o) => w.WriteEnum(c_AlignHorz, o._alignHorz, ImageAlignHorzEnum.Left),
                                          (r, o) => o._alignHorz = r.ReadEnum<ImageAlignHorzEnum>());
                RegisterProp(c_AlignVert, (w, o) => w.WriteEnum(c_AlignVert, o._alignVert, ImageAlignVertEnum.Top),
                                          (r, o) => o._alignVert = r.ReadEnum<ImageAlignVertEnum>());
                RegisterProp(c_StretchHorz, (w, o) => w.WriteBool(c_StretchHorz, o.StretchHorz, false),
                                            (r, o) => r.ReadFlag(ref o._flags, c_flgStretchHorz));
                RegisterProp(c_StretchVert, (w, o) => w.WriteBool(c_StretchVert, o.StretchVert, false),
                                            (r, o) => r.ReadFlag(ref o._flags, c_flgStretchVert));
                RegisterProp(c_KeepAspectRatio, (w, o) => w.WriteBool(c_KeepAspectRatio, o.KeepAspectRatio, false),
                                                (r, o) => r.ReadFlag(ref o._flags, c_flgKeepAspectRatio));
                RegisterProp(c_TileHorz, (w, o) => w.WriteBool(c_TileHorz, o.TileHorz, false),
                                         (r, o) => r.ReadFlag(ref o._flags, c_flgTileHorz));
                RegisterProp(c_TileVert, (w, o) => w.WriteBool(c_TileVert, o.TileVert, false),
                                         (r, o) => r.ReadFlag(ref o._flags, c_flgTileVert));
            }
        }
        /// <summary>
        /// One table shared by all instances. It holds only the registered accessors, not
        /// per-object state.
        /// </summary>
        private static readonly PropsTable s_PropsTable = new PropsTable();

        internal override IC1PropsTable GetPropsTable()
        {
            return s_PropsTable;
        }
        /// <summary>
        /// Flags are compared as one integer, so any set bit means the object differs from the
        /// default.
        /// </summary>
        internal bool ShouldSerialize()
        {
            return _alignHorz != c_DefAlignHorz
                || _alignVert != c_DefAlignVert
                || _flags != c_DefFlags;
        }
        private ImageAlignHorzEnum _alignHorz;
        private ImageAlignVertEnum _alignVert;
        private int _flags;

        /// <summary>
        /// True when any bit of the mask is set. Callers pass single-bit masks.
        /// </summary>
        private bool GetFlag(int flagMask)
        {
            return (_flags & flagMask) != 0;
        }
        /// <summary>
        /// Changes only the bits in the mask, so the other options keep their values.
        /// </summary>
        private void SetFlag(int flagMask, bool value)
        {
            if (value)
                _flags |= flagMask;
            else
                _flags &= ~flagMask;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageAlign"/> class.
        /// </summary>
        public ImageAlign()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageAlign"/> class.
        /// </summary>
        /// <param name="alignHorz">
        /// The horizontal alignment.
        /// </param>
        /// <param name="alignVert">
        /// The vertical alignment.
        /// </param>
        /// <param name="stretchHorz">
        /// The stretch horizontally.
        /// </param>
        /// <param name="stretchVert">
        /// The stretch vertically.
        /// </param>
        /// <param name="keepAspectRatio">
        /// Keep the aspect rates.
        /// </param>
        /// <param name="tileHorz">
        /// The tile horizontally.
        /// </param>
        /// <param name="tileVert">
        /// The tile vertically.
        /// </param>
        public ImageAlign(ImageAlignHorzEnum alignHorz, ImageAlignVertEnum alignVert,
                          bool stretchHorz, bool stretchVert, bool keepAspectRatio,
                          bool tileHorz, bool tileVert)
        {
            _alignHorz = alignHorz;
            _alignVert = alignVert;
            // Starts from zero, then ORs in each requested bit. For example, stretchHorz plus
            // tileVert gives 0x01 | 0x10 = 0x11.
            _flags = c_DefFlags;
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

        internal override VisualPrimitive CreateSame()
        {
            return new ImageAlign();
        }

        /// <summary>
        /// Copies through the interface one option at a time, because an IImageAlign source exposes
        /// no flag word.
        /// </summary>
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
        /// Assigns the <see cref="ImageAlign"/> instance from another.
        /// </summary>
        /// <param name="source">
        /// The source <see cref="ImageAlign"/>
        /// </param>
        public override void AssignFrom(VisualPrimitive source)
        {
            // A source of another type is ignored and this instance stays as it was.
            ImageAlign ia = source as ImageAlign;
            if (ia == null)
                return;
            _alignHorz = ia._alignHorz;
            _alignVert = ia._alignVert;
            // Copies the whole flag word at once, so every option follows the source, including
            // any bits a later flag adds.
            _flags = ia._flags;
        }

        /// <summary>
        /// Compares two visual primitive instances.
        /// </summary>
        /// <param name="v">
        /// The <see cref="VisualPrimitive"/> instance against which to compare.
        /// </param>
        /// <returns>
        /// A value indicating whether the specified instance and this instance are the same.
        /// </returns>
        public override bool Compare(VisualPrimitive v)
        {
            // Equal only when both alignments and the full flag word match, so two instances that
            // differ in a single flag are different.
            ImageAlign ia = v as ImageAlign;
            return ia != null
                && _alignHorz == ia._alignHorz
                && _alignVert == ia._alignVert
                && _flags == ia._flags;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return string.Format("{{AlignHorz: {0}, AlignVert: {1}, StretchHorz: {2}, StretchVert: {3}, KeepAspectRatio: {4}, TileHorz: {5}, TileVert: {6}}}",
                AlignHorz, AlignVert, StretchHorz, StretchVert,
                KeepAspectRatio, TileHorz, TileVert);
        }
        /// <summary>
        /// Gets and sets the AlignHorz.
        /// </summary>
        public ImageAlignHorzEnum AlignHorz
        {
            get { return _alignHorz; }
            set { _alignHorz = value; }
        }
        /// <summary>
        /// Gets and sets the AlignVert.
        /// </summary>
        public ImageAlignVertEnum AlignVert
        {
            get { return _alignVert; }
            set { _alignVert = value; }
        }
        /// <summary>
        /// Gets and sets the StretchHorz.
        /// </summary>
        public bool StretchHorz
        {
            get { return GetFlag(c_flgStretchHorz); }
            set { SetFlag(c_flgStretchHorz, value); }
        }
        /// <summary>
        /// Gets and sets the StretchVert.
        /// </summary>
        public bool StretchVert
        {
            get { return GetFlag(c_flgStretchVert); }
            set { SetFlag(c_flgStretchVert, value); }
        }
        /// <summary>
        /// Gets and sets the KeepAspectRatio.
        /// </summary>
        public bool KeepAspectRatio
        {
            get { return GetFlag(c_flgKeepAspectRatio); }
            set { SetFlag(c_flgKeepAspectRatio, value); }
        }
        /// <summary>
        /// Gets and sets the TileHorz.
        /// </summary>
        public bool TileHorz
        {
            get { return GetFlag(c_flgTileHorz); }
            set { SetFlag(c_flgTileHorz, value); }
        }
        /// <summary>
        /// Gets and sets the TileVert.
        /// </summary>
        public bool TileVert
        {
            get { return GetFlag(c_flgTileVert); }
            set { SetFlag(c_flgTileVert, value); }
        }

        /// <summary>
        /// Gets and sets the BestFit.
        /// </summary>
        public bool BestFit
        {
            // True only when stretching both ways and keeping the aspect ratio. Any other
            // combination reads false even if KeepAspectRatio is set.
            get { return StretchHorz && StretchVert ? KeepAspectRatio : false; }
            set
            {
                // Nothing changes when the derived value already matches, so existing stretch
                // flags are kept.
                if (BestFit != value)
                {
                    if (value)
                    {
                        // Setting BestFit forces all three bits on, which can turn on stretch
                        // flags that were off before.
                        SetFlag(c_flgStretchHorz, true);
                        SetFlag(c_flgStretchVert, true);
                        SetFlag(c_flgKeepAspectRatio, true);
                    }
                    else
                        SetFlag(c_flgKeepAspectRatio, false);
                }
            }
        }
    }
}
