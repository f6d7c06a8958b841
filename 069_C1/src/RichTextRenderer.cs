using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Permissions;

/// <summary>
/// The RichTextRenderer class uses a RichTextBox to render Rich Text Format (RTF) strings.
/// </summary>
internal class RichTextRenderer : IDisposable {

	#region Constants

	/// <summary>EM_FORMATRANGE message used for measuring and rendering</summary>
	internal const int EmFormatRange = 1081;
	#endregion



	#region Fields

	/// <summary>storage for the internal rich text box</summary>
	private RichTextBox m_rt = null;

	/// <summary>struct that corresponds to FORMATRANGE that is needed for EM_FORMATRANGE</summary>
	private FormatRange m_Format; 

	#endregion 



	#region P/Invoke Methods
	/// <summary>
	/// Two overloads: by reference so the control can write results back, and IntPtr so that zero
	/// can be passed.
	/// </summary>
	[DllImport("user32.dll", CharSet=CharSet.Auto)]
	private static extern int SendMessage(IntPtr hWnd, int msg, int wParam,
		ref FormatRange format);

	[DllImport("user32.dll", CharSet=CharSet.Auto)]
	private static extern int SendMessage(IntPtr hWnd, int msg, int wParam,
		IntPtr format);
	#endregion 


	#region FormatRange struct used for P/Invoke calls

	/// <summary>
	/// Fields must keep this order to match the Win32 RECT layout; values are in twips (1440 per
	/// inch).
	/// </summary>
	private struct PageRect
	{
		internal int Left; 
		internal int Top;
		internal int Right;
		internal int Bottom;
	}

	private struct CharRange
	{
		internal int Start;
		internal int End;
	}

	/// <summary>
	/// Order must match FORMATRANGE: hdc, hdcTarget, rc, rcPage, chrg. PageArea is rc and ClipArea
	/// is rcPage.
	/// </summary>
	private struct FormatRange
	{
		internal IntPtr Hdc;
		internal IntPtr HdcTarget;
		internal PageRect PageArea;
		internal PageRect ClipArea;
		internal CharRange Characters;
	}
	#endregion FormatRange struct

	#region Constructor
	/// <summary>
	/// Initializes a new instance of the RichTextRenderer class.
	/// </summary>
	public RichTextRenderer()
	{
		// post default values for charrange
		m_Format.Characters.Start = 0;
		m_Format.Characters.End = -1; // all text
	}
	#endregion

	#region IDisposable implementation
	public void Dispose() 
	{
		if (m_rt != null) 
		{
			m_rt.Dispose();
			m_rt = null;
		}
	}
	#endregion


	#region Properties
	/// <summary>
	/// Gets the internal <see cref="RichTextBox"/> object used for measuring and rendering.
	/// </summary>
	/// <value>The referenced <see cref="RichTextBox"/> object.</value>
	private RichTextBox RTF 
	{
		get
		{
			// The window handle is created on the first access to Handle in the format calls.
			if (m_rt == null)
				m_rt = new RichTextBox();
			return m_rt;
		}
	}

	/// <summary>
	/// Gets the background color used when rendering.
	/// </summary>
	/// <returns>A <see cref="Color"/> value.</returns>
	public Color GetBackColor()
	{
		return RTF.BackColor;
	}

	/// <summary>
	/// Sets the background color used when rendering; transparent colors are ignored.
	/// </summary>
	/// <param name="value">A <see cref="Color"/> value.</param>
	public void SetBackColor(Color value)
	{
		// Transparent is ignored, and partial alpha is forced opaque, e.g. (128,255,0,0) becomes
		// (255,255,0,0).
		if (value != Color.Transparent)
		{
			if (value.A != 255)
				RTF.BackColor = Color.FromArgb(255, value);
			else
			{
				if (RTF.BackColor != value)
					RTF.BackColor = value;
			}
		}
	}


	/// <summary>
	/// Gets text in Rich Text Format (RTF) that will be rendered.
	/// </summary>
	/// <returns>A <see cref="string"/> value.</returns>
	public string GetRtf()
	{
		return RTF.Rtf;
	}

	/// <summary>
	/// Sets text in Rich Text Format (RTF) that will be rendered.
	/// </summary>
	/// <param name="value">A <see cref="string"/> value.</param>
	public void SetRtf(string value)
	{
		// Skips reassignment when the markup is unchanged, which avoids re-parsing identical RTF.
		if (RTF.Rtf != value)
			RTF.Rtf = value;
	}
	#endregion 

