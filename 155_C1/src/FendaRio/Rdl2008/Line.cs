/*
 * Renders a line report item as a RenderLine that runs corner to corner across its own box. The
 * signs of Width and Height choose which diagonal is drawn. The pen comes from the style's border
 * settings, through a StyleRec cached by StyleCache.
 */
using System;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FendaRio.Rdl2008.Scripting;

namespace C1.FendaRio.Rdl2008
{
    public class Line : ReportItem
    {
        public Line()
        {
        }
        #region ReportElement overrides
        internal override RenderResult InternalRender(IProgressNotify progressNotify)
        {
            RenderLine ri = new RenderLine(Doc);
            // A missing dimension counts as positive, with sign 1.
            int hsign = (Width != null) ? Math.Sign(ToRU(Width)) : 1;
            int vsign = (Height != null) ? Math.Sign(ToRU(Height)) : 1;
            // A non-positive height with a non-negative width draws from the bottom-left to the
            // top-right; every other combination draws from the top-left to the bottom-right. For
            // example, Width 2in and Height -1in give hsign 1 and vsign -1, which selects the
            // first branch.
            if (vsign <= 0 && hsign >= 0)
            {
                ri.Line.X1 = LengthRef.Predefined.Self;
                ri.Line.Y1 = LengthRef.Predefined.SelfHeight;
                ri.Line.X2 = LengthRef.Predefined.SelfWidth;
                ri.Line.Y2 = LengthRef.Predefined.Self;
            }
            else
            {
                ri.Line.X1 = LengthRef.Predefined.Self;
                ri.Line.Y1 = LengthRef.Predefined.Self;
                ri.Line.X2 = LengthRef.Predefined.SelfWidth;
                ri.Line.Y2 = LengthRef.Predefined.SelfHeight;
            }

            C1.FenleVel.Style style = StyleCache.GetStyle(new StyleRec(Style, CurrentContext));
            ri.Style.Parents = style;
            ri.UserData = new RenderObjectUserData(this);
            // The line may be split across pages in both directions.
            ri.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            ri.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;

            return new RenderResult(ri, SizingFlags.None, TablixBehavior.Default, FLRBehavior.Default);
        }
        #endregion

        #region StyleRec

        /// <summary>
        /// Style cache key built only from the border resolved in the current context, because the
        /// border alone defines the line's pen.
        /// </summary>
        class StyleRec : StyleRecBase
        {
            public BorderRec Border;

            public StyleRec(Style style, IScriptContext context)
            {
                Border = style.GetBorder(context);
            }

            public override bool Equals(object obj)
            {
                StyleRec r = obj as StyleRec;
                if (r == null)
                {
                    return false;
                }

                // Two records match when the border color, style and width are all equal.
                return Border.Color == r.Border.Color &&
                    Border.Style == r.Border.Style &&
                    Border.Width == r.Border.Width;
            }

            public override int GetHashCode()
            {
                return Border.GetHashCode();
            }

            public override void InitStyle(C1.FenleVel.Style style)
            {
                // The border's color, style and width become the style's shape line, which is the
                // line's pen.
                style.ShapeLine = Utils.CreateLineDef(Border.Color, Border.Style, Border.Width, true);
            }
        }
        #endregion
    }
}
