/*
 * Converts field settings into the FenleVel rendering model. It turns border width, color and
 * style into a LineDef, and converts a combined field alignment to and from separate horizontal
 * and vertical text alignments. It also turns a text angle plus an alignment into rotation and
 * vertical-text settings, and writes picture alignment and scale into image-alignment values on a
 * style. The alignment conversions share two lookup tables indexed by enum values, so the order of
 * each table must match its enum. A StyleOwner that answers every lookup with null or false is
 * also provided as a shared instance.
 */
using System;
using System.Collections.Generic;
using C1.FenleVel;
using System.Globalization;
using C1.FenleVel.Util;

namespace C1.TalleRen
{
    static class TalleRenUtils
    {
        /// <summary>
        /// Single shared StyleOwner instance; its members return null or false for every lookup, so
        /// it carries no style data of its own.
        /// </summary>
        internal static readonly StyleOwner s_StyleOwner = new StyleOwner();

        /// <summary>
        /// Returns null, meaning no border, when the width is zero or less or the style is
        /// Transparent. The width stays in twips inside the Unit, and the WPF color is converted
        /// through FenleVel.Utils.FromWpfColor.
        /// </summary>
        internal static C1.FenleVel.LineDef BorderToLineDef(double borderWidthTw, System.Windows.Media.Color borderColor, BorderStyleEnum borderStyle, bool useStandardPenStyles)
        {
            if (borderWidthTw <= 0 || borderStyle == BorderStyleEnum.Transparent)
                return null;

            // Each dashed style has two forms: with useStandardPenStyles the GDI+ DashStyle is
            // used, otherwise an explicit on/off pattern array; for example, Dash alternates 8 on
            // and 8 off, and DashDot adds a 1-long dot followed by an 8 gap.
            switch (borderStyle)
            {
                case BorderStyleEnum.Dash:
                    if (useStandardPenStyles)
                        return new C1.FenleVel.LineDef(new C1.FenleVel.Unit(borderWidthTw, C1.FenleVel.UnitTypeEnum.Twip), C1.FenleVel.Utils.FromWpfColor(borderColor), System.Drawing.Drawing2D.DashStyle.Dash);
                    else
                        return new C1.FenleVel.LineDef(new C1.FenleVel.Unit(borderWidthTw, C1.FenleVel.UnitTypeEnum.Twip), C1.FenleVel.Utils.FromWpfColor(borderColor), new float[] { 8.0f, 8.0f });

                case BorderStyleEnum.DashDot:
                    if (useStandardPenStyles)
                        return new C1.FenleVel.LineDef(new C1.FenleVel.Unit(borderWidthTw, C1.FenleVel.UnitTypeEnum.Twip), C1.FenleVel.Utils.FromWpfColor(borderColor), System.Drawing.Drawing2D.DashStyle.DashDot);
                    else
                        return new C1.FenleVel.LineDef(new C1.FenleVel.Unit(borderWidthTw, C1.FenleVel.UnitTypeEnum.Twip), C1.FenleVel.Utils.FromWpfColor(borderColor), new float[] { 8.0f, 8.0f, 1.0f, 8.0f });

                case BorderStyleEnum.DashDotDot:
                    if (useStandardPenStyles)
                        return new C1.FenleVel.LineDef(new C1.FenleVel.Unit(borderWidthTw, C1.FenleVel.UnitTypeEnum.Twip), C1.FenleVel.Utils.FromWpfColor(borderColor), System.Drawing.Drawing2D.DashStyle.DashDotDot);
                    else
                        return new C1.FenleVel.LineDef(new C1.FenleVel.Unit(borderWidthTw, C1.FenleVel.UnitTypeEnum.Twip), C1.FenleVel.Utils.FromWpfColor(borderColor), new float[] { 8.0f, 8.0f, 1.0f, 8.0f, 1.0f, 8.0f });

                // As a pattern, Dot is 1 on and 6 off, a tighter gap than the 8 used by the other
                // patterns.
                case BorderStyleEnum.Dot:
                    if (useStandardPenStyles)
                        return new C1.FenleVel.LineDef(new C1.FenleVel.Unit(borderWidthTw, C1.FenleVel.UnitTypeEnum.Twip), C1.FenleVel.Utils.FromWpfColor(borderColor), System.Drawing.Drawing2D.DashStyle.Dot);
                    else
                        return new C1.FenleVel.LineDef(new C1.FenleVel.Unit(borderWidthTw, C1.FenleVel.UnitTypeEnum.Twip), C1.FenleVel.Utils.FromWpfColor(borderColor), new float[] { 1.0f, 6.0f });

                // Solid, and any style not listed above, falls through to a plain solid line with
                // no dash data.
                case BorderStyleEnum.Solid:
                default:
                    return new C1.FenleVel.LineDef(new C1.FenleVel.Unit(borderWidthTw, C1.FenleVel.UnitTypeEnum.Twip), C1.FenleVel.Utils.FromWpfColor(borderColor));
            }
        }

