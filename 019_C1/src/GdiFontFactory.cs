using System;
using System.Collections.Generic;
using System.Drawing;

using C1.FenleVel;

/// <summary>
/// A per-thread cache of GdiFont entries, each carrying a reference count that shields it from
/// eviction while in use.
/// </summary>
internal class GdiFontFactory : System.Collections.Generic.List<GdiFont>, IDisposable
{
    #region Ctors

    public GdiFontFactory() { }
    ~GdiFontFactory() { Dispose(); }

    #endregion

    public const int MaxCount = 200;

    /// <summary>
    /// ThreadStatic gives each thread its own list, created on first access through Instance.
    /// </summary>
    [ThreadStatic]
	private static GdiFontFactory _instance;
	public static GdiFontFactory Instance
	{
		get
		{
			if (_instance == null) {
				_instance = new GdiFontFactory();
			}
			return _instance;
		}
	}

    public void Dispose()
    {
        for (int i = 0; i < this.Count; i++)
            this[i].Dispose();

        GC.SuppressFinalize(this);
    }

    public static GdiFont GetCached(Font font, string text, byte encoding, float angle, TextPositionEnum pos, bool underline, float stringWidth, float dpiRatio, bool isWarpText)
	{
		// Rounding the angle first lets nearly equal angles share one cache entry.
		angle = Utils.RoundAngle(angle);
		FontStyle style = (underline ? font.Style | FontStyle.Underline : font.Style);

		int hash = GdiFont.GetHashCode(pos, angle, text, font.Size, style, font.Unit, encoding, font.GdiVerticalFont, stringWidth, dpiRatio, isWarpText);

		// search the cache
		foreach (GdiFont info in GdiFontFactory.Instance) {
			// The hash only narrows the search; every field is still compared so a hash collision
			// cannot return the wrong font.
			if (info.hash == hash &&
				info.pos == pos &&
				info.angle == angle &&
				info.text == text &&
				info.layout_size == font.Size &&
				info.style == style &&
				info.unit == font.Unit &&
				info.encoding == encoding &&
				info.vertical == font.GdiVerticalFont &&
				info.stringWidth == stringWidth &&
				info.dpiRatio == dpiRatio &&
				info.isWarpText == isWarpText
				) {
				info.AddRef();
				return info;
			}
		}

		int i = 0;
		// Entries with a zero count are removed until Count drops to MaxCount, so with 202 entries
		// two are freed; referenced entries are skipped, and the cache may stay above the limit.
		while (GdiFontFactory.Instance.Count > MaxCount && i < GdiFontFactory.Instance.Count) {
			if (GdiFontFactory.Instance[i].refcount == 0) {
				GdiFontFactory.Instance[i].Dispose();
				GdiFontFactory.Instance.RemoveAt(i);
			} else i++;
		}

		// not found so create it
		GdiFont info2 = new GdiFont(font, text, encoding, angle, pos, underline, stringWidth, dpiRatio, isWarpText);
		GdiFontFactory.Instance.Add(info2);
		// The new entry is counted as in use before being returned, like a cache hit.
		info2.AddRef();

		return info2;
	}
}
