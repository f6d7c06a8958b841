/*
 * Collects the options for drawing one report page on a GDI+ surface in a small value type. Four
 * on/off options are packed into one byte through bit masks, and the EMF type and smoothing mode
 * are kept as nullable values. The constructor sets every field at once, and each boolean property
 * reads or writes only its own bit.
 */
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Diagnostics.CodeAnalysis;

using sr = C1.FenleVel.Localization.Strings;
using C1.FenleVel.Serialization;

namespace C1.FenleVel
{
    /// <summary>
    /// Defines a set of parameters used to draw a single report <see cref="Page"/> on a
    /// GDI+ surface.
    /// </summary>
    public struct PageDrawParams
    {
        /// <summary>
        /// Each mask is a separate single bit, so the flags never overlap inside m_booleanSettings;
        /// a further flag would take 0x10, and the byte holds at most eight.
        /// </summary>
        private const byte f_whiten_set_bit = 0x01;
        private const byte f_useInputControlHostsOnDraw_set_bit = 0x02;
        private const byte f_useGdiToDrawLinesWhenPossible_set_bit = 0x04;
        private const byte f_writeMetafileComments_set_bit = 0x08;

        /// <summary>
        /// In a default instance this byte is zero, so every boolean property starts out false.
        /// </summary>
        private byte m_booleanSettings;
        /// <summary>
        /// Both nullable fields are null in a default instance, which is distinct from any EmfType
        /// or SmoothingMode value.
        /// </summary>
        private EmfType? m_emfType;
        private SmoothingMode? m_smoothingMode;

        public PageDrawParams(EmfType? emfType, bool whiten, bool renderInputControls, 
            bool useGdiToDrawLinesWhenPossible, bool writeMetafileComments, SmoothingMode? smoothingMode)
        {
            m_emfType = emfType;
            // The byte starts at zero and each true argument ORs in its bit; for example, whiten
            // and writeMetafileComments both true give 0x01 | 0x08 = 0x09.
            m_booleanSettings = 0;
            if (whiten) m_booleanSettings |= f_whiten_set_bit;
            if (renderInputControls) m_booleanSettings |= f_useInputControlHostsOnDraw_set_bit;
            if (useGdiToDrawLinesWhenPossible) m_booleanSettings |= f_useGdiToDrawLinesWhenPossible_set_bit;
            if (writeMetafileComments) m_booleanSettings |= f_writeMetafileComments_set_bit;
            m_smoothingMode = smoothingMode;
        }

        public bool Whiten
        {
            get { return Utils.HasByteFlag(m_booleanSettings, f_whiten_set_bit); }
            // The byte is passed by ref so the helper changes this instance; because this is a
            // struct, setting a property on a copy leaves the original unchanged.
            set { Utils.SetByteFlag(ref m_booleanSettings, f_whiten_set_bit, value); }
        }

        public bool RenderInputControls
        {
            // The constructor's renderInputControls argument is stored in this same 0x02 bit.
            get { return Utils.HasByteFlag(m_booleanSettings, f_useInputControlHostsOnDraw_set_bit); }
            set { Utils.SetByteFlag(ref m_booleanSettings, f_useInputControlHostsOnDraw_set_bit, value); }
        }

        public bool UseGdiToDrawLinesWhenPossible
        {
            get { return Utils.HasByteFlag(m_booleanSettings, f_useGdiToDrawLinesWhenPossible_set_bit); }
            set { Utils.SetByteFlag(ref m_booleanSettings, f_useGdiToDrawLinesWhenPossible_set_bit, value); }
        }

        public bool WriteMetafileComments
        {
            get { return Utils.HasByteFlag(m_booleanSettings, f_writeMetafileComments_set_bit); }
            set { Utils.SetByteFlag(ref m_booleanSettings, f_writeMetafileComments_set_bit, value); }
        }

        public EmfType? EmfType
        {
            get { return m_emfType; }
            set { m_emfType = value; }
        }

        public SmoothingMode? SmoothingMode
        {
            get { return m_smoothingMode; }
            set { m_smoothingMode = value; }
        }
    }
}
