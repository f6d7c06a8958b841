using System.Collections.Generic;
using C1.FenleVel;
using System.Drawing.Drawing2D;

namespace C1.TalleRen
{
  /// <summary>
  /// Contains various auxiliary routines that are not included in the public API;
  /// maybe made public in future
  /// </summary>
  static class TalleRenUtils
  {
    /// <summary>
    /// Returns a <see cref="DashStyle"/> that corresponds to the specified <see cref="BorderStyleEnum"/> value
    /// </summary>
    /// <param name="borderStyle"></param>
    /// <returns></returns>
    static internal DashStyle BorderStyleToDashStyle(BorderStyleEnum borderStyle)
    {
      // Any border style without a matching dash pattern, including values added later, falls back
      // to a solid line.
      switch (borderStyle)
      {
        case BorderStyleEnum.Dash:
          return DashStyle.Dash;
        case BorderStyleEnum.DashDot:
          return DashStyle.DashDot;
        case BorderStyleEnum.DashDotDot:
          return DashStyle.DashDotDot;
        case BorderStyleEnum.Dot:
          return DashStyle.Dot;
        case BorderStyleEnum.Solid:
          return DashStyle.Solid;
        default:
          return DashStyle.Solid;
      }
    }

    /// <summary>
    /// Dummy STYLE owner (not intended to be overriden)
    /// </summary>
    public class StyleOwner : IStyleOwner
    {
      /// <summary>
      /// Every member of this owner returns null, so a style attached to it has no ambient parent,
      /// dictionary or embedded fonts to inherit from.
      /// </summary>
      object IStyleOwner.GetAmbientPropValue(int propKey)
      {
        return null;
      }

      object IStyleOwner.GetNonAmbientPropValue(int propKey)
      {
        return null;
      }

      IStyleOwner IStyleOwner.AmbientParent
      {
        get { return null; }
      }

      Style IStyleOwner.Style
      {
        get { return null; }
      }

      Dictionary IStyleOwner.Dictionary
      {
        get { return null; }
      }

      object IStyleOwner.GetProp(int propKey)
      {
        return null;
      }

      EmbeddedFontCollection IStyleOwner.EmbeddedFonts
      {
        get { return null;}
      }
    }

    /// <summary>
    /// Singleton dummy STYLE owner instance
    /// </summary>
    internal static readonly StyleOwner s_StyleOwner = new StyleOwner();

    /// <summary>
    /// Indexed as [horizontal, vertical]. Rows follow AlignHorzEnum order Left, Center, Right,
    /// Justify and columns follow AlignVertEnum order Top, Middle, Bottom. The lookup relies on
    /// those enum values being 0 to 3 and 0 to 2 in that order, so reordering either enum breaks
    /// it.
    /// </summary>
    static readonly FieldAlignEnum[,] s_ToFieldAlign = {{FieldAlignEnum.LeftTop,FieldAlignEnum.LeftMiddle,FieldAlignEnum.LeftBottom},
                                                        {FieldAlignEnum.CenterTop,FieldAlignEnum.CenterMiddle,FieldAlignEnum.CenterBottom},
                                                        {FieldAlignEnum.RightTop,FieldAlignEnum.RightMiddle,FieldAlignEnum.RightBottom},
                                                        {FieldAlignEnum.JustTop,FieldAlignEnum.JustMiddle,FieldAlignEnum.JustBottom}
                                                       };

    /// <summary>
    /// Returns the text alignment for the specified RENDER FIELD in the terms of REPORT API
    /// </summary>
    /// <param name="renderField"></param>
    /// <returns></returns>
    static internal FieldAlignEnum FieldAlignFromRenderField(RenderField renderField)
    {
      // General is kept as a separate flag on the field rather than in the style, so it has to be
      // checked before the style values are used.
      if (renderField.GeneralTextAlignment)
        return FieldAlignEnum.General;
      else
        return s_ToFieldAlign[(int)renderField.Style.TextAlignHorz,
                              (int)renderField.Style.TextAlignVert];
    }

