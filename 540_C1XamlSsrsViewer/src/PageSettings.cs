/*
 * Holds the page setup of a report viewer: orientation, a printing media size, margins and column
 * layout in millimeters, plus a fixed table of named paper sizes. Each public setter stores its
 * value and raises PropertyChanged only when the value actually changes, so bound UI refreshes
 * once per real edit. The paper table is built by Initialize in the constructor. Selecting an
 * entry through PaperSizeIndex also updates MediaSize. SetDefaultSize and UpdateDefaultSizeIndex
 * map a page size given in millimeters onto a named entry. A bit mask of error flags records which
 * settings currently fail validation, and the setting controls set and clear those bits.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.SsrsViewer
{
    /// <summary>
    /// Represents and contains the page settings.
    /// </summary>
    /// <remarks>
    /// TalleRenViewer uses this object for the page settings.
    /// </remarks>
    public class PageSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// Each error code is a distinct single bit, so any combination fits in one Int32 mask that
        /// SetError and ClearError update without touching other flags.
        /// </summary>
        internal const Int32 ERR_IsLandscape = 0x0001;
        internal const Int32 ERR_MediaSize = 0x0002;
        internal const Int32 ERR_TopMargin = 0x0004;
        internal const Int32 ERR_BottomMargin = 0x0008;
        internal const Int32 ERR_LeftMargin = 0x0010;
        internal const Int32 ERR_RightMargin = 0x0020;
        internal const Int32 ERR_ColumnSpacing = 0x0040;
        internal const Int32 ERR_Columns = 0x0080;

        /// <summary>
        /// The current validation-error mask built from the ERR_ constants. Zero means no setting
        /// is marked as in error.
        /// </summary>
        private Int32 _errBits;
        private bool _isLandscape;
        private Windows.Graphics.Printing.PrintMediaSize _mediaSize;
        /// <summary>
        /// Index into _sizes of the selected paper. It starts at 0, the Default entry, until
        /// SetDefaultSize or PaperSizeIndex changes it.
        /// </summary>
        private int _sizeIndex;
        private Double _topMargin;
        private Double _bottomMargin;
        private Double _leftMargin;
        private Double _rightMargin;
        private Double _columnSpacing;
        private Int32 _columns;
        /// <summary>
        /// Paper sizes, all in millimeters, filled once by Initialize. List order defines the
        /// indices used by PaperSizeIndex and by the paper size combo box.
        /// </summary>
        private List<PaperSize> _sizes;

        /// <summary>
        /// Occurs when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The size table must be built here, because PaperWidth, PaperHeight, PaperSizeIndex and
        /// Sizes all index into or return _sizes.
        /// </summary>
        internal PageSettings()
        {
            Initialize();
        }

        /// <summary>
        /// Gets or sets a value indicating whether the orientation is landscape.
        /// </summary>
        public Boolean IsLandscape
        {
            get { return _isLandscape; }
            set
            {
                // The event is raised only on a real change, so assigning the current value again
                // notifies no listener.
                if (_isLandscape != value)
                {
                    _isLandscape = value;
                    RaisePropertyChanged("IsLandscape");
                }
            }
        }

        /// <summary>
        /// Gets or sets the setting for a user selectable page size that contains paper width and height settings.
        /// </summary>
        public Windows.Graphics.Printing.PrintMediaSize MediaSize
        {
            get { return _mediaSize; }
            set
            {
                // Assigning MediaSize directly leaves _sizeIndex alone, so PaperWidth and
                // PaperHeight keep describing the previously selected table entry.
                if (_mediaSize != value)
                {
                    _mediaSize = value;
                    RaisePropertyChanged("MediaSize");
                }
            }
        }

        /// <summary>
        /// Gets or sets the top margin in millimeters.
        /// </summary>
        public Double TopMargin
        {
            get { return _topMargin; }
            set
            {
                // The margin is stored as given in millimeters. This setter does not compare it
                // against the paper size or the other margins.
                if (_topMargin != value)
                {
                    _topMargin = value;
                    RaisePropertyChanged("TopMargin");
                }
            }
        }

        /// <summary>
        /// Gets or sets the bottom margin in millimeters.
        /// </summary>
        public Double BottomMargin
        {
            get { return _bottomMargin; }
            set
            {
                if (_bottomMargin != value)
                {
                    _bottomMargin = value;
                    RaisePropertyChanged("BottomMargin");
                }
            }
        }

        /// <summary>
        /// Gets or sets the left margin in millimeters.
        /// </summary>
        public Double LeftMargin
        {
            get { return _leftMargin; }
            set
            {
                if (_leftMargin != value)
                {
                    _leftMargin = value;
                    RaisePropertyChanged("LeftMargin");
                }
            }
        }

        /// <summary>
        /// Gets or sets the right margin in millimeters.
        /// </summary>
        public Double RightMargin
        {
            get { return _rightMargin; }
            set
            {
                if (_rightMargin != value)
                {
                    _rightMargin = value;
                    RaisePropertyChanged("RightMargin");
                }
            }
        }

        /// <summary>
        /// Gets or sets the spacing between columns in millimeters.
        /// </summary>
        public Double ColumnSpacing
        {
            get { return _columnSpacing; }
            set
            {
                // Spacing between columns in millimeters, stored as given with the same
                // change-only notification.
                if (_columnSpacing != value)
                {
                    _columnSpacing = value;
                    RaisePropertyChanged("ColumnSpacing");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that represents the number of columns.
        /// </summary>
        public Int32 Columns
        {
            get { return _columns; }
            set
            {
                // This setter does not reject zero or negative column counts.
                if (_columns != value)
                {
                    _columns = value;
                    RaisePropertyChanged("Columns");
                }
            }
        }

        private void RaisePropertyChanged(String propertyName)
        {
            // With no subscribers the event field is null, so the check skips the invocation.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Converts inches to millimeters. For example, 8.5 in × 25.4 = 215.9 mm. The size table
        /// uses it so inch-based papers are stored in millimeters like the metric ones.
        /// </summary>
        internal static Double FromInch(Double value)
        {
            return value * 25.4;
        }

        /// <summary>
        /// Inverse of FromInch. For example, 210 mm / 25.4 ≈ 8.27 in.
        /// </summary>
        internal static Double ToInch(Double valueMm)
        {
            return valueMm / 25.4;
        }

        /// <summary>
        /// Width in millimeters of the selected entry as it is listed in the table. IsLandscape
        /// does not swap it with PaperHeight.
        /// </summary>
        internal double PaperWidth
        {
            get { return _sizes[_sizeIndex].Width; }
        }

        /// <summary>
        /// Height in millimeters of the selected entry, read from the table without regard to
        /// orientation.
        /// </summary>
        internal double PaperHeight
        {
            get { return _sizes[_sizeIndex].Height; }
        }

        /// <summary>
        /// Setting a new index also copies that entry's media size into MediaSize, which raises
        /// MediaSize's change event when the media differs. The value is used to index the list, so
        /// it must lie between 0 and Sizes.Count − 1.
        /// </summary>
        internal int PaperSizeIndex
        {
            get { return _sizeIndex; }
            set
            {
                if (_sizeIndex != value)
                {
                    _sizeIndex = value;
                    MediaSize = _sizes[value].MediaSize;
                }
            }
        }

        /// <summary>
        /// Returns the live list rather than a copy. PaperSizeSetting builds its combo items from
        /// it in order, so a combo index equals a list index.
        /// </summary>
        internal List<PaperSize> Sizes
        {
            get { return _sizes; }
        }

        /// <summary>
        /// The whole error mask. Assigning 0 clears every flag at once.
        /// </summary>
        internal Int32 ErrBits
        {
            get { return _errBits; }
            set { _errBits = value; }
        }

        /// <summary>
        /// ORs in the given bits. With _errBits = 0x0001, SetError(ERR_TopMargin) gives 0x0005.
        /// Setting a bit that is already set changes nothing.
        /// </summary>
        internal void SetError(Int32 errBit)
        {
            _errBits |= errBit;
        }

        /// <summary>
        /// Clears only the given bits. Clearing ERR_TopMargin from 0x0005 leaves 0x0001, and
        /// clearing an unset bit has no effect.
        /// </summary>
        internal void ClearError(Int32 errBit)
        {
            _errBits &= ~errBit;
        }

        /// <summary>
        /// Overwrites the width and height of entry 0 in place, which works because PaperSize is a
        /// reference type. After this, the Default entry carries the page size passed in.
        /// </summary>
        internal void SetDefaultSize(Double pageWidthMm, Double pageHeightMm)
        {
            _sizes[0].Width = pageWidthMm;
            _sizes[0].Height = pageHeightMm;
            // Assigned to the field, not through PaperSizeIndex, so MediaSize is not updated and
            // no change event is raised here.
            _sizeIndex = 0;
        }

        /// <summary>
        /// Finds a named entry whose dimensions equal entry 0's and selects it, so a page size
        /// stored by SetDefaultSize is shown under its proper paper name. If nothing matches, the
        /// current index is kept.
        /// </summary>
        internal void UpdateDefaultSizeIndex()
        {
            int count = _sizes.Count;
            Double width = _sizes[0].Width;
            Double height = _sizes[0].Height;

            // The search starts at 1 to skip entry 0, the entry being compared against. The first
            // match wins. Letter comes before Note, and Folio before German legal fanfold, so of
            // two entries with equal dimensions the earlier one is chosen.
            for (int i = 1; i < count; i++)
            {
                PaperSize size = _sizes[i];
                // Dimensions match within 0.1 mm, in the same orientation or rotated. For example,
                // after SetDefaultSize(297, 210) the A4 entry of 210 × 297 matches rotated.
                // Quarto's 215 mm width is 0.9 mm away from Letter's 215.9 mm, so Quarto does not
                // match a Letter page.
                if ((Math.Abs(size.Width - width) < 0.1 &&
                     Math.Abs(size.Height - height) < 0.1) ||
                    (Math.Abs(size.Width - height) < 0.1 &&
                     Math.Abs(size.Height - width) < 0.1))
                {
                    // Selecting through the property also updates MediaSize to the matched entry's
                    // media.
                    PaperSizeIndex = i;
                    break;
                }
            }
        }

        private void Initialize()
        {
            // The capacity matches the 70 entries added below. Metric papers are given in
            // millimeters and inch papers go through FromInch, so every stored value is in
            // millimeters. Each entry's caption is a localized resource string.
            _sizes = new List<PaperSize>(70);
            // Entry 0 starts with Letter dimensions of 215.9 × 279.4 mm. SetDefaultSize later
            // replaces them with the report's own page size.
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.Default, FromInch(8.5), FromInch(11), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeDefault));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmerica10x11, FromInch(10.0), FromInch(11.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.Size10x11));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmerica10x14, FromInch(10.0), FromInch(14.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.Size10x14));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmerica11x17, FromInch(11.0), FromInch(17.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.Size11x17));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmerica9x11, FromInch(9.0), FromInch(11.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.Size9x11));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoA2, 420, 594, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeA2));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoA3, 297, 420, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeA3));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoA3Extra, 322, 445, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeA3Extra));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoA4, 210, 297, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeA4));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoA4Extra, 236, 322, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeA4Extra));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.OtherMetricA4Plus, 210, 330, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeA4Plus));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoA5, 148, 210, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeA5));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoA5Extra, 174, 235, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeA5Extra));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoA6, 105, 148, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeA6));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoB4, 250, 353, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeB4));
            // Some entries share dimensions, such as B4 and the B4 envelope here, or the C3
            // envelope and PRC envelope 10. For these, UpdateDefaultSizeIndex always picks the one
            // listed first.
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoB4Envelope, 250, 353, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeB4Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoB5Envelope, 176, 250, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeB5Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoB5Extra, 201, 276, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeB5Extra));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaCSheet, FromInch(17.0), FromInch(22.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeC));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoC3Envelope, 324, 458, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeC3Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoC4Envelope, 229, 324, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeC4Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoC5Envelope, 162, 229, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeC5Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoC6Envelope, 114, 162, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeC6Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoC6C5Envelope, 114, 229, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeC6C5Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaDSheet, FromInch(22.0), FromInch(34.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeD));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.IsoDLEnvelope, 110, 220, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeDLEnvelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaESheet, FromInch(34.0), FromInch(44.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeE));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaNumber10Envelope, FromInch(4.125), FromInch(9.5), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeEnvelope10));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaNumber11Envelope, FromInch(4.5), FromInch(10.375), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeEnvelope11));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaNumber12Envelope, FromInch(4.75), FromInch(11.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeEnvelope12));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaNumber14Envelope, FromInch(5.0), FromInch(11.5), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeEnvelope14));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaNumber9Envelope, FromInch(3.875), FromInch(8.875), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeEnvelope9));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.OtherMetricItalianEnvelope, 110, 230, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeEnvelopeItalian));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.OtherMetricInviteEnvelope, 220, 220, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeEnvelopeInvite));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaMonarchEnvelope, FromInch(3.875), FromInch(7.5), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeEnvelopeMonarch));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaPersonalEnvelope, FromInch(3.625), FromInch(6.5), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeEnvelopePersonal));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaExecutive, FromInch(7.25), FromInch(10.5), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeExecutive));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.OtherMetricFolio, FromInch(8.5), FromInch(13.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeFolio));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaGermanLegalFanfold, FromInch(8.5), FromInch(13.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeGermanLegalFanfold));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaGermanStandardFanfold, FromInch(8.5), FromInch(12.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeGermanStandardFanfold));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.JisB4, 257, 364, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeJISB4));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.JisB5, 182, 257, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeJISB5));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.JisB6, 128, 182, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeJISB6));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.JapanChou3Envelope, 120, 235, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeJapanChou3Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.JapanChou4Envelope, 90, 205, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeJapanChou4Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.JapanHagakiPostcard, 100, 148, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeJapanHagakiPostcard));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.JapanKaku2Envelope, 240, 332, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeJapanKaku2Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.JapanKaku3Envelope, 216, 270, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeJapanKaku3Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.JapanYou4Envelope, 235, 105, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeJapanYou4Envelope));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.JapanDoubleHagakiPostcard, 200, 148, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeJapanDoubleHagakiPostcard));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaLegal, FromInch(8.5), FromInch(14.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeLegal));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaLegalExtra, FromInch(9.275), FromInch(15.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeLegalExtra));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaLetter, FromInch(8.5), FromInch(11.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeLetter));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaLetterExtra, FromInch(9.275), FromInch(12.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeLetterExtra));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaLetterPlus, FromInch(8.5), FromInch(12.69), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeLetterPlus));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaNote, FromInch(8.5), FromInch(11.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeNote));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.Prc1Envelope, 102, 165, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizePRCEnvelope1));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.Prc10Envelope, 324, 458, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizePRCEnvelope10));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.Prc3Envelope, 125, 176, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizePRCEnvelope3));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.Prc4Envelope, 110, 208, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizePRCEnvelope4));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.Prc5Envelope, 110, 220, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizePRCEnvelope5));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.Prc6Envelope, 120, 230, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizePRCEnvelope6));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.Prc7Envelope, 160, 230, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizePRCEnvelope7));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.Prc8Envelope, 120, 309, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizePRCEnvelope8));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.Prc9Envelope, 229, 324, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizePRCEnvelope9));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaQuarto, 215, 275, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeQuarto));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaStatement, FromInch(5.5), FromInch(8.5), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeStatement));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaSuperA, 227, 356, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeSuperA));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaSuperB, 305, 487, C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeSuperB));
            _sizes.Add(new PaperSize(Windows.Graphics.Printing.PrintMediaSize.NorthAmericaTabloid, FromInch(11.0), FromInch(17.0), C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.SizeTabloid));
        }
    }
}
