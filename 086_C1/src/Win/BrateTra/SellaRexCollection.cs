/*
 * Holds the grid's named cell styles. A StyleContext creates the native Style objects, StyleList
 * keeps them in order, and a fresh SellaRex wrapper is built on each access. InitializeStyles
 * builds a base style and then one style per SellaRexEnum name; Remove refuses the first 20
 * entries as built in. AttachGrid hooks the context's StyleChanged event to the grid, so style
 * edits reach it. Styles also convert to and from a text form of name{definition} entries
 * separated by tabs.
 */
using System;
namespace C1.Win.BrateTra {
 using System.Drawing;
 using System.Drawing.Design;
 using System.Drawing.Text;
 using System.ComponentModel;
 using System.Windows.Forms;
 using System.Globalization;
 using System.Drawing.Printing;
 using System.Collections;
 using System.Text;
 using C1.Win.BrateTra.Util.Styles;
 using C1.Win.BrateTra.Util;

 [Editor( "C1.Win.BrateTra.Design.GridStyleEditor, C1.Win.BrateTra.4.Design", typeof( UITypeEditor ) ), TypeConverter( "C1.Win.BrateTra.Design.GridStyleConverter, C1.Win.BrateTra.4.Design" )]
 public class SellaRexCollection : ICollection {
  /// <summary>
  /// InitializeStyles must run first, since AttachGrid subscribes to Context and sets Normal's
  /// font.
  /// </summary>
  internal SellaRexCollection( GridCore grid )
  {
   InitializeStyles();
   AttachGrid( grid );
 }
  [ Obsolete( "Please make a change to the control in the designer and rebuild the project." ), EditorBrowsable( EditorBrowsableState.Never ) ]
  public SellaRexCollection( string str ) {
   InitializeStyles();
   ParseString( str );
 }
  internal GridCore Grid;
  internal StyleContext Context;
  internal System.Collections.ArrayList StyleList;
  /// <summary>
  /// The ICollection members delegate to StyleList, and enumeration yields new SellaRex wrappers
  /// over its native styles.
  /// </summary>
  bool ICollection.IsSynchronized
  {
   get
   {
    return StyleList.IsSynchronized ;
   }
 }
  object ICollection.SyncRoot
  {
   get
   {
    return StyleList.SyncRoot ;
   }
 }
  void ICollection.CopyTo( Array array, int index ) {
   StyleList.CopyTo( array, index );
 }
  IEnumerator IEnumerable.GetEnumerator() {
   return new SellaRexEnumerator(StyleList);
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.Normal", "Gets the default style used to paint scrollable cells." ) ]
  public SellaRex Normal
  {
   get
   {
    return this[ SellaRexEnum.Normal ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.Alternate", "Gets the style used to paint scrollable cells in alternate rows." ) ]
  public SellaRex Alternate
  {
   get
   {
    return this[ SellaRexEnum.Alternate ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.Fixed", "Gets the style used to paint fixed cells." ) ]
  public SellaRex Fixed
  {
   get
   {
    return this[ SellaRexEnum.Fixed ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.SelectedColumnHeader", "Gets the style used to paint selected column headers." ) ]
  public SellaRex SelectedColumnHeader
  {
   get
   {
    return this[ SellaRexEnum.SelectedColumnHeader ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.SelectedRowHeader", "Gets the style used to paint selected column headers." ) ]
  public SellaRex SelectedRowHeader
  {
   get
   {
    return this[ SellaRexEnum.SelectedRowHeader ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.Highlight", "Gets the style used to paint highlighted selected cells." ) ]
  public SellaRex Highlight
  {
   get
   {
    return this[ SellaRexEnum.Highlight ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.Focus", "Gets the style used to paint the current cell when the control has focus." ) ]
  public SellaRex Focus
  {
   get
   {
    return this[ SellaRexEnum.Focus ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.Editor", "Gets the style used to paint the cell being edited." ) ]
  public SellaRex Editor
  {
   get
   {
    return this[ SellaRexEnum.Editor ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.Search", "Gets the style used to paint the cell selected while auto-searching." ) ]
  public SellaRex Search
  {
   get
   {
    return this[ SellaRexEnum.Search ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.Frozen", "Gets the style used to paint frozen cells." ) ]
  public SellaRex Frozen
  {
   get
   {
    return this[ SellaRexEnum.Frozen ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.NewRow", "Gets the style used to paint cells in the new row at the bottom of the grid." ) ]
  public SellaRex NewRow
  {
   get
   {
    return this[ SellaRexEnum.NewRow ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.EmptyArea", "The BackColor and CellBorder.Color properties of this style are used to paint the empty area of the grid." ) ]
  public SellaRex EmptyArea
  {
   get
   {
    return this[ SellaRexEnum.EmptyArea ];
   }
 }
  [ C1.Win.Localization.C1Description( typeof( C1.Win.BrateTra.RuntimeStrings ), "CSC.FilterEditor", "Gets the style used to paint the filter editor." ) ]
  public SellaRex FilterEditor
  {
   get
   {
    return this[ SellaRexEnum.FilterEditor ];
   }
 }
  public SellaRex this[ int index ] {
   get
   {
    // Each access wraps the shared native Style in a new SellaRex, so instances differ but edits
    // reach the same style.
    return new SellaRex( (Style) StyleList[index] );
   }
 }
  /// <summary>
  /// Casting to int relies on StyleList positions matching the enum member values, which
  /// InitializeStyles sets up.
  /// </summary>
  public SellaRex this[ SellaRexEnum index ] {
   get
   {
    return this[ (int ) index ];
   }
 }
  public SellaRex this[ string name ] {
   get
   {
    // The lookup ignores case under the current culture; an unknown name returns null rather than
    // throwing.
    int index = this.FindStyleIndex( name );
    if ( index < 0 )
     return null;
    else
     return new SellaRex( Context.FindStyle( name ) );
   }
 }
  [ Browsable( false ) ]
  public int Count {
   get
   {
    return StyleList.Count;
   }
 }
  /// <summary>
  /// A null or empty name gives an unnamed style parented to Normal that is not put in the list. An
  /// existing name, in any case, returns that style unchanged and ignores basedOn. A new style
  /// takes Normal as its parent and gets a one-time copy of basedOn's own attributes.
  /// </summary>
  public SellaRex Add( string name, SellaRex basedOn ) {
   if( name == null || name.Length == 0)
    return new SellaRex( this.CreateUnnamedStyle() );
   int index = this.FindStyleIndex( name );
   if ( index >= 0 )
    return this[ index ];
   // Braces are rejected because the text form uses them to delimit each definition.
   if( !IsValidStyleName( name ) )
    throw new System.ArgumentException( RuntimeStrings.Errors.InvalidStyleName );
   Style style = Context.CreateStyle( name, Normal.nativeStyle );
   StyleList.Add( style );
   if( basedOn != null ) {
    foreach( object key in basedOn.nativeStyle.attributes.Keys )
    {
     object value = basedOn.nativeStyle.attributes[ key ];
     // Margins values are cloned so the new style and basedOn do not share one Margins object.
     if( value is System.Drawing.Printing.Margins )
      value = ((System.Drawing.Printing.Margins)value).Clone();
     style.attributes.Add( key, value );
    }
   }
   return new SellaRex( style );
 }
  public SellaRex Add( string name, string basedOn ) {
   // An unknown basedOn name gives null here, so the new style gets only Normal as its parent.
   return this.Add( name, this[ basedOn ] );
 }
  public SellaRex Add( string name ) {
   return this.Add( name, null as SellaRex );
 }
  public void Remove( int index ) {
   // Indices below 20 are built-in styles and throw. Before removal, every row, column and cell
   // that points to this style is reset to null, and later styles then shift down one index.
   int builtinCount = 20;
   if ( index < builtinCount )
    throw new System.IndexOutOfRangeException( RuntimeStrings.Errors.CannotRemoveBuiltinStyle );
   Style style = (Style)StyleList[index];
   int row = 0;
   for( ; row < this.Grid.Rows.Count; row++ ) {
    if ( (Style) this.Grid.Rows[ row ].style == style )
     this.Grid.Rows[ row ].style = null;
   }
   int col = 0;
   for( ; col < this.Grid.Columns.Count; col++ ) {
    if ( (Style) this.Grid.Columns[ col ].style == style )
     this.Grid.Columns[ col ].style = null;
   }
   row = 0;
   for( ; row < this.Grid.Rows.Count; row++ ) {
    col = 0;
    for ( ; col < this.Grid.Columns.Count; col++ ) {
     if( this.Grid.GetCellOwnStyle( row, col ) == style )
      this.Grid.SetSellaRex( row, col, (Style) null );
    }
   }
   this.Context.RemoveStyle((Style)StyleList[index]);
   this.StyleList.RemoveAt(index);
 }
  public void Remove( string name ) {
   int index = this.FindStyleIndex( name );
   if ( index < 0 )
    throw new System.IndexOutOfRangeException( RuntimeStrings.Errors.StyleNotFound );
   Remove( index );
 }
  public void Remove( SellaRex style ) {
   int index = IndexOf( style );
   if ( index < 0 )
    throw new System.IndexOutOfRangeException( RuntimeStrings.Errors.StyleNotFound );
   Remove( index );
 }
  /// <summary>
  /// Detaching first unhooks StyleChanged from the old Context. The rebuilt context is then hooked
  /// and the grid repainted, discarding custom styles and any changes to built-in ones.
  /// </summary>
  public void Clear() {
   GridCore grid = Grid;
   this.AttachGrid( null );
   this.InitializeStyles();
   this.AttachGrid( grid );
 }
  public void ClearUnused() {
   // Marks every native style used by a row, a column (normal or fixed) or a cell. Of the rest,
   // only styles whose names start with '{' are removed from the context's StyleTable; unused
   // styles with other names stay.
   System.Collections.Hashtable used = new System.Collections.Hashtable();
   foreach( Row row in this.Grid.Rows ) {
    if ( row.Style != null ) {
     used[ row.Style.nativeStyle ] = true;
    }
    if ( row.StyleFixed != null ) {
     used[ row.StyleFixed.nativeStyle ] = true;
    }
   }

   foreach( Column column in this.Grid.Columns ) {
    if ( column.Style != null ) {
     used[ column.Style.nativeStyle ] = true;
    }
    if ( column.StyleFixed != null ) {
     used[ column.StyleFixed.nativeStyle ] = true;
    }
   }
   {
    int r, c;
    for ( r = 0; r < this.Grid.Rows.Count; r++ )
     for ( c = 0; c < this.Grid.Columns.Count; c++ ) {
      Style sellaRex = this.Grid.GetCellOwnStyle( r, c );
      if ( sellaRex != null )
       used[ sellaRex ] = true;
     }
   }
   {
    System.Collections.ICollection styles = this.Context.GetStyles();
    {
     // Loops over a copied array rather than the live collection while entries are removed from
     // StyleTable.
     C1.Win.BrateTra.Util.Styles.Style[] styleArray = new Style[styles.Count];
     this.Context.GetStyles().CopyTo( styleArray, 0 );
     foreach ( Style style in styleArray ) {
      if( !used.Contains( style ) ) {

       string name = style.GetName();

       if( name.StartsWith( "{" ) ) {
        this.Context.StyleTable.Remove( name );
       }
      }
     }
     this.Grid.NotifyChangedType( GridChangedTypeEnum.RepaintGrid );
    }
   }
 }
  public bool Contains( string name ) {
   return this.FindStyleIndex( name ) >= 0;
 }
  /// <summary>
  /// Compares native styles, so any wrapper around the same style matches; returns -1 if absent.
  /// </summary>
  public int IndexOf( SellaRex style ) {
   return this.StyleList.IndexOf( style.nativeStyle );
 }
  public string BuildString( bool includeEmpty ) {
   return this.BuildStyleString( includeEmpty, false );
 }
  /// <summary>
  /// customOnly skips the first 20 built-in entries. Unnamed styles are always skipped, and with
  /// includeEmpty false so are styles with an empty definition. A style named Red with definition X
  /// adds Red{X} and a tab.
  /// </summary>
  internal string BuildStyleString( bool includeEmpty, bool customOnly ) {
   System.Text.StringBuilder builder = new System.Text.StringBuilder();
   for( int index = ( customOnly ? 20 : 0 ); index < this.Count; index++ ) {
    string name = this[ index ].Name;
    if( name != null && name.Length > 0 ) {
     string definition = this[ index ].BuildString();
     if ( includeEmpty || definition.Length > 0 ) {
      builder.Append( name + "{" + definition + "}\t" );
     }
    }
   }
   return builder.ToString();
 }
  /// <summary>
  /// Consumes name{definition} pairs from left to right until no braces remain. 'A{x}\tB{y}' yields
  /// A with x, then B with y, the tab trimmed from the name. Each style is cleared before parsing,
  /// so attributes missing from the text are reset.
  /// </summary>
  public bool ParseString( string styleDef ) {
   while ( true ) {
    int open = styleDef.IndexOf( '{' ), close = styleDef.IndexOf( '}' );
    if ( open < 0 || close < 0 ) break;
    string name = styleDef.Substring( 0, open).Trim();
    string definition = styleDef.Substring( open + 1, close - open - 1 ).Trim();
    // When the list check misses, Add still returns an existing style of the same name instead of
    // making a second one.
    SellaRex style = this.StyleList.Contains( name ) ? this[ name ] : this.Add( name );
    style.Clear();
    style.ParseString( definition );
    styleDef = styleDef.Substring( close + 1 );
   }
   return true;
 }
  internal int FindStyleIndex( string name ) {
   // Returns the first case-insensitive match, or -1.
   for( int index = 0; index < this.StyleList.Count; index++ ) {
    C1.Win.BrateTra.Util.Styles.Style style = (Style)this.StyleList[index];
    if( string.Compare( name, style.GetName(), true, CultureInfo.CurrentCulture ) == 0 )
     return index;
   }
   return -1;
 }
  internal Style CreateUnnamedStyle() {
   return this.Context.CreateStyle( null, this.Normal.nativeStyle );
 }
  internal void InitializeStyles() {
   this.Context = new C1.Win.BrateTra.Util.Styles.StyleContext();
   this.StyleList = new ArrayList();
   // Sets default values on the context's base style before any named style is created.
   Style style = this.Context.GetBaseStyle();
   style.SetAttribute( "BackColor", SystemBrushes.Window );
   style.SetAttribute( "ForeColor", SystemBrushes.WindowText );
   style.SetAttribute( "Opaque", true );
   style.SetAttribute( "Font", System.Windows.Forms.Control.DefaultFont );
   style.SetAttribute( "Trimming", StringTrimming.None );
   style.SetAttribute( "Wrap", false );
   style.SetAttribute( "Margins", new Margins( 0, 0, 0, 0 ) );
   style.SetAttribute( "Padding", new Margins( 1, 1, 1, 1 ) );
   style.SetAttribute( "AlignHorz", C1.Win.BrateTra.Util.Styles.HorzAlignKind.General );
   style.SetAttribute( "AlignVert", C1.Win.BrateTra.Util.Styles.VertAlignKind.Center );
   style.SetAttribute( "AlignImage", C1.Win.BrateTra.Util.Styles.ImageAlignKind.LeftCenter );
   style.SetAttribute( "Spacing", (int) 2 );
   style.SetAttribute( "Border", new BorderInfo( SystemBrushes.Control, 0, 1, 0, 1 ) );
   style.SetAttribute( "DataType", null );
   style.SetAttribute( "Format", string.Empty );
   style.SetAttribute( "EditMask", string.Empty );
   style.SetAttribute( "ComboList", string.Empty );
   style.SetAttribute( "ImageMap", null );
   style.SetAttribute( "DataMap", null );
   style.SetAttribute( "Editor", null );
   style.SetAttribute( "UserData", null );
   Style parent = null;
   // GetNames returns the names in value order, so list index equals member value when values run
   // from 0 without gaps. The first style created becomes the parent of every later one.
   foreach( String name in Enum.GetNames( typeof( SellaRexEnum ) ) ) {
    style = this.Context.CreateStyle( name, parent );
    this.StyleList.Add( style );
    if( parent == null ) parent = style;
   }
   this.ApplyDefaultAppearance();
 }
  internal void ApplyDefaultAppearance() {
   this.Fixed.BackColor = SystemColors.Control;
   this.Fixed.ForeColor = SystemColors.ControlText;
   this.Fixed.Border.Style = BorderStyleEnum.Flat;
   this.Fixed.Border.Width = 1;
   this.Fixed.Border.Color = SystemColors.ControlDark;
   this.Fixed.BackgroundImageLayout = ImageAlignEnum.Hide;

   this.Highlight.BackColor = SystemColors.Highlight;
   this.Highlight.ForeColor = SystemColors.HighlightText;

   this.Search.BackColor = SystemColors.Highlight;
   this.Search.ForeColor = SystemColors.HighlightText;

   this.Frozen.BackColor = System.Drawing.Color.Beige;

   this.EmptyArea.BackColor = SystemColors.AppWorkspace;
   this.EmptyArea.Border.Style = BorderStyleEnum.Flat;
   this.EmptyArea.Border.Width = 1;
   this.EmptyArea.Border.Color = SystemColors.ControlDarkDark;

   // The subtotal loop relies on Subtotal0 through Subtotal5 having consecutive values.
   SellaRex style = this[ SellaRexEnum.GrandTotal ];
   style.BackColor = System.Drawing.Color.Black;
   style.ForeColor = System.Drawing.Color.White;
   for( int index = (int) SellaRexEnum.Subtotal0; index <= (int) SellaRexEnum.Subtotal5; index++ ) {
    style = this[ index ];
    style.BackColor = SystemColors.ControlDarkDark;
    style.ForeColor = System.Drawing.Color.White;
   }
   this.NewRow.ForeColor = SystemColors.GrayText;
 }
  internal void AttachGrid( GridCore grid ) {
   // The previous grid is unhooked before the switch, so a detached grid gets no further style
   // events.
   if ( this.Grid != null && this.Context != null ) {
    this.Context.StyleChanged -= new StyleChangedEvent( this.Grid.OnStyleChanged );
   }
   this.Grid = grid;
   if ( this.Grid != null && this.Context != null ) {
    this.Context.StyleChanged += new StyleChangedEvent( this.Grid.OnStyleChanged );
    this.Grid.NotifyChangedType( GridChangedTypeEnum.RepaintGrid );
    // Normal takes the owner control's font when there is an owner.
    if ( this.Grid.Owner != null ) {
     this.Normal.Font = this.Grid.Owner.Font;

    }
   }
 }
  /// <summary>
  /// Names must be non-empty and free of braces, which would break the text form parsed by
  /// ParseString.
  /// </summary>
  internal static bool IsValidStyleName( string name ) {
   return name.Length > 0 && name.IndexOfAny( InvalidChars ) < 0 ;
 }
  static char[] InvalidChars = new char[]{'{', '}'};
 }
}
