using System;
using System.Collections.Generic;
using System.Windows.Xps.Packaging;
using C1.FenleVel;
using C1.FenleVel.Export.Xps;
using C1.FenleVel.Util;
using System.Drawing;
using System.Globalization;
#if PRINT_CORE
using Visibility = C1.FenleVel.VisibilityEnum;
#endif

/// <summary>
/// Writes one document page into the package: its fonts, images, anchors and a scaled canvas
/// holding the fragment content.
/// </summary>
partial class PageRenderer
{
    private XpsC1Doc XpsC1Doc;
    private C1Page C1Page;

    private List<EmbeddedFont> EmbeddedFonts;
    private List<object> EmbeddedImages;

    private FragmentWriter TitlePage;

    #region CTOR

    public PageRenderer(XpsC1Doc xpsC1Doc, int c1page)
    {
        this.XpsC1Doc = xpsC1Doc;
        this.C1Page = xpsC1Doc.Document.Pages[c1page];
    }

    #endregion

    public C1PrintDocument Document
    {
        get { return XpsC1Doc.Document; }
    }

    public C1Page Page
    {
        get { return C1Page; }
    }

    public XpsC1Doc XpsOwner
    {
        get { return XpsC1Doc; }
    }

    public float Dpi
    {
        get
        {
            return XpsC1Doc.XpsDpi;
        }
    }

    public SizeD PageSize
    {
        get
        {
            // get the size in pixels
            double dwidth = Document.ConvertUnit(C1Page.PageSettings.Width, UnitTypeEnum.Pixel, Dpi);
            double dheight = Document.ConvertUnit(C1Page.PageSettings.Height, UnitTypeEnum.Pixel, Dpi);

            return new SizeD(dwidth, dheight);
        }
    }

    public double UnitToPixel(Unit unit)
    {
        return XpsC1Doc.UnitToXpsPixel(unit);
    }

    public double RuToPixel(double ru)
    {
        return XpsC1Doc.RuToXpsPixel(ru);
    }

    public void WritePage()
    {
        XpsC1Doc.Package.StartNewPage();

        // Link targets have to be registered before the page content is written, so the fragment
        // links can resolve to them.
        EnsureHeaderFooter();

        // The package page size is in 96 DPI units, while content is laid out at the document DPI
        // and scaled by the canvas transform.
        XpsC1Doc.Package.SetPageSize(
                        Document.ConvertUnit(C1Page.PageSettings.Width, UnitTypeEnum.Pixel, 96f),
                        Document.ConvertUnit(C1Page.PageSettings.Height, UnitTypeEnum.Pixel, 96f)
                    );

        // Page Fonts
        List<EmbeddedFont> pageFonts;
        List<EmbeddedFont> highPriorityFonts;
        XpsC1Doc.Fonts.GetPageFontsFromDoc(C1Page.Index, out pageFonts, out highPriorityFonts);

        // Write xps fonts
        foreach (EmbeddedFont font in pageFonts)
        {
            // Write the font part
            XpsC1Doc.EmbeddedFontMap.Add(font, XpsC1Doc.Package.WriteFont(font.ShouldObfuscate, font.MustRestrict, font.BuildFontData()));
        }

        // Write xps fonts
        foreach (EmbeddedFont font in highPriorityFonts)
        {
            // Write the font part again
            XpsC1Doc.Package.WriteFontWithPartUri(XpsC1Doc.EmbeddedFontMap[font]);
        }

        this.EmbeddedFonts = new List<EmbeddedFont>(pageFonts.Count + highPriorityFonts.Count);
        this.EmbeddedFonts.AddRange(pageFonts);
        this.EmbeddedFonts.AddRange(highPriorityFonts);

        List<ImageCollector.CachedImage> pageImages, highPriorityImages;
        XpsC1Doc.Resources.GetImagesForPage(C1Page.Index, out pageImages, out highPriorityImages);
        EmbeddedImages = new List<object>(pageImages.Count + highPriorityImages.Count);

        // Write xps images as they are first encountered
        foreach (ImageCollector.CachedImage imgInfo in pageImages)
        {
            // An image is stored once per key; later pages reuse its part through the high
            // priority list.
            PageObject dsImgInfo = new PageObject(XpsC1Doc.Package.WriteImage(imgInfo.ImageType, imgInfo.ImageBytes), imgInfo.ImageType, imgInfo.Size, imgInfo.DpiX, imgInfo.DpiY);

            XpsC1Doc.PageObjectMap.Add(imgInfo.Key, dsImgInfo);
            EmbeddedImages.Add(imgInfo.Key);
        }

        foreach (ImageCollector.CachedImage imgInfo in highPriorityImages)
        {
            XpsC1Doc.Package.WriteImageWithPartUri(XpsC1Doc.PageObjectMap[imgInfo.Key].UriPart);
            EmbeddedImages.Add(imgInfo.Key);
        }

        XpsC1Doc.Package.XmlWriter.WriteStartElement("Canvas");
        // The scale 96/Dpi maps device pixels to XPS units, so at 300 DPI the factor is 0.32.
        XpsC1Doc.Package.XmlWriter.WriteAttributeString("RenderTransform", string.Format(CultureInfo.InvariantCulture, "{0},0,0,{1},0,0", 96d / Dpi, 96d / Dpi));

        // When page clipping is off, an empty rectangle means no clip is applied.
        Rectangle pageClipRectangle = Document.ClipPage ? Document.FromRU(C1Page.ResolvedPage.Bounds, Dpi, Dpi, false) : Rectangle.Empty;

        // Page content
        if (C1Page.HasFragments)
        {
            TitlePage = new FragmentWriter(XpsC1Doc.Package.XmlWriter, this);

            WriteFragments(C1Page.Fragments, pageClipRectangle);
            // The writer is dropped after the page so it is not held past this page.
            TitlePage = null;
        }

        XpsC1Doc.Package.XmlWriter.WriteEndElement();

        // create Document reference to page
        XpsC1Doc.Package.EndNewPage();

        XpsC1Doc.Package.WriteToPageFragment();
    }

