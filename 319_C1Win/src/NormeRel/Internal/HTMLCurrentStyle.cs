/*
 * Works out the formatting that a selection, or a single node, has in common, reading each value
 * from the rendered document. The range constructor gathers the text nodes of every range and
 * climbs each one to its element. It finds the matching live element by its id attribute and reads
 * that element's computed style. It then blanks any property whose value differs between nodes and
 * keeps only the style names that all nodes share. Anchor, ins and del ancestors set flags that
 * hide an underline or line-through added by the tag itself. ParentStyle builds a style for the
 * parent node on first use.
 */
using C1.Win.NormeRel.Internal.HTML;
using System;
using System.Collections.Generic;
using System.Xml;

namespace C1.Win.NormeRel.Internal
{
  internal sealed class HTMLCurrentStyle
  {
    #region fields
    /// <summary>
    /// Editor whose Design browser document supplies the live elements and their computed styles.
    /// </summary>
    private NormeRel _editor;
    /// <summary>
    /// Node that ParentStyle climbs from; the range constructor moves it past text nodes, the node
    /// constructor takes the node as given.
    /// </summary>
    private XmlNode _scope;
    /// <summary>
    /// Built by ParentStyle on first read and cached; null until then.
    /// </summary>
    private HTMLCurrentStyle _parentStyle;    

    /// <summary>
    /// Property values as strings; an empty string means the value was not found or differs across
    /// the selection.
    /// </summary>
    private string _fontColor;
    private string _backgroundColor;
    private string _fontFamily;
    private string _fontSize;
    private string _fontWeight;
    private string _fontStyle;
    private string _textAlign;
    private string _textDecoration;

    /// <summary>
    /// Becomes true once text is found inside a or ins whose first outer ancestor is not
    /// underlined, so TextDecoration hides that underline.
    /// </summary>
    private bool _underlineOverride;
    private bool _lineThroughOverride;
    private List<string> _styleNames;
    /// <summary>
    /// False until the first element's style names are stored; after that, each further element's
    /// names are intersected with the list.
    /// </summary>
    private bool _styleNamesSeeded;
    #endregion

    #region ctor
    /// <summary>
    /// All strings start empty, so any property that is never resolved reads as empty rather than
    /// null.
    /// </summary>
    private HTMLCurrentStyle( NormeRel editor )
    {
      _editor = editor;
      _parentStyle = null;

      _fontColor = string.Empty;
      _backgroundColor = string.Empty;
      _fontFamily = string.Empty;
      _fontSize = string.Empty;
      _fontWeight = string.Empty;
      _fontStyle = string.Empty;
      _textAlign = string.Empty;
      _textDecoration = string.Empty;
      _styleNames = new List<string>();
    }

    /// <summary>
    /// Builds the common style of every text node covered by the ranges.
    /// </summary>
    internal HTMLCurrentStyle( NormeRel editor, C1TextRange ranges )
      : this( editor )
    {
      _scope = ranges.Node;
      // Climb from a text node to the element that contains it, so Scope names an element.
      while ( Xhtml.XmlNodeHelper.IsTextNode( _scope ) )
      {
        _scope = _scope.ParentNode;
      }

      List<XmlNode> nodeCollection = GetUniqueNodesCollection( ranges );

      // style collection
      List<IHTMLCurrentStyle> stylesCollection = new List<IHTMLCurrentStyle>();

      foreach ( XmlNode node in nodeCollection )
      {
        // Each node adds the computed style of its element, if one is found, and may set the
        // underline or line-through flag.
        ProcessNode( node, stylesCollection );
      }

      // compute values
      ComputeValues( stylesCollection );

      // release styles
      foreach ( IHTMLCurrentStyle iStyle in stylesCollection )
      {
        // Only strings are kept after ComputeValues, so the COM style objects can be released
        // here.
        Common.ReleaseComObject( iStyle );
      }

      // style names
      foreach ( XmlNode node in nodeCollection )
      {
        // Narrows _styleNames to the names that every node's element has.
        ProcessStyleNames( node, _styleNames );
      }
    }