	#region Methods
	/// <summary>
	/// Measures the required height of the RTF string for a given width.
	/// </summary>
	/// <param name="g">Provides a <see cref="Graphics"/> object to the manager.</param>
	/// <param name="width">Width in which text will be rendered.</param>
	/// <returns>Height in pixels when rendered in width.</returns>
	/// <remarks>
	/// <para>Use this method to measure the height required by an RTF string.</para>
	/// <para>The calculated length may be longer than the nominal width if individual words (already) require a
	/// certain length.</para>
	/// </remarks>
	public int MeasureTextHeight(Graphics g, int width)
	{
		int measure = 0;
		Graphics g1 = null;
		try 
		{
			g1 = RTF.CreateGraphics();
			m_Format.PageArea.Left = 0;
			// Pixels to twips at the box's DPI, e.g. width 300 at 96 dpi gives 4500.
			m_Format.PageArea.Right = (int)(1440 * width / g1.DpiX);
			m_Format.PageArea.Top = 0;
			// Allows up to 10 inches of height; taller text is measured only to this limit.
			m_Format.PageArea.Bottom = 14400; // wild guess; but who really cares....
			m_Format.ClipArea = m_Format.PageArea;
                
			IntPtr hdc = g1.GetHdc();
			m_Format.Hdc = hdc;
			m_Format.HdcTarget = hdc;
			// wParam 0 measures without drawing, and the control writes the used height back into
			// PageArea.Bottom.
			SendMessage(RTF.Handle, EmFormatRange, 0, ref m_Format);
			g1.ReleaseHdc(hdc);

			// E.g. a Bottom of 1440 twips at 96 dpi gives 96 pixels.
			measure = (int)(m_Format.PageArea.Bottom * g1.DpiY / 1440.0f); // transform back to pixels but for the new DC

		} 
		finally {
			if (g1 != null)
				g1.Dispose();
		}
		return measure;
	}
	/// <summary>
	/// Formats and draws the rich text directly into the given rectangle.
	/// </summary>
	/// <param name="g">Target graphics.</param>
	/// <param name="x">Left</param>
	/// <param name="y">Top</param>
	/// <param name="width">Width</param>
	/// <param name="height">Height</param>
	public void FormatToRect(Graphics g, int x, int y, int width, int height)
	{
		// Twips are computed from the target's DPI so the page rectangle lands on the given pixel
		// rectangle.
		m_Format.PageArea.Left = (int)(1440 * x / g.DpiX);
		m_Format.PageArea.Right = (int)(1440 * (x + width) / g.DpiX);
		m_Format.PageArea.Top = (int)(1440 * y / g.DpiY);
		m_Format.PageArea.Bottom = (int)(1440 * (y + height) / g.DpiY);
		m_Format.ClipArea = m_Format.PageArea;

		IntPtr hdc = g.GetHdc();
		m_Format.Hdc = hdc;
		m_Format.HdcTarget = hdc;
		// wParam 1 renders into the device context.
		SendMessage(RTF.Handle, EmFormatRange, 1, ref m_Format);
		g.ReleaseHdc(hdc);
	}

	/// <summary>
	/// Draws the rich text by rendering it into a metafile that is then drawn at the given location.
	/// </summary>
	/// <param name="g">Provides a <see cref="Graphics"/> object as reference.</param>
	/// <param name="x">Left-most position in which the text is to be drawn.</param>
	/// <param name="y">Top-most position in which the text is to be drawn.</param>
	/// <param name="width">Width in which text will be rendered.</param>
	/// <param name="height">Height in which text will be rendered.</param>
	public void DrawRtfMetafile(Graphics g, int x, int y, int width, int height)
	{
		Metafile mf = null;
		Graphics g1 = null;
		Graphics gRef = null;
		try 
		{
			// create a metafile based on the rich text box's device context
			gRef = RTF.CreateGraphics();
			IntPtr hdcRef = gRef.GetHdc();
			// The metafile takes its reference device from the RichTextBox, so twip conversions
			// below use that device's DPI.
			mf = new Metafile(hdcRef, new Rectangle(0, 0, width, height), MetafileFrameUnit.Pixel, EmfType.EmfPlusOnly);
			gRef.ReleaseHdc(hdcRef);
			if (gRef != null)
			{
				gRef.Dispose();
				gRef = null;
			}

			// draw the rich text into the metafile
			g1 = Graphics.FromImage(mf);
			m_Format.PageArea.Left = 0;
			m_Format.PageArea.Right = (int)(1440 * width / g1.DpiX);
			m_Format.PageArea.Top = 0;
			m_Format.PageArea.Bottom = (int)(1440 * height / g1.DpiY);
			m_Format.ClipArea = m_Format.PageArea;

			IntPtr hdc = g1.GetHdc();
			m_Format.Hdc = hdc;
			m_Format.HdcTarget = hdc;
			SendMessage(RTF.Handle, EmFormatRange, 1, ref m_Format);
			g1.ReleaseHdc(hdc);
			// Recording must end before the metafile can be drawn, so g1 is disposed before
			// DrawImage.
			if (g1 != null) 
			{
				g1.Dispose();
				g1 = null;
			}

			// draw the metafile at the target location
			g.DrawImage(mf, x, y, width, height);
		}
		finally 
		{
			if (gRef != null)
				gRef.Dispose();
			if (g1 != null)
				g1.Dispose();
			if (mf != null)
				mf.Dispose();
		}
	}
	#endregion Methods

	/// <summary>
	/// Resets the cached formatting information of the rich text box used for measurement and rendering.
	/// </summary>
	public void ResetFormatRange()
	{
		// A null lParam makes the control free its cached formatting information.
		SendMessage(RTF.Handle, EmFormatRange, 0, IntPtr.Zero);
	}
}