        /// <summary>
        /// Rows follow the horizontal alignment (left, center, right, justify) and columns the
        /// vertical one (top, middle, bottom). FieldAlignFromRenderField indexes it directly with
        /// the numeric values of the style's horizontal and vertical enums, so both enums must keep
        /// this row and column order.
        /// </summary>
        private static readonly FieldAlignEnum[,] s_ToFieldAlign = new FieldAlignEnum[,]
        {
            { FieldAlignEnum.LeftTop, FieldAlignEnum.LeftMiddle, FieldAlignEnum.LeftBottom },
            { FieldAlignEnum.CenterTop, FieldAlignEnum.CenterMiddle, FieldAlignEnum.CenterBottom },
            { FieldAlignEnum.RightTop, FieldAlignEnum.RightMiddle, FieldAlignEnum.RightBottom },
            { FieldAlignEnum.JustTop, FieldAlignEnum.JustMiddle, FieldAlignEnum.JustBottom }
        };

        /// <summary>
        /// One row of alignment choices for a single field alignment. Horz and Vert serve text near
        /// horizontal, VertForDown serves non-CJK text turned between 225 and 315 degrees, and
        /// VertCJK serves CJK vertical text. HorzCJK serves CJK text turned between 225 and 315
        /// degrees, and HorzCJKForUp serves CJK text turned between 45 and 135.
        /// </summary>
        internal class FAR
        {
            public AlignHorzEnum Horz;
            public AlignVertEnum Vert;
            public AlignVertEnum VertForDown;
            public AlignHorzEnum HorzCJK;
            public AlignVertEnum VertCJK;
            public AlignHorzEnum HorzCJKForUp;

            public FAR(AlignHorzEnum horz, AlignVertEnum vert, AlignVertEnum vertForDown, AlignHorzEnum horzCJK, AlignVertEnum vertCJK, AlignHorzEnum horzCJKForUp)
            {
                Horz = horz;
                Vert = vert;
                VertForDown = vertForDown;
                HorzCJK = horzCJK;
                VertCJK = vertCJK;
                HorzCJKForUp = horzCJKForUp;
            }
        }

