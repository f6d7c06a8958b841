/*
 * Defines marker rules, which pick XHTML elements by tag name, class or both and say how a marker
 * is drawn and what text it shows, and a manager that switches those markers on and off for the
 * browser's current document. MarkerManager owns a list of MarkerRule objects. When turned on, it
 * attaches a MarkerPainter behavior named "Markers" to the document body, saves the current CSS,
 * and appends one rule per marker that widens the element's margins by the measured width of the
 * marker text. Turning off removes the behavior by its cookie and restores the saved CSS, so the
 * on and off steps must alternate; the _shown guard in SetActive keeps that order. Rules added
 * while markers are shown get their margins only after Refresh.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using C1.Win.NormeRel.Internal.HTML;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
  /// <summary>
  /// A selector (tag name, class or both) with its drawing settings. The rule owns its pen, brush
  /// and font: the setters and Dispose dispose them.
  /// </summary>
  sealed internal class MarkerRule : IDisposable
  {
    public enum MarkerPlacement
    {
      Both,
      Before,
      After
    }

    public enum OutputKind
    {
      StaticText,
      TagName
    }

    /// <summary>
    /// Shared fallbacks that the getters return when the rule's own object is null; Dispose and the
    /// setters only touch the instance fields, so these are never disposed here.
    /// </summary>
    static Pen s_DefaultBorder = Pens.Black;
    static Brush s_DefaultBackground = Brushes.LightGreen;
    static Font s_DefaultFont = new Font(FontFamily.GenericSerif, 12.0f);

    string _tagName;
    string _className;
    Pen _borderColor;
    Brush _backgroundColor;
    Font _font;
    MarkerPlacement _placement;
    /// <summary>
    /// The constructor chain always overwrites this initializer, so rules built with the two
    /// shorter constructors get StaticText.
    /// </summary>
    OutputKind _kind = OutputKind.TagName;
    string _text;

    /// <summary>
    /// Backs Index. MarkerManager fills it with the measured marker width plus padding just before
    /// BuildCssRule reads it.
    /// </summary>
    int _width;

    /// <summary>
    /// Uses the default pen, brush and font, places markers on both sides and shows the fixed text.
    /// </summary>
    public MarkerRule(string tagName, string clsName, string text) : this(tagName, clsName, text, null, null, null, MarkerPlacement.Both, OutputKind.StaticText)
    {
    }

    public MarkerRule(string tagName, string clsName, string text, Pen border, Brush backgroundColor) : this(tagName, clsName, text, border, backgroundColor, null, MarkerPlacement.Both, OutputKind.StaticText)
    {
    }

    public MarkerRule(string tagName, string clsName, string text, Pen border, Brush backgroundColor, Font font, MarkerPlacement placement, OutputKind kind)
    {
      _tagName = tagName;
      _className = clsName;
      _text = text;
      _borderColor = border;
      _backgroundColor = backgroundColor;
      _font = font;
      _placement = placement;
      _kind = kind;

      // At least one selector part is required, because Matches and BuildCssRule choose their
      // branch by which part is empty.
      if (string.IsNullOrEmpty(_tagName) && string.IsNullOrEmpty(_className))
      {
        throw new ArgumentOutOfRangeException("tagName and classValue can't be both empty.");
      }
    }

    public string TagName3
    {
      get
      {
        return _tagName;
      }
    }

    public string TagName2
    {
      set
      {
        _tagName = value;
      }
    }

    public string ClassValue
    {
      get
      {
        return _className;
      }
      set
      {
        _className = value;
      }
    }

    /// <summary>
    /// Assigning the same instance does nothing, so a pen still in use is not disposed; a different
    /// value disposes the old pen first. Setting null makes the getter fall back to
    /// s_DefaultBorder.
    /// </summary>
    public Pen Border
    {
      get
      {
        return _borderColor == null ? s_DefaultBorder : _borderColor;
      }
      set
      {
        if (!object.ReferenceEquals(_borderColor, value))
        {
          if (_borderColor != null)
          {
            _borderColor.Dispose();
          }
          _borderColor = value;
        }
      }
    }

    /// <summary>
    /// Same ownership rule as Border: replacing the brush disposes the previous one, and null falls
    /// back to s_DefaultBackground.
    /// </summary>
    public Brush FillBrush
    {
      get
      {
        return _backgroundColor == null ? s_DefaultBackground : _backgroundColor;
      }
      set
      {
        if (!object.ReferenceEquals(_backgroundColor, value))
        {
          if (_backgroundColor != null)
          {
            _backgroundColor.Dispose();
          }
          _backgroundColor = value;
        }
      }
    }

    /// <summary>
    /// Same ownership rule as Border: replacing the font disposes the previous one, and null falls
    /// back to s_DefaultFont.
    /// </summary>
    public Font TextFont
    {
      get
      {
        return _font == null ? s_DefaultFont : _font;
      }
      set
      {
        if (!object.ReferenceEquals(_font, value))
        {
          if (_font != null)
          {
            _font.Dispose();
          }
          _font = value;
        }
      }
    }

    public MarkerPlacement Placement
    {
      get
      {
        return _placement;
      }
      set
      {
        _placement = value;
      }
    }

    public OutputKind Output
    {
      get
      {
        return _kind;
      }
      set
      {
        _kind = value;
      }
    }

    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        _text = value;
      }
    }

    internal int Index
    {
      get
      {
        return _width;
      }
      set
      {
        _width = value;
      }
    }

    /// <summary>
    /// Builds a selector from whichever parts are set, then adds margin declarations for the
    /// placement. For example, tag "p", no class, Before and Index 30 give " p {margin-left:30;}".
    /// Both parts set give " p.note" as the selector.
    /// </summary>
    internal string BuildCssRule
    {
      get
      {
        string str;
        if (string.IsNullOrEmpty(this.ClassValue))
        {
          str = string.Format(" {0}", TagName3);
        }
        else if (string.IsNullOrEmpty(TagName3))
        {
          str = string.Format(" .{0}", ClassValue);
        }
        else
        {
          str = string.Format(" {0}.{1}", TagName3, ClassValue);
        }

        if (Placement == MarkerRule.MarkerPlacement.Before)
        {
          // The braces are doubled because str is used as a format string in the return statement,
          // where {0} receives Index.
          str += " {{margin-left:{0};}}";
        }
        else if (Placement == MarkerRule.MarkerPlacement.After)
        {
          str += " {{margin-right:{0};}}";
        }
        else if (Placement == MarkerRule.MarkerPlacement.Both)
        {
          str += " {{margin-left:{0}; margin-right:{0};}}";
        }
        else
        {
          throw new ArgumentOutOfRangeException(Placement.ToString());
        }

        return string.Format(str, Index);
      }
    }

    /// <summary>
    /// All comparisons ignore case. An empty class means the tag alone decides, an empty tag means
    /// the class alone decides, and with both set both must match.
    /// </summary>
    internal bool Matches(string tagName, string classValue)
    {
      if (string.IsNullOrEmpty(ClassValue))
      {
        return string.Compare(tagName, TagName3, true) == 0;
      }
      else if (string.IsNullOrEmpty(TagName3))
      {
        return string.Compare(classValue, ClassValue, true) == 0;
      }
      else
      {
        return string.Compare(tagName, TagName3, true) == 0
          && string.Compare(classValue, ClassValue, true) == 0;
      }
    }

    /// <summary>
    /// StaticText returns the same text for opening and closing. TagName returns the rule's tag,
    /// with "/" in front for the closing side.
    /// </summary>
    internal string RenderTag(bool opening)
    {
      if (_kind == OutputKind.StaticText)
      {
        return _text;
      }
      else if (_kind == OutputKind.TagName)
      {
        if (!opening)
        {
          return "/" + _tagName;
        }
        else
        {
          return _tagName;
        }
      }
      else
      {
        throw new Exception(_kind.ToString());
      }
    }

    /// <summary>
    /// Same as the overload above, except that TagName output uses the element's own tag in lower
    /// case, so a class-only rule still gets a real name.
    /// </summary>
    internal string RenderTag(bool opening, IHTMLElement element)
    {
      if (_kind == OutputKind.StaticText)
      {
        return _text;
      }
      else if (_kind == OutputKind.TagName)
      {
        if (!opening)
        {
          return "/" + element.tagName.ToLowerInvariant();
        }
        else
        {
          return element.tagName.ToLowerInvariant();
        }
      }
      else
      {
        throw new Exception(_kind.ToString());
      }
    }

    /// <summary>
    /// Disposes only the objects the rule was given; the static defaults are left alone.
    /// </summary>
    public void Dispose()
    {
      if (_borderColor != null)
      {
        _borderColor.Dispose();
      }
      if (_font != null)
      {
        _font.Dispose();
      }
      if (_backgroundColor != null)
      {
        _backgroundColor.Dispose();
      }
    }
  }

  /// <summary>
  /// Owns the marker rules for one browser and switches their display on the current document.
  /// </summary>
  sealed internal class MarkerManager : IDisposable
  {
    private C1WebBrowserBase _owner;
    private List<MarkerRule> _markers;

    /// <summary>
    /// Needs a created window handle on the owner for Graphics.FromHwnd. Each rule's opening text
    /// is measured in its font before its CSS is built, because BuildCssRule reads the Index set
    /// here.
    /// </summary>
    string BuildSelectorString()
    {
      StringBuilder builder = new StringBuilder();
      using (System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(_owner.Handle))
      {
        for (int i = 0; i < _markers.Count; i++)
        {
          MarkerRule marker = _markers[i];
          SizeF size = g.MeasureString(marker.RenderTag(true), marker.TextFont);
          // For example, a measured width of 37.6 is truncated to 37, and four paddings are added
          // to give the margin.
          marker.Index = ((int)size.Width) + 4 * MarkerPainter.MarkerPadding;
          builder.Append(marker.BuildCssRule);
        }
      }
      return builder.ToString();
    }

    #region construction

    internal MarkerManager(C1WebBrowserBase browser, XhtmlProcessor control)
    {
      _markers = new List<MarkerRule>();
      _owner = browser;
      _control = control;
    }

    #endregion

    #region public

    /// <summary>
    /// The manager takes ownership: ClearMarkers disposes every rule it holds.
    /// </summary>
    public void AddMarker(MarkerRule marker)
    {
      _markers.Add(marker);
    }

    public void ClearMarkers()
    {
      for (int i = 0; i < _markers.Count; i++)
      {
        _markers[i].Dispose();
      }
      _markers.Clear();
    }

    /// <summary>
    /// Gets the number of markers in the document.
    /// </summary>
    public int MarkerCount
    {
      get
      {
        return _markers.Count;
      }
    }

    /// <summary>
    /// Value returned by addBehavior; it is needed to remove the same behavior later. 0 means none
    /// is attached.
    /// </summary>
    int _behaviorCookie = 0;

    bool _shown = false;

    /// <summary>
    /// Gets whether markers are shown for the current document.
    /// </summary>
    public bool IsActive
    {
      get
      {
        return _shown;
      }
    }

    /// <summary>
    /// Turn markers on or off for a current document.
    /// </summary>
    public void SetActive(bool value)
    {
      // Calls that ask for the state already in effect do nothing, so the saved CSS is never
      // overwritten by a second activation.
      if (_shown != value)
      {
        IHTMLElement2 element = _owner.Document.body as IHTMLElement2;
        if (value)
        {
          object o = new MarkerPainter(_owner.Document.body, _markers);
          _behaviorCookie = element.addBehavior("Markers", ref o);
          // The CSS is saved before the marker rules are appended, so turning off can restore the
          // CSS exactly as it was.
          _previousCSS = _owner.CSS;
          string sel = this.BuildSelectorString();
          // The generated selectors go through the processor's custom-tag conversion in Export
          // mode before they are added to the page CSS.
          sel = _control.CustomTags.ConvertStyleRules(sel, XhtmlConverter.ConversionMode.Export);
          _owner.CSS += sel;
        }
        else
        {
          element.removeBehavior(_behaviorCookie);
          _behaviorCookie = 0;
          // CSS changes made while markers were shown are lost here, because the whole CSS is
          // replaced with the saved copy.
          _owner.CSS = _previousCSS;
        }
        _shown = value;
      }
    }

    /// <summary>
    /// Forces the browser to reload the content with markers enabled.
    /// </summary>
    internal void Refresh()
    {
      // Markers are turned off first, removing the behavior and restoring the CSS, then turned on
      // again with a new behavior and freshly appended rules.
      if (IsActive)
      {
        SetActive(false);
        SetActive(true);
      }
    }

    #endregion

    #region IDisposable Members

    string _previousCSS;
    XhtmlProcessor _control;

    /// <summary>
    /// Only drops the reference to the browser. The marker rules are disposed by ClearMarkers, not
    /// here.
    /// </summary>
    public void Dispose()
    {
      _owner = null;
    }

    #endregion
  }
}