    /// <summary>
    /// Reads one node's style directly; the override flags are never set here, so TextDecoration is
    /// returned as computed. If the node is not an element or has no id, every value stays empty.
    /// </summary>
    internal HTMLCurrentStyle( NormeRel editor, XmlNode node )
      : this( editor )
    {
      _scope = node;

      IHTMLCurrentStyle iStyle = GetCurrentStyle( _scope ); ;
      if ( iStyle != null )
      {
        ComputeValues( iStyle );
        Common.ReleaseComObject( iStyle );
      }
      ProcessStyleNames( _scope, _styleNames );
    }
    #endregion

    #region properties
    public List<string> StyleNames
    {
      get
      {
        return _styleNames;
      }
    }

    public HTMLCurrentStyle ParentStyle
    {
      get
      {
        // The root's ParentNode is null, so ParentStyle returns null there; each level builds its
        // own parent only when asked.
        if ( _parentStyle == null && _scope.ParentNode != null )
        {
          _parentStyle = new HTMLCurrentStyle( _editor, _scope.ParentNode );
        }

        return _parentStyle;
      }
    }

    public XmlNode Scope
    {
      get
      {
        return _scope;
      }
    }
    #endregion

    #region get public property values
    public string FontColor
    {
      get
      {
        return _fontColor;
      }
    }
    public string BackgroundColor
    {
      get
      {
        return _backgroundColor;
      }
    }
    public string FontFamily
    {
      get
      {
        return _fontFamily;
      }
    }

    public string FontSize
    {
      get
      {
        return _fontSize;
      }
    }

    public string FontWeight
    {
      get
      {
        return _fontWeight;
      }
    }

    public string FontStyle
    {
      get
      {
        return _fontStyle;
      }
    }

    public string TextAlign
    {
      get
      {
        return _textAlign;
      }
    }

    /// <summary>
    /// Example: text inside a link whose parent div is not underlined computes "underline" from the
    /// link, the override flag is set, and an empty string is returned.
    /// </summary>
    public string TextDecoration
    {
      get
      {
        if ( _underlineOverride &&
          string.Equals( _textDecoration, "underline", StringComparison.OrdinalIgnoreCase ) )
        {
          return string.Empty;
        }

        if ( _lineThroughOverride &&
          string.Equals( _textDecoration, "line-through", StringComparison.OrdinalIgnoreCase ) )
        {
          return string.Empty;
        }

        return _textDecoration;
      }
    }
    #endregion

    #region implementation
    /// <summary>
    /// For each range, takes the range's scope if it is a text node; otherwise takes the start node
    /// and every node the walk reaches up to the end node, keeping only text nodes.
    /// </summary>
    List<XmlNode> GetUniqueNodesCollection( C1TextRange ranges )
    {
      List<XmlNode> nodeCollection = new List<XmlNode>();

      for ( int rangeIndex = 0; rangeIndex < ranges.Count; rangeIndex++ )
      {
        XmlNode cscope = ranges[rangeIndex].CurrentScope;
        if ( Xhtml.XmlNodeHelper.IsTextNode( cscope ) )
        {
          nodeCollection.Add( cscope );
          continue;
        }

        XmlNode startNode = ranges[rangeIndex].StartPosition.Node;
        if ( Xhtml.XmlNodeHelper.IsTextNode( startNode ) )
        {
          nodeCollection.Add( startNode );
        }

        XmlNode endNode = ranges[rangeIndex].EndPosition.Node;
        // The walk ends when it reaches the end node or runs out of nodes.
        while ( startNode != null && startNode != endNode )
        {
          startNode = Xhtml.XmlNodeHelper.GetNextXmlNode( startNode, endNode, true );
          if ( Xhtml.XmlNodeHelper.IsTextNode( startNode ) )
          {
            nodeCollection.Add( startNode );
          }
        }
      }

      return nodeCollection;
    }

    private bool IsAOrInsNode( XmlNode node )
    {
      return node != null && ( string.Equals( node.Name, "a", StringComparison.OrdinalIgnoreCase ) ||
        string.Equals( node.Name, "ins", StringComparison.OrdinalIgnoreCase ) );
    }

