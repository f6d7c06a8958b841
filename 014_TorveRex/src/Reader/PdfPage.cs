// Written for this build from its callers: the page of 014's obfuscated reader, which PdfDestination resolves to (by
// page object or index), ContentStreamProcessor draws and PdfDocument lists; it wraps its page object
// (ContentStreamProcessor reads it as a PdfObjectWrapper). No part holds it (C1.TorveRex.PdfPage is the writer's page).
// The inheritable entries (/MediaBox, /CropBox, /Rotate, /Resources) are read up the page tree.
using System.Collections.Generic;
using System.Text;
using C1.TorveRex.Reader;

internal class PdfPage : PdfObjectWrapper
{
    readonly int _index;

    internal PdfPage(PdfObject source, int index)
    {
        Source = source;
        _index = index;
    }

    /// <summary>
    /// The page's place in the document, from 0.
    /// </summary>
    public int Index
    {
        get { return _index; }
    }

    // the entry of the page or of the nearest page tree node above it that has one
    object GetInherited(string key)
    {
        HashSet<PdfObject> visited = new HashSet<PdfObject>();
        for (PdfObject node = Source; node != null && visited.Add(node); node = node.GetObjectReference("/Parent") ?? node.fallbackParent)
        {
            object value = node.GetObject(key);
            if (value != null)
                return value;
        }
        return null;
    }

    C1.Win.Interop.Rect? GetInheritedRect(string key)
    {
        HashSet<PdfObject> visited = new HashSet<PdfObject>();
        for (PdfObject node = Source; node != null && visited.Add(node); node = node.GetObjectReference("/Parent") ?? node.fallbackParent)
        {
            C1.Win.Interop.Rect? rect = node.GetRectOrNull(key);
            if (rect != null)
                return rect;
        }
        return null;
    }

    /// <summary>
    /// The media box in points (US Letter when no node of the tree gives one).
    /// </summary>
    public C1.Win.Interop.Rect MediaBox
    {
        get { return GetInheritedRect("/MediaBox") ?? new C1.Win.Interop.Rect(0, 0, 612, 792); }
    }

    /// <summary>
    /// The crop box in points, the media box when none is given.
    /// </summary>
    public C1.Win.Interop.Rect CropBox
    {
        get { return GetInheritedRect("/CropBox") ?? MediaBox; }
    }

    /// <summary>
    /// The clockwise rotation shown, 0, 90, 180 or 270 (a multiple of 90 in the file, of any sign).
    /// </summary>
    public int Rotate
    {
        get
        {
            int rotate;
            if (!ObjectConverter.AsInt(GetInherited("/Rotate"), out rotate))
                return 0;
            rotate %= 360;
            return rotate < 0 ? rotate + 360 : rotate;
        }
    }

    /// <summary>
    /// The shown width and height in points: the crop box's, turned by the rotation.
    /// </summary>
    public System.Drawing.SizeF Size
    {
        get
        {
            C1.Win.Interop.Rect box = CropBox;
            return Rotate % 180 == 0 ? new System.Drawing.SizeF((float)box.Width, (float)box.Height) : new System.Drawing.SizeF((float)box.Height, (float)box.Width);
        }
    }

    /// <summary>
    /// The page's resource dictionary (inherited), or null.
    /// </summary>
    public Dictionary<string, object> Resources
    {
        get { return PdfObject.AsDictionary(GetInherited("/Resources")); }
    }

    /// <summary>
    /// The page's content: its content stream, or the streams of its array one after another (each ends a token),
    /// decrypted and decoded; empty when it has none.
    /// </summary>
    public byte[] GetContents()
    {
        return PdfDocument.GetContents(Source);
    }
}
