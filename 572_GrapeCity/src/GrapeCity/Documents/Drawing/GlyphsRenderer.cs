/*
 * Turns glyph outlines from TrueType glyf data, CFF or CFF2 charstrings and Type1 fonts into
 * filled paths on a C1Graphics. The CreateGlyphsPath and CreateVertGlyphsPath overloads lay a run
 * of glyphs into one winding-filled path, adding each outline at a running pen offset through
 * AppendTTGlyphPath or AppendPSGlyphPath. The DrawGlyphs and DrawVertGlyphs overloads either fill
 * one such combined path or, when the graphics supplies a glyph path cache, fill one cached path
 * per glyph and move a transform instead of the outline. Outlines built here have y negated, the
 * draw transform flips y back, and each draw method restores the caller's transform.
 */
using System.Drawing;
using GrapeCity.Documents.Text;
using GrapeCity.Documents.Pdf;
using C1.Xaml.Document.Util;
using System.Numerics;
using static GrapeCity.Documents.Text.GlyphDrawTable;
using System.ComponentModel;

#nullable enable

namespace GrapeCity.Documents.Drawing
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    internal static class GlyphsRenderer
    {
        /// <summary>
        /// Multiplier applied on top of the per-font unit scale. At 1, outlines come out in ems: a
        /// 2048-unit TrueType point at x=1024 becomes 0.5.
        /// </summary>
        private static float s_GlyphScale = 1F;

        /// <summary>
        /// Appends every contour of a TrueType glyph as a figure, offset by (currX, currY) and with
        /// y negated. Points are quadratic: an off-curve point is a control point, and two
        /// off-curve points in a row imply an on-curve point midway between them.
        /// </summary>
        private static void AppendTTGlyphPath(GlyphBase g, PathEx pb, float scale, float currX, float currY)
        {
            g.EnsureContoursUpdated();
            var contours = g.Contours;
            var onCurve = g.IsOnCurve;
            for (int icnt = 0; icnt < contours.Length; icnt++)
            {
                var cont = contours[icnt];
                // k and end bound the contour's points. The start-point choice below may narrow
                // this range so the starting point is not emitted twice.
                int k = cont.StartPoint;
                int end = cont.EndPoint;
                float prevX;
                float prevY;
                // If the first point is on the curve, it becomes the figure start and the loop
                // skips it.
                if (U.GetBit(onCurve, k))
                {
                    prevX = currX + g.GetX(k) * scale;
                    prevY = currY - g.GetY(k) * scale;
                    k++;
                }
                else if (U.GetBit(onCurve, end))
                {
                    // Otherwise an on-curve last point serves as the start. end is lowered so the
                    // loop never reaches it again, and a trailing off-curve point curves back to
                    // it.
                    prevX = currX + g.GetX(end) * scale;
                    prevY = currY - g.GetY(end) * scale;
                    end--;
                }
                else
                {
                    // Both ends are off-curve, so the figure starts at their implied midpoint. For
                    // example, x values 100 and 200 at scale 0.001 give 0.15 from currX. Neither
                    // end is skipped.
                    prevX = currX + (g.GetX(k) + g.GetX(end)) * scale / 2F;
                    prevY = currY - (g.GetY(k) + g.GetY(end)) * scale / 2F;
                }
                pb.BeginFigure(new PointF(prevX, prevY));
                for (; k <= end; k++)
                {
                    float nextX = currX + g.GetX(k) * scale;
                    float nextY = currY - g.GetY(k) * scale;
                    if (U.GetBit(onCurve, k))
                    {
                        pb.AddLine(new PointF(nextX, nextY));
                        continue;
                    }
                    // An off-curve point needs the following point to know where its curve ends.
                    if (k < end)
                    {
                        float firstX = currX + g.GetX(k + 1) * scale;
                        float firstY = currY - g.GetY(k + 1) * scale;
                        // A following on-curve point is the end of this curve, so the extra k++
                        // consumes it.
                        if (U.GetBit(onCurve, k + 1))
                        {
                            pb.AddQuadraticBezier(new PointF(nextX, nextY), new PointF(firstX, firstY));
                            k++;
                        }
                        else
                        {
                            // Two off-curve points in a row: the curve ends at their midpoint. k
                            // is not advanced, so the next point acts as the control of the next
                            // curve.
                            pb.AddQuadraticBezier(new PointF(nextX, nextY), new PointF((nextX + firstX) / 2f, (nextY + firstY) / 2f));
                        }
                    }
                    else
                    {
                        // An off-curve last point curves back to the figure's start (prevX,
                        // prevY).
                        pb.AddQuadraticBezier(new PointF(nextX, nextY), new PointF(prevX, prevY));
                    }
                }
                // Each contour is closed, so the path joins back to its start point.
                pb.EndFigure( FigureEnd.Closed);
            }
        }

        /// <summary>
        /// Replays CFF/Type1 outline commands into the path, scaling coordinates, shifting them by
        /// (currX, currY) and negating y. Each figure with segments is closed. A figure with no
        /// segments is cancelled instead. Commands other than curveto, lineto and moveto add
        /// nothing.
        /// </summary>
        private static void AppendPSGlyphPath(CffCommand[] commands, PathEx pb, float scale, float currX, float currY)
        {
            for (int i = 0; i < commands.Length; i++)
            {
                var c = commands[i];
                if (c is CffCurveTo)
                {
                    // A cubic curve with control points (X1, Y1) and (X2, Y2), ending at (X, Y).
                    pb.AddBezier(
                        new PointF(((CffCurveTo)c).X1 * scale + currX, currY - ((CffCurveTo)c).Y1 * scale),
                        new PointF(((CffCurveTo)c).X2 * scale + currX, currY - ((CffCurveTo)c).Y2 * scale),
                        new PointF(((CffCurveTo)c).X * scale + currX, currY - ((CffCurveTo)c).Y * scale));
                }
                else if (c is CffLineTo)
                {
                    pb.AddLine(new PointF(c.X * scale + currX, currY - c.Y * scale));
                }
                else if (c is CffMoveTo)
                {
                    // A moveto starts a new figure, so any open figure is finished first and
                    // BeginFigure is never called while one is open.
                    if (pb.FigureStarted)
                    {
                        if (pb.FigureHasSegments)
                            pb.EndFigure( FigureEnd.Closed);
                        else
                            pb.CancelFigure();
                    }
                    pb.BeginFigure(new PointF(c.X * scale + currX, currY - c.Y * scale));
                }
            }
            // The last figure has no following moveto, so it is finished here.
            if (pb.FigureStarted)
            {
                if (pb.FigureHasSegments)
                    pb.EndFigure( FigureEnd.Closed);
                else
                    pb.CancelFigure();
            }
        }

        // Font ====================================


        public static void DrawGlyphs(C1Graphics? g, Font font, ushort[] glyphs, float[] glyphAdvances, string[]? glyphUtf16, int length, Color color, Matrix3x2 matrix)
        {
            // The caller's transform is saved here and set back at the end, since both branches
            // overwrite it.
            var m = g!.GetTransform();
            // m1 flips y and, in the cache branch, carries the pen x in M31. It is applied before
            // matrix because System.Numerics multiplies row vectors.
            Matrix3x2 m1 = Matrix3x2.Identity;

            // to handle PDF transform story
            m1.M22 = -1F;

            IGlyphPathCache? gpc = g.GetGlyphPathCache();
            // Without a cache, the whole run becomes one temporary path that is disposed after a
            // single fill.
            if (gpc == null)
            {
                using (var p = g.CreateGlyphsPath(font, glyphs, glyphAdvances, length))
                {
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));
                    g.FillPath(p, color);
                }
            }
            else
            {
                // With a cache, each glyph's path is looked up by font and glyph index and filled
                // at the current pen position. Paths from the cache are not disposed here.
                for (int i = 0; i < length; i++)
                {
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));

                    var p = gpc.GetGlyphPath(g, font, glyphs[i]);

                    g.FillPath(p, color);
                    // Advances are added in the units that apply before matrix. For example,
                    // advances 0.5 and 0.6 place the third glyph at x 1.1.
                    m1.M31 += glyphAdvances[i];
                }
            }
            // Reached by both branches after the last fill.
            g.SetTransform(m);
        }

        // CFF tables ====================================


        public static void DrawGlyphs(C1Graphics? g, CffTable font, ushort[] glyphs, float[] glyphAdvances, string[]? glyphUtf16, int length, Color color, Matrix3x2 matrix)
        {
            // Same steps as the Font overload; only the outline source differs.
            var m = g!.GetTransform();
            Matrix3x2 m1 = Matrix3x2.Identity;

            // to handle PDF transform story
            m1.M22 = -1F;

            IGlyphPathCache? gpc = g.GetGlyphPathCache();
            if (gpc == null)
            {
                using (var p = g.CreateGlyphsPath(font, glyphs, glyphAdvances, length))
                {
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));
                    g.FillPath(p, color);
                }
            }
            else
            {
                for (int i = 0; i < length; i++)
                {
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));

                    var p = gpc.GetGlyphPath(g, font, glyphs[i]);

                    g.FillPath(p, color);
                    m1.M31 += glyphAdvances[i];
                }
            }
            g.SetTransform(m);
        }

        // Type1Font ====================================


        public static void DrawGlyphs(C1Graphics? g, Type1Font font, ushort[] glyphs, float[] glyphAdvances, string[]? glyphUtf16, int length, Color color, Matrix3x2 matrix)
        {
            // Same steps as the Font overload, for Type1 outlines.
            var m = g!.GetTransform();
            Matrix3x2 m1 = Matrix3x2.Identity;

            // to handle PDF transform story
            m1.M22 = -1F;

            IGlyphPathCache? gpc = g.GetGlyphPathCache();
            if (gpc == null)
            {
                using (var p = g.CreateGlyphsPath(font, glyphs, glyphAdvances, length))
                {
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));
                    g.FillPath(p, color);
                }
            }
            else
            {
                for (int i = 0; i < length; i++)
                {
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));

                    var p = gpc.GetGlyphPath(g, font, glyphs[i]);

                    g.FillPath(p, color);
                    m1.M31 += glyphAdvances[i];
                }
            }
            g.SetTransform(m);
        }

        /// <summary>
        /// Fills a vertical run. Each glyph is shifted by -glyphVx in x and -glyphVy in y from a
        /// pen y that drops by each advance. In the cache branch these offsets go into m1's
        /// translation, which acts after m1's y flip.
        /// </summary>
        public static void DrawVertGlyphs(C1Graphics? g, Font font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[]? glyphUtf16, int length, Color color, Matrix3x2 matrix)
        {
            var m = g!.GetTransform();
            Matrix3x2 m1 = Matrix3x2.Identity;

            // to handle PDF transform story
            m1.M22 = -1;

            // currY is the pen position after the flip, so it decreases. Advances 1 and 1 put the
            // third glyph at -2 before glyphVy is subtracted.
            float currY = 0F;

            IGlyphPathCache? gpc = g.GetGlyphPathCache();
            if (gpc == null)
            {
                using (var p = g.CreateVertGlyphsPath(font, glyphs, glyphAdvances, glyphVx, glyphVy, length))
                {
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));
                    g.FillPath(p, color);
                }
            }
            else
            {
                for (int i = 0; i < length; i++)
                {
                    // The translation is set afresh for each glyph rather than accumulated,
                    // because it combines that glyph's own glyphVx and glyphVy with the running
                    // currY.
                    m1.M31 = -glyphVx[i];
                    m1.M32 = currY - glyphVy[i];
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));

                    var p = gpc.GetGlyphPath(g, font, glyphs[i]);

                    g.FillPath(p, color);
                    currY -= glyphAdvances[i];
                }
            }
            g.SetTransform(m);
        }

        /// <summary>
        /// Same steps as the Font DrawVertGlyphs, with outlines from a CFF table.
        /// </summary>
        public static void DrawVertGlyphs(C1Graphics? g, CffTable font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[]? glyphUtf16, int length, Color color, Matrix3x2 matrix)
        {
            var m = g!.GetTransform();
            Matrix3x2 m1 = Matrix3x2.Identity;

            // to handle PDF transform story
            m1.M22 = -1;

            float currY = 0F;

            IGlyphPathCache? gpc = g.GetGlyphPathCache();
            if (gpc == null)
            {
                using (var p = g.CreateVertGlyphsPath(font, glyphs, glyphAdvances, glyphVx, glyphVy, length))
                {
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));
                    g.FillPath(p, color);
                }
            }
            else
            {
                for (int i = 0; i < length; i++)
                {
                    m1.M31 = -glyphVx[i];
                    m1.M32 = currY - glyphVy[i];
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));

                    var p = gpc.GetGlyphPath(g, font, glyphs[i]);

                    g.FillPath(p, color);
                    currY -= glyphAdvances[i];
                }
            }
            g.SetTransform(m);
        }

        /// <summary>
        /// Same steps as the Font DrawVertGlyphs, with Type1 outlines.
        /// </summary>
        public static void DrawVertGlyphs(C1Graphics? g, Type1Font font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, string[]? glyphUtf16, int length, Color color, Matrix3x2 matrix)
        {
            var m = g!.GetTransform();
            Matrix3x2 m1 = Matrix3x2.Identity;

            // to handle PDF transform story
            m1.M22 = -1;

            float currY = 0F;

            IGlyphPathCache? gpc = g.GetGlyphPathCache();
            if (gpc == null)
            {
                using (var p = g.CreateVertGlyphsPath(font, glyphs, glyphAdvances, glyphVx, glyphVy, length))
                {
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));
                    g.FillPath(p, color);
                }
            }
            else
            {
                for (int i = 0; i < length; i++)
                {
                    m1.M31 = -glyphVx[i];
                    m1.M32 = currY - glyphVy[i];
                    g.SetTransform(Matrix3x2.Multiply(m1, matrix));

                    var p = gpc.GetGlyphPath(g, font, glyphs[i]);

                    g.FillPath(p, color);
                    currY -= glyphAdvances[i];
                }
            }
            g.SetTransform(m);
        }




        /// <summary>
        /// Builds one winding-filled path for a horizontal run, with each glyph at a pen x summed
        /// from the preceding advances. Glyph coordinates are divided by UnitsPerEm, so with 1000
        /// units a point at x=250 lands 0.25 right of its pen position. Advances are added
        /// unscaled, so they must already be in those em units.
        /// </summary>
        public static PathEx CreateGlyphsPath(C1Graphics? g, GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] glyphAdvances, int length)
        {
            var p = GcGraphicsExt.CreatePath(g!);
            p.SetFillMode( FillMode.Winding);
            float scale = s_GlyphScale / font.UnitsPerEm;
            float currX = 0;
            if (!font.PostScript)
            {
                var draw = font.CreateFontTables(TableTag.GlyfDraw).GlyfDraw;
                for (int i = 0; i < length; ++i)
                {
                    var gd = draw.Glyphs[glyphs[i]];
                    // Glyphs without an outline entry are skipped but still move the pen.
                    if (gd != null)
                        AppendTTGlyphPath(gd, p, scale, currX, 0);
                    currX += glyphAdvances[i];
                }
            }
            else
            {
                // PostScript-flavoured fonts take outlines from CFF2 when it is present, otherwise
                // from CFF.
                var tables = font.CreateFontTables(TableTag.CFF, TableTag.CFF2);
                var cff = tables.Cff;
                var cff2 = tables.Cff2;
                for (int i = 0; i < length; ++i)
                {
                    CffCommand[] commands;
                    if (cff2 != null)
                        commands = cff2.CharStrings[glyphs[i]].GetCommands(cff2);
                    else
                        commands = cff.CharStrings[glyphs[i]].GetCommands(cff);
                    AppendPSGlyphPath(commands, p, scale, currX, 0);
                    currX += glyphAdvances[i];
                }
            }
            // The caller owns the returned path; DrawGlyphs disposes it after filling.
            p.Close();
            return p;
        }

        /// <summary>
        /// CFF table variant: CharSpaceToEm converts charstring units to ems, in place of dividing
        /// by UnitsPerEm.
        /// </summary>
        public static PathEx CreateGlyphsPath(C1Graphics? g, CffTable font, ushort[] glyphs, float[] glyphAdvances, int length)
        {
            var p = GcGraphicsExt.CreatePath(g!);
            p.SetFillMode( FillMode.Winding);
            float scale = s_GlyphScale * font.CharSpaceToEm;

            float currX = 0;
            for (int i = 0; i < length; ++i)
            {
                CffCommand[] commands = font.CharStrings[glyphs[i]].GetCommands(font);
                AppendPSGlyphPath(commands, p, scale, currX, 0);
                currX += glyphAdvances[i];
            }
            p.Close();
            return p;
        }

        /// <summary>
        /// Type1 variant: outlines come from the Commands of each entry in font.Chars rather than
        /// from charstrings, scaled by CharSpaceToEm.
        /// </summary>
        public static PathEx CreateGlyphsPath(C1Graphics? g, Type1Font font, ushort[] glyphs, float[] glyphAdvances, int length)
        {
            var p = GcGraphicsExt.CreatePath(g!);
            p.SetFillMode(FillMode.Winding);
            float scale = s_GlyphScale * font.CharSpaceToEm;

            float currX = 0;
            for (int i = 0; i < length; ++i)
            {
                CffCommand[] commands = font.Chars[glyphs[i]].Commands;
                AppendPSGlyphPath(commands, p, scale, currX, 0);
                currX += glyphAdvances[i];
            }
            p.Close();
            return p;
        }

        /// <summary>
        /// Builds one path for a vertical run. The pen moves by each advance, and glyphVx and
        /// glyphVy shift each glyph. After the y flip in DrawVertGlyphs, a growing currY becomes a
        /// falling y.
        /// </summary>
        public static PathEx CreateVertGlyphsPath(C1Graphics? g, GrapeCity.Documents.Text.Font font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, int length)
        {
            var p = GcGraphicsExt.CreatePath(g!);
            p.SetFillMode( FillMode.Winding);
            float scale = s_GlyphScale / font.UnitsPerEm;
            float currY = 0;
            if (!font.PostScript)
            {
                var tables = font.CreateFontTables(TableTag.GlyfDraw, TableTag.hmtx, TableTag.vmtx);
                var drawTable = tables.GlyfDraw;
                var hmtx = tables.Hmtx;
                var vmtx = tables.Vmtx;
                for (int i = 0; i < length; ++i)
                {
                    int gi = glyphs[i];
                    var gb = drawTable.Glyphs[gi];

                    // TrueType outlines are offset by -glyphVx in x and by glyphVy along y, with
                    // no other adjustment.
                    if (gb != null)
                        AppendTTGlyphPath(gb, p, scale, -glyphVx[i], currY + glyphVy[i]);

                    currY += glyphAdvances[i];
                }
            }
            else
            {
                var tables = font.CreateFontTables(TableTag.CFF, TableTag.CFF2, TableTag.hmtx, TableTag.VORG, TableTag.vmtx);
                var cff = tables.Cff;
                var cff2 = tables.Cff2;
                var hmtx = tables.Hmtx;
                var vorg = tables.Vorg;
                var vmtx = tables.Vmtx;
                for (int i = 0; i < length; ++i)
                {
                    int gi = glyphs[i];
                    CffCommand[] commands;
                    float gymax;
                    if (cff2 != null)
                    {
                        var charString = cff2.CharStrings[gi];
                        commands = charString.GetCommands(cff2);
                        gymax = charString.YMax;
                    }
                    else
                    {
                        var charString = cff.CharStrings[gi];
                        commands = charString.GetCommands(cff);
                        gymax = charString.YMax;
                    }

                    // x is half the horizontal advance in ems. For example, advance 1000 at scale
                    // 0.001 gives 0.5, so the outline is shifted left by half its width.
                    float x = 0;
                    if (hmtx != null)
                        x = scale * hmtx.GetAdvanceWidth(gi) / 2;
                    // The glyph's top in font units comes from the VORG origin if present, else
                    // from its YMax plus the vmtx top side bearing, else from the font's typo
                    // ascender.
                    if (vorg != null)
                        gymax = vorg.GetVertOriginY(gi);
                    else if (vmtx != null)
                        gymax += vmtx.GetTopSideBearing(gi);
                    else
                        gymax = font.TypoAscender;
                    // Offsetting by the scaled top means a point at y=gymax lands at currY -
                    // glyphVy once y is negated. For example, gymax 880 at scale 0.001 adds 0.88
                    // to the offset.
                    AppendPSGlyphPath(commands, p, scale, glyphVx[i] - x, gymax * scale + currY - glyphVy[i]);

                    currY += glyphAdvances[i];
                }
            }
            p.Close();
            return p;
        }

        /// <summary>
        /// CFF table variant of the vertical run: same offsets as the TrueType branch above, with
        /// scale from CharSpaceToEm.
        /// </summary>
        public static PathEx CreateVertGlyphsPath(C1Graphics? g, CffTable font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, int length)
        {
            var p = GcGraphicsExt.CreatePath(g!);
            p.SetFillMode( FillMode.Winding);
            float scale = s_GlyphScale * font.CharSpaceToEm;
            float currY = 0;
            for (int i = 0; i < length; ++i)
            {
                CffCommand[] commands = font.CharStrings[glyphs[i]].GetCommands(font);
                AppendPSGlyphPath(commands, p, scale, -glyphVx[i], currY + glyphVy[i]);
                currY += glyphAdvances[i];
            }
            p.Close();
            return p;
        }

        /// <summary>
        /// Type1 variant of the vertical run, with the same offsets as the CFF table overload.
        /// </summary>
        public static PathEx CreateVertGlyphsPath(C1Graphics? g, Type1Font font, ushort[] glyphs, float[] glyphAdvances, float[] glyphVx, float[] glyphVy, int length)
        {
            var p = GcGraphicsExt.CreatePath(g!);
            p.SetFillMode( FillMode.Winding);
            float scale = s_GlyphScale * font.CharSpaceToEm;
            float currY = 0;
            for (int i = 0; i < length; ++i)
            {
                CffCommand[] commands = font.Chars[glyphs[i]].Commands;
                AppendPSGlyphPath(commands, p, scale, -glyphVx[i], currY + glyphVy[i]);
                currY += glyphAdvances[i];
            }
            p.Close();
            return p;
        }


    }
}