    /// <summary>
    /// Collects the anchors of this page and adds each one to the document-wide link map and the
    /// link target list.
    /// </summary>
    private void EnsureHeaderFooter()
    {
        Dictionary<String, C1Anchor> anchors = new Dictionary<String, C1Anchor>();

        if (C1Page.HasFragments)
        {
            foreach (RenderFragment fragment in C1Page.Fragments)
            {
                EnsureAnchorMap(anchors, fragment);
            }
        }

        var relativeLinkTargets = XpsC1Doc.Package.DocumentStructure.LinkTargetStream;
        foreach (var kv in anchors)
        {
            string link = RenderUtils.EncodeName(kv.Key);
            XpsOwner.LinkTargetMap.Add(kv.Key, link);

            relativeLinkTargets.Add(link);
        }
    }

    private void EnsureAnchorMap(Dictionary<String, C1Anchor> anchorDictionary,
                                 RenderFragment fragment)
    {
        foreach (C1Anchor anchor in fragment.RenderObject.Anchors)
        {
            // Only the first fragment of an object registers its anchors, so an object split
            // across pages gets a single target.
            if (fragment == fragment.RenderObject.FirstFragment)
            {
                string anchorName = RenderUtils.EncodeName(fragment.RenderObject.GetAnchorName(anchor));
                if (!anchorDictionary.ContainsKey(anchorName))
                {
                    // An anchor already registered on an earlier page is skipped; the Add into the
                    // link map would otherwise throw on a duplicate.
                    if (!XpsOwner.LinkTargetMap.ContainsKey(anchorName))
                    {
                        anchorDictionary.Add(anchorName, anchor);
                    }
                }
            }
        }

        if (fragment.HasChildren)
        {
            foreach (RenderFragment child in fragment.Children)
            {
                EnsureAnchorMap(anchorDictionary, child);
            }
        }
    }