        /// <summary>
        /// Indexed by the numeric FieldAlignEnum value, so entry order must match that enum. Read
        /// by Horz and Vert, the entries run LeftTop, CenterTop, RightTop, then the three Bottom
        /// entries, then the three Middle entries, then justified Top, Bottom and Middle. Both
        /// callers here handle or replace General before indexing. Example: the sixth entry (Right,
        /// Bottom) gives Top for VertForDown, Left for HorzCJK, Bottom for VertCJK and Right for
        /// HorzCJKForUp.
        /// </summary>
        internal static readonly FAR[] s_FromFieldAlign = new FAR[]
        {
            new FAR(AlignHorzEnum.Left,   AlignVertEnum.Top,    AlignVertEnum.Bottom, AlignHorzEnum.Right, AlignVertEnum.Top,    AlignHorzEnum.Left),
            new FAR(AlignHorzEnum.Center, AlignVertEnum.Top,    AlignVertEnum.Bottom, AlignHorzEnum.Right, AlignVertEnum.Center, AlignHorzEnum.Left),
            new FAR(AlignHorzEnum.Right,  AlignVertEnum.Top,    AlignVertEnum.Bottom, AlignHorzEnum.Right, AlignVertEnum.Bottom, AlignHorzEnum.Left),

            new FAR(AlignHorzEnum.Left,   AlignVertEnum.Bottom, AlignVertEnum.Top,    AlignHorzEnum.Left,  AlignVertEnum.Top,    AlignHorzEnum.Right),
            new FAR(AlignHorzEnum.Center, AlignVertEnum.Bottom, AlignVertEnum.Top,    AlignHorzEnum.Left,  AlignVertEnum.Center, AlignHorzEnum.Right),
            new FAR(AlignHorzEnum.Right,  AlignVertEnum.Bottom, AlignVertEnum.Top,    AlignHorzEnum.Left,  AlignVertEnum.Bottom, AlignHorzEnum.Right),

            new FAR(AlignHorzEnum.Left,   AlignVertEnum.Center, AlignVertEnum.Center, AlignHorzEnum.Center, AlignVertEnum.Top,    AlignHorzEnum.Center),
            new FAR(AlignHorzEnum.Center, AlignVertEnum.Center, AlignVertEnum.Center, AlignHorzEnum.Center, AlignVertEnum.Center, AlignHorzEnum.Center),
            new FAR(AlignHorzEnum.Right,  AlignVertEnum.Center, AlignVertEnum.Center, AlignHorzEnum.Center, AlignVertEnum.Bottom, AlignHorzEnum.Center),

            new FAR(AlignHorzEnum.Justify,AlignVertEnum.Top,    AlignVertEnum.Bottom, AlignHorzEnum.Right, AlignVertEnum.Justify, AlignHorzEnum.Left),
            new FAR(AlignHorzEnum.Justify,AlignVertEnum.Bottom, AlignVertEnum.Top,    AlignHorzEnum.Left,  AlignVertEnum.Justify, AlignHorzEnum.Right),
            new FAR(AlignHorzEnum.Justify,AlignVertEnum.Center, AlignVertEnum.Center, AlignHorzEnum.Center, AlignVertEnum.Justify, AlignHorzEnum.Center),
        };

        /// <summary>
        /// The GeneralTextAlignment flag wins over any alignment set on the style. Otherwise the
        /// two style values pick a cell of s_ToFieldAlign, and a value outside the table throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal static FieldAlignEnum FieldAlignFromRenderField(C1.FenleVel.RenderField renderField)
        {
            if (renderField.GeneralTextAlignment)
                return FieldAlignEnum.General;
            return s_ToFieldAlign[(int)renderField.Style.TextAlignHorz, (int)renderField.Style.TextAlignVert];
        }

        internal static void FieldAlignToRenderField(C1.FenleVel.RenderField renderField, FieldAlignEnum fieldAlign)
        {
            // General is stored only as a flag, and the style values under keys 31 and 32 are
            // deleted instead of being set.
            if (fieldAlign == FieldAlignEnum.General)
            {
                renderField.GeneralTextAlignment = true;
                renderField.Style.DeletePropValue(31);
                renderField.Style.DeletePropValue(32);
            }
            else
            {
                // The flag must be cleared because FieldAlignFromRenderField checks it before
                // reading the style values.
                renderField.GeneralTextAlignment = false;
                renderField.Style.TextAlignHorz = s_FromFieldAlign[(int)fieldAlign].Horz;
                renderField.Style.TextAlignVert = s_FromFieldAlign[(int)fieldAlign].Vert;
            }
        }

