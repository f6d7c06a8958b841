/*
 * Describes how matching document elements get visible markers, and switches those markers on and
 * off in a web browser control. MarkerStyle says which elements it matches, by tag and/or class.
 * It also gives the text to show, the pen, brush and font, and on which side of the element room
 * is made. MarkerManager keeps a list of styles. Turning Active on attaches a TagMarkerPainter
 * behavior to the document body and appends CSS margin rules sized to each marker. Turning it off
 * removes the behavior and puts back the CSS saved at activation.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;

/// <summary>
/// Holds one marker's matching key and drawing settings. It disposes any pen, brush or font
/// assigned to it, but never the static defaults its getters fall back to.
/// </summary>
internal class MarkerStyle : IDisposable
{
	private string _tagName;
	private string _classValue;
	private Pen _pen;
	private Brush _brush;
	private Font _font;
	private MarkerPlacement _placement;
	private string _text;
	private int _width;

	/// <summary>
	/// These shorter overloads pass OutputKind.StaticText, so the marker shows Text rather than the
	/// tag name.
	/// </summary>
	public MarkerStyle(string tagname, string classname, string text) : this(tagname, classname, text, null, null, null, MarkerPlacement.Both, OutputKind.StaticText){}
	public MarkerStyle(string tagname, string classname, string text, Pen pen, Brush brush) : this(tagname, classname, text, pen, brush, null, MarkerPlacement.Both, OutputKind.StaticText){}

	/// <summary>
	/// Every constructor chains to the full one, which assigns _kind, so this initial value is
	/// always replaced.
	/// </summary>
	private OutputKind _kind = OutputKind.TagName;

	public enum MarkerPlacement
	{
		Both, Before, After
	}
	public enum OutputKind
	{
		StaticText, TagName
	}

	public MarkerStyle(string tagname, string classname, string text, Pen pen, Brush brush, Font font, MarkerPlacement placement, OutputKind kind)
	{
		_tagName = tagname;
		_classValue = classname;
		_text = text;
		_pen = pen;
		_brush = brush;
		_font = font;
		_placement = placement;
		_kind = kind;

		// At least one key is required, because CssRule and Matches choose their selector form by
		// which of the two is empty.
		if (string.IsNullOrEmpty(_tagName) && string.IsNullOrEmpty(_classValue))
			throw new ArgumentOutOfRangeException("tagName and classValue can't be both empty.");
	}
	public string TagName2
	{
		get{return _tagName;}
		set{_tagName = value;}
	}
	public string ClassName
	{
		get{return _classValue;}
		set{_classValue = value;}
	}
	public Pen Pen
	{
		get{return _pen != null ? _pen : defaultPen;}
		// Assigning a different pen disposes the previous one, so callers must not keep using it;
		// assigning the same instance does nothing.
		set{if (_pen != value){if (_pen != null) _pen.Dispose();_pen = value;}}
	}
	public Brush Brush
	{
		get{return _brush != null ? _brush : defaultBrush;}
		set{if (_brush != value) {if (_brush != null) _brush.Dispose();_brush = value;}}
	}
	public Font Font
	{
		get{return _font != null ? _font : defaultFont;}
		set{if (_font != value) {if (_font != null) _font.Dispose(); _font = value;}}
	}
	public MarkerPlacement Placement
	{
		get{return _placement;}
		set{_placement = value;}
	}
	public OutputKind Output
	{
		get{return _kind;}
		set{_kind = value;}
	}
	public string Text
	{
		get{return _text;}
		set{_text = value;}
	}
	/// <summary>
	/// Pixel width written by MarkerManager.GetCSS before CssRule reads it; it stays 0 until the
	/// manager is activated.
	/// </summary>
	internal int Width
	{
		get{return _width;}
		set{_width = value;}
	}
	/// <summary>
	/// Builds a selector plus margin rule. For example, tag "p", class "note", Placement Before and
	/// Width 40 give " p.note {margin-left:40;}"; the number is emitted with no unit.
	/// </summary>
	internal string CssRule
	{
		get
		{
			string prefix; 
			if (string.IsNullOrEmpty(_classValue))
				prefix = string.Format(" {0}", _tagName);
			else if (string.IsNullOrEmpty(_tagName))
				prefix = string.Format(" .{0}", _classValue);
			else
				prefix = string.Format(" {0}.{1}", _tagName, _classValue);

			// The braces are doubled because prefix becomes the format string below, which turns
			// them into single braces and fills {0} with Width.
			if (this.Placement == MarkerPlacement.Before)
				prefix += " {{margin-left:{0};}}";
			else if (this.Placement == MarkerPlacement.After)
				prefix += " {{margin-right:{0};}}";
			else if (this.Placement == MarkerPlacement.Both)
				prefix += " {{margin-left:{0}; margin-right:{0};}}";
			else
				throw new ArgumentOutOfRangeException(this.Placement.ToString());
			
			return string.Format(prefix, this.Width);
		}
	}
	/// <summary>
	/// Comparison ignores case. A tag-only style ignores className, a class-only style ignores
	/// tagName, and a style with both requires both to match; e.g. ("td", null) matches ("TD",
	/// "x").
	/// </summary>
	internal bool Matches(string tagName, string className)
	{
		if (string.IsNullOrEmpty(_classValue))
			return string.Compare(tagName, _tagName, true) == 0;
		else if (string.IsNullOrEmpty(_tagName))
			return string.Compare(className, _classValue, true) == 0;
		else return (string.Compare(tagName, _tagName, true) == 0 && string.Compare(className, _classValue, true) == 0);
	}
	/// <summary>
	/// StaticText returns Text for both the opening and closing tag; TagName returns "p" or "/p"
	/// from the style's own tag.
	/// </summary>
	internal string GetTagText(bool opening)
	{
		if (_kind == OutputKind.StaticText)
			return this._text;
		else if (_kind == OutputKind.TagName)
		{
			if (!opening) return "/" + _tagName;
			else return _tagName;
		}
		// Reached only for a value outside the two enum members.
		throw new Exception(_kind.ToString());
	}
	/// <summary>
	/// Same as GetTagText, but the name comes from the live element, lower-cased, so a class-only
	/// style still shows the real element name.
	/// </summary>
	internal string GetElementTagText(bool opening, IHTMLElement ihtmle)
	{
		if (_kind == OutputKind.StaticText)
			return _text;
		else if (_kind == OutputKind.TagName)
		{
			if (!opening) return "/" + ihtmle.tagName.ToLowerInvariant();
			else return ihtmle.tagName.ToLowerInvariant();
		}
		throw new Exception(_kind.ToString());
	}
	/// <summary>
	/// Releases only explicitly set objects; the static defaults are shared and stay alive.
	/// </summary>
	public void Dispose()
	{
		if (_pen != null)	_pen.Dispose();
		if (_font != null) _font.Dispose();
		if (_brush != null)_brush.Dispose();
	}

	private static readonly Pen defaultPen = Pens.Black;
	private static readonly Brush defaultBrush = Brushes.LightGreen;
	private static readonly Font defaultFont = new Font(FontFamily.GenericSerif, 12);
}
/// <summary>
/// Helps to draw tags by an element behavior.
/// </summary>
internal class MarkerManager : IDisposable
{
	C1WebBrowserBase wbase;
	System.Collections.Generic.List<MarkerStyle> _markers;
	/// <summary>
	/// Cookie returned by addBehavior, kept so removeBehavior can detach the same behavior; 0 while
	/// inactive.
	/// </summary>
	int _behavior = 0;
	bool _active = false;
	XhtmlProcessor _processor;

	internal MarkerManager(C1WebBrowserBase c1wb, XhtmlProcessor processor)
	{
		_markers = new System.Collections.Generic.List<MarkerStyle>();
		this.wbase = c1wb;
		this._processor = processor;
	}
	/// <summary>
	/// The manager takes over the style: ClearMarkers disposes it. While Active, a new style gets
	/// no CSS until Reapply runs.
	/// </summary>
	public void AddMarker(MarkerStyle tag)
	{
		_markers.Add(tag);
	}
	public void ClearMarkers()
	{
		for (int i = 0; i < _markers.Count; i++)
			_markers[i].Dispose();
		_markers.Clear();
	}
	public int MarkerCount
	{
		get{return _markers.Count;}
	}

	#region Implementation

	/// <summary>
	/// Browser CSS captured just before marker rules were appended. Deactivation restores it, so
	/// any CSS change made while active is dropped then.
	/// </summary>
	string orgCSS;

	public bool Active
	{
		get{return _active;}
		set
		{
			// Acts only on a real change, so repeated assignments of the same value neither attach
			// a second behavior nor append the CSS twice.
			if (_active != value)
			{
				IHTMLElement2 ihtml2 = wbase.Document.body as IHTMLElement2;
				if (value == true)
				{
					object tagsArray = new TagMarkerPainter(wbase.Document.body, _markers); 
					_behavior = ihtml2.addBehavior("Markers", ref tagsArray);
					// Saved before appending, so turning off restores the sheet without the marker
					// rules.
					orgCSS = wbase.CSS;
					string markersCSS = this.GetCSS();
					// The generated rules pass through the processor's customization corrections
					// for added UI styles before they reach the browser.
					markersCSS = _processor.Customization.ApplyCorrections(markersCSS, CustomizationSettings.ApplyFlags.AddedUiStyles);
					wbase.CSS += markersCSS;
				}
				else 
				{
					ihtml2.removeBehavior(_behavior);
					_behavior = 0;
					wbase.CSS = orgCSS;
				}
				_active = value;
			}
		}
	}
	internal void Reapply()
	{
		if (Active)
		{
			// Turning off detaches the behavior and restores the saved CSS, so Active then
			// attaches a new behavior and rebuilds the CSS from the current markers.
			Active = false;
			Active = true;
		}
	}
	private string GetCSS()
	{
		System.Text.StringBuilder markersCSS = new System.Text.StringBuilder();
		// Measuring on a Graphics from the browser window makes widths match that display. The
		// loop also fills each style's Width, which CssRule needs.
		using (Graphics g = Graphics.FromHwnd(wbase.Handle))
		{
			for (int i = 0; i < _markers.Count; i++)
			{
				MarkerStyle curmarker = _markers[i];
				SizeF measurestr = g.MeasureString(curmarker.GetTagText(true), curmarker.Font);
				// The cast truncates, and four paddings are added; e.g. a measured 23.7 with a
				// MarkerPadding of 2 gives 23 + 8 = 31.
				curmarker.Width = (int)measurestr.Width + (4 * TagMarkerPainter.MarkerPadding);
				markersCSS.Append(curmarker.CssRule);
			}
		}
		return markersCSS.ToString();
	}
	#endregion

	#region IDisposable Members

	public void Dispose()
	{
		// Only drops the browser reference; the behavior stays attached and the markers are not
		// disposed here.
		wbase = null;
	}

	#endregion

}