    /// <summary>
    /// Allows you to set the text alignment for the specified render field in the terms of REPORT API
    /// </summary>
    /// <param name="renderField"></param>
    /// <param name="fieldAlign"></param>
    static internal void FieldAlignToRenderField(RenderField renderField, FieldAlignEnum fieldAlign)
    {
      // General is not an entry in s_FromFieldAlign, so it must be handled here and never used as
      // an index.
      if (fieldAlign == FieldAlignEnum.General)
      {
        renderField.GeneralTextAlignment = true;
        // Deleting the explicit values, instead of overwriting them, stops stale alignment from an
        // earlier setting staying in the style while the General flag is on.
        renderField.Style.DeletePropValue((int)StylePropKeyEnum.TextAlignHorz);
        renderField.Style.DeletePropValue((int)StylePropKeyEnum.TextAlignVert);
      }
      else
      {
        renderField.GeneralTextAlignment = false;
        renderField.Style.TextAlignHorz = s_FromFieldAlign[(int)fieldAlign].Horz;
        renderField.Style.TextAlignVert = s_FromFieldAlign[(int)fieldAlign].Vert;
      }
    }

    /// <summary>
    /// Holds one horizontal and vertical pair for each entry of s_FromFieldAlign.
    /// </summary>
    internal class FAR //field align result
    {
      public AlignHorzEnum Horz;
      public AlignVertEnum Vert;

      public FAR(AlignHorzEnum horz, AlignVertEnum vert)
      {
        Horz = horz; Vert = vert;
      }
    }

    /// <summary>
    /// Maps field alignment values to horizontal and vertical alignment
    /// </summary>
    static internal readonly FAR[] s_FromFieldAlign = new FAR[]{ new FAR(AlignHorzEnum.Left, AlignVertEnum.Top),
                                                                 new FAR(AlignHorzEnum.Center, AlignVertEnum.Top),
                                                                 new FAR(AlignHorzEnum.Right, AlignVertEnum.Top),
                                                                 new FAR(AlignHorzEnum.Left, AlignVertEnum.Bottom),
                                                                 new FAR(AlignHorzEnum.Center, AlignVertEnum.Bottom),
                                                                 new FAR(AlignHorzEnum.Right, AlignVertEnum.Bottom),
                                                                 new FAR(AlignHorzEnum.Left, AlignVertEnum.Center),
                                                                 new FAR(AlignHorzEnum.Center, AlignVertEnum.Center),
                                                                 new FAR(AlignHorzEnum.Right, AlignVertEnum.Center),
                                                                 new FAR(AlignHorzEnum.Justify, AlignVertEnum.Top),
                                                                 new FAR(AlignHorzEnum.Justify, AlignVertEnum.Bottom),
                                                                 new FAR(AlignHorzEnum.Justify, AlignVertEnum.Center)};

    /// <summary>
    /// Returns the text alignment for the field given its representation and text
    /// </summary>
    /// <param name="fieldAlign">The REPORT field alignment</param>
    /// <param name="fieldText">Text in the field</param>
    /// <param name="horzAlign">The horizontal alignment</param>
    /// <param name="vertAlign">The vertical alignment</param>
    static internal void GetTextAlignment(FieldAlignEnum fieldAlign, string fieldText,
                                          out AlignHorzEnum horzAlign, out AlignVertEnum vertAlign)
    {
      //resolve the General case
      if (fieldAlign == FieldAlignEnum.General)
      {
        //determine zero-value type by the field text
        fieldAlign = FieldAlignEnum.LeftTop;
        double d;
        if (!string.IsNullOrEmpty(fieldText) &&
            double.TryParse(fieldText, System.Globalization.NumberStyles.Any, System.Globalization.NumberFormatInfo.InvariantInfo, out d))
          fieldAlign = FieldAlignEnum.RightMiddle;
      }

      // fieldAlign is never General here, because that case was resolved above. For example,
      // General with "12.5" resolves to RightMiddle, which gives Right and Center.
      horzAlign = s_FromFieldAlign[(int)fieldAlign].Horz;
      vertAlign = s_FromFieldAlign[(int)fieldAlign].Vert;
    }