        internal static void GetTextProps(FieldAlignEnum align, float textAngle, String text, out AlignHorzEnum horzAlign, out AlignVertEnum vertAlign, out bool useVerticalText, out float rotationAngle, out C1TextBase.LinesDirectionEnum linesDirection)
        {
            // General is resolved from the text itself: text that parses as a number under the
            // invariant culture with NumberStyles.Any is aligned right and middle, and anything
            // else, including null or empty text, left and top. Example: "1,234.50" gives
            // RightMiddle and "Total" gives LeftTop.
            if (align == FieldAlignEnum.General)
            {
                align = FieldAlignEnum.LeftTop;
                double v;
                if (!String.IsNullOrEmpty(text) && double.TryParse(text, NumberStyles.Any, NumberFormatInfo.InvariantInfo, out v))
                    align = FieldAlignEnum.RightMiddle;
            }
            // This branch covers angles near horizontal in either direction: up to 45, 135 to 225,
            // and 315 or more, bounds included. Such text keeps the plain Horz/Vert alignment and
            // never uses vertical text; linesDirection is Vertical here and Horizontal in both
            // other branches.
            rotationAngle = Utils.NormalizeAngle(textAngle);
            if (rotationAngle >= 135 && rotationAngle <= 225 || rotationAngle <= 45 || rotationAngle >= 315)
            {
                useVerticalText = false;
                horzAlign = s_FromFieldAlign[(int)align].Horz;
                vertAlign = s_FromFieldAlign[(int)align].Vert;
                linesDirection = C1TextBase.LinesDirectionEnum.Vertical;
            }
            else
            {
                // The remaining angles lie strictly between 45 and 135 or between 225 and 315, and
                // vertical text is used only when Utils.ContainsCJK reports CJK characters in the
                // text.
                useVerticalText = Utils.ContainsCJK(text);
                if (useVerticalText)
                {
                    // For CJK vertical text 270 is subtracted in both ranges, so 270 becomes 0 and
                    // 90 becomes -180. The two ranges differ only in the horizontal column they
                    // use, HorzCJK versus HorzCJKForUp.
                    if (rotationAngle > 225 && rotationAngle < 315)
                    {
                        rotationAngle = rotationAngle - 270;
                        horzAlign = s_FromFieldAlign[(int)align].HorzCJK;
                        vertAlign = s_FromFieldAlign[(int)align].VertCJK;
                    }
                    else
                    {
                        rotationAngle = rotationAngle - 270;
                        horzAlign = s_FromFieldAlign[(int)align].HorzCJKForUp;
                        vertAlign = s_FromFieldAlign[(int)align].VertCJK;
                    }
                    linesDirection = C1TextBase.LinesDirectionEnum.Horizontal;
                }
                else
                {
                    // Non-CJK text turned toward 270 takes its vertical alignment from
                    // VertForDown, so RightBottom gives Right and Top at 270, while the range
                    // toward 90 keeps the plain Horz/Vert pair.
                    if (rotationAngle > 225 && rotationAngle < 315)
                    {
                        horzAlign = s_FromFieldAlign[(int)align].Horz;
                        vertAlign = s_FromFieldAlign[(int)align].VertForDown;
                    }
                    else
                    {
                        horzAlign = s_FromFieldAlign[(int)align].Horz;
                        vertAlign = s_FromFieldAlign[(int)align].Vert;
                    }
                    linesDirection = C1TextBase.LinesDirectionEnum.Horizontal;
                }
            }
        }

