/*
 * Renders RTF to an image for export graphics and provides a growable unmanaged buffer. RenderRtf
 * asks CreateRtfImage for a metafile rendering, which falls back to raw image bytes when GDI+
 * raises an ExternalException. It then draws the result stretched into bounds whose size comes
 * from the rendering, scaled by the system resolution factors. NativeBuffer owns one HGlobal block
 * of Count elements of ElementSize bytes and converts implicitly to its pointer.
 */
using BeldaTor.Util;
using C1.Util.DX;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Util;
using GrapeCity.Documents.Drawing;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Rect = C1.Interop.Rect;

[EditorBrowsable(EditorBrowsableState.Never)]
class RtfExportGraphics : C1ExportGraphics
{
    internal static IImage CreateRtfImage(Graphics graphics, String rtf, Int32 firstCharIndex, Int32 length, Rect bounds, bool detectUrls, out C1.Interop.Size size)
    {
        try
        {
            Metafile ms = C1RichText.GetRtfMetafile(graphics, rtf, firstCharIndex, length, bounds, detectUrls);
            size = (C1.Interop.Size)ms.Size;
            return new C1Image(ms);
        }
        catch (System.Runtime.InteropServices.ExternalException)
        {
            byte[] bytes = C1RichText.GetRtfImageBytes(graphics, rtf, firstCharIndex, length, bounds, detectUrls, out size);
            // The fallback also fills size through its out parameter, and null bytes give a null
            // image, which RenderRtf skips.
            return bytes == null ? null : GrapeCity.Documents.Drawing.Image.FromBytes(bytes, 0);
        }
    }

    internal static void RenderRtf(C1Graphics g, Graphics g2, string s, int s1, int length, Rect r, bool d, System.Drawing.Color bc)
    {
        IImage im; C1.Interop.Size si;
        im = RtfExportGraphics.CreateRtfImage(g2, s, s1, length, r, d, out si);
        // The caller's bounds size is replaced by the rendered size before scaling, so a 100x50
        // rendering with factors 1.5 and 1.5 is drawn at 150x75 from r.X, r.Y.
        r.Size = si;
        if (im != null)
        {
            float sx, sy;
            Utils.GetSystemResolutionScaleFactors(out sx, out sy);
            Rect scaled = new Rect(r.X, r.Y, r.Width * sx, r.Height * sy);
            g.DrawImage(im, scaled, null, BeldaTor.ImageAlign.StretchImage);
        }
    }

    public override void DrawRtf(object measurementGraphics, string rtf, int firstCharIndex, int length, Rect bounds, bool detectUrls, System.Drawing.Color backColor)
    {
        RtfExportGraphics.RenderRtf(this, (Graphics)measurementGraphics, rtf, firstCharIndex, length, bounds, detectUrls, backColor);
    }

    public RtfExportGraphics()
        : base((GcGraphics)null)
    {
    }
}

class NativeBuffer : IDisposable
{
    public nint Pointer;
    public int Count;

    public int ElementSize;

    /// <summary>
    /// The block holds count times elementSize bytes and is not cleared.
    /// </summary>
    public NativeBuffer(int count, int elementSize)
    {
        ElementSize = elementSize;
        Pointer = Marshal.AllocHGlobal(count * elementSize);
        this.Count = count;
    }

    public void Dispose()
    {
        // Zeroing the pointer makes a second Dispose do nothing.
        if (Pointer != IntPtr.Zero)
        {
            Marshal.FreeHGlobal(Pointer);
            Pointer = IntPtr.Zero;
        }
    }

    public void EnsureCapacity(int count)
    {
        // Grows only, to exactly count elements, and ReAllocHGlobal keeps the existing bytes.
        if (this.Count >= count)
            return;
        this.Count = count;
        Pointer = Marshal.ReAllocHGlobal(Pointer, new IntPtr(this.Count * ElementSize));
    }

    public T[] ToArray<T>() where T : struct
    {
        // Reads Count elements, which is the capacity rather than a tally of written items.
        var arr = new T[this.Count];
        DXUtil.Read(Pointer, arr, 0, this.Count);
        return arr;
    }

    public static implicit operator nint(NativeBuffer v)
    {
        return v.Pointer;
    }

    public static nint operator +(NativeBuffer v1, int v2)
    {
        // Returns the address of element v2, so with ElementSize 8, index 3 is Pointer plus 24
        // bytes.
        return IntPtr.Add(v1.Pointer, v2 * v1.ElementSize);
    }
}