    /// <summary>
    /// Writes all fragments of a page... (including clipping for main page fragments)
    /// </summary>
    public void WriteFragments(RenderFragmentCollection fragments, Rectangle clip)
    {
        // If any visible fragment reaches past the clip, one shared clipped canvas wraps all
        // fragments instead of clipping each fragment.
        bool clipChildren = false;
        List<FragmentLayout3> paramsForFrags = new List<FragmentLayout3>(fragments.Count);
        // check if we need to second-stage clip main page, or not...
        // also collect all the layouts in one go...
        for (int i = 0; i < fragments.Count; ++i)
        {
            FragmentLayout3 dpxps = null;
            RenderFragment fragment = fragments[i];
            if (fragment.RenderObject.Visibility == Visibility.Visible)
            {
                dpxps = new FragmentLayout3(fragment, Dpi);

                if (!clip.IsEmpty && dpxps.IntersectsClip(clip))
                {
                    clipChildren = true;
                }
            }
            else
            {
                dpxps = null;
            }

            // A null entry holds the place of a hidden fragment so the indexes match in the second
            // loop.
            paramsForFrags.Add(dpxps);
        }

        if (clipChildren)
        {
            XpsC1Doc.Package.XmlWriter.WriteStartElement("Canvas");
            TitlePage.WriteClip((RectangleD)clip);
        }

        for (int i = 0; i < fragments.Count; i++)
        {
            RenderFragment fragment = fragments[i];
            if (fragment.RenderObject.Visibility == Visibility.Visible)
            {
                FragmentRenderer rInstance = FragmentRenderer.Create(fragment, TitlePage);

                FragmentLayout3 dpxps = paramsForFrags[i];
                if (dpxps.HasBackground)
                {
                    rInstance.RenderBox((RectangleD)dpxps.backgroundRect, ComputeBorderGeometry((RectangleD)dpxps.backgroundBounds, fragment.RenderObject.Style, fragment));
                }

                // Fragments clip to their inner area when the object asks for clipping or the
                // drawn area differs from the inner area.
                Rectangle fragClip = fragment.RenderObject.Clip || dpxps.HasInnerOffset ? dpxps.innerRect : Rectangle.Empty;
                // skip second-stage clipping if in clipped external context...
                if (!clipChildren && !clip.IsEmpty)
                {
                    if (fragClip.IsEmpty)
                    {
                        fragClip = clip;
                    }
                    else
                    {
                        // Intersect changes fragClip in place; the page clip is combined only when
                        // no shared clipped canvas is open.
                        fragClip.Intersect(clip);
                    }
                }
                rInstance.RenderInCanvas(dpxps.drawInnerRect, fragClip);

                // Borders are drawn last so they paint over the background and content.
                if (dpxps.HasBorders)
                {
                    rInstance.RenderOffset(dpxps.bordersRect, dpxps.bordersOffsets);
                }
            }
        }

        if (clipChildren)
        {
            XpsC1Doc.Package.XmlWriter.WriteEndElement();
        }
    }

    public XpsFont TryGetFont(String fname, bool isBold, bool isItalic, out bool getsBold, out bool getsItalic, out FontInfo fontInfo)
    {
        // int.MinValue is passed with the name and style, and a match is searched without regard
        // to case among the fonts of this page only.
        EmbeddedFont ft = EmbeddedFontCollection.MatchEmbeddedFontNameCaseInsensitively(EmbeddedFonts, fname, int.MinValue, isBold, isItalic);
        if (ft == null)
        {
            getsBold = getsItalic = false;
            fontInfo = null;
            return null;
        }
        fontInfo = XpsC1Doc.Fonts.GetFontInfo(ft);

        XpsFont fe = XpsC1Doc.EmbeddedFontMap[ft];

        // Tells the caller whether the matched face already has bold or italic, so it can decide
        // whether to simulate the style.
        getsBold = ft.Bold;
        getsItalic = ft.Italic;
        return fe;
    }

    public BorderGeometry ComputeBorderGeometry(RectangleD bounds, Style style, RenderFragment fragment)
    {
        // Without a border the geometry keeps zero radii and the shape set by the constructor.
        BorderGeometry sp = new BorderGeometry(bounds, 0d, 0d);
        if (!style.GetIsBorderSpecified(fragment))
        {
            return sp;
        }
        LineDef ld = style.GetBorderLineDef(fragment);

        LengthBase radiusX = style.GetBorderRadiusX(fragment);
        LengthBase radiusY = style.GetBorderRadiusY(fragment);

        double penW;
        if (ld != null)
        {
            penW = XpsC1Doc.UnitToXpsPixel(ld.Width);
        }
        else
        {
            penW = 0;
        }

        // Corner radius is at least the pen width, then moved inward by half a pen: radius 2 and
        // pen 4 give 4 - 2 = 2.
        sp.Left = Math.Max(XpsC1Doc.UnitToXpsPixel((Unit)radiusX), penW) - penW / 2;
        sp.Top = Math.Max(XpsC1Doc.UnitToXpsPixel((Unit)radiusY), penW) - penW / 2;


        sp.RoundBorderMode = BorderShapeTable.GetBorderShape(
            fragment.DrawTop,
            fragment.DrawRight,
            fragment.DrawBottom,
            fragment.DrawLeft,
            fragment.RenderObject.BordersSplitHorzMode,
            fragment.RenderObject.BordersSplitVertMode
            );
        return sp;
    }
}