        /// <summary>
        /// Builds an ImageAlign in three steps. It first folds align values that imply a scale mode
        /// into LeftTop plus that mode, then maps the nine positions to horizontal and vertical
        /// alignment, and finally sets the stretch, aspect and tile flags from the scale. Any value
        /// that none of the switches lists leaves the matching fields as new ImageAlign() set them.
        /// </summary>
        internal static C1.FenleVel.ImageAlign PicturePropsToImageAlign(PictureAlignEnum pictureAlign, PictureScaleEnum pictureScale)
        {
            C1.FenleVel.ImageAlign imageAlign = new C1.FenleVel.ImageAlign();
            switch (pictureAlign)
            {
                // These four align values replace the pictureScale argument, so (Zoom, Clip) ends
                // up as LeftTop with Scale.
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
                default:
                    break;
            }

            switch (pictureAlign)
            {
                case PictureAlignEnum.LeftTop:
                    imageAlign.AlignHorz = C1.FenleVel.ImageAlignHorzEnum.Left;
                    imageAlign.AlignVert = C1.FenleVel.ImageAlignVertEnum.Top;
                    break;
                case PictureAlignEnum.CenterTop:
                    imageAlign.AlignHorz = C1.FenleVel.ImageAlignHorzEnum.Center;
                    imageAlign.AlignVert = C1.FenleVel.ImageAlignVertEnum.Top;
                    break;
                case PictureAlignEnum.RightTop:
                    imageAlign.AlignHorz = C1.FenleVel.ImageAlignHorzEnum.Right;
                    imageAlign.AlignVert = C1.FenleVel.ImageAlignVertEnum.Top;
                    break;
                case PictureAlignEnum.LeftMiddle:
                    imageAlign.AlignHorz = C1.FenleVel.ImageAlignHorzEnum.Left;
                    imageAlign.AlignVert = C1.FenleVel.ImageAlignVertEnum.Center;
                    break;
                case PictureAlignEnum.CenterMiddle:
                    imageAlign.AlignHorz = C1.FenleVel.ImageAlignHorzEnum.Center;
                    imageAlign.AlignVert = C1.FenleVel.ImageAlignVertEnum.Center;
                    break;
                case PictureAlignEnum.RightMiddle:
                    imageAlign.AlignHorz = C1.FenleVel.ImageAlignHorzEnum.Right;
                    imageAlign.AlignVert = C1.FenleVel.ImageAlignVertEnum.Center;
                    break;
                case PictureAlignEnum.LeftBottom:
                    imageAlign.AlignHorz = C1.FenleVel.ImageAlignHorzEnum.Left;
                    imageAlign.AlignVert = C1.FenleVel.ImageAlignVertEnum.Bottom;
                    break;
                case PictureAlignEnum.CenterBottom:
                    imageAlign.AlignHorz = C1.FenleVel.ImageAlignHorzEnum.Center;
                    imageAlign.AlignVert = C1.FenleVel.ImageAlignVertEnum.Bottom;
                    break;
                case PictureAlignEnum.RightBottom:
                    imageAlign.AlignHorz = C1.FenleVel.ImageAlignHorzEnum.Right;
                    imageAlign.AlignVert = C1.FenleVel.ImageAlignVertEnum.Bottom;
                    break;
            }

            switch (pictureScale)
            {
                // Clip and Tile both keep the aspect ratio and never stretch; they differ only in
                // the tile flags.
                case PictureScaleEnum.Clip:
                    imageAlign.StretchHorz = false;
                    imageAlign.StretchVert = false;
                    imageAlign.KeepAspectRatio = true;
                    imageAlign.TileHorz = false;
                    imageAlign.TileVert = false;
                    break;
                // Stretch fills both directions freely, while Scale also stretches but keeps the
                // aspect ratio; Scale is also what a Zoom alignment becomes.
                case PictureScaleEnum.Stretch:
                case PictureScaleEnum.Scale:
                    imageAlign.StretchHorz = true;
                    imageAlign.StretchVert = true;
                    imageAlign.KeepAspectRatio = pictureScale == PictureScaleEnum.Scale;
                    imageAlign.TileHorz = false;
                    imageAlign.TileVert = false;
                    break;
                case PictureScaleEnum.Tile:
                    imageAlign.StretchHorz = false;
                    imageAlign.StretchVert = false;
                    imageAlign.KeepAspectRatio = true;
                    imageAlign.TileHorz = true;
                    imageAlign.TileVert = true;
                    break;
                default:
                    break;
            }
            return imageAlign;
        }

