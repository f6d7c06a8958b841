/*
 * Interprets a PDF content stream while tracking the graphics state, the path under construction,
 * the text matrices and which resource dictionary is in scope, and it leaves the actual output to
 * virtual hooks such as DrawPath, ShowText, ProcessImage, PushClipPath/PopClipPath, SetSoftMask
 * and SetBlendMode, which subclasses override. Do resets the state and runs the inherited
 * Enumerate, and the Op* overrides handle the individual operators. Path operators build a Path of
 * SubPaths, and each painting operator hands the path to DrawPath and then clears it. Save and
 * restore push and pop clones of GraphicsState; a restore pops the clip paths added since the save
 * and disposes soft masks that no remaining state refers to. Form XObjects are interpreted
 * recursively by temporarily swapping in a new reader, resource dictionary and initial matrices,
 * and font and pattern lookups fall back through the outer dictionaries.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Numerics;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Imaging;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Graphics.ColorSpaces;
using GrapeCity.Documents.Pdf.Graphics.Images;
using GrapeCity.Documents.Pdf.Graphics.Shadings;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Text;

namespace GrapeCity.Documents.Pdf.Parser
{
    /// <summary>
    /// Also serves as the IResourceProvider passed to ColorSpace.ReadColor, so colour parsing can
    /// resolve fonts and patterns through the same dictionary scope the content stream uses.
    /// </summary>
    internal abstract class ContentStreamProcessor : ContentStreamProcessorBase, IResourceProvider
    {
        /// <summary>
        /// Maps the unit square onto itself with the y axis flipped, (x, y) becomes (x, 1 - y): for
        /// example (0, 0) goes to (0, 1) and (0.3, 0.75) goes to (0.3, 0.25).
        /// </summary>
        public static readonly Matrix3x2 c_ImageMatrix = new Matrix3x2(1.0f, 0.0f, 0.0f, -1.0f, 0.0f, 1.0f);

        /// <summary>
        /// Outer resource dictionaries saved while a form XObject with its own resources is being
        /// interpreted; the last entry is the innermost saved scope. GetFont and GetPattern search
        /// it from the end toward the start after the current dictionary.
        /// </summary>
        protected readonly List<ResourceDictionary> m_ResourceDictionaryStack = new List<ResourceDictionary>();
        /// <summary>
        /// Dictionary currently in scope; swapped by ProcessFormXObject and restored afterwards.
        /// Shading, XObject, colour space and graphics-state lookups use only this dictionary.
        /// </summary>
        protected ResourceDictionary m_ResourceDictionary;
        protected GraphicsState m_CurrentGraphicsState = new GraphicsState();
        /// <summary>
        /// Saved states pushed by SaveGraphicsState; each entry is a clone of the state at the time
        /// of the save.
        /// </summary>
        protected Stack<GraphicsState> m_GraphicsStateStack = new Stack<GraphicsState>();

        /// <summary>
        /// Path being built by the path construction operators; every painting operator and
        /// OpClosePath clears it, clip operators leave it in place.
        /// </summary>
        protected Path m_CurrentPath = new Path();
        /// <summary>
        /// Fixed mapping from default user space to the output device given to the constructor; Do
        /// seeds GraphicsState.Matrix with it.
        /// </summary>
        protected Matrix3x2 m_UserToDeviceMatrix;
        /// <summary>
        /// Matrix in effect where the current content stream began: the user-to-device matrix at
        /// top level, or the form's composed Matrix while a form XObject is being interpreted.
        /// </summary>
        protected Matrix3x2 m_ShadingInitialMatrix;
        /// <summary>
        /// Same as m_ShadingInitialMatrix, kept separately for tiling patterns and restored along
        /// with it when a form finishes.
        /// </summary>
        protected Matrix3x2 m_TillingInitialMatrix;
        /// <summary>
        /// Forms currently on the interpretation call chain, used to stop a form that invokes
        /// itself directly or through other forms from recursing without end.
        /// </summary>
        private readonly HashSet<FormXObject> m_FormsInProgress = new HashSet<FormXObject>();

        /// <summary>
        /// Adds to the base graphics state what the processor needs for nesting: the CTM measured
        /// from the start of the page, the count of clip paths pushed while this state was current,
        /// and the native soft mask created for it.
        /// </summary>
        public class GraphicsState : Graphics.GraphicsState
        {
            /// <summary>
            /// CTM relative to the initial user space, starting at identity; unlike Matrix it does
            /// not include the user-to-device mapping. GetActualFontSize uses this one.
            /// </summary>
            public Matrix3x2 Transform;
            /// <summary>
            /// Number of PushClipPath calls made by clip operators under this state;
            /// RestoreGraphicsState compares it with the restored state's count to know how many
            /// clips to pop.
            /// </summary>
            public int ClipPathCount;
            /// <summary>
            /// Native mask built by CreateSoftMask; the same object can be referenced from several
            /// saved states, so it is disposed only once no state refers to it.
            /// </summary>
            public SoftMask SoftMaskObject;

            /// <summary>
            /// True when the stroke colour is a coloured or an uncoloured pattern colour whose
            /// pattern is a tiling pattern; any other colour, or a shading pattern, gives false.
            /// </summary>
            public bool IsStrokeColorUsesTilingPattern()
            {
                Graphics.ColorSpaces.Pattern.Color co = StrokeColor as Graphics.ColorSpaces.Pattern.Color;
                if (co != null)
                {
                    return co.Pattern is Graphics.Patterns.TilingPattern;
                }
                else
                {
                    Graphics.ColorSpaces.UncoloredPattern.Color ucp = StrokeColor as Graphics.ColorSpaces.UncoloredPattern.Color;
                    return ucp != null && ucp.Pattern is Graphics.Patterns.TilingPattern;
                }
            }
            /// <summary>
            /// Same test as IsStrokeColorUsesTilingPattern, applied to the non-stroking colour.
            /// </summary>
            public bool IsNonStrokeColorUsesTilingPattern()
            {
                Graphics.ColorSpaces.Pattern.Color co = NonstrokeColor as Graphics.ColorSpaces.Pattern.Color;
                if (co != null)
                {
                    return co.Pattern is Graphics.Patterns.TilingPattern;
                }
                else
                {
                    Graphics.ColorSpaces.UncoloredPattern.Color ucp = NonstrokeColor as Graphics.ColorSpaces.UncoloredPattern.Color;
                    return ucp != null && ucp.Pattern is Graphics.Patterns.TilingPattern;
                }
            }

            /// <summary>
            /// Besides the base reset, puts the CTM back to identity, forgets the clip count and
            /// disposes any soft mask object, so a reset state owns no native mask.
            /// </summary>
            public override void ResetToDefault()
            {
                base.ResetToDefault();
                Transform = Matrix3x2.Identity;
                ClipPathCount = 0;
                if(SoftMaskObject != null)
                {
                    SoftMaskObject.Dispose();
                    SoftMaskObject = null;
                }
            }

            /// <summary>
            /// Copies only what the base class copies; Transform, ClipPathCount and SoftMaskObject
            /// are not touched by this override.
            /// </summary>
            public override void AssignFrom(Graphics.GraphicsState source)
            {
                base.AssignFrom(source);
            }
        }

        #region private

        /// <summary>
        /// Reference check over the current state and every saved state; callers use it before
        /// disposing a mask so that a mask still shared by an outer state is kept alive.
        /// </summary>
        private bool IsSoftMaskObjectUsed(SoftMask smo)
        {
            if (m_CurrentGraphicsState.SoftMaskObject == smo)
                return true;
            foreach (GraphicsState gs in m_GraphicsStateStack)
            {
                if (gs.SoftMaskObject == smo)
                    return true;
            }
            return false;
        }
        #endregion

        #region internal Path
        /// <summary>
        /// PDF path model: a list of subpaths plus the current point (_cx, _cy), which the two
        /// shorthand Bézier forms need to fill in an omitted control point.
        /// </summary>
        internal class Path
        {
            public List<SubPath> SubPaths = new List<SubPath>();
            private float _cx;
            private float _cy;
 
            /// <summary>
            /// True only when no subpath has been started; a moveto with no segments still counts
            /// as non-empty.
            /// </summary>
            public bool IsEmpty()
            {
                return SubPaths.Count <= 0;
            }

            /// <summary>
            /// Replays every subpath into a PathBuilder, one figure per subpath, and measures the
            /// result under the given transform. The fill mode does not change the bounds, and an
            /// empty path returns RectangleF.Empty without building anything.
            /// </summary>
            public RectangleF GetBounds(Matrix3x2 transform)
            {
                if (SubPaths.Count <= 0)
                {
                    return RectangleF.Empty;
                }

                PathBuilder pb = new PathBuilder(SubPaths.Count, false);
                foreach(SubPath sp in SubPaths)
                {
                    pb.BeginFigure(sp.X, sp.Y);
                    foreach(PathSegment ps in sp.Segments)
                    {
                        ps.AddToPathBuilder(pb);
                    }
                    pb.EndFigure(sp.Closed);
                }

                return pb.ToPath(FillMode.Alternate).GetBounds(transform);
            }

            /// <summary>
            /// Deep copy: subpaths and their segments are cloned, so later edits to this path do
            /// not change the copy.
            /// </summary>
            public Path Clone()
            {
                Path p = new Path();
                p._cx = _cx;
                p._cy = _cy;
                foreach (SubPath sp in SubPaths)
                {
                    p.SubPaths.Add(sp.Clone());
                }
                return p;
            }

            /// <summary>
            /// Drops the subpaths but keeps the current point; a new subpath must be started before
            /// lines or curves are accepted again.
            /// </summary>
            public void Clear()
            {
                SubPaths.Clear();
            }

            /// <summary>
            /// Consecutive movetos collapse: if the open last subpath has no segments yet, its
            /// start point is moved instead of adding an empty subpath. Example: m 0 0, m 5 5, l 10
            /// 10 yields one subpath starting at (5, 5).
            /// </summary>
            public void BeginSubPath(float x, float y)
            {
                _cx = x;
                _cy = y;
                SubPath cp = CurrentSubPath;
                if(cp != null && cp.Segments.Count <= 0)
                {
                    cp.X = x;
                    cp.Y = y;
                }
                else
                {
                    SubPaths.Add(new SubPath()
                    {
                        X = x,
                        Y = y,
                    });
                }
            }

            /// <summary>
            /// Last subpath if it is still open, otherwise null; so after a close, segments are
            /// ignored until the next BeginSubPath.
            /// </summary>
            public SubPath CurrentSubPath
            {
                get
                {
                    if (SubPaths.Count <= 0)
                        return null;

                    SubPath cp = SubPaths[SubPaths.Count - 1];
                    return cp.Closed ? null : cp;
                }
            }

            /// <summary>
            /// A line with no open subpath is silently discarded and does not move the current
            /// point.
            /// </summary>
            public void AppendLine(float x, float y)
            {
                SubPath cp = CurrentSubPath;
                if (cp != null)
                {
                    cp.Segments.Add(new LineSegment()
                    {
                        X = x,
                        Y = y,
                    });
                    _cx = x;
                    _cy = y;
                }
            }

            /// <summary>
            /// Full cubic curve (c): both control points and the end point are given; the end point
            /// becomes the current point.
            /// </summary>
            public void AppendBezier1(float x1, float y1, float x2, float y2, float x3, float y3)
            {
                SubPath cp = CurrentSubPath;
                if (cp != null)
                {
                    cp.Segments.Add(new BezierSegment()
                    {
                        X1 = x1,
                        Y1 = y1,
                        X2 = x2,
                        Y2 = y2,
                        X3 = x3,
                        Y3 = y3,
                    });
                    _cx = x3;
                    _cy = y3;
                }
            }

            /// <summary>
            /// Shorthand v: the first control point is the current point. From (0, 0), v 10 10 20 0
            /// adds the curve (0,0)-(10,10)-(20,0).
            /// </summary>
            public void AppendBezier2(float x2, float y2, float x3, float y3)
            {
                AppendBezier1(_cx, _cy, x2, y2, x3, y3);
            }

            /// <summary>
            /// Shorthand y: the second control point coincides with the end point, so the curve is
            /// stored as (x1, y1), (x3, y3), (x3, y3).
            /// </summary>
            public void AppendBezier3(float x1, float y1, float x3, float y3)
            {
                AppendBezier1(x1, y1, x3, y3, x3, y3);
            }

            /// <summary>
            /// Marks the open subpath closed; with no open subpath it does nothing.
            /// </summary>
            public void CloseSubPath()
            {
                SubPath cp = CurrentSubPath;
                if (cp != null)
                {
                    cp.Closed = true;
                }
            }

            /// <summary>
            /// Four-corner closed subpath. Example: x 10, y 20, width 30, height 40 gives (10,20),
            /// (40,20), (40,60), (10,60) and closes back to the start; a negative width or height
            /// just reverses the direction.
            /// </summary>
            public void AppendRectangle(float x, float y, float width, float height)
            {
                BeginSubPath(x, y);
                AppendLine(x + width, y);
                AppendLine(x + width, y + height);
                AppendLine(x, y + height);
                CloseSubPath();
            }
        }
        #endregion

        #region internal SubPath
        /// <summary>
        /// One figure: its start point, whether it is closed, and the segments that follow the
        /// start point in order.
        /// </summary>
        internal class SubPath
        {
            public float X;
            public float Y;
            public bool Closed;
            public List<PathSegment> Segments = new List<PathSegment>();

            public SubPath Clone()
            {
                SubPath sp = new SubPath();
                sp.X = X;
                sp.Y = Y;
                sp.Closed = Closed;
                foreach (PathSegment ps in Segments)
                {
                    sp.Segments.Add(ps.Clone());
                }
                return sp;
            }
        }
        #endregion

        #region internal PathSegment

        /// <summary>
        /// Segment that can replay itself into a PathBuilder from the builder's current point; the
        /// memberwise clone suffices because the subclasses shown hold only float fields.
        /// </summary>
        internal abstract class PathSegment
        {
            public abstract void AddToPathBuilder(PathBuilder pb);
            public virtual PathSegment Clone()
            {
                return (PathSegment)MemberwiseClone();
            }
        }
        #endregion

        /// <summary>
        /// Straight segment to (X, Y).
        /// </summary>
        internal class LineSegment : PathSegment
        {
            public float X;
            public float Y;

            public override void AddToPathBuilder(PathBuilder pb)
            {
                pb.AddLine(X, Y);
            }

            public override string ToString()
            {
                return $"{X}; {Y}";
            }
        }

        /// <summary>
        /// Cubic Bézier with two control points and an end point, all in the same coordinates as
        /// the subpath start.
        /// </summary>
        internal class BezierSegment : PathSegment
        {
            public float X1;
            public float Y1;
            public float X2;
            public float Y2;
            public float X3;
            public float Y3;

            public override void AddToPathBuilder(PathBuilder pb)
            {
                pb.AddCubicBezier(new PointF(X1, Y1), new PointF(X2, Y2), new PointF(X3, Y3));
            }
        }

        /// <summary>
        /// Wrapper around a renderer-specific mask object and the integer bounds it covers; it
        /// takes ownership of NativeMask and disposes it if it is IDisposable.
        /// </summary>
        public class SoftMask : IDisposable
        {
            public Rectangle Bounds;
            public object NativeMask;

            /// <summary>
            /// Calls Dispose(false), which leaves NativeMask untouched.
            /// </summary>
            ~SoftMask()
            {
                Dispose(false);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only the disposing path releases the native mask; NativeMask is set to null, so a
            /// second Dispose finds nothing to release.
            /// </summary>
            protected void Dispose(bool disposing)
            {
                if (disposing)
                {
                    IDisposable id = NativeMask as IDisposable;
                    if (id != null)
                    {
                        id.Dispose();
                    }
                    NativeMask = null;
                }
            }

            public void Dispose()
            {
                Dispose(true);
            }
        }


        /// <summary>
        /// The user-to-device matrix and the top-level resource dictionary are stored here; the
        /// state itself is only initialised when Do runs.
        /// </summary>
        public ContentStreamProcessor(IContentStreamEnumerator enumerator, Matrix3x2 userToDeviceMatrix, 
            ResourceDictionary resourceDictionary,
            ContentStreamErrorHandlingMode errorHandlingMode)
            : base(enumerator, errorHandlingMode)
        {
            m_UserToDeviceMatrix = userToDeviceMatrix;
            m_ResourceDictionary = resourceDictionary;
        }

        #region PdfColorSpace utils
        /// <summary>
        /// Reads one colour of the given space from the front of the operand list and removes those
        /// operands. Example: DeviceRGB needs 3 operands, so 0.2 0.4 0.6 becomes an RGB colour and
        /// indices 2, 1, 0 are removed, back to front, so that earlier indices stay valid. A
        /// negative operand count or a failed count check returns false with the operands left in
        /// place; a colour that fails to parse is logged, but its operands are still removed.
        /// </summary>
        protected bool TryPopColor(ColorSpace cs, out ColorSpace.ColorBase v)
        {
            v = null;
            int operandCount = cs.OperandCount;
            if (operandCount < 0)
                return false;

            if (!CheckOperandCount(operandCount))
            {
                return false;
            }

            v = cs.ReadColor(m_Enumerator.Operands, 0, this);
            if (v == null)
            {
                GcPdfDocument.ParserLog.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Warning,
                    $"Can't parse {cs.GetType().Name} color."));
            }
            for (int i = operandCount - 1; i >= 0; i--)
            {
                m_Enumerator.Operands.RemoveAt(i);
            }
            return v != null;
        }
        #endregion

        #region Content processing

        /// <summary>
        /// A null font, for example when the resource was not found, keeps the previous font object
        /// while the resource name and size still change, so later text uses the old font at the
        /// new size.
        /// </summary>
        protected virtual void SetTextFontAndSize(string fontResourceName, Text.Font font, float fontSize)
        {
            m_CurrentGraphicsState.FontName = fontResourceName;
            if (font != null)
            {
                m_CurrentGraphicsState.Font = font;
            }
            m_CurrentGraphicsState.FontSize = fontSize;
        }

        /// <summary>
        /// Hook called only when a named colour space from the resources is selected, not for the
        /// device or Pattern names.
        /// </summary>
        protected virtual void OnSetResourceColorSpace(string colorSpaceResourceName, ColorSpace colorSpace)
        {
        }
        /// <summary>
        /// Hook called after SetColor1 or SetColor2 successfully reads a colour; the gray, RGB and
        /// CMYK setters do not call it.
        /// </summary>
        protected virtual void OnSetColorSpaceColor(ColorSpace.ColorBase color)
        {
        }

        /// <summary>
        /// Selecting a colour space also resets the colour to that space's initial value: black for
        /// the device spaces, an empty pattern colour for Pattern, and GetDefaultColor for a
        /// resource space. If the name is not a device space and is not in the current dictionary,
        /// the warning is logged and the colour and its space stay as they were.
        /// </summary>
        protected virtual void SetColorSpace(string name, ref ColorSpace.ColorBase color)
        {
            switch (name)
            {
                case "DeviceGray":
                    color = Graphics.ColorSpaces.DeviceGray.Color.Black;
                    return;
                case "DeviceRGB":
                    color = Graphics.ColorSpaces.DeviceRGB.Color.Black;
                    return;
                case "DeviceCMYK":
                    color = Graphics.ColorSpaces.DeviceCMYK.Color.Black;
                    return;
                case "Pattern":
                    color = Graphics.ColorSpaces.Pattern.Color.Empty;
                    return;
                default:
                    ColorSpace cs = m_ResourceDictionary.GetColorSpace(name);
                    if (cs == null)
                    {
                        GcPdfDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Warning, $"ColorSpace resource [{name}] not found."));
                        return;
                    }
                    color = cs.GetDefaultColor();
                    OnSetResourceColorSpace(name, cs);
                    break;
            }
        }

        /// <summary>
        /// Reads the operands in whatever colour space the current colour belongs to, so a colour
        /// space must have been set first; if reading fails the colour is left unchanged.
        /// </summary>
        protected virtual void SetColor1(ref ColorSpace.ColorBase color)
        {
            if (TryPopColor(color.ColorSpace, out ColorSpace.ColorBase c))
            {
                color = c;
                OnSetColorSpaceColor(color);
            }
        }

        /// <summary>
        /// Same behaviour as SetColor1; kept as a separate override point for the second
        /// colour-setting operator pair.
        /// </summary>
        protected virtual void SetColor2(ref ColorSpace.ColorBase color)
        {
            if (TryPopColor(color.ColorSpace, out ColorSpace.ColorBase c))
            {
                color = c;
                OnSetColorSpaceColor(color);
            }
        }

        /// <summary>
        /// Gray, RGB and CMYK setters read from the fixed device space and thereby also switch the
        /// colour space to that device space.
        /// </summary>
        protected virtual void SetColorGray(ref ColorSpace.ColorBase color)
        {
            if (TryPopColor(ColorSpace.DeviceGray, out ColorSpace.ColorBase c))
            {
                color = c;
            }
        }

        protected virtual void SetColorRGB(ref ColorSpace.ColorBase color)
        {
            if (TryPopColor(ColorSpace.DeviceRGB, out ColorSpace.ColorBase c))
            {
                color = c;
            }
        }

        protected virtual void SetColorCMYK(ref ColorSpace.ColorBase color)
        {
            if (TryPopColor(ColorSpace.DeviceCMYK, out ColorSpace.ColorBase c))
            {
                color = c;
            }
        }

        /// <summary>
        /// Hook for painting the current path: stroke tells whether to stroke, and a null fillRule
        /// means no fill.
        /// </summary>
        protected virtual void DrawPath(bool stroke, FillRule? fillRule)
        {
        }

        /// <summary>
        /// Hook for intersecting the clip with a path; it receives m_CurrentPath itself, which is
        /// cleared later by the next painting operator.
        /// </summary>
        protected virtual void PushClipPath(Path path, FillRule fillRule)
        {
        }

        protected virtual void PopClipPath()
        {
        }

        protected virtual void ShowText(PdfString str)
        {
        }

        protected virtual void ProcessImage(string imageResourceName, IPdfImageEx image)
        {
        }

        protected virtual void ProcessShading(string shadingResourceName, ShadingBase shading)
        {
        }

        /// <summary>
        /// Interprets the form's own content stream in place. It saves the graphics state, composes
        /// the form matrix onto both CTMs, makes the form's Matrix the initial matrix for shadings
        /// and tiling patterns, switches to the form's resources if it has any, clips to the form
        /// bounds, enumerates the form stream with a new reader and then restores everything in
        /// finally. The bounds clip is pushed without incrementing ClipPathCount, so it is popped
        /// explicitly here rather than by RestoreGraphicsState.
        /// </summary>
        protected virtual void ProcessFormXObject(string formResourceName, FormXObject fxo)
        {
            // HashSet.Add returns false if the form is already being interpreted further up the
            // call chain, so that recursion is logged and skipped.
            if (!m_FormsInProgress.Add(fxo))
            {
                GcPdfDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Warning, $"Form XObject resource [{formResourceName}] references itself."));
                return;
            }
            SaveGraphicsState();
            var enumerator = m_Enumerator;
            var resourceDict = m_ResourceDictionary;
            bool rdPushed = false;
            var shadingInitialMatrix = m_ShadingInitialMatrix;
            var tillingInitialMatrix = m_TillingInitialMatrix;
            try
            {
                // The form matrix is multiplied in first, so form-space points pass through
                // fxo.Matrix before the existing CTM.
                m_CurrentGraphicsState.Transform = Matrix3x2.Multiply(fxo.Matrix, m_CurrentGraphicsState.Transform);
                m_CurrentGraphicsState.Matrix = Matrix3x2.Multiply(fxo.Matrix, m_CurrentGraphicsState.Matrix);
                m_ShadingInitialMatrix = m_CurrentGraphicsState.Matrix;
                m_TillingInitialMatrix = m_CurrentGraphicsState.Matrix;

                // A form without resources keeps using the caller's dictionary. The outer
                // dictionary is saved on the stack only when one exists, and rdPushed records that
                // so exactly that entry is removed again.
                if (fxo.ResourceDictionary != null)
                {
                    if (m_ResourceDictionary != null)
                    {
                        m_ResourceDictionaryStack.Add(m_ResourceDictionary);
                        rdPushed = true;
                    }
                    m_ResourceDictionary = fxo.ResourceDictionary;
                }

                Path p = new Path();
                p.AppendRectangle(fxo.Bounds.X, fxo.Bounds.Y, fxo.Bounds.Width, fxo.Bounds.Height);
                PushClipPath(p, FillRule.EvenOdd);

                using (Stream stream = fxo.GetStream())
                {
                    if (stream != null)
                    {
                        // The new reader uses the same document and inline-image setting but reads
                        // the form's stream with the dictionary now in scope; the caller's reader
                        // is restored in finally.
                        m_Enumerator = new ContentStreamReader(m_Enumerator.Doc, stream, m_Enumerator.ParseInlineImages, m_ResourceDictionary);
                        Enumerate();
                    }
                }

                PopClipPath();
            }
            finally
            {
                // Runs even if enumeration throws, so the caller's reader, dictionary, initial
                // matrices and graphics state are back in place and the form can be drawn again
                // later.
                m_Enumerator = enumerator;
                m_ResourceDictionary = resourceDict;
                if (rdPushed)
                {
                    m_ResourceDictionaryStack.RemoveAt(m_ResourceDictionaryStack.Count - 1);
                }
                m_ShadingInitialMatrix = shadingInitialMatrix;
                m_TillingInitialMatrix = tillingInitialMatrix;
                RestoreGraphicsState(); 
                m_FormsInProgress.Remove(fxo);
            }
        }

        /// <summary>
        /// Hook called only when the blend mode actually changes, either from an ExtGState or from
        /// a restore.
        /// </summary>
        protected virtual void SetBlendMode(PdfBlendMode blendMode)
        {
        }

        /// <summary>
        /// Hook that receives a new soft mask, or null to remove the active one.
        /// </summary>
        protected virtual void SetSoftMask(SoftMask softMask)
        {
        }

        /// <summary>
        /// Base implementation creates no mask, so a processor without an override never sets one.
        /// </summary>
        protected virtual SoftMask CreateSoftMask(Graphics.SoftMask softMaskDef)
        {
            return null;
        }

        /// <summary>
        /// Applies an ExtGState: each non-null entry overwrites the matching state field, and
        /// absent entries leave it unchanged.
        /// </summary>
        protected virtual void SetGraphicsStateParams(string graphicsStateResourceName, GraphicsStateParams gsp)
        {
            if (gsp.LineWidth != null)
            {
                m_CurrentGraphicsState.LineWidth = (float)gsp.LineWidth;
            }
            if (gsp.LineCapStyle != null)
            {
                m_CurrentGraphicsState.LineCapStyle = (LineCapStyle)gsp.LineCapStyle;
            }
            if (gsp.LineJoinStyle != null)
            {
                m_CurrentGraphicsState.LineJoinStyle = (LineJoinStyle)gsp.LineJoinStyle;
            }
            if (gsp.MiterLimit != null)
            {
                m_CurrentGraphicsState.MiterLimit = (float)gsp.MiterLimit;
            }
            if (gsp.LineDashPattern != null)
            {
                m_CurrentGraphicsState.LineDashPattern = gsp.LineDashPattern.Dashes;
                m_CurrentGraphicsState.LineDashPhase = gsp.LineDashPattern.Phase;
            }
            if (gsp.RenderingIntent != null)
            {
                m_CurrentGraphicsState.RenderingIntent = (RenderingIntent)gsp.RenderingIntent;
            }
            // The overprint entry sets both the stroke and non-stroke flags; the non-stroke entry,
            // applied afterwards, can then override the latter. Example: OP true with op false
            // gives stroke true and non-stroke false.
            if (gsp.ApplyOverprint != null)
            {
                m_CurrentGraphicsState.ApplyOverprint = (bool)gsp.ApplyOverprint;
                m_CurrentGraphicsState.ApplyNonStrokeOverprint = (bool)gsp.ApplyOverprint;
            }
            if (gsp.ApplyNonStrokeOverprint != null)
            {
                m_CurrentGraphicsState.ApplyNonStrokeOverprint = (bool)gsp.ApplyNonStrokeOverprint;
            }
            if (gsp.OverprintMode != null)
            {
                m_CurrentGraphicsState.OverprintMode = (int)gsp.OverprintMode;
            }
            if (gsp.Font != null)
            {
                m_CurrentGraphicsState.Font = gsp.Font.Font;
                m_CurrentGraphicsState.FontSize = gsp.Font.Size;
            }
            if (gsp.BlendMode != null)
            {
                if (m_CurrentGraphicsState.BlendMode != gsp.BlendMode.Value)
                {
                    m_CurrentGraphicsState.BlendMode = gsp.BlendMode.Value;
                    SetBlendMode(m_CurrentGraphicsState.BlendMode);
                }
            }
            if (gsp.BlackGenerationFunction != null)
            {
                m_CurrentGraphicsState.BlackGenerationFunction = gsp.BlackGenerationFunction;
            }
            if (gsp.UndercolorRemovalFunction != null)
            {
                m_CurrentGraphicsState.UndercolorRemovalFunction = gsp.UndercolorRemovalFunction;
            }
            if (gsp.TransferFunction != null)
            {
                m_CurrentGraphicsState.TransferFunction = gsp.TransferFunction;
            }
            if (gsp.FlatnessTolerance != null)
            {
                m_CurrentGraphicsState.FlatnessTolerance = (float)gsp.FlatnessTolerance;
            }
            if (gsp.SmoothnessTolerance != null)
            {
                m_CurrentGraphicsState.SmoothnessTolerance = (float)gsp.SmoothnessTolerance;
            }
            if (gsp.AutomaticStrokeAdjustment != null)
            {
                m_CurrentGraphicsState.AutomaticStrokeAdjustment = (bool)gsp.AutomaticStrokeAdjustment;
            }
            if (gsp.TextKnockout != null)
            {
                m_CurrentGraphicsState.TextKnockout = (bool)gsp.TextKnockout;
            }
            if (gsp.StrokeAlpha != null)
            {
                m_CurrentGraphicsState.StrokeAlpha = (float)gsp.StrokeAlpha;
            }
            if (gsp.NonstrokeAlpha != null)
            {
                m_CurrentGraphicsState.NonstrokeAlpha = (float)gsp.NonstrokeAlpha;
            }
            // Any SMask entry first detaches the current mask object and tells the renderer to
            // remove it, disposing it only if no saved state still refers to it. A new object is
            // created only when the entry is a Graphics.SoftMask; any other value leaves the state
            // without a mask object.
            if(gsp.SoftMask != null)
            {
                m_CurrentGraphicsState.SoftMask = gsp.SoftMask;
                SoftMask smo = m_CurrentGraphicsState.SoftMaskObject;
                if (smo != null)
                {
                    m_CurrentGraphicsState.SoftMaskObject = null;
                    SetSoftMask(null);
                    if (!IsSoftMaskObjectUsed(smo))
                    {
                        smo.Dispose();
                    }
                }
                Graphics.SoftMask sm = gsp.SoftMask as Graphics.SoftMask;
                if (sm != null)
                {
                    smo = CreateSoftMask(sm);
                    m_CurrentGraphicsState.SoftMaskObject = smo;
                    if (m_CurrentGraphicsState.SoftMaskObject != null)
                    {
                        SetSoftMask(m_CurrentGraphicsState.SoftMaskObject);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes a clone of the current state; the current state keeps being used and edited
        /// afterwards.
        /// </summary>
        protected virtual void SaveGraphicsState()
        {
            m_GraphicsStateStack.Push((GraphicsState)m_CurrentGraphicsState.Clone());
        }

        /// <summary>
        /// A restore with an empty stack is ignored, leaving the state and clip as they are.
        /// </summary>
        protected virtual void RestoreGraphicsState()
        {
            int prevClipPathCount = m_CurrentGraphicsState.ClipPathCount;
            if (m_GraphicsStateStack.Count > 0)
            {
                // The mask and blend mode are captured before the pop so the renderer is only
                // notified when they actually differ from the restored values.
                var oSoftMask = m_CurrentGraphicsState.SoftMaskObject;
                var oBlendMode = m_CurrentGraphicsState.BlendMode;
                m_CurrentGraphicsState = m_GraphicsStateStack.Pop();
                var newSoftMask = m_CurrentGraphicsState.SoftMaskObject;
                var newBlendMode = m_CurrentGraphicsState.BlendMode;
                if(newSoftMask != oSoftMask)
                {
                    if(oSoftMask != null)
                    {
                        SetSoftMask(null);
                        // The check runs after the pop, so it covers the restored state and the
                        // remaining saved states.
                        if (!IsSoftMaskObjectUsed(oSoftMask))
                        {
                            oSoftMask.Dispose();
                        }
                    }
                    if(newSoftMask != null)
                    {
                        SetSoftMask(newSoftMask);
                    }
                }
                if (oBlendMode != newBlendMode)
                {
                    SetBlendMode(newBlendMode);
                }

                // Pops the clips added since the save. Example: 3 clip paths at restore time and 1
                // in the restored state gives 2 pops; if the restored count is equal or larger,
                // none.
                for (int i = m_CurrentGraphicsState.ClipPathCount; i < prevClipPathCount; i++)
                {
                    PopClipPath();
                }
            }
        }

        /// <summary>
        /// Td: Tm = Tlm = translate(tx, ty) × Tlm, so the offset is measured in the line matrix's
        /// own units. Example: Tlm with no scaling and origin (100, 700), Td 0 -14 gives a new line
        /// origin of (100, 686).
        /// </summary>
        protected virtual void MoveToNextLine(float tx, float ty)
        {
            Matrix3x2 m = Matrix3x2.Identity;
            m.M31 = tx;
            m.M32 = ty;
            m_CurrentGraphicsState.TextMatrix = Matrix3x2.Multiply(m, m_CurrentGraphicsState.TextLineMatrix);
            m_CurrentGraphicsState.TextLineMatrix = m_CurrentGraphicsState.TextMatrix;
        }

        /// <summary>
        /// TD: also sets the leading to -ty, so Td 0 -12 with this operator makes later T* moves go
        /// down by 12.
        /// </summary>
        protected virtual void MoveToNextLineUpdateLeading(float tx, float ty)
        {
            m_CurrentGraphicsState.TextLeading = -ty;
            MoveToNextLine(tx, ty);
        }

        protected virtual void SetWordSpacing(float wordSpace)
        {
            m_CurrentGraphicsState.TextWordSpacing = wordSpace;
        }

        protected virtual void SetCharacterSpacing(float charSpace)
        {
            m_CurrentGraphicsState.TextCharacterSpacing = charSpace;
        }

        #endregion

        #region content stream entry point
        /// <summary>
        /// Entry point. It resets the current state, seeds the device matrix and both initial
        /// matrices with the user-to-device matrix and the page-relative CTM with identity, then
        /// enumerates the stream.
        /// </summary>
        public virtual void Do()
        {
            m_CurrentGraphicsState.ResetToDefault();
            m_CurrentGraphicsState.Matrix = m_UserToDeviceMatrix;
            m_ShadingInitialMatrix = m_UserToDeviceMatrix;
            m_TillingInitialMatrix = m_UserToDeviceMatrix;
            m_CurrentGraphicsState.Transform = Matrix3x2.Identity;

            try
            {
                Enumerate();
            }
            finally
            {
                // Disposes the mask objects still held by the current and the unbalanced saved
                // states even if enumeration threw; a mask shared by several states is disposed
                // more than once, which is a no-op after the first time.
                m_CurrentGraphicsState.SoftMaskObject?.Dispose();
                foreach (GraphicsState gs in m_GraphicsStateStack)
                {
                    gs.SoftMaskObject?.Dispose();
                }
            }
        }
      
        #endregion

        #region ResourceProvider implementation

        /// <summary>
        /// Looks in the current dictionary first, then in the saved outer dictionaries from
        /// innermost to outermost, stopping at the first match; returns null if no dictionary has
        /// the font.
        /// </summary>
        public Text.Font GetFont(string fontResourceName)
        {
            Text.Font font = null;
            if (m_ResourceDictionary != null)
            {
                font = m_ResourceDictionary.GetFont(fontResourceName);
            }
            if(font == null)
            {
                for (int i = m_ResourceDictionaryStack.Count - 1; i >= 0 && font == null; i--)
                {
                    font = m_ResourceDictionaryStack[i].GetFont(fontResourceName);
                }
            }
            return font;
        }

        /// <summary>
        /// Same fallback order as GetFont, applied to pattern resources.
        /// </summary>
        public Graphics.Patterns.PatternBase GetPattern(string patternResourceName)
        {
            Graphics.Patterns.PatternBase pb = null;
            if (m_ResourceDictionary != null)
            {
                pb = m_ResourceDictionary.GetPattern(patternResourceName);
            }
            if(pb == null)
            {
                for (int i = m_ResourceDictionaryStack.Count - 1; i >= 0 && pb == null; i--)
                {
                    pb = m_ResourceDictionaryStack[i].GetPattern(patternResourceName);
                }
            }
            return pb;
        }
        #endregion

        #region opcodes

        protected override void OpSaveGraphicsState()
        {
            SaveGraphicsState();
        }

        protected override void OpRestoreGraphicsState()
        {
            RestoreGraphicsState();
        }

        /// <summary>
        /// cm: the operand matrix is multiplied in first, so it applies before the existing CTM;
        /// both the page-relative Transform and the device Matrix are updated alike.
        /// </summary>
        protected override void OpModifyCurrentTransformationMatrix(Matrix3x2 m)
        {
            m_CurrentGraphicsState.Transform = Matrix3x2.Multiply(m, m_CurrentGraphicsState.Transform);
            m_CurrentGraphicsState.Matrix = Matrix3x2.Multiply(m, m_CurrentGraphicsState.Matrix);
        }

        protected override void OpSetLineWidth(float lineWidth)
        {
            m_CurrentGraphicsState.LineWidth = lineWidth;
        }

        protected override void OpSetLineCapStyle(int lineCapStyle)
        {
            m_CurrentGraphicsState.LineCapStyle = (LineCapStyle)lineCapStyle;
        }

        protected override void OpSetLineJoinStyle(int lineJoin)
        {
            m_CurrentGraphicsState.LineJoinStyle = (LineJoinStyle)lineJoin;
        }

        protected override void OpSetMiterLimit(float miterLimit)
        {
            m_CurrentGraphicsState.MiterLimit = miterLimit;
        }
        protected override void OpSetLineDashPattern(float dashPhase, float[] dashPattern)
        {
            m_CurrentGraphicsState.LineDashPattern = dashPattern;
            m_CurrentGraphicsState.LineDashPhase = dashPhase;
        }

        protected override void OpSetColorRenderingIntent(RenderingIntent renderingIntent)
        {
            m_CurrentGraphicsState.RenderingIntent = renderingIntent;
        }

        protected override void OpSetFlatnessTolerance(float flatnessTolerance)
        {
            m_CurrentGraphicsState.FlatnessTolerance = flatnessTolerance;
        }

        /// <summary>
        /// Only the dictionary currently in scope is searched, without falling back to outer
        /// dictionaries.
        /// </summary>
        protected override void OpSetGraphicsStateParams(string name)
        {
            GraphicsStateParams gsp = m_ResourceDictionary.GetGraphicsStateParams(name);
            if (gsp == null)
            {
                GcPdfDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Warning, $"Graphics State Params resource [{name}] not found."));
                return;
            }
            SetGraphicsStateParams(name, gsp);
        }

        protected override void OpBeginSubPath(float x, float y)
        {
            m_CurrentPath.BeginSubPath(x, y);
        }

        protected override void OpAppendLine(float x, float y)
        {
            m_CurrentPath.AppendLine(x, y);
        }

        protected override void OpAppendBezier1(float x1, float y1, float x2, float y2, float x3, float y3)
        {
            m_CurrentPath.AppendBezier1(x1, y1, x2, y2, x3, y3);
        }

        protected override void OpAppendBezier2(float x2, float y2, float x3, float y3)
        {
            m_CurrentPath.AppendBezier2(x2, y2, x3, y3);
        }

        protected override void OpAppendBezier3(float x1, float y1, float x3, float y3)
        {
            m_CurrentPath.AppendBezier3(x1, y1, x3, y3);
        }

        protected override void OpCloseSubPath()
        {
            m_CurrentPath.CloseSubPath();
        }

        protected override void OpAppendRectangle(float x, float y, float width, float height)
        {
            m_CurrentPath.AppendRectangle(x, y, width, height);
        }

        /// <summary>
        /// Each painting operator hands the current path to DrawPath with its stroke and fill
        /// choice and then discards the path.
        /// </summary>
        protected override void OpStrokePath()
        {
            DrawPath(true, null);
            m_CurrentPath.Clear();

        }

        /// <summary>
        /// Closing before drawing adds the closing edge to the stroke; s is equivalent to h S.
        /// </summary>
        protected override void OpCloseStrokePath()
        {
            m_CurrentPath.CloseSubPath();
            DrawPath(true, null);
            m_CurrentPath.Clear();
        }

        protected override void OpFillNonZeroWindingPath()
        {
            DrawPath(false, FillRule.Nonzero);
            m_CurrentPath.Clear();
        }

        protected override void OpFillEvenOddPath()
        {
            DrawPath(false, FillRule.EvenOdd);
            m_CurrentPath.Clear();
        }

        protected override void OpFillStrokeNonZeroWindingPath()
        {
            DrawPath(true, FillRule.Nonzero);
            m_CurrentPath.Clear();
        }

        protected override void OpFillStrokeEvenOddPath()
        {
            DrawPath(true, FillRule.EvenOdd);
            m_CurrentPath.Clear();
        }

        protected override void OpCloseFillStrokeNonZeroWindingPath()
        {
            m_CurrentPath.CloseSubPath();
            DrawPath(true, FillRule.Nonzero);
            m_CurrentPath.Clear();
        }

        protected override void OpCloseFillStrokeEvenOddPath()
        {
            m_CurrentPath.CloseSubPath();
            DrawPath(true, FillRule.EvenOdd);
            m_CurrentPath.Clear();
        }

        /// <summary>
        /// Despite the name, this discards the path without painting it.
        /// </summary>
        protected override void OpClosePath()
        {
            m_CurrentPath.Clear();
        }

        /// <summary>
        /// An empty path sets no clip and does not touch ClipPathCount; otherwise the count goes up
        /// so the matching restore can pop this clip.
        /// </summary>
        protected override void OpSetClippingPathNonZeroWinding()
        {
            if (m_CurrentPath != null && m_CurrentPath.SubPaths.Count > 0)
            {
                PushClipPath(m_CurrentPath, FillRule.Nonzero);
                m_CurrentGraphicsState.ClipPathCount++;
            }
        }

        protected override void OpSetClippingPathEvenOdd()
        {
            if (m_CurrentPath != null && m_CurrentPath.SubPaths.Count > 0)
            {
                PushClipPath(m_CurrentPath, FillRule.EvenOdd);
                m_CurrentGraphicsState.ClipPathCount++;
            }
        }

        /// <summary>
        /// BT: both text matrices restart at identity, so text positioning does not carry over from
        /// the previous text object.
        /// </summary>
        protected override void OpBeginText()
        {
            m_CurrentGraphicsState.TextMatrix = Matrix3x2.Identity;
            m_CurrentGraphicsState.TextLineMatrix = Matrix3x2.Identity;
        }

        protected override void OpEndText()
        {
        }

        protected override void OpSetCharacterSpacing(float charSpace)
        {
            SetCharacterSpacing(charSpace);
        }

        protected override void OpSetWordSpacing(float wordSpace)
        {
            SetWordSpacing(wordSpace);
        }

        protected override void OpSetTextHorizontalScaling(float scale)
        {
            m_CurrentGraphicsState.TextHorizontalScaling = scale;
        }

        protected override void OpSetTextLeading(float leading)
        {
            m_CurrentGraphicsState.TextLeading = leading;
        }

        /// <summary>
        /// A null or empty name skips the lookup; in either case a missing font is logged, and the
        /// size is still applied through SetTextFontAndSize.
        /// </summary>
        protected override void OpSetTextFontAndSize(string fontName, float fontSize)
        {
            Text.Font font = null;
            if (!string.IsNullOrEmpty(fontName))
            {
                font = GetFont(fontName);
            }
            if (font == null)
            {
                GcPdfDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Warning, $"Font resource [{fontName}] not found."));
            }
            SetTextFontAndSize(fontName, font, fontSize);
        }

        protected override void OpSetTextRenderingMode(int renderingMode)
        {
            m_CurrentGraphicsState.TextRenderingMode = (TextRenderingMode)renderingMode;
        }

        protected override void OpSetTextRise(float rise)
        {
            m_CurrentGraphicsState.TextRise = rise;
        }

        protected override void OpMoveToNextLine(float tx, float ty)
        {
            MoveToNextLine(tx, ty);
        }

        protected override void OpMoveToNextLineUpdateLeading(float tx, float ty)
        {
            MoveToNextLineUpdateLeading(tx, ty);
        }

        protected override void OpSetTextMatrix(Matrix3x2 m)
        {
            m_CurrentGraphicsState.TextMatrix = m;
            m_CurrentGraphicsState.TextLineMatrix = m;
        }

        /// <summary>
        /// T*: next line at the current leading. Example: leading 12 gives MoveToNextLine(0, -12).
        /// </summary>
        protected override void OpMoveToNextLine()
        {
            MoveToNextLine(0, -m_CurrentGraphicsState.TextLeading);
        }

        /// <summary>
        /// Empty strings are not passed to ShowText.
        /// </summary>
        protected override void OpShowText(PdfString str)
        {
            if (str.Count > 0)
            {
                ShowText(str);
            }
        }

        protected override void OpShowText1(PdfString str)
        {
            MoveToNextLine(0, -m_CurrentGraphicsState.TextLeading);
            if (str.Count > 0)
            {
                ShowText(str);
            }
        }

        /// <summary>
        /// ": the spacing values are set before the line move and show, so they already apply to
        /// this string and persist afterwards.
        /// </summary>
        protected override void OpShowText2(float aw, float ac, PdfString str)
        {
            SetWordSpacing(aw);
            SetCharacterSpacing(ac);
            MoveToNextLine(0, -m_CurrentGraphicsState.TextLeading);
            if (str.Count > 0)
            {
                ShowText(str);
            }
        }

        /// <summary>
        /// TJ: strings are shown and numbers shift the text matrix; with no font set the whole
        /// array is skipped. Array items that are neither strings nor numbers are ignored.
        /// </summary>
        protected override void OpShowTextGlyphPositioning(IPdfArrayHolder str)
        {
            if (m_CurrentGraphicsState.Font == null)
                return;

            bool isVertical = m_CurrentGraphicsState.Font.Vertical;
            for (int i = 0; i < str.Value.Count; i++)
            {
                if (str.TryGetString(i, out PdfString s, false))
                {
                    if (s.Count > 0)
                    {
                        ShowText(s);
                    }
                }
                else if (str.TryGetFloat(i, out float num, true))
                {
                    if (isVertical)
                    {
                        // Vertical fonts move along y without horizontal scaling: ty = -num ×
                        // fontSize / 1000.
                        float ty = -num * m_CurrentGraphicsState.FontSize / 1000.0f;
                        ApplyTyToTm(ty);
                    }
                    else
                    {
                        // Thousandths of text space, scaled by font size and horizontal scaling.
                        // Example: num 250, size 12, scaling 100 gives tx = -250 × 12 / 1000 × 1 =
                        // -3, a shift to the left.
                        float tx = -num * m_CurrentGraphicsState.FontSize / 1000.0f *
                            m_CurrentGraphicsState.TextHorizontalScaling / 100.0f;
                        ApplyTxToTm(tx);
                    }
                }
            }
        }

        protected override void OpSetColorSpaceStroking(string name)
        {
            SetColorSpace(name, ref m_CurrentGraphicsState.StrokeColor);
        }

        protected override void OpSetColorSpaceNonStroking(string name)
        {
            SetColorSpace(name, ref m_CurrentGraphicsState.NonstrokeColor);
        }

        /// <summary>
        /// These colour operators always report success; a colour that cannot be read has already
        /// been logged or left unchanged by the setter.
        /// </summary>
        protected override bool OpSetColor1Stroking()
        {
            SetColor1(ref m_CurrentGraphicsState.StrokeColor);
            return true;
        }

        protected override bool OpSetColor1NonStroking()
        {
            SetColor1(ref m_CurrentGraphicsState.NonstrokeColor);
            return true;
        }

        protected override bool OpSetColor2Stroking()
        {
            SetColor2(ref m_CurrentGraphicsState.StrokeColor);
            return true;
        }

        protected override bool OpSetColor2NonStroking()
        {
            SetColor2(ref m_CurrentGraphicsState.NonstrokeColor);
            return true;
        }

        protected override bool OpSetColorGrayStroking()
        {
            SetColorGray(ref m_CurrentGraphicsState.StrokeColor);
            return true;
        }

        protected override bool OpSetColorGrayNonStroking()
        {
            SetColorGray(ref m_CurrentGraphicsState.NonstrokeColor);
            return true;
        }

        protected override bool OpSetColorRGBStroking()
        {
            SetColorRGB(ref m_CurrentGraphicsState.StrokeColor);
            return true;
        }

        protected override bool OpSetColorRGBNonStroking()
        {
            SetColorRGB(ref m_CurrentGraphicsState.NonstrokeColor);
            return true;
        }

        protected override bool OpSetColorCMYKStroking()
        {
            SetColorCMYK(ref m_CurrentGraphicsState.StrokeColor);
            return true;
        }

        protected override bool OpSetColorCMYKNonStroking()
        {
            SetColorCMYK(ref m_CurrentGraphicsState.NonstrokeColor);
            return true;
        }

        protected override void OpType3SetWidth(float wx, float wy)
        {
        }

        protected override void OpType3SetWidthAndBoundingBox(float wx, float wy, float llx, float lly, float urx, float ury)
        {
        }

        /// <summary>
        /// Unlike fonts, shadings are looked up only in the dictionary currently in scope.
        /// </summary>
        protected override void OpDrawShading(string name)
        {
            ShadingBase shading = m_ResourceDictionary.GetShading(name);
            if (shading == null)
            {
                GcPdfDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Warning, $"Shading resource [{name}] not found."));
                return;
            }
            ProcessShading(name, shading);
        }

        /// <summary>
        /// Images go to ProcessImage and forms to ProcessFormXObject; an XObject of any other kind
        /// is ignored without a log entry.
        /// </summary>
        protected override void OpDoXObject(string name)
        {
            Graphics.IXObject xo = m_ResourceDictionary.GetXObject(name);
            if (xo == null)
            {
                GcPdfDocument.ParserLog?.AddItem(new LogEntryContentStreamProcessor(LogEntrySeverity.Warning, $"XObject resource [{name}] not found."));
                return;
            }

            IPdfImageEx im = xo as IPdfImageEx;
            if (im != null)
            {
                ProcessImage(name, im);
            }
            else
            {
                FormXObject fxo = xo as FormXObject;
                if (fxo != null)
                {
                    ProcessFormXObject(name, fxo);
                }
            }
        }

        protected override void OpMarkedContentPoint(string role)
        {
        }

        protected override void OpMarkedContentPoint2(string role, IPdfDictHolder dict, string name)
        {
        }

        protected override void OpBeginMarkedContent(string role)
        {
        }

        protected override void OpBeginMarkedContent2(string role, IPdfDictHolder dict, string name)
        {
        }

        protected override void OpEndMarkedContent()
        {
        }

        protected override void OpBeginCompatibilitySection()
        {
        }

        protected override void OpEndCompatibilitySection()
        {
        }

        /// <summary>
        /// Inline images have no resource name, so ProcessImage receives null for it.
        /// </summary>
        protected override void OpEndInlineImage(PdfInlineImage image)
        {
            ProcessImage(null, image);
        }
       

        #endregion

        /// <summary>
        /// Applies the text-space scaling (size × horizontal scaling, size, rise), then Tm and the
        /// page-relative CTM, and returns the largest absolute linear coefficient, so a rotated or
        /// skewed matrix still yields the size. Example: size 12, scaling 100, identity Tm, CTM
        /// scaled by 2 gives M11 = M22 = 24, result 24. The user-to-device matrix is not included.
        /// </summary>
        public float GetActualFontSize()
        {
            var m = Matrix3x2.Identity;
            m.M11 = m_CurrentGraphicsState.FontSize * m_CurrentGraphicsState.TextHorizontalScaling / 100f;
            m.M22 = m_CurrentGraphicsState.FontSize;
            m.M32 = m_CurrentGraphicsState.TextRise;
            m = Matrix3x2.Multiply(m, m_CurrentGraphicsState.TextMatrix);
            m = Matrix3x2.Multiply(m, m_CurrentGraphicsState.Transform);
            return Math.Max(Math.Abs(m.M21), Math.Max(Math.Abs(m.M12), Math.Max(Math.Abs(m.M11), Math.Abs(m.M22))));
        }

        public Matrix3x2 GetTextRenderingMatrix()
        {
            return m_CurrentGraphicsState.GetTextRenderingMatrix();
        }

        /// <summary>
        /// Same composition as GetActualFontSize but stopping at the text matrix, so the result
        /// stays in user space without the CTM.
        /// </summary>
        public Matrix3x2 GetTextRenderingMatrixUserSpace()
        {
            var m = Matrix3x2.Identity;
            m.M11 = m_CurrentGraphicsState.FontSize * m_CurrentGraphicsState.TextHorizontalScaling / 100f;
            m.M22 = m_CurrentGraphicsState.FontSize;
            m.M32 = m_CurrentGraphicsState.TextRise;
            m = Matrix3x2.Multiply(m, m_CurrentGraphicsState.TextMatrix);
            return m;
        }

        /// <summary>
        /// Builds a pen from the current stroke state. Dash entries are divided by the line width,
        /// with a floor of 1. Example: width 2, dash [6 3] gives [3 1.5]; width 0.5 leaves [6 3].
        /// The phase is used unscaled, and the pen width is never less than minLineWidth.
        /// </summary>
        public Pen CreateStrokePen(Color c, float minLineWidth)
        {
            var pen = new Pen(c);
            pen.LineCap = GraphicsState.PdfCapStyleToDrawingCapStyle[m_CurrentGraphicsState.LineCapStyle];
            pen.LineJoin = GraphicsState.PdfJoinStyleToDrawingJoinStyle[m_CurrentGraphicsState.LineJoinStyle];
            pen.MiterLimit = m_CurrentGraphicsState.MiterLimit;
            pen.DashOffset = m_CurrentGraphicsState.LineDashPhase;
            if(m_CurrentGraphicsState.LineDashPattern != null && m_CurrentGraphicsState.LineDashPattern.Length != 0)
            {
                float[] pattern = new float[m_CurrentGraphicsState.LineDashPattern.Length];
                float lineWidth = Math.Max(1, m_CurrentGraphicsState.LineWidth);
                for (int i = 0; i < pattern.Length; i++)
                {
                    pattern[i] = m_CurrentGraphicsState.LineDashPattern[i] / lineWidth;
                }
                pen.DashPattern = pattern;
            }
            else
            {
                pen.DashStyle = DashStyle.Solid;
            }
            pen.Width = Math.Max(m_CurrentGraphicsState.LineWidth, minLineWidth);
            return pen;
        }

        /// <summary>
        /// Horizontal advance: (charsWidth × size + charCount × Tc + spaceCount × Tw) × Th / 100.
        /// Example: 0.5, size 10, 2 chars with Tc 1, 1 space with Tw 2, Th 100 gives 5 + 2 + 2 = 9.
        /// </summary>
        public float GetTx(float charsWidth, int charCount, int spaceCount)
        {
            float tj = charsWidth * m_CurrentGraphicsState.FontSize
                + charCount * m_CurrentGraphicsState.TextCharacterSpacing 
                + spaceCount * m_CurrentGraphicsState.TextWordSpacing;
            return tj * m_CurrentGraphicsState.TextHorizontalScaling / 100f;
        }

        public void ApplyTxToTm(float charsWidth, int charCount, int spaceCount)
        {
            ApplyTxToTm(GetTx(charsWidth, charCount, spaceCount));
        }

        /// <summary>
        /// Moves only Tm, leaving Tlm at the line start so the next line move is still measured
        /// from there.
        /// </summary>
        public virtual void ApplyTxToTm(float tx)
        {
            Matrix3x2 m = Matrix3x2.Identity;
            m.M31 = tx;
            m_CurrentGraphicsState.TextMatrix = Matrix3x2.Multiply(m, m_CurrentGraphicsState.TextMatrix);
        }

        /// <summary>
        /// Vertical advance for vertical writing; it uses the same terms as GetTx but without
        /// horizontal scaling.
        /// </summary>
        public float GetTy(float charsHeight, int charCount, int spaceCount)
        {
            return charsHeight * m_CurrentGraphicsState.FontSize
                   + charCount * m_CurrentGraphicsState.TextCharacterSpacing
                   + spaceCount * m_CurrentGraphicsState.TextWordSpacing;
        }

        public void ApplyTyToTm(float charsHeight, int charCount, int spaceCount)
        {
            ApplyTyToTm(GetTy(charsHeight, charCount, spaceCount));
        }

        /// <summary>
        /// Vertical counterpart of ApplyTxToTm: translates Tm along y and leaves Tlm unchanged.
        /// </summary>
        public virtual void ApplyTyToTm(float ty)
        {
            Matrix3x2 m = Matrix3x2.Identity;
            m.M32 = ty;
            m_CurrentGraphicsState.TextMatrix = Matrix3x2.Multiply(m, m_CurrentGraphicsState.TextMatrix);
        }

        /// <summary>
        /// Read-only views of the matrices and state for code that renders or extracts from this
        /// processor.
        /// </summary>
        public Matrix3x2 UserToDeviceMatrix => m_UserToDeviceMatrix;
        public Matrix3x2 ShadingInitialMatrix => m_ShadingInitialMatrix;
        public Matrix3x2 TillingInitialMatrix => m_TillingInitialMatrix;
        public GraphicsState CurrentGraphicsState => m_CurrentGraphicsState;

        public Path CurrentPath => m_CurrentPath;
    }
}