    private bool IsDelNode( XmlNode node )
    {
      return node != null && string.Equals( node.Name, "del", StringComparison.OrdinalIgnoreCase );
    }

    /// <summary>
    /// Once a flag is true it stays true, so later a, ins or del nodes are no longer checked for
    /// that flag.
    /// </summary>
    private void ProcessNode( XmlNode node )
    {
      if ( !_underlineOverride && IsAOrInsNode( node ) )
      {
        // Climb past nested a or ins wrappers to the first ancestor that is neither, whose style
        // shows whether the underline comes from outside.
        while ( IsAOrInsNode( node ) )
        {
          node = node.ParentNode;
        }

        IHTMLCurrentStyle iStyle = GetCurrentStyle( node );
        // A missing style, from no id or no matching element, counts as not underlined.
        _underlineOverride = iStyle == null ||
          !string.Equals( iStyle.textDecoration, "underline", StringComparison.OrdinalIgnoreCase );        
      }
      else if ( !_lineThroughOverride && IsDelNode( node ) )
      {
        while ( IsDelNode( node ) )
        {
          node = node.ParentNode;
        }

        IHTMLCurrentStyle iStyle = GetCurrentStyle( node );
        _lineThroughOverride = iStyle == null ||
          !string.Equals( iStyle.textDecoration, "line-through", StringComparison.OrdinalIgnoreCase );
      }
    }

    /// <summary>
    /// Climbs to the nearest element, then seeds the list or intersects it with that element's
    /// style names.
    /// </summary>
    private void ProcessStyleNames( XmlNode node, List<string> resultCollection )
    {
      while ( node != null && !( node is XmlElement ) )
      {
        node = node.ParentNode;
      }

      if ( node is XmlElement )
      {
        List<string> currentNodesStyles = new List<string>( Xhtml.XmlNodeHelper.GetQualifiedStyleNameCollection( node as XmlElement ) );
        if ( !_styleNamesSeeded )
        {
          _styleNamesSeeded = true;
          resultCollection.AddRange( currentNodesStyles );
        }
        else
        {
          // keep only the styles common to all nodes
          for ( int index = resultCollection.Count - 1; index >= 0; index-- )
          {
            if ( !currentNodesStyles.Contains( resultCollection[index] ) )
            {
              resultCollection.RemoveAt( index );
            }
          }
        }
      }
    }

    /// <summary>
    /// The style is taken from the element around a text node, and the a, ins and del check runs on
    /// that same element.
    /// </summary>
    private void ProcessNode( XmlNode node, List<IHTMLCurrentStyle> resultCollection )
    {
      while ( node != null && Xhtml.XmlNodeHelper.IsTextNode( node ) )
      {
        node = node.ParentNode;
      }

      IHTMLCurrentStyle currentStyle = GetCurrentStyle( node );
      if ( currentStyle != null )
      {
        resultCollection.Add( currentStyle );
      }

      ProcessNode( node );
    }

    /// <summary>
    /// Maps an XML node to its live element through the id attribute. It returns null for a
    /// non-element, a missing or empty id, an element that is not found, or a currentStyle that is
    /// not IHTMLCurrentStyle; the caller must release the result.
    /// </summary>
    private IHTMLCurrentStyle GetCurrentStyle( XmlNode node )
    {
      if ( node == null || !( node is XmlElement ) )
      {
        return null;
      }

      IHTMLCurrentStyle iStyle = null;
      IHTMLDocument3 doc = _editor.Design.Document as IHTMLDocument3;
      XmlAttribute idAttr = node.Attributes["id"];
      if ( idAttr != null && !string.IsNullOrEmpty( idAttr.Value ) && doc != null )
      {
        IHTMLElement element = doc.getElementById( idAttr.Value );
        if ( element != null )
        {
          IHTMLElement2 element2 = element as IHTMLElement2;
          if ( element2 != null )
          {
            object currStyle = element2.currentStyle;
            if ( currStyle != null )
            {
              if ( currStyle is IHTMLCurrentStyle )
              {
                iStyle = currStyle as IHTMLCurrentStyle;
              }
              else
              {
                Common.ReleaseComObject( currStyle );
              }
            }
          }
          Common.ReleaseComObject( element );
        }
      }

      return iStyle;
    }