    /// <summary>
    /// Changes style properties of an object with JUST the style that matches
    /// specified by the given picture alignment (output image placement), scale and clip properties
    /// </summary>
    /// <param name="pictureAlign"></param>
    /// <param name="pictureScale"></param>
    /// <param name="ro"></param>
    static internal void PicturePropsToImageAlign(PictureAlignEnum pictureAlign,
                                                  PictureScaleEnum pictureScale,
                                                  RenderObject ro)
    {
      // The Style overload takes the property keys as parameters, so the same mapping can write to
      // other key sets. This call passes the standard image keys.
      PicturePropsToImageAlign(pictureAlign, pictureScale, ro.Style,
        (int)StylePropKeyEnum.AlignHorz,
        (int)StylePropKeyEnum.AlignVert,
        (int)StylePropKeyEnum.StretchHorz,
        (int)StylePropKeyEnum.StretchVert,
        (int)StylePropKeyEnum.KeepAspectRatio,
        (int)StylePropKeyEnum.TileHorz,
        (int)StylePropKeyEnum.TileVert);

      //"Hide" forces no image at all
      RenderField rf = ro as RenderField;
      // Hide is the one scale value the style mapping ignores, so it is applied here, and only for
      // render fields. Other scale values clear HidePicture.
      if (null != rf)
        rf.HidePicture = (pictureScale == PictureScaleEnum.Hide);
    }

    /// <summary>
    /// Changes style properties of an object with JUST the style that matches
    /// specified by the given picture alignment, scale and clip properties
    /// </summary>
    /// <param name="pictureAlign"></param>
    /// <param name="pictureScale"></param>
    static internal void PicturePropsToImageAlign(PictureAlignEnum pictureAlign, PictureScaleEnum pictureScale,
      Style style, int alignHorz, int alignVert, int stretchHorz, int stretchVert,
      int keepAspectRatio, int tileHorz, int tileVert)
    { //first unmask zoom and stretch
      // Stretch, Tile, Zoom and Clip used as an alignment replace the pictureScale passed in and
      // pin the image to the left top corner. This rewrite must run before the two switches below
      // read either value.
      switch (pictureAlign)
      {
        case PictureAlignEnum.Stretch: //special case
          pictureAlign = PictureAlignEnum.LeftTop;
          pictureScale = PictureScaleEnum.Stretch;
          break;
        case PictureAlignEnum.Tile: //special case
          pictureAlign = PictureAlignEnum.LeftTop;
          pictureScale = PictureScaleEnum.Tile;
          break;
        case PictureAlignEnum.Zoom: //special case
          pictureAlign = PictureAlignEnum.LeftTop;
          pictureScale = PictureScaleEnum.Scale;
          break;
        case PictureAlignEnum.Clip: //special case
          pictureAlign = PictureAlignEnum.LeftTop;
          pictureScale = PictureScaleEnum.Clip;
          break;
      }

      // Alignment values not listed here leave the existing alignment properties unchanged.
      switch (pictureAlign)
      {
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

      // Each branch sets all five stretch and tile keys, so no setting from an earlier call
      // survives. Scale values that are not listed, Hide among them, change none of these keys.
      switch (pictureScale)
      { //Note: PictureScaleEnum.Hide is not the concern of this routine
        case PictureScaleEnum.Clip:
          style.SetPropValue(stretchHorz, false);
          style.SetPropValue(stretchVert, false);
          style.SetPropValue(keepAspectRatio, true);
          style.SetPropValue(tileHorz, false);
          style.SetPropValue(tileVert, false);
          break;
        case PictureScaleEnum.Stretch:
        case PictureScaleEnum.Scale:
          style.SetPropValue(stretchHorz, true);
          style.SetPropValue(stretchVert, true);
          // With both stretches on, KeepAspectRatio decides between stretching to fill, for
          // Stretch, and proportional scaling, for Scale, which is Zoom.
          style.SetPropValue(keepAspectRatio, (pictureScale == PictureScaleEnum.Scale)); //also matters for both true
          style.SetPropValue(tileHorz, false);
          style.SetPropValue(tileVert, false);
          break;
        case PictureScaleEnum.Tile:
          style.SetPropValue(stretchHorz, false);
          style.SetPropValue(stretchVert, false);
          style.SetPropValue(keepAspectRatio, true);
          style.SetPropValue(tileHorz, true);
          style.SetPropValue(tileVert, true);
          break;
      }

      return;
    }
  }
}
