/*
 * Works out the formatting shared by a text selection, or by a single XML node. Each XML element
 * is matched to a live element of the design document through its id attribute, and the match's
 * computed style is read. For a range, the text nodes it covers are gathered and the style of each
 * node's parent element is read. The first style is taken as the baseline, and any property that
 * differs is then cleared, so an empty string means mixed or unknown. Selector paths are
 * intersected in the same way. The a, ins and del tags set flags that hide an underline or strike
 * coming only from the tag.
 */
using System;
using System.Collections.Generic;
using C1.Win.NormeRel.Internal.HTML;
using System.Xml;
using C1.Win.NormeRel;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
  internal class RangeStyle
  {
    private NormeRel _editor;
    private XmlNode _node;
    private RangeStyle _parent;
    private string _colorString;
    private string _backColorString;
    private string _fontFamilyString;
    private string _fontSizeString;
    private string _fontWeightString;
    private string _fontStyleString;
    private string _textAlignString;
    private string _textDecorationString;
    /// <summary>
    /// Set when the text is inside a or ins and the nearest other ancestor has no underline of its
    /// own. TextDecoration then reports no underline.
    /// </summary>
    private bool _leftUnderline;
    /// <summary>
    /// Set in the same way for del and line-through.
    /// </summary>
    private bool _rightStrike;
    private List<string> _tagsList;
    /// <summary>
    /// Stays false until ProcessTagsList stores its first list of selector paths. Every later call
    /// intersects with that list instead of adding to it.
    /// </summary>
    private bool _tagsListSeeded;

    private RangeStyle(NormeRel editor)
    {
      _editor = editor;
      _parent = null;
      _colorString = string.Empty;
      _backColorString = string.Empty;
      _fontFamilyString = string.Empty;
      _fontSizeString = string.Empty;
      _fontWeightString = string.Empty;
      _fontStyleString = string.Empty;
      _textAlignString = string.Empty;
      _textDecorationString = string.Empty;
      _tagsList = new List<string>();
    }

    internal RangeStyle(NormeRel editor, C1TextRange textRange)
      : this(editor)
    {
      // The node this style describes is the range's node, climbed out of any text node.
      // ParentStyle walks up from here.
      _node = textRange.Node;
      while (XhtmlDomHelpers.IsTextNode(_node))
      {
        _node = _node.ParentNode;
      }
      List<XmlNode> processedNodes = GetNodesForRange(textRange);
      List<IHTMLCurrentStyle> processedCurrentStyles = new List<IHTMLCurrentStyle>();
      foreach (XmlNode xml in processedNodes)
      {
        AddCurrentStyle(xml, processedCurrentStyles);
      }
      // The styles are merged before they are released, because merging still reads them.
      ProcessCurrentStyles(processedCurrentStyles);
      foreach (IHTMLCurrentStyle cs in processedCurrentStyles)
      {
        ComHelper.ReleaseComObject(cs);
      }
      foreach (XmlNode xml in processedNodes)
      {
        ProcessTagsList(xml, _tagsList);
      }
    }

    /// <summary>
    /// Single-node form: it reads one computed style without merging, and the selector list is just
    /// this node's paths.
    /// </summary>
    internal RangeStyle(NormeRel editor, XmlNode node)
      : this(editor)
    {
      _node = node;
      IHTMLCurrentStyle cs = GetCurrentStyleForNode(_node);
      if (cs != null)
      {
        ProcessCurrentStyle(cs);
        ComHelper.ReleaseComObject(cs);
      }
      ProcessTagsList(_node, _tagsList);
    }

    public List<string> ClassNames
    {
      get
      {
        return _tagsList;
      }
    }

    /// <summary>
    /// Built from the parent XML node on first access and then cached. Null when the node has no
    /// parent.
    /// </summary>
    public RangeStyle ParentStyle
    {
      get
      {
        if (_parent == null && _node.ParentNode != null)
        {
          _parent = new RangeStyle(_editor, _node.ParentNode);
        }
        return _parent;
      }
    }

    public XmlNode Node
    {
      get
      {
        return _node;
      }
    }

    public string Color
    {
      get
      {
        return _colorString;
      }
    }

    public string BackgroundColor
    {
      get
      {
        return _backColorString;
      }
    }

    public string FontFamily
    {
      get
      {
        return _fontFamilyString;
      }
    }

    public string FontSize
    {
      get
      {
        return _fontSizeString;
      }
    }

    public string FontWeight
    {
      get
      {
        return _fontWeightString;
      }
    }

    public string FontStyle
    {
      get
      {
        return _fontStyleString;
      }
    }

    public string TextAlign
    {
      get
      {
        return _textAlignString;
      }
    }

    /// <summary>
    /// For example, a link whose computed decoration is underline, inside a paragraph without one,
    /// sets _leftUnderline, so this returns empty. A decoration is hidden only when it matches the
    /// flagged one.
    /// </summary>
    public string TextDecoration
    {
      get
      {
        if (_leftUnderline && string.Equals(_textDecorationString, "underline", StringComparison.OrdinalIgnoreCase))
        {
          return string.Empty;
        }
        if (_rightStrike && string.Equals(_textDecorationString, "line-through", StringComparison.OrdinalIgnoreCase))
        {
          return string.Empty;
        }
        return _textDecorationString;
      }
    }

    /// <summary>
    /// Collects every text node each subrange touches. That is the common ancestor alone when it is
    /// a text node; otherwise it is a walk from the start node to the end node, both included. A
    /// node covered by two subranges is listed twice.
    /// </summary>
    private List<XmlNode> GetNodesForRange(C1TextRange textRange)
    {
      List<XmlNode> result = new List<XmlNode>();
      for (int i = 0; i < textRange.Count; i++)
      {
        XmlNode first = textRange[i].GetCommonAncestor();
        if (XhtmlDomHelpers.IsTextNode(first))
        {
          result.Add(first);
        }
        else
        {
          XmlNode left = textRange[i].StartPointer.Node;
          if (XhtmlDomHelpers.IsTextNode(left))
          {
            result.Add(left);
          }
          XmlNode right = textRange[i].EndPointer.Node;
          // The walk stops at the end node, or when GetNextNode returns null.
          while (left != null && left != right)
          {
            left = XhtmlDomHelpers.GetNextNode(left, right, true);
            if (XhtmlDomHelpers.IsTextNode(left))
            {
              result.Add(left);
            }
          }
        }
      }
      return result;
    }

    private bool NeedAddUnderline(XmlNode node)
    {
      return node != null && (string.Equals(node.Name, "a", StringComparison.OrdinalIgnoreCase) || string.Equals(node.Name, "ins", StringComparison.OrdinalIgnoreCase));
    }

    private bool NeedAddStrike(XmlNode node)
    {
      return node != null && string.Equals(node.Name, "del", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Climbs past nested a/ins (or del) ancestors and checks the computed decoration of the first
    /// other ancestor. A missing style counts as undecorated, so the flag is set. A flag is never
    /// cleared once set, and the strike check runs only when the underline branch is not taken.
    /// </summary>
    private void AddUnderlineStrike(XmlNode node)
    {
      if (!_leftUnderline && NeedAddUnderline(node))
      {
        while (NeedAddUnderline(node))
        {
          node = node.ParentNode;
        }
        IHTMLCurrentStyle cs = this.GetCurrentStyleForNode(node);
        _leftUnderline = (cs == null || !string.Equals(cs.textDecoration, "underline", StringComparison.OrdinalIgnoreCase));
      }
      else
      {
        if (!_rightStrike && NeedAddStrike(node))
        {
          while (NeedAddStrike(node))
          {
            node = node.ParentNode;
          }
          IHTMLCurrentStyle cs = this.GetCurrentStyleForNode(node);
          _rightStrike = (cs == null || !string.Equals(cs.textDecoration, "line-through", StringComparison.OrdinalIgnoreCase));
        }
      }
    }

    private void ProcessTagsList(XmlNode node, List<string> processedList)
    {
      // Non-element nodes are skipped upward. With no element ancestor, the list is left as it is
      // and is not seeded.
      while (node != null && !(node is XmlElement))
      {
        node = node.ParentNode;
      }
      if (node is XmlElement)
      {
        List<string> tagsList = new List<string>(XhtmlDomHelpers.BuildSelectorPaths(node as XmlElement));
        if (!_tagsListSeeded)
        {
          _tagsListSeeded = true;
          processedList.AddRange(tagsList);
          return;
        }
        // The loop runs backward so removals do not shift indexes not yet visited. For example,
        // the list p, p.note intersected with paths p leaves only p.
        for (int i = processedList.Count - 1; i >= 0; i--)
        {
          if (!tagsList.Contains(processedList[i]))
          {
            processedList.RemoveAt(i);
          }
        }
      }
    }

    private void AddCurrentStyle(XmlNode node, List<IHTMLCurrentStyle> processedList)
    {
      while (node != null && XhtmlDomHelpers.IsTextNode(node))
      {
        node = node.ParentNode;
      }
      IHTMLCurrentStyle cs = GetCurrentStyleForNode(node);
      if (cs != null)
      {
        processedList.Add(cs);
      }
      AddUnderlineStrike(node);
    }

    /// <summary>
    /// Only elements with a non-empty id can be matched in the design document. Anything else, or
    /// an id with no match, yields null and adds no style. The caller must release a returned
    /// style.
    /// </summary>
    private IHTMLCurrentStyle GetCurrentStyleForNode(XmlNode node)
    {
      if (node == null || !(node is XmlElement))
      {
        return null;
      }
      IHTMLCurrentStyle cs = null;
      IHTMLDocument3 doc = _editor.Design.Document as IHTMLDocument3;
      XmlAttribute idAttr = node.Attributes["id"];
      if (idAttr != null && !string.IsNullOrEmpty(idAttr.Value) && doc != null)
      {
        IHTMLElement elem = doc.getElementById(idAttr.Value);
        if (elem != null)
        {
          IHTMLElement2 elem2 = elem as IHTMLElement2;
          if (elem2 != null)
          {
            object o = elem2.currentStyle;
            if (o != null)
            {
              if (o is IHTMLCurrentStyle)
              {
                cs = o as IHTMLCurrentStyle;
              }
              else
              {
                // A currentStyle object of any other type is released at once.
                ComHelper.ReleaseComObject(o);
              }
            }
          }
          ComHelper.ReleaseComObject(elem);
        }
      }
      return cs;
    }

    private void ProcessCurrentStyle(IHTMLCurrentStyle cs)
    {
      _colorString = GetValidStringValue(cs.color);
      _backColorString = GetValidStringValue(cs.backgroundColor);
      _fontFamilyString = (cs.fontFamily != null) ? cs.fontFamily : string.Empty;
      _fontSizeString = GetValidStringValue(cs.fontSize);
      _fontWeightString = GetValidStringValue(cs.fontWeight);
      _fontStyleString = (cs.fontStyle != null) ? cs.fontStyle : string.Empty;
      _textAlignString = (cs.textAlign != null) ? cs.textAlign : string.Empty;
      _textDecorationString = (cs.textDecoration != null) ? cs.textDecoration : string.Empty;
    }

    /// <summary>
    /// An empty list leaves every property as the empty string set by the constructor.
    /// </summary>
    private void ProcessCurrentStyles(List<IHTMLCurrentStyle> processedList)
    {
      if (processedList.Count <= 0)
      {
        return;
      }
      this.ProcessCurrentStyle(processedList[0]);
      for (int i = 1; i < processedList.Count; i++)
      {
        IHTMLCurrentStyle cs = processedList[i];
        // A property is cleared at its first mismatch and, once empty, is never compared again.
        // For example, sizes 12pt, 12pt and 14pt end as empty.
        if (!string.IsNullOrEmpty(_fontFamilyString) && !string.Equals(_fontFamilyString, cs.fontFamily, StringComparison.OrdinalIgnoreCase))
        {
          _fontFamilyString = string.Empty;
        }
        if (!string.IsNullOrEmpty(_fontSizeString) && !string.Equals(_fontSizeString, GetValidStringValue(cs.fontSize), StringComparison.OrdinalIgnoreCase))
        {
          _fontSizeString = string.Empty;
        }
        if (!string.IsNullOrEmpty(_fontWeightString) && !string.Equals(_fontWeightString, GetValidStringValue(cs.fontWeight), StringComparison.OrdinalIgnoreCase))
        {
          _fontWeightString = string.Empty;
        }
        if (!string.IsNullOrEmpty(_fontStyleString) && !string.Equals(_fontStyleString, cs.fontStyle, StringComparison.OrdinalIgnoreCase))
        {
          _fontStyleString = string.Empty;
        }
        if (!string.IsNullOrEmpty(_textAlignString) && !string.Equals(_textAlignString, cs.textAlign, StringComparison.OrdinalIgnoreCase))
        {
          _textAlignString = string.Empty;
        }
        if (!string.IsNullOrEmpty(_textDecorationString) && !string.Equals(_textDecorationString, cs.textDecoration, StringComparison.OrdinalIgnoreCase))
        {
          _textDecorationString = string.Empty;
        }
        if (!string.IsNullOrEmpty(_colorString) && !string.Equals(_colorString, GetValidStringValue(cs.color), StringComparison.OrdinalIgnoreCase))
        {
          _colorString = string.Empty;
        }
        if (!string.IsNullOrEmpty(_backColorString) && !string.Equals(_backColorString, GetValidStringValue(cs.backgroundColor), StringComparison.OrdinalIgnoreCase))
        {
          _backColorString = string.Empty;
        }
      }
    }

    /// <summary>
    /// Maps null to the empty string and any other value to its ToString form.
    /// </summary>
    private string GetValidStringValue(object o)
    {
      if (o == null)
      {
        return string.Empty;
      }
      return o.ToString();
    }
  }
}
