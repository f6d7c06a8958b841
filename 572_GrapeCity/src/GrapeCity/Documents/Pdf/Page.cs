using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Text;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Annotations;
using GrapeCity.Documents.Pdf.Articles;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Log;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Recognition.Core;
using GrapeCity.Documents.Pdf.Recognition.TextMap;
using GrapeCity.Documents.Pdf.Renderer;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Structure;
using GrapeCity.Documents.Pdf.Text;
using GrapeCity.Documents.Pdf.TextMap;
using GrapeCity.Documents.Pdf.Util;
using GrapeCity.Documents.Pdf.Writer;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>
    /// Represents an individual page in a PDF document. 
    /// </summary>
    /// <remarks>
    /// A page can be added to a document by calling <see cref="PageCollection.Add(System.Drawing.RectangleF)"/>
    /// and accessed through <see cref="PageCollection.this[int]"/>.
    /// 
    /// A page contains <see cref="Annotations"/>.
    /// An annotation represents an object such as a note, link, rubber stamp, or file attachment and is created by methods of the
    /// <see cref="AnnotationCollection"/> class.
    /// </remarks>
    internal class Page : PdfIndirectSerializableObject, IDocProvider, IContentItem
    {
        PageCollection _owner;
        object _tag;

        RectangleF _mediaBox;
        RectangleF? _cropBox;
        RectangleF? _bleedBox;
        RectangleF? _trimBox;
        RectangleF? _artBox;
        int _rotate;
        AnnotationsTabsOrder? _annotationsTabsOrder;
        internal AnnotationCollection mi_Annotations;
        PageContentStreamCollection _contentStreams;
        ResourceDictionary _resourceDictionary;
        int? _structParents;
        AssociatedFiles _associatedFiles;
        float _userUnit = 1;
        PageArticleBeadCollection _articleBeads;

        TransitionEffect _transitionEffect;
        float? _transitionDuration;

        PdfDict _unknownProps;

        internal IPdfIndirectSerializableObject ParentID;

        internal Page()
        {
            mi_Annotations = new AnnotationCollection(this);
            _contentStreams = new PageContentStreamCollection(this);
            _articleBeads = new PageArticleBeadCollection(this);
        }

        private static readonly HashSet<string> s_KnownProps = new HashSet<string>()
        {
            "Resources",
            "MediaBox",
            "CropBox",
            "BleedBox",
            "TrimBox",
            "ArtBox",
            "Contents",
            "Rotate",
            "Annots",
            "StructParents",
            "Tabs",
            "AF",
            "Type",
            "Parent",
            "UserUnit",
            "B",
            "Dur",
            "Trans"
        };

        /// <summary>
        /// Returns null when the box is missing or equals defValue, so a box that only repeats the
        /// crop box is not stored.
        /// </summary>
        private RectangleF? GetRect(IPdfDictHolder pd, string key, RectangleF defValue)
        {
            RectangleF res;
            if (pd.TryGetRect(key, out res))
            {
                if (res == defValue)
                    return null;
                return res;
            }
            return null;
        }

        internal void Read(GcPdfDocument doc, IPdfDictHolder pdh, PageCollection.InheritedPropsStack ips)
        {
            GcPdfDocument.ParserLog?.BeginParseValue(GetType(), pdh);

            _resourceDictionary = pdh.GetObject<ResourceDictionary, ResourceDictionary, IPdfDictHolder>(doc, "Resources", ResourceDictionary.Parser.Instance);

            // Resources, MediaBox, CropBox and Rotate fall back to values inherited from ancestor
            // page tree nodes when the page dictionary lacks them.
            if (_resourceDictionary == null && ips.TryGetProp("Resources", out object resources))
                _resourceDictionary = (ResourceDictionary)resources;

            if (_resourceDictionary == null)
                GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, string.Format("Resource dictionary is not specified for page [{0}].", pdh.ObjID)));

            if (!pdh.TryGetRect("MediaBox", out _mediaBox))
            {
                if (ips.TryGetProp("MediaBox", out object mediaBox))
                {
                    _mediaBox = (RectangleF)mediaBox;
                }
                else
                {
                    // With no MediaBox anywhere, _mediaBox keeps its default empty rectangle and
                    // reading continues.
                    GcPdfDocument.ParserLog?.AddItem(new LogEntry(LogEntrySeverity.Warning, "MediaBox not specified."));
                }
            }

            RectangleF cropBox;
            if (!pdh.TryGetRect("CropBox", out cropBox))
            {
                if (ips.TryGetProp("CropBox", out object pCropBox))
                {
                    cropBox = (RectangleF)pCropBox;
                }
                else
                {
                    cropBox = _mediaBox;
                }
            }
            // A crop box equal to the media box is stored as null, so the crop box is only kept
            // when it differs from the media box.
            if (cropBox == _mediaBox)
                _cropBox = null;
            else
                _cropBox = cropBox;

            // These boxes are compared against the effective crop box, which is the media box when
            // none is given. They are not inherited.
            _bleedBox = GetRect(pdh, "BleedBox", cropBox);
            _trimBox = GetRect(pdh, "TrimBox", cropBox);
            _artBox = GetRect(pdh, "ArtBox", cropBox);

            if (pdh.TryGetRefArray("Contents", out var contents, renew: true))
            {
                for (int i = 0; i < contents.Length; i++)
                {
                    var cs = PageContentStream.Parser.Instance.Parse<PageContentStream>(doc.Parser, contents[i]);
                    if (cs != null)
                    {
                        _contentStreams.Add(cs);
                    }
                }
            }

            if (!pdh.TryGetInt("Rotate", out _rotate))
            {
                if (ips.TryGetProp("Rotate", out object pdfRotate))
                {
                    _rotate = (int)pdfRotate;
                }
            }

            if (pdh.TryGetArray("Annots", out var ar))
            {
                for (int i = 0; i < ar.Value.Count; i++)
                {
                    if (ar.TryGetDict(i, out var pda, renew: true))
                    {
                        AnnotationBase annot = null;

                        // handling form fields
                        if (doc.Parser.GetParsedObject(pda.ObjID) == null)
                        {
                            if (pda.Value.ContainsKey("FT"))
                            {
                                var f = AcroForms.Field.Parse(doc, pda);
                                if (f != null)
                                {
                                    doc.AcroForm.Fields.AddNoCheckName(f);
                                    if (f.Widgets.Count > 0)
                                    {
                                        annot = f.Widgets[0];
                                    }
                                }
                            }
                            else if (pda.Value.TryGetDict("Parent", out var pdap))
                            {
                                var f = AcroForms.Field.Parse(doc, pdap);
                                if (f != null)
                                {
                                    doc.AcroForm.Fields.AddNoCheckName(f);
                                    // The widget is matched to this Annots entry by object number,
                                    // because a field can own widgets on several pages.
                                    annot = f.Widgets.FirstOrDefault(w_ => w_.OldObjID.ObjID == pda.ObjID.ObjID);
                                }
                            }
                            else
                            {
                                annot = ar.GetObject<AnnotationBase, AnnotationBase, IPdfDictHolder>(doc, i, AnnotationBase.Parser.Instance);
                            }
                        }
                        else
                        {
                            annot = ar.GetObject<AnnotationBase, AnnotationBase, IPdfDictHolder>(doc, i, AnnotationBase.Parser.Instance);
                        }

                        if (annot != null)
                        {
                            // The Contains check keeps a duplicate Annots entry from adding the
                            // same annotation or back-link twice.
                            if (!mi_Annotations.Contains(annot))
                            {
                                mi_Annotations.AddSilent(annot);
                                annot.mi_Pages.AddSilent(this);
                            }
                        }

                    }
                }
            }

            if (pdh.TryGetRefArray("B", out var barr, renew: false))
            {
                for (int i = 0; i < barr.Length; i++)
                {
                    var ab = ArticleBead.Parser.Instance.Parse<ArticleBead>(doc.Parser, barr[i]);
                    if (ab != null)
                    {
                        if (!_articleBeads.Contains(ab))
                        {
                            _articleBeads.Add(ab);
                            // Coordinates are updated only for beads newly added to this page.
                            ab.UpdateCoords();
                        }
                    }
                }
            }

            _structParents = pdh.GetInt("StructParents", null);

            var tabsOrder = pdh.GetName("Tabs");
            if (!string.IsNullOrEmpty(tabsOrder))
            {
                // Tab order names other than S, R and C leave the order unset.
                switch (tabsOrder)
                {
                    case "S":
                        _annotationsTabsOrder = GrapeCity.Documents.Pdf.AnnotationsTabsOrder.StructureOrder;
                        break;
                    case "R":
                        _annotationsTabsOrder = GrapeCity.Documents.Pdf.AnnotationsTabsOrder.RowOrder;
                        break;
                    case "C":
                        _annotationsTabsOrder = GrapeCity.Documents.Pdf.AnnotationsTabsOrder.ColumnOrder;
                        break;
                }
            }

            AssociatedFiles.Read(doc, (af_) =>
            {
                _associatedFiles = af_;
            }, pdh);

            _userUnit = pdh.GetFloat("UserUnit", 1);

            _transitionDuration = pdh.GetFloat("Dur", null);

            _transitionEffect = pdh.GetObject<TransitionEffect, TransitionEffect, IPdfDictHolder>(doc, "Trans", TransitionEffect.Parser.Instance);

            // Entries not in s_KnownProps are kept in _unknownProps. A key newly handled above
            // must also be added to that set.
            pdh.Value.CopyToExcluding(ref _unknownProps, s_KnownProps);

            // Registered as parsed only after all parts are read, so the GetParsedObject check on
            // annotation dictionaries above is not affected by this page.
            doc.Parser.SetParsedObject(pdh.ObjID, this);
            Loaded(doc);
            GcPdfDocument.ParserLog?.EndOperation();
        }

        internal void OnRemoved()
        {
            foreach (var item in _contentStreams)
            {
                item.OnRemoved();
            }
        }

        internal ResourceDictionary ResourceDictionary
        {
            get { return _resourceDictionary; }
            set { _resourceDictionary = value; }
        }

        internal int? StructParents
        {
            get { return _structParents; }
            set { _structParents = value; }
        }

        internal ContentMap GetContentMap(float dpiX = 72, float dpiY = 72, 
            bool ignoreErrors = true, IContentMapOptions options = null)
        {
            return ContentMap.Create(this, dpiX, dpiY,
                ignoreErrors ? ContentStreamErrorHandlingMode.Ignore : ContentStreamErrorHandlingMode.Throw, 
                options: options);
        }

        /// <summary>
        /// Summarizes the PDF graphics features used in on the page
        /// to determine which GDI+ drawing mode (GDI+ or GDI) should be used to draw the page for better quality results.
        /// </summary>
        /// <param name="ignoreErrors">
        /// True — ignore errors in content.
        /// False - throw exception if there are any errors in content.
        /// </param>
        /// <returns>
        /// Detected page transparency features.
        /// </returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public TransparencyFeatures GetTransparencyFeatures(bool ignoreErrors = true)
        {
            // Content streams are joined into one memory stream and the caller disposes it.
            using (var contentStream = GetStream())
            {
                return TransparencyFeaturesChecker.GetFeatures(
                    new ContentStreamReader(
                        this.Doc, contentStream, false, ResourceDictionary),
                    ResourceDictionary, 
                    ignoreErrors ? ContentStreamErrorHandlingMode.Ignore : ContentStreamErrorHandlingMode.Throw
                );
            }
        }

        /// <summary>
        /// Draws a page using specified parameters.
        /// </summary>
        /// <param name="graphics">Graphics device to draw on.</param>
        /// <param name="bounds">Rectangle defining bounding box to draw the page in.</param>
        /// <param name="drawAnnotations">
        /// Flag indicating whether this method should render page annotations.
        /// It is up to the user to ensure that annotations are drawn only once across multiple Draw calls, say when using <paramref name="graphics" /> targeting an image.
        /// </param>
        /// <param name="drawFormFields">
        /// Flag indicating whether this method should render form fields.
        /// </param>
        /// <param name="renderingCache">
        /// <see cref="RenderingCache" /> object containing the rendering cache, or null to disable page cache.
        /// </param>
        /// <param name="print">
        /// Print flag. If set to true print options are taken into account, otherwise no print options are taken into account.
        /// </param>
        /// <param name="ignoreErrors">True - ignore errors in content.
        /// False - throw exception if there are any errors in content.</param>
        public void Draw(
            C1.Xaml.Document.Util.C1Graphics graphics, 
            RectangleF bounds, 
            bool drawAnnotations = true, 
            bool drawFormFields = true, 
            RenderingCache renderingCache = null, 
            bool print = false, 
            bool ignoreErrors = true)
        {
            List<AnnotationBase> drawnAnnotations = null;
            List<AnnotationBase> drawnAnnotationsOverContent = null;
            if (drawAnnotations || drawFormFields)
            {
                if (mi_Annotations.Count > 0) //for performance
                {
                    drawnAnnotations = new List<AnnotationBase>(mi_Annotations.Count);
                    drawnAnnotationsOverContent = new List<AnnotationBase>(mi_Annotations.Count);
                    foreach (AnnotationBase annotation in mi_Annotations)
                    {
                        // Hidden annotations are never drawn. The Print flag is checked only when
                        // printing and NoView only on screen.
                        if ((annotation.Flags & AnnotationFlags.Hidden) != 0)
                        {
                            continue;
                        }

                        if (print)
                        {
                            if ((annotation.Flags & AnnotationFlags.Print) == 0)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if ((annotation.Flags & AnnotationFlags.NoView) != 0)
                            {
                                continue;
                            }
                        }

                        WidgetAnnotation wa = annotation as WidgetAnnotation;
                        // A widget with a field is governed by drawFormFields. Every other
                        // annotation, including a widget without a field, is governed by
                        // drawAnnotations.
                        if (wa != null && wa.Field != null)
                        {
                            if (!drawFormFields)
                            {
                                continue;
                            }
                        }
                        else
                        {
                            if (!drawAnnotations)
                            {
                                continue;
                            }
                        }

                        if (annotation.DrawOverPageContent)
                            drawnAnnotationsOverContent.Add(annotation);
                        else
                            drawnAnnotations.Add(annotation);
                    }

                    // Annotations that do not draw over page content are drawn here, before the
                    // page content, so the content paints over them.
                    DrawAnnotations(graphics, bounds, drawnAnnotations, ignoreErrors: ignoreErrors);
                }
            }

            using (var contentStream = GetStream())
            {
                // GetStream never returns null, so this fallback is never taken.
                var content = contentStream ?? PdfUtil.EmptyStream;
                ContentStreamReader reader = new ContentStreamReader(Doc, content, true, ResourceDictionary);

                // The content-to-device matrix is built at a 72-based scale for the render size,
                // then boundsMatrix rescales it into bounds; e.g. a 612x792 page drawn into a
                // 306x396 rectangle at 72 dpi gets M11 = M22 = 0.5 and is offset by bounds.X,
                // bounds.Y.
                var matrix = GetUserToDeviceMatrix(graphics.Resolution, graphics.Resolution);
                var renderSize = GetRenderSize(graphics.Resolution, graphics.Resolution);

                var boundsMatrix = Matrix3x2.Identity;
                boundsMatrix.M31 = bounds.X;
                boundsMatrix.M32 = bounds.Y;
                boundsMatrix.M11 = bounds.Width / renderSize.Width;
                boundsMatrix.M22 = bounds.Height / renderSize.Height;

                matrix = Matrix3x2.Multiply(matrix, boundsMatrix);

                float strokeAdjustLineWidth = 0;
                if ((graphics.Features & GrapeCity.Documents.Drawing.GcGraphicsFeatures.Vector) == 0)
                {
                    // raster
                    var strokeAdjustMatrix = Matrix3x2.Multiply(matrix, graphics.GetTransform());
                    var p1 = strokeAdjustMatrix.Transform(1, 1);
                    var p2 = strokeAdjustMatrix.Transform(0, 0);
                    // On raster targets this is half the width, in user units, of one device
                    // pixel: the larger axis distance between the images of (0,0) and (1,1). E.g.
                    // a combined scale of 2 gives 1 / 2 / 2 = 0.25.
                    strokeAdjustLineWidth = 1.0f / Math.Max(Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y)) / 2;
                }

                var srect = graphics.GetTransform().Transform(bounds).ToRect();

                var processor = new ContentStreamRenderer(reader, matrix, ResourceDictionary, graphics,
                    renderingCache, strokeAdjustLineWidth, 
                    ignoreErrors ? ContentStreamErrorHandlingMode.Ignore : ContentStreamErrorHandlingMode.Throw, 
                    srect, false);
                processor.Do();
            }

            // Stays null when there are no annotations or both draw flags are false, so nothing is
            // drawn after the content.
            if (drawnAnnotationsOverContent != null)
            {
                DrawAnnotations(graphics, bounds, drawnAnnotationsOverContent, ignoreErrors: ignoreErrors);
            }
        }

        /// <summary>
        /// Returns bounds of all annotations visible at the specified device resolution (<paramref name="dpiX" />, <paramref name="dpiY" />).
        /// </summary>
        /// <param name="bounds">Rectangle defining bounding box of the page.</param>
        /// <param name="dpiX">Device resolution along the X axis.</param>
        /// <param name="dpiY">Device resolution along the Y axis.</param>
        /// <returns>Returns bounds of all annotations visible at the specified device resolution (<paramref name="dpiX" />, <paramref name="dpiY" />).</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IList<Tuple<AnnotationBase, RectangleF>> GetAnnotations(RectangleF bounds, float dpiX, float dpiY)
        {
            var renderMatrix = GetUserToDeviceMatrix(dpiX, dpiY);
            var renderSize = GetRenderSize(dpiX, dpiY);

            var boundsMatrix = Matrix3x2.Identity;
            boundsMatrix.M31 = bounds.X;
            boundsMatrix.M32 = bounds.Y;
            boundsMatrix.M11 = bounds.Width / renderSize.Width;
            boundsMatrix.M22 = bounds.Height / renderSize.Height;

            renderMatrix = Matrix3x2.Multiply(renderMatrix, boundsMatrix);

            // Flips Y around the media box bottom, turning the top-left-origin rectangle of an
            // annotation that sits on a single page into bottom-left page space before the render
            // matrix is applied. Annotations shared by several pages use their Rect as it is.
            var matrixRotate1 = Matrix3x2.Identity;
            matrixRotate1.M22 = -1;
            matrixRotate1.M32 = _mediaBox.Bottom;

            matrixRotate1 = Matrix3x2.Multiply(matrixRotate1, renderMatrix);

            var res = new Tuple<AnnotationBase, RectangleF>[mi_Annotations.Count];
            for (int i = 0; i < mi_Annotations.Count; i++)
            {
                var a = mi_Annotations[i];
                RectangleF r;
                // Must use the same single-page test as DrawAnnotations so the returned bounds
                // match where the annotations are drawn.
                if (a.Pages.Count == 1)
                {
                    r = matrixRotate1.Transform(a.Rect).ToRect();
                }
                else
                {
                    r = renderMatrix.Transform(a.Rect).ToRect();
                }
                res[i] = new Tuple<AnnotationBase, RectangleF>(a, r);
            }
            return res;
        }

        /// <summary>
        /// Draws specific page annotations.
        /// </summary>
        /// <param name="graphics">Graphics device to draw on.</param>
        /// <param name="bounds">Rectangle defining bounding box to draw the page in.</param>
        /// <param name="annotations">
        /// Annotations to be drawn.
        /// </param>
        /// <param name="renderingCache">
        /// <see cref="RenderingCache" /> object containing the rendering cache, or null to disable page cache.
        /// </param>
        /// <param name="ignoreErrors">True - ignore errors in content.
        /// False - throw exception if there are any errors in content.</param>
        public void DrawAnnotations(C1.Xaml.Document.Util.C1Graphics graphics, RectangleF bounds, IList<AnnotationBase> annotations, RenderingCache renderingCache = null, bool ignoreErrors = true)
        {
            var renderMatrix = GetUserToDeviceMatrix(graphics.Resolution, graphics.Resolution);
            var renderMatrixIgnoreRotate = GetUserToDeviceMatrix(graphics.Resolution, graphics.Resolution, true);
            var renderSize = GetRenderSize(graphics.Resolution, graphics.Resolution);

            var boundsMatrix = Matrix3x2.Identity;
            boundsMatrix.M31 = bounds.X;
            boundsMatrix.M32 = bounds.Y;
            boundsMatrix.M11 = bounds.Width / renderSize.Width;
            boundsMatrix.M22 = bounds.Height / renderSize.Height;

            renderMatrix = Matrix3x2.Multiply(renderMatrix, boundsMatrix);
            renderMatrixIgnoreRotate = Matrix3x2.Multiply(renderMatrixIgnoreRotate, boundsMatrix);

            var matrixRotate1 = Matrix3x2.Identity;
            matrixRotate1.M22 = -1;
            matrixRotate1.M32 = _mediaBox.Bottom;

            matrixRotate1 = Matrix3x2.Multiply(matrixRotate1, renderMatrix);

            // Same flip as matrixRotate1, but based on the matrix that ignores Rotate. The
            // annotation receives both matrices and chooses between them.
            var matrixRotate2 = Matrix3x2.Identity;
            matrixRotate2.M22 = -1;
            matrixRotate2.M32 = _mediaBox.Bottom;

            matrixRotate2 = Matrix3x2.Multiply(matrixRotate2, renderMatrixIgnoreRotate);

            foreach (var annotation in annotations)
            {
                // An annotation with a render form XObject is drawn through it with the page
                // resources. Otherwise the annotation draws itself.
                var af = annotation.GetRenderFormXObject();
                if (af != null)
                {
                    RectangleF r;
                    if (annotation.Pages.Count == 1)
                    {
                        r = annotation.Convert(annotation.Rect);
                    }
                    else
                    {
                        r = annotation.Rect;
                    }
                    af.Draw(
                        graphics,
                        r,
                        renderMatrix,
                        this._resourceDictionary,
                        renderingCache,
                        ignoreErrors ? ContentStreamErrorHandlingMode.Ignore : ContentStreamErrorHandlingMode.Throw);
                }
                else
                {
                    if (annotation.Pages.Count == 1)
                    {
                        annotation.Draw(graphics, matrixRotate1, matrixRotate2);
                    }
                    else
                    {
                        annotation.Draw(graphics, renderMatrix, renderMatrixIgnoreRotate);
                    }
                }
            }
        }

        /// <summary>
        /// Draws page annotations.
        /// </summary>
        /// <param name="graphics">Graphics device to draw on.</param>
        /// <param name="bounds">Rectangle defining bounding box to draw the page in.</param>
        /// <param name="renderingCache">
        /// <see cref="RenderingCache" /> object containing the rendering cache, or null to disable page cache.
        /// </param>
        public void DrawAnnotations(C1.Xaml.Document.Util.C1Graphics graphics, RectangleF bounds, RenderingCache renderingCache = null)
        {
            // The renderingCache argument is not passed on; the call always uses null.
            DrawAnnotations(graphics, bounds, Annotations, null);
        }

        /// <summary>
        /// Gets the effective page labeling range for this page.
        /// </summary>
        /// <returns>
        /// A <see cref="PageLabelingRange"/> object or null.
        /// </returns>
        public PageLabelingRange GetPageLabelingRange()
        {
            // Null when the page has no document. Otherwise Index supplies the position looked up
            // in the document's labeling ranges.
            return Doc?.PageLabelingRangesInt.GetRange(Index);
        }

        /// <summary>
        /// Gets a page label for this page.
        /// </summary>
        /// <returns>
        /// The label string.
        /// </returns>
        public string GetLabel()
        {
            var doc = Doc;
            if (doc == null)
                return string.Empty;
            var index = Index;
            var range = doc.PageLabelingRangesInt.GetRange(index);
            if (range != null)
                return range.GetPageLabel(index);
            // Without a labeling range the label is the one-based page number, e.g. "3" for index
            // 2.
            return (Index + 1).ToString();
        }

        /// <summary>
        /// Gets all the fonts used on page.
        /// </summary>
        /// <returns>
        /// A list of <see cref="Font"/> objects.
        /// </returns>
        public ICollection<Font> GetUsedFonts()
        {
            using (var contentStream = GetStream())
            {
                return FontListBuilder.GetUsedFonts(Doc, contentStream, _resourceDictionary);
            }
        }

        /// <summary>
        /// Gets the map of page text.
        /// </summary>
        /// <param name="dpiX">Device resolution along the X axis.</param>
        /// <param name="dpiY">Device resolution along the Y axis.</param>
        /// <param name="ignoreErrors">
        /// True - ignore errors in content.
        /// False - throw exception if there are any errors in content.
        /// </param>
        /// <returns>The page text map.</returns>
        public ITextMap GetTextMap(float dpiX = 72f, float dpiY = 72f, bool ignoreErrors = true)
        {
            ITextMap textMap = Recognition.TextMap.Map.Build(
                this, dpiX, dpiY,
                ignoreErrors ? ContentStreamErrorHandlingMode.Ignore : ContentStreamErrorHandlingMode.Throw);
            return textMap;
        }

        /// <summary>
        /// Gets the text of page.
        /// </summary>
        /// <param name="ignoreErrors">
        /// True - ignore errors in content.
        /// False - throw exception if there are any errors in content.
        /// </param>
        /// <returns>
        /// A string containing text of the page.
        /// </returns>
        public string GetText(bool ignoreErrors = true)
        {
            // Text is always taken at 72 dpi, and each line ends with CRLF, including the last
            // one.
            var textMap = Recognition.TextMap.Map.Build(
                this, 72, 72,
                ignoreErrors ? ContentStreamErrorHandlingMode.Ignore : ContentStreamErrorHandlingMode.Throw);
            if (textMap == null)
                return null;
            StringBuilder sb = new StringBuilder();
            foreach (var line in textMap)
            {
                sb.Append(line.Text);
                sb.Append("\r\n");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Adjusts page coordinates to make them suitable for the specified device resolution.
        /// </summary>
        /// <param name="value">The page coordinates to adjust.</param>
        /// <param name="fromBottomLeft">
        /// Is True, the <paramref name="value" /> argument is assumed to be defined in the bottom left origin coordinate system.
        /// </param>
        /// <param name="deviceDpiX">Device horizontal resultion to convert to.</param>
        /// <param name="deviceDpiY">Device vertical resultion to convert to.</param>
        /// <returns>The page coordinates adjusted for the specified resultion.</returns>
        public Common.Quadrilateral AdjustCoordinates(Common.Quadrilateral value, bool fromBottomLeft = false, float deviceDpiX = 72, float deviceDpiY = 72)
        {
            var m = this.GetUserToDeviceMatrix(deviceDpiX, deviceDpiY);
            // The inverse matrix maps device coordinates back to bottom-left page space. Unless
            // fromBottomLeft is set, the result is then flipped against the media box to top-left
            // space.
            Matrix3x2.Invert(m, out m);
            var q = m.Transform(value);
            if (!fromBottomLeft)
            {
                q = AnnotationBase.Convert(q, _mediaBox);
            }

            return q;
        }

        /// <summary>
        /// Adjusts a point representing page coordinates to make it suitable for the specified device resolution.
        /// </summary>
        /// <param name="value">The page coordinates to adjust.</param>
        /// <param name="fromBottomLeft">
        /// Is True, the <paramref name="value" /> argument is assumed to be defined in the bottom left origin coordinate system.
        /// </param>
        /// <param name="deviceDpiX">Device horizontal resultion to convert to.</param>
        /// <param name="deviceDpiY">Device vertical resultion to convert to.</param>
        /// <returns>The page coordinates adjusted for the specified resultion.</returns>
        public PointF AdjustCoordinates(PointF value, bool fromBottomLeft = false, float deviceDpiX = 72, float deviceDpiY = 72)
        {
            var m = this.GetUserToDeviceMatrix(deviceDpiX, deviceDpiY);
            Matrix3x2.Invert(m, out m);
            var q = m.Transform(value);
            if (!fromBottomLeft)
            {
                q = AnnotationBase.Convert(q, _mediaBox);
            }

            return q;
        }

        /// <summary>
        /// Adjusts a rectangle representing page coordinates to make it suitable for the specified device resolution.
        /// </summary>
        /// <param name="value">The page coordinates to adjust.</param>
        /// <param name="fromBottomLeft">
        /// Is True, the <paramref name="value" /> argument is assumed to be defined in the bottom left origin coordinate system.
        /// </param>
        /// <param name="deviceDpiX">Device horizontal resultion to convert to.</param>
        /// <param name="deviceDpiY">Device vertical resultion to convert to.</param>
        /// <returns>The page coordinates adjusted for the specified resultion.</returns>
        public RectangleF AdjustCoordinates(RectangleF value, bool fromBottomLeft = false, float deviceDpiX = 72, float deviceDpiY = 72)
        {
            var m = this.GetUserToDeviceMatrix(deviceDpiX, deviceDpiY);
            Matrix3x2.Invert(m, out m);
            var q = m.Transform(value);
            if (!fromBottomLeft)
            {
                q = AnnotationBase.Convert(q, _mediaBox);
            }

            return q.ToRect();
        }

        /// <summary>
        /// Returns the size of the page.
        /// </summary>
        /// <param name="deviceDpiX">Horizontal resolution.</param>
        /// <param name="deviceDpiY">Vertical resolution.</param>
        /// <returns>The size of the page at the specified resolution, in pixels.</returns>
        public SizeF GetRenderSize(float deviceDpiX = 72, float deviceDpiY = 72)
        {
            // The size comes from the crop box when set, otherwise the media box, scaled by
            // dpi/72. Width and height are swapped for 90 and 270 degrees; e.g. a 612x792 box at
            // 144 dpi rotated 90 gives 1584x1224.
            var s = _cropBox.HasValue ? _cropBox.Value.Size : _mediaBox.Size;
            s.Width *= deviceDpiX / 72;
            s.Height *= deviceDpiY / 72;

            // Normalizes negative rotations, e.g. -90 becomes 270.
            int rotate = this.Rotate % 360;
            if (rotate < 0)
                rotate = rotate + 360;
            if (rotate == 90 || rotate == 270)
                return new SizeF(s.Height, s.Width);
            return s;
        }

        /// <summary>
        /// Returns a transformation matrix that transforms the coordinate system of page content 
        /// into device pixel coordinate space with origin in top left corner,
        /// given the device resolution.
        /// </summary>
        /// <param name="deviceDpiX">A rendering resolution in horizontal dimension.</param>
        /// <param name="deviceDpiY">A rendering resolution in vertical dimension.</param>
        /// <param name="ignoreRotate">Do not apply Rotate.</param>
        /// <returns>
        /// Transformation matrix.
        /// </returns>
        public Matrix3x2 GetUserToDeviceMatrix(
            float deviceDpiX, float deviceDpiY, bool ignoreRotate = false)
        {
            var crop = _cropBox.HasValue ? _cropBox.Value : _mediaBox;
            var matrix = new Matrix3x2();
            float scaleX = deviceDpiX / 72;
            float scaleY = deviceDpiY / 72;

            if (ignoreRotate)
            {
                // Flips Y so the crop box top-left maps to (0,0). E.g. crop (0,0,612,792) at 72
                // dpi maps (0,792) to (0,0).
                matrix = new Matrix3x2(scaleX, 0, 0, -scaleY, -crop.Left * scaleX, crop.Bottom * scaleY);
                return matrix;
            }

            int rotate = this.Rotate % 360;
            if (rotate < 0)
                rotate = rotate + 360;

            // Each case maps the rotated crop box so its visible top-left corner lands at the
            // device origin. Any value that is not 90, 180 or 270 after normalizing is treated as
            // 0.
            switch (rotate)
            {
                case 90:
                    matrix = new Matrix3x2(0, scaleX, scaleY, 0, -crop.Top * scaleX, -crop.Left * scaleY);
                    break;
                case 180:
                    matrix = new Matrix3x2(-scaleX, 0, 0, scaleY, crop.Right * scaleX, -crop.Top * scaleY);
                    break;
                case 270:
                    matrix = new Matrix3x2(0, -scaleX, -scaleY, 0, crop.Bottom * scaleX, crop.Right * scaleY);
                    break;
                default:
                    matrix = new Matrix3x2(scaleX, 0, 0, -scaleY, -crop.Left * scaleX, crop.Bottom * scaleY);
                    break;
            }

            return matrix;
        }

        /// <summary>
        /// Returns a stream containing page content.
        /// </summary>
        public Stream GetStream()
        {
            MemoryStream ms = new MemoryStream();
            for (int i = 0; i < this._contentStreams.Count; i++)
            {
                this._contentStreams[i].CopyContentToStream(ms);
                // A space separates consecutive streams so a token at the end of one does not
                // merge with the first token of the next.
                if (i < this._contentStreams.Count - 1)
                    ms.WriteByte((byte)' ');
            }
            ms.Seek(0, SeekOrigin.Begin);
            return ms;
        }

        /// <summary>
        /// Creates an empty text map.
        /// </summary>
        /// <returns>Empty text map.</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static ITextMap CreateEmptyTextMap()
        {
            return new Map(null);
        }

        /// <summary>
        /// The page’s display duration (also called its advance timing): the maximum length of time, in seconds,
        /// that the page will be displayed during presentations before the viewer application automatically advances 
        /// to the next page.
        /// </summary>
        ///
        /// <remarks>
        /// By default, the viewer does not advance automatically.
        /// This entry applies only to presentations, not to interactive page viewing.
        /// </remarks>
        public float? TransitionDuration
        {
            get { return _transitionDuration; }
            set { _transitionDuration = value; }
        }

        /// <summary>
        /// The transition diplay effect that shall be used when moving 
        /// from this page to the next during presentations.
        /// </summary>
        public TransitionEffect TransitionEffect
        {
            get { return _transitionEffect; }
            set { _transitionEffect = value; }
        }

        /// <summary>
        /// Gets collection of <see cref="ArticleBead"/> objects on this page.
        /// </summary>
        public PageArticleBeadCollection ArticleBeads { get { return _articleBeads; } }

        /// <summary>
        /// Gets the collection of <see cref="AssociatedFile"/> objects attached to this page.
        /// </summary>
        public AssociatedFiles AssociatedFiles {
            get
            {
                // Created lazily, so a page read without AF gets an empty collection on first
                // access.
                if (_associatedFiles == null)
                    _associatedFiles = new AssociatedFiles();
                return _associatedFiles;
            }
        }

        /// <summary>
        /// Gets or sets the *user unit size* of the page.
        ///
        /// This value defines the size of user space units in multiples of 1/72 inch.
        /// </summary>
        /// <remarks>
        /// Default value: 1.0, meaning that user space units are 1/72 inch.
        /// </remarks>
        /// <exception cref="ArgumentException">value is less than 1.</exception>
        public float UserUnit
        {
            get
            {
                return _userUnit;
            }
            set
            {
                // Values below 1 are rejected. Values read from a file are not checked here.
                if (value < 1)
                    throw new ArgumentException();

                _userUnit = value;
            }
        }

        /// <summary>
        /// This entry controls the tab order for annotations on the page.
        /// </summary>
        public AnnotationsTabsOrder? AnnotationsTabsOrder
        {
            get { return _annotationsTabsOrder; }
            set { _annotationsTabsOrder = value; }
        }

        /// <summary>
        /// Gets the document's collection of <see cref="PageContentStream"/> objects.
        /// </summary>
        public PageContentStreamCollection ContentStreams
        {
            get { return _contentStreams; }
        }

        /// <summary>
        /// Gets the reference to an owner <see cref="GcPdfDocument"/>.
        /// </summary>
        public GcPdfDocument Doc
        {
            get {
                if (_owner != null)
                {
                    return _owner.Doc;
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the zero-based index of page in the collection.
        /// If page does not belong to document, -1 is returned.
        /// </summary>
        public int Index
        {
            get
            {
                var doc = this.Doc;
                // The index is a linear search in the document's pages on each call.
                if (doc != null)
                    return doc.Pages.IndexOf(this);
                return -1;
            }
        }

        /// <summary>
        /// Gets and sets the reference to an owner <see cref="PageCollection"/>.
        /// </summary>
        public PageCollection Owner
        {
            get { return _owner; }
            internal set { _owner = value; }
        }

        /// <summary>
        /// Gets the page size, which is the same as the <see cref="MediaBox"/>.
        /// </summary>
        public RectangleF Bounds
        {
            get { return _mediaBox; }
        }

        /// <summary>
        /// Page media box.
        /// </summary>
        public RectangleF MediaBox
        {
            get { return _mediaBox; }
            set
            {
                if (this._mediaBox == value)
                {
                    return;
                }
                this._mediaBox = value;
            }
        }

        /// <summary>
        /// Page crop box.
        /// </summary>
        public RectangleF? CropBox
        {
            get { return _cropBox; }
            set { _cropBox = value; }
        }

        /// <summary>
        /// Page bleed box.
        /// </summary>
        public RectangleF? BleedBox
        {
            get { return _bleedBox; }
            set { _bleedBox = value; }
        }

        /// <summary>
        /// Page trim box.
        /// </summary>
        public RectangleF? TrimBox
        {
            get { return _trimBox; }
            set { _trimBox = value; }
        }

        /// <summary>
        /// Page art box.
        /// </summary>
        public RectangleF? ArtBox
        {
            get { return _artBox; }
            set { _artBox = value; }
        }

        /// <summary>
        /// Gets or sets the size of the page.
        /// </summary>
        /// <remarks>
        /// This layout is equal to the <see cref="CropBox"/> space if specified. In other cases this size comes from the <see cref="MediaBox"/>.
        /// </remarks>
        public SizeF Size {
            get {
                if (_cropBox.HasValue)
                    return _cropBox.Value.Size;
                return _mediaBox.Size;
            }
            set
            {
                // Resizing keeps the box origin and changes whichever box currently defines the
                // page size.
                if (_cropBox.HasValue)
                {
                    this.CropBox = new RectangleF(_cropBox.Value.X, _cropBox.Value.Y, value.Width, value.Height);
                }
                else
                {
                    MediaBox = new RectangleF(_mediaBox.X, _mediaBox.Y, value.Width, value.Height);
                }
            }
        }

        /// <summary>
        /// Gets or sets the tag associated with this page.
        /// </summary>
        public object Tag
        {
            get { return _tag; }
            set { _tag = value; }
        }

        /// <summary>
        /// Gets the document's collection of <see cref="AnnotationBase"/> objects.
        /// </summary>
        public AnnotationCollection Annotations
        {
            get { return mi_Annotations; }
        }

        /// <summary>
        /// Gets or sets the number of degrees by which the page is rotated clockwise
        /// when displayed or printed.
        /// The value must be multiple of 90.
        /// </summary>
        /// <exception cref="ArgumentException">Rotate field is not multiple of 90.</exception>
        public int Rotate
        {
            get
            {
                return _rotate;
            }

            set
            {
                // Negative multiples of 90 are accepted. The size and matrix methods normalize
                // them.
                if (value % 90 != 0)
                    throw new ArgumentException();

                _rotate = value;
            }
        }

        GcPdfDocument IDocProvider.Doc => Doc;

        /// <summary>
        /// A page is only a StructParents holder, so the single StructParent key always reads as
        /// null and setting it does nothing.
        /// </summary>
        int? IContentItem.StructParent { get => null; set { } }

        int? IContentItem.StructParents { get => StructParents; set => StructParents = value; }
    }
}