        /// <summary>
        /// Writes the image alignment into the object's style and then, only for a RenderField,
        /// sets HidePicture. HidePicture is tested against the pictureScale passed in, before any
        /// override from the alignment, so (Stretch, Hide) still hides the picture.
        /// </summary>
        internal static void PicturePropsToImageAlign(PictureAlignEnum pictureAlign, PictureScaleEnum pictureScale, C1.FenleVel.RenderObject ro)
        {
            PicturePropsToImageAlign(pictureAlign, pictureScale, ro.Style);

            C1.FenleVel.RenderField renderField = ro as C1.FenleVel.RenderField;
            if (renderField != null)
                renderField.HidePicture = (pictureScale == PictureScaleEnum.Hide);
        }

        /// <summary>The style's own image alignment keys (015's Style numbers them 15 to 21).</summary>
        internal static void PicturePropsToImageAlign(PictureAlignEnum pictureAlign, PictureScaleEnum pictureScale, C1.FenleVel.Style style)
        {
            // Delegates with the style's own seven image-alignment keys; the overload below lets a
            // caller target a different set of keys.
            PicturePropsToImageAlign(pictureAlign, pictureScale, style,
                C1.FenleVel.Style.c_propImageAlignAlignHorz, C1.FenleVel.Style.c_propImageAlignAlignVert, C1.FenleVel.Style.c_propImageAlignStretchHorz,
                C1.FenleVel.Style.c_propImageAlignStretchVert, C1.FenleVel.Style.c_propImageAlignKeepAspectRatio, C1.FenleVel.Style.c_propImageAlignTileHorz, C1.FenleVel.Style.c_propImageAlignTileVert);
        }

        internal static void PicturePropsToImageAlign(PictureAlignEnum pictureAlign, PictureScaleEnum pictureScale, C1.FenleVel.Style style,
            int alignHorz, int alignVert, int stretchHorz, int stretchVert, int keepAspectRatio, int tileHorz, int tileVert)
        {
            // All seven values are written on every call, including those the conversion left at
            // their ImageAlign defaults, so the style ends up with an explicit value under each of
            // the seven keys.
            C1.FenleVel.ImageAlign imageAlign = PicturePropsToImageAlign(pictureAlign, pictureScale);
            style.SetPropValue(alignHorz, imageAlign.AlignHorz);
            style.SetPropValue(alignVert, imageAlign.AlignVert);
            style.SetPropValue(stretchHorz, imageAlign.StretchHorz);
            style.SetPropValue(stretchVert, imageAlign.StretchVert);
            style.SetPropValue(keepAspectRatio, imageAlign.KeepAspectRatio);
            style.SetPropValue(tileHorz, imageAlign.TileHorz);
            style.SetPropValue(tileVert, imageAlign.TileVert);
        }

        #region StyleOwner
        /// <summary>
        /// Implements IStyleOwner with no style, dictionary, embedded fonts or ambient parent; each
        /// property lookup returns null and HasStyle is false.
        /// </summary>
        public class StyleOwner : C1.FenleVel.IStyleOwner
        {
            #region C1.FenleVel.IStyleOwner Members

            object C1.FenleVel.IStyleOwner.GetProp(int propKey, C1.FenleVel.Scripting.IScriptContext context)
            {
                return null;
            }

            object C1.FenleVel.IStyleOwner.GetAmbientPropValue(int propKey, C1.FenleVel.Scripting.IScriptContext context)
            {
                return null;
            }

            object C1.FenleVel.IStyleOwner.GetNonAmbientPropValue(int propKey, C1.FenleVel.Scripting.IScriptContext context)
            {
                return null;
            }

            C1.FenleVel.IStyleOwner C1.FenleVel.IStyleOwner.AmbientParent
            {
                get { return null; }
            }

            bool C1.FenleVel.IStyleOwner.HasStyle
            {
                get { return false; }
            }

            C1.FenleVel.Style C1.FenleVel.IStyleOwner.Style
            {
                get { return null; }
            }

            C1.FenleVel.Dictionary C1.FenleVel.IStyleOwner.Dictionary
            {
                get { return null; }
            }

            C1.FenleVel.EmbeddedFontCollection C1.FenleVel.IStyleOwner.EmbeddedFonts
            {
                get { return null; }
            }
            #endregion
        }
        #endregion
    }
}