    /// <summary>
    /// Color, background, size and weight are object values turned into strings by
    /// GetPropertyValue; the other values are strings, with null replaced by empty.
    /// </summary>
    void ComputeValues( IHTMLCurrentStyle iStyle )
    {
      _fontColor = GetPropertyValue( iStyle.color );
      _backgroundColor = GetPropertyValue( iStyle.backgroundColor );
      _fontFamily = iStyle.fontFamily ?? string.Empty;
      _fontSize = GetPropertyValue( iStyle.fontSize );
      _fontWeight = GetPropertyValue( iStyle.fontWeight );
      _fontStyle = iStyle.fontStyle ?? string.Empty;
      _textAlign = iStyle.textAlign ?? string.Empty;
      _textDecoration = iStyle.textDecoration ?? string.Empty;
    }

    /// <summary>
    /// The first style seeds every value; each later style blanks any value it does not match,
    /// ignoring case. A blanked value never comes back, so sizes "12pt", "12pt", "10pt" end as
    /// empty. An empty list leaves every value empty.
    /// </summary>
    void ComputeValues( List<IHTMLCurrentStyle> currentStyleCollection )
    {
      if ( currentStyleCollection.Count <= 0 )
      {
        return;
      }

      ComputeValues( currentStyleCollection[0] );

      for ( int index = 1; index < currentStyleCollection.Count; index++ )
      {
        IHTMLCurrentStyle iStyle = currentStyleCollection[index];

        if ( !string.IsNullOrEmpty( _fontFamily ) &&
          !string.Equals( _fontFamily, iStyle.fontFamily, StringComparison.OrdinalIgnoreCase ) )
        {
          _fontFamily = string.Empty;
        }

        if ( !string.IsNullOrEmpty( _fontSize ) &&
          !string.Equals( _fontSize, GetPropertyValue( iStyle.fontSize ), StringComparison.OrdinalIgnoreCase ) )
        {
          _fontSize = string.Empty;
        }

        if ( !string.IsNullOrEmpty( _fontWeight ) &&
          !string.Equals( _fontWeight, GetPropertyValue( iStyle.fontWeight ), StringComparison.OrdinalIgnoreCase ) )
        {
          _fontWeight = string.Empty;
        }

        if ( !string.IsNullOrEmpty( _fontStyle ) &&
          !string.Equals( _fontStyle, iStyle.fontStyle, StringComparison.OrdinalIgnoreCase ) )
        {
          _fontStyle = string.Empty;
        }

        if ( !string.IsNullOrEmpty( _textAlign ) &&
          !string.Equals( _textAlign, iStyle.textAlign, StringComparison.OrdinalIgnoreCase ) )
        {
          _textAlign = string.Empty;
        }

        if ( !string.IsNullOrEmpty( _textDecoration ) &&
          !string.Equals( _textDecoration, iStyle.textDecoration, StringComparison.OrdinalIgnoreCase ) )
        {
          _textDecoration = string.Empty;
        }

        if ( !string.IsNullOrEmpty( _fontColor ) &&
          !string.Equals( _fontColor, GetPropertyValue( iStyle.color ), StringComparison.OrdinalIgnoreCase ) )
        {
          _fontColor = string.Empty;
        }

        if ( !string.IsNullOrEmpty( _backgroundColor ) &&
          !string.Equals( _backgroundColor, GetPropertyValue( iStyle.backgroundColor ), StringComparison.OrdinalIgnoreCase ) )
        {
          _backgroundColor = string.Empty;
        }
      }
    }

    /// <summary>
    /// Null becomes an empty string; anything else becomes its ToString text.
    /// </summary>
    string GetPropertyValue( object val )
    {
      if ( val == null )
      {
        return string.Empty;
      }

      return val.ToString();
    }

    #endregion

  }
}
