using System.ComponentModel;
#if OFFICIAL
using C1.Win.BeldaTor.Util;
#else
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
#endif

namespace C1.Win.BeldaTor
{
    /// <summary>
    /// Represents options used to provide compatibility with earlier rendering algorithms.
    /// </summary>
	public class CompatibilityOptions
    {
        #region object model
        /// <summary>
        /// Assigns values from specified source object.
        /// </summary>
        /// <param name="source">Source object to copy from.</param>
        public void AssignFrom(CompatibilityOptions source)
        {
            m_flags = source.m_flags;

            m_bordersMode = source.m_bordersMode;

        }
        /// <summary>
        /// Resets instance members to default values.
        /// </summary>
        public void Reset()
        {
            m_flags = DefaultCompatibilityFlags;
            m_bordersMode = DefaultCompatibilityBordersMode;
        }
        /// <summary>
        /// Gets or sets the mode of borders drawing.
        /// This member is <see cref="DefaultCompatibilityBordersMode"/> by default.
        /// </summary>
        [DefaultValue(DefaultCompatibilityBordersMode)]
        public BordersModeEnum BordersMode
        {
            get { return m_bordersMode; }
            set { m_bordersMode = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the image data should be stored in the output or not.
        /// This member is <b>true</b> by default.
        /// </summary>
        [DefaultValue(DefaultCompatibilityInclusionImageData)]
        public bool KeepImages
        {
            get { return Utils.GetFlag(m_flags, COMPATIBILITY_INCLUSION_IMAGE_DATA); }
            set { Utils.SetFlag(ref m_flags, COMPATIBILITY_INCLUSION_IMAGE_DATA, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating if the original images are stored as is or they are
        /// scaled to specific sizes of corresponding <see cref="C1BarCode"/> items.
        /// This member is <b>false</b> by default.
        /// </summary>
        [DefaultValue(DefaultCompatibilityBarCodesAsImages)]
        public bool StretchBarCodesAsImages
        {
            get { return Utils.GetFlag(m_flags, COMPATIBILITY_BARCODES_AS_IMAGES); }
            set { Utils.SetFlag(ref m_flags, COMPATIBILITY_BARCODES_AS_IMAGES, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating if lines in Pdf export should be drawn using GDI or not.
        /// This member is <b>false</b> by default.
        /// </summary>
        [DefaultValue(DefaultCompatibilityGdiLinesInPdf)]
        public bool UseGdiLinesInPdfExport
        {
            get { return Utils.GetFlag(m_flags, COMPATIBILITY_GDI_LINES_IN_PDF); }
            set { Utils.SetFlag(ref m_flags, COMPATIBILITY_GDI_LINES_IN_PDF, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating if only the content of the document's page is to be saved in output
        /// or the whole page including margins.
        /// This member is <b>false</b> by default.
        /// </summary>
        public bool ClipPage
		{
			get { return Utils.GetFlag(m_flags, COMPATIBILITY_CLIP_PAGE); }
			set { Utils.SetFlag(ref m_flags, COMPATIBILITY_CLIP_PAGE, value); }
		}

        /// <summary>
        /// Gets or sets a value indicating whether it is necessary to perform a more compatible text layout with GDI or not.
        /// This member is <b>false</b> by default.
        /// </summary>
		public bool UseGdiCompatibleTextLayout
		{
			get { return Utils.GetFlag(m_flags, COMPATIBILITY_GDI_TEXT_LAYOUT); }
			set { Utils.SetFlag(ref m_flags, COMPATIBILITY_GDI_TEXT_LAYOUT, value); }
		}

		#endregion //** object model

        #region ** constant fields definition

        internal const int COMPATIBILITY_KEEP_MARGINS = 0x00000001;
        internal const int COMPATIBILITY_PAGE_SIZE_OVERPRINT = 0x00000002;
        internal const int COMPATIBILITY_TRIM_CELLS = 0x00000004;
        internal const int COMPATIBILITY_TEXT_CELL_VTO = 0x00000008;

        /// <summary>
        /// BeldaTor control compatibility flag: 'Clip page'
        /// </summary>
        internal const int COMPATIBILITY_CLIP_PAGE  = 0x00000080;
        /// <summary>
        /// BeldaTor control compatibility flag: 'Use GDI text layout'
        /// </summary>
        internal const int COMPATIBILITY_GDI_TEXT_LAYOUT = 0x00000100;

        /// <summary>
        /// BeldaTor control compatibility flag: 'Include image data'
        /// </summary>
        internal const int COMPATIBILITY_INCLUSION_IMAGE_DATA = 0x00000010;
		/// <summary>
		/// BeldaTor control compatibility flag: 'Use GDI lines drawing in Pdf export'
		/// </summary>
		internal const int COMPATIBILITY_GDI_LINES_IN_PDF = 0x00000040;
		/// <summary>
		/// The flag of barcodes render mode. 'Stretch as images'
		/// </summary>
		internal const int COMPATIBILITY_BARCODES_AS_IMAGES = 0x00000020;

		internal const int DefaultCompatibilityFlags = COMPATIBILITY_INCLUSION_IMAGE_DATA;
		/// <summary>
		/// By default borders mode is global borders
		/// </summary>
	    internal const BordersModeEnum DefaultCompatibilityBordersMode = BordersModeEnum.Default;
        /// <summary>
        /// By default 'ClipPage' flag is false
        /// </summary>
	    internal const bool DefaultCompatibilityClipPage = false;
        /// <summary>
        /// By default 'GdiLinesInPdf' flag is false
        /// </summary>
		internal const bool DefaultCompatibilityGdiLinesInPdf = false;
        /// <summary>
        /// By default 'StretchBarCodesAsImages' flag is false
        /// </summary>
		internal const bool DefaultCompatibilityBarCodesAsImages = false;
		internal const bool DefaultCompatibilityKeepMargins = false;
        /// <summary>
        /// By default 'KeepImages' flag is true
        /// </summary>
		internal const bool DefaultCompatibilityInclusionImageData = true;
        /// <summary>
        /// By default 'GdiTextLayout' flag is false
        /// </summary>
		internal const bool DefaultCompatibilityGdiTextLayout = false;
		internal const bool DefaultCompatibilityPageSizeOverprint = false;
		internal const bool DefaultCompatibilityTrimCells = false;

        #endregion //** constant fields definition


        #region ** fields

        int m_flags = DefaultCompatibilityFlags;
        BordersModeEnum m_bordersMode = DefaultCompatibilityBordersMode;
        #endregion//** fields
	}
}
