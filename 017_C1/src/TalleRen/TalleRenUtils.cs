/*
 * Converts between older report settings and the style model: border width, color and style become
 * a LineDef, combined field alignment codes map to and from separate horizontal and vertical
 * alignments, and picture alignment and scale become image style properties. The field alignment
 * conversions read and write a RenderField's GeneralTextAlignment flag and its style.
 * GetTextAlignment resolves the General code from the field's text. StyleOwner answers every
 * lookup with null, and one shared instance is kept in s_StyleOwner.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using C1.FenleVel;
using System.Globalization;

namespace C1.TalleRen
{
    // ------------------------------------------------------------
    internal static class TalleRenUtils
    {
        #region obsolete/compatibility code
        /// <summary>
        /// IStyleOwner for SimpleStyles when saving with "no style" option.
        /// </summary>
        public class StyleOwner : IStyleOwner
        {
            #region IStyleOwner Members
            /// <summary>
            /// Every member returns null, so the owner carries no style, parent, dictionary or
            /// fonts, and all property lookups through it come back empty.
            /// </summary>
            object IStyleOwner.GetProp(int propKey, C1.FenleVel.Scripting.IScriptContext context) { return null; }
            object IStyleOwner.GetAmbientPropValue(int propKey, C1.FenleVel.Scripting.IScriptContext context) { return null; }
            object IStyleOwner.GetNonAmbientPropValue(int propKey, C1.FenleVel.Scripting.IScriptContext context) { return null; }
            IStyleOwner IStyleOwner.AmbientParent { get { return null; } }
            C1.FenleVel.Style IStyleOwner.Style { get { return null; } }
            C1.FenleVel.Dictionary IStyleOwner.Dictionary { get { return null; } }
            C1.FenleVel.EmbeddedFontCollection IStyleOwner.EmbeddedFonts { get { return null; } }
            #endregion
        }
        #endregion

        //---------------------------------------------------
        #region style owners
        internal static readonly StyleOwner s_StyleOwner = new StyleOwner();
        #endregion

        #region BorderToLineDef

        /// <summary>
        /// Returns null when there is no visible border, either a width of zero or less or the None
        /// style, so callers must allow for no LineDef at all.
        /// </summary>
        internal static LineDef BorderToLineDef(double borderWidthTw, Color borderColor, BorderStyleEnum borderStyle)
        {
            if (borderWidthTw <= 0 || borderStyle == BorderStyleEnum.None)
                return null;

            switch (borderStyle)
            {
                // Any style not listed below, including solid, gets a plain line with no pattern
                // values. For example width 15 and Solid give a 15 twip line in borderColor.
                default:
                    return new LineDef(new Unit(borderWidthTw, UnitTypeEnum.Twip), borderColor);

                case BorderStyleEnum.Dash:      // 8 instead of 6, for grins.
                    return new LineDef(new Unit(borderWidthTw, UnitTypeEnum.Twip), borderColor, 8, 8);

                // The dashed styles differ only in the integers passed after the color. DashDot
                // adds 1, 8 to the Dash values and DashDotDot adds 1, 8 twice.
                case BorderStyleEnum.DashDot:
                    return new LineDef(new Unit(borderWidthTw, UnitTypeEnum.Twip), borderColor, 8, 8, 1, 8);

                case BorderStyleEnum.DashDotDot:
                    return new LineDef(new Unit(borderWidthTw, UnitTypeEnum.Twip), borderColor, 8, 8, 1, 8, 1, 8);

                case BorderStyleEnum.Dot:       // tiny dashes instead of dots, to make this possible.
                    return new LineDef(new Unit(borderWidthTw, UnitTypeEnum.Twip), borderColor, 1, 6);
            }
        }

        #endregion

        //---------------------------------------------------
        #region FieldAlign stufff

        // A table of shame:
        static readonly FieldAlignEnum[,] s_ToFieldAlign =
        {
            {FieldAlignEnum.LeftTop,    FieldAlignEnum.LeftMiddle,    FieldAlignEnum.LeftBottom  },
            {FieldAlignEnum.CenterTop,  FieldAlignEnum.CenterMiddle,  FieldAlignEnum.CenterBottom},
            {FieldAlignEnum.RightTop,   FieldAlignEnum.RightMiddle,   FieldAlignEnum.RightBottom },
            {FieldAlignEnum.JustTop,    FieldAlignEnum.JustMiddle,    FieldAlignEnum.JustBottom  }
        };

        /// <summary>
        /// Holds one horizontal and vertical alignment pair, used as an entry of the
        /// s_FromFieldAlign table.
        /// </summary>
        internal class FAR
        {
            public AlignHorzEnum Horz;
            public AlignVertEnum Vert;
            public FAR(AlignHorzEnum horz, AlignVertEnum vert) { Horz = horz; Vert = vert; }
        }

        /// <summary>
        /// Indexed by the integer value of a FieldAlignEnum, so entry order must match that enum.
        /// Index 7, for example, gives Center and Center. The twelve entries run through the Top,
        /// Bottom and Center rows, then the three Justify entries. General has no entry and is
        /// handled before any lookup.
        /// </summary>
        internal static readonly FAR[] s_FromFieldAlign = new FAR[]
        {
            new FAR(AlignHorzEnum.Left,     AlignVertEnum.Top),
            new FAR(AlignHorzEnum.Center,   AlignVertEnum.Top),
            new FAR(AlignHorzEnum.Right,    AlignVertEnum.Top),
            new FAR(AlignHorzEnum.Left,     AlignVertEnum.Bottom),
            new FAR(AlignHorzEnum.Center,   AlignVertEnum.Bottom),
            new FAR(AlignHorzEnum.Right,    AlignVertEnum.Bottom),
            new FAR(AlignHorzEnum.Left,     AlignVertEnum.Center),
            new FAR(AlignHorzEnum.Center,   AlignVertEnum.Center),
            new FAR(AlignHorzEnum.Right,    AlignVertEnum.Center),
            new FAR(AlignHorzEnum.Justify,  AlignVertEnum.Top),
            new FAR(AlignHorzEnum.Justify,  AlignVertEnum.Bottom),
            new FAR(AlignHorzEnum.Justify,  AlignVertEnum.Center),
        };

        /// <summary>
        /// The General flag is checked first, so a field marked General reports General whatever
        /// alignment its style still holds.
        /// </summary>
        internal static FieldAlignEnum FieldAlignFromRenderField(RenderField renderField)
        {
            if (renderField.GeneralTextAlignment)
                return FieldAlignEnum.General;

            // s_ToFieldAlign has rows picked by TextAlignHorz (Left, Center, Right, Justify) and
            // columns picked by TextAlignVert (Top, Middle, Bottom), both by integer value.
            return s_ToFieldAlign[(int)renderField.Style.TextAlignHorz, (int)renderField.Style.TextAlignVert];
        }

        internal static void FieldAlignToRenderField(RenderField renderField, FieldAlignEnum fieldAlign)
        {
            // General is stored as the flag plus the removal of two style property values by key,
            // so the style no longer holds its own value for them. Round-tripping through
            // FieldAlignFromRenderField then returns General again.
            if (fieldAlign == FieldAlignEnum.General)
            {
                renderField.GeneralTextAlignment = true;
                renderField.Style.DeletePropValue(31);
                renderField.Style.DeletePropValue(32);
            }
            else
            {
                // The flag is cleared before the table values are written, so
                // FieldAlignFromRenderField later reads these style alignments rather than
                // General.
                renderField.GeneralTextAlignment = false;
                renderField.Style.TextAlignHorz = s_FromFieldAlign[(int)fieldAlign].Horz;
                renderField.Style.TextAlignVert = s_FromFieldAlign[(int)fieldAlign].Vert;
            }
        }

        // return alignments for given field align and text value.
        internal static void GetTextAlignment(FieldAlignEnum fieldAlign, string fieldText, out AlignHorzEnum horzAlign, out AlignVertEnum vertAlign)
        {
            // Only General depends on the text. Every other code goes straight to the
            // s_FromFieldAlign lookup below.
            if (fieldAlign == FieldAlignEnum.General)
            {
                // General means Right-Middle if text is a number,
                // else Left-Top

                fieldAlign = FieldAlignEnum.LeftTop; // assume left.

                // Parsing uses NumberStyles.Any with invariant format, so text such as "1,234.5"
                // or "-3e2" counts as a number and gives RightMiddle, while "abc", null or an
                // empty string stays LeftTop.
                double d;
                if (!String.IsNullOrEmpty(fieldText) &&
                    Double.TryParse(fieldText, System.Globalization.NumberStyles.Any, NumberFormatInfo.InvariantInfo,  out d))
                    fieldAlign = FieldAlignEnum.RightMiddle;
            }

            // By this point fieldAlign is never General, so the index always falls on a real entry
            // of s_FromFieldAlign.
            horzAlign = s_FromFieldAlign[(int)fieldAlign].Horz;
            vertAlign = s_FromFieldAlign[(int)fieldAlign].Vert;
        }
        #endregion

        //---------------------------------------------------
        #region picture methods
        internal static void PicturePropsToImageAlign(PictureAlignEnum pictureAlign, PictureScaleEnum pictureScale, RenderObject ro)
        {
            // Writes to the object's own Style using a fixed set of property keys: two for
            // alignment, then two stretch keys, the keep aspect key and two tile keys, in the
            // order of the second overload's parameters.
            PicturePropsToImageAlign(pictureAlign, pictureScale, ro.Style, 
                12, 13, 14, 15,
                16, 17, 18);
            // Only a RenderField has HidePicture. It is set true for the Hide scale and reset to
            // false for every other scale, so a call can also unhide.
            if (ro is RenderField)
            {
                RenderField rf = (RenderField)ro;
                rf.HidePicture = (pictureScale == PictureScaleEnum.Hide);
            }
        }

        internal static void PicturePropsToImageAlign( PictureAlignEnum pictureAlign, PictureScaleEnum pictureScale, 
            Style style, 
            int alignHorz, int alignVert, int stretchHorz, int stretchVert, int keepAspectRatio,
            int tileHorz, int tileVert )
        {
            // first turn the combined align/scale values into plain alignment plus scale:
            switch (pictureAlign)
            {
                // These four values combine a position with a scaling mode. Each becomes LeftTop
                // and overrides the pictureScale passed in. For example Zoom with Clip ends up as
                // LeftTop with Scale.
                case PictureAlignEnum.Stretch:
                    pictureAlign = PictureAlignEnum.LeftTop;
                    pictureScale = PictureScaleEnum.Stretch;
                    break;

                case PictureAlignEnum.Tile:
                    pictureAlign = PictureAlignEnum.LeftTop;
                    pictureScale = PictureScaleEnum.Tile;
                    break;

                case PictureAlignEnum.Zoom:
                    pictureAlign = PictureAlignEnum.LeftTop;
                    pictureScale = PictureScaleEnum.Scale;
                    break;

                case PictureAlignEnum.Clip:
                    pictureAlign = PictureAlignEnum.LeftTop;
                    pictureScale = PictureScaleEnum.Clip;
                    break;
            }

            // setup horizontal and vertical alignment:
            switch (pictureAlign)
            {
                // Any alignment value not listed in this switch leaves both alignment properties
                // as they were.
                case PictureAlignEnum.LeftTop:
                    style.SetPropValue(alignHorz, ImageAlignHorzEnum.Left);
                    style.SetPropValue(alignVert, ImageAlignVertEnum.Top);
                    break;

                case PictureAlignEnum.CenterTop:
                    style.SetPropValue(alignHorz, ImageAlignHorzEnum.Center);
                    style.SetPropValue(alignVert, ImageAlignVertEnum.Top);
                    break;

                case PictureAlignEnum.RightTop:
                    style.SetPropValue(alignHorz, ImageAlignHorzEnum.Right);
                    style.SetPropValue(alignVert, ImageAlignVertEnum.Top);
                    break;

                case PictureAlignEnum.LeftMiddle:
                    style.SetPropValue(alignHorz, ImageAlignHorzEnum.Left);
                    style.SetPropValue(alignVert, ImageAlignVertEnum.Center);
                    break;

                case PictureAlignEnum.CenterMiddle:
                    style.SetPropValue(alignHorz, ImageAlignHorzEnum.Center);
                    style.SetPropValue(alignVert, ImageAlignVertEnum.Center);
                    break;

                case PictureAlignEnum.RightMiddle:
                    style.SetPropValue(alignHorz, ImageAlignHorzEnum.Right);
                    style.SetPropValue(alignVert, ImageAlignVertEnum.Center);
                    break;

                case PictureAlignEnum.LeftBottom:
                    style.SetPropValue(alignHorz, ImageAlignHorzEnum.Left);
                    style.SetPropValue(alignVert, ImageAlignVertEnum.Bottom);
                    break;

                case PictureAlignEnum.CenterBottom:
                    style.SetPropValue(alignHorz, ImageAlignHorzEnum.Center);
                    style.SetPropValue(alignVert, ImageAlignVertEnum.Bottom);
                    break;

                case PictureAlignEnum.RightBottom:
                    style.SetPropValue(alignHorz, ImageAlignHorzEnum.Right);
                    style.SetPropValue(alignVert, ImageAlignVertEnum.Bottom);
                    break;
            }

            switch( pictureScale )
            {
                // Clip turns stretching and tiling off and sets keep aspect ratio true. Hide and
                // any other unlisted scale match no case and leave all five stretch and tile
                // properties unchanged.
                case PictureScaleEnum.Clip:
                    style.SetPropValue(stretchHorz, false);
                    style.SetPropValue(stretchVert, false);
                    style.SetPropValue(keepAspectRatio, true);
                    style.SetPropValue(tileHorz, false);
                    style.SetPropValue(tileVert, false);
                    break;

                // Stretch and Scale both stretch in both directions. Only Scale keeps the aspect
                // ratio, so Zoom, which became Scale above, keeps the picture's proportions.
                case PictureScaleEnum.Stretch:
                case PictureScaleEnum.Scale:
                    style.SetPropValue(stretchHorz, true);
                    style.SetPropValue(stretchVert, true);
                    style.SetPropValue(keepAspectRatio, (pictureScale == PictureScaleEnum.Scale));
                    style.SetPropValue(tileHorz, false);
                    style.SetPropValue(tileVert, false);
                    break;

                // Tiling switches stretching off in both directions and tiles in both directions.
                case PictureScaleEnum.Tile:
                    style.SetPropValue(stretchHorz, false);
                    style.SetPropValue(stretchVert, false);
                    style.SetPropValue(keepAspectRatio, true);
                    style.SetPropValue(tileHorz, true);
                    style.SetPropValue(tileVert, true);
                    break;
            }
        }
        #endregion
    }
}
