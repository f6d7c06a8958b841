namespace C1.Win.NormeRel
{
	using System;
	using System.Xml;
	using System.ComponentModel;
	using System.Collections.Generic;
	using Internal;
	using Internal.HTML;

	/// <summary>
	/// Represents a text range
	/// </summary>
	public class C1TextRange
	{
		internal NormeRel Editor;
		private C1TextPointer m_start, m_end;
		private	List<TextRangeStyler> m_zones = new List<TextRangeStyler>();

		/// <summary>
		/// Constructor
		/// </summary>
		internal C1TextRange( NormeRel editor )
		{      
			Editor = editor;
			m_start = new C1TextPointer ( Editor, this );
			m_end   = new C1TextPointer ( Editor, this );
		}

		internal void AddSegment ( TextRangeStyler zone )
		{
			m_zones.Add( zone );
			UpdateStartEnd();
		}

		internal int Count
		{
			get
			{
				return m_zones.Count;
			}
		}

		internal TextRangeStyler this[ int i ]
		{
			get
			{
				return m_zones[ i ];
			}
		}

		internal void ClearSegments()
		{
			m_zones.Clear();
			UpdateStartEnd();
		}

		internal void RemoveSegment( int i, bool update )
		{
			m_zones.RemoveAt( i );
			if ( update )
				UpdateStartEnd();
		}

		/// <summary>
		/// Representes Start pointer of the TextRange
		/// </summary>
		public C1TextPointer Start
		{
			get
			{
				return m_start;
			}
		}

		/// <summary>
		/// Represents End pointer of the TextRange
		/// </summary>
		public C1TextPointer End
		{
			get
			{
				return m_end;
			}
		}

		/// <summary>
		/// Get/Set plain text of TextRange
		/// </summary>
		public string Text
		{
			get
			{
				// Zone texts are joined with one space each; the trailing space is cut off, so two
				// zones "ab" and "cd" give "ab cd".
				string s = "";
				foreach ( TextRangeStyler zone in m_zones )
					s += zone.Text + " ";

				if ( s != "" )
					return s.Substring( 0, s.Length-1 );

				return "";
			}
			set
			{
				// Setting text only works on a single-zone range; multi-zone ranges ignore the
				// assignment.
				if ( m_zones.Count == 1 )
				{
					m_zones[ 0 ].Text = value;
					UpdateStartEnd();
				}
			}
		}

		/// <summary>
		/// Xml text of the range
		/// </summary>
		public string XmlText
		{
			get
			{
				string s = "";
				foreach ( TextRangeStyler zone in m_zones )
				{
					s += zone.GetSelectedHtml();
				}
				return s;
			}
			set
			{
				if ( Count == 1 )
				{
					m_zones[ 0 ].SetSelectedHtml( value );
					UpdateStartEnd();
				}
			}
		}

		/// <summary>
		/// Represents node element that contains the range.
		/// </summary>
		public XmlNode Node
		{
			get
			{
				XmlNode node = null;

				// With several zones, the result is the deepest node shared by every zone's
				// ancestor chain below body.
				if ( m_zones.Count == 1 )
					node = GetMergableNode( m_zones[ 0 ] );
				else
				{
					List<Stack<XmlNode>> lst = new List<Stack<XmlNode>>();
					XmlNode top = null;

					foreach ( TextRangeStyler zone in m_zones )
					{
						XmlNode command = GetMergableNode( zone );

						if ( command != null )
						{
							// Each stack holds the ancestors from the zone's node up to but not
							// including body, so Pop returns the topmost ancestor first.
							Stack<XmlNode> st = new Stack<XmlNode>();
							while ( command != null && 
								string.Compare ( command.Name, "body", true ) != 0 )
							{
								st.Push( command );
								command = command.ParentNode;
							}

							if ( lst.Count == 0 )
								top = command;
							lst.Add( st );
						}
					}

					// Starts from where the first zone's chain stops (body), so at least that level
					// is returned when the zones share nothing deeper.
					node = top;

					while ( lst.Count > 0 && lst[ 0 ].Count > 0 )
					{
						XmlNode parentCommand = lst[ 0 ].Pop();
						bool commandBreaked = false;

						for ( int i = 1; i < lst.Count; i++ )
						{
							// A shorter chain yields null here, which counts as a mismatch and
							// ends the comparison.
							XmlNode command = lst[ i ].Count > 0 ? lst[ i ].Pop() : null;
							if ( parentCommand != command )
							{
								commandBreaked = true;
								break;
							}
						}

						if ( commandBreaked )
							break;

						node = parentCommand;
					}
				}

				return node;
			}
		}

		#region Public members

		/// <summary>
		/// Clones TextRange
		/// </summary>
		/// <returns>cloned object</returns>
		public C1TextRange Clone()
		{
			C1TextRange range = new C1TextRange( Editor );

			foreach ( TextRangeStyler zone in m_zones )
			{
				TextRangeStyler newZone = new TextRangeStyler(
					Editor, 
					new C1TextPointer ( Editor, zone.StartPointer() ),
					new C1TextPointer ( Editor, zone.EndPointer() ) );

				newZone.NormalizePointers();
				range.AddSegment( newZone );
			}

			return range;
		}

		/// <summary>
		/// Removes spaces from ends of TextRange
		/// </summary>
		public void Trim()
		{
			if ( Count != 1 )
				return;

			m_zones[ 0 ].TrimSelection();
			UpdateStartEnd();
		}

		/// <summary>
		/// Normalizes the pointers of the range
		/// </summary>
		public void Normalize()
		{
			foreach ( TextRangeStyler zone in m_zones )
				zone.NormalizePointers();

			UpdateStartEnd();
		}

		public void Select()
		{
			if ( Count == 1 )
				m_zones[ 0 ].SelectInEditor();
		}

		/// <summary>
		/// Moves range to offset inside text stream and 
		/// sets its length as length chars. For example:
		/// let text stream is "0123456789ABC", then 
		/// Range.Move( 6, 3 ); Range.Text -> "678"
		/// </summary>
		/// <param name="offset">offset into editor's stream</param>
		/// <param name="length">new length</param>
		public void Move( int offset, int length )
		{
			Start.Move( MoveUnit.Character, offset );
			End.MoveTo( Start );
			End.Move( MoveUnit.Character, length );
			UpdateStartEnd();
		}

		public void MoveTo( XmlNode node )
		{
			// Every zone after the first is dropped so the range becomes a single zone around the
			// node; an empty range throws on the next line.
			while ( m_zones.Count > 1 )
				m_zones.RemoveAt ( m_zones.Count - 1 );

			m_zones[ 0 ].SelectNode( node );

			UpdateStartEnd();
		}

		/// <summary>
		/// Removes all style tags
		/// </summary>
		public void ClearFormatting()
		{
			// When a transaction is already open the changes join it, and this method neither
			// commits nor rolls back.
			bool undoExists = Editor.HasOpenTransaction();

			if ( !undoExists )
				Editor.BeginTransaction ( StringResources.ClearFormattingTransaction );

			try
			{
				foreach ( TextRangeStyler zone in m_zones )
					zone.ClearAllStyles();

				if ( !undoExists )
					Editor.CommitTransaction();

				UpdateStartEnd();
			}
			catch
			{
				if ( !undoExists )
					Editor.RollbackTransaction();

				throw;
			}
		}

		/// <summary>
		/// Applies specified tag
		/// </summary>
		/// <param name="tagName">tagName</param>
		public void ApplyTag( string tagName )
		{
			Apply( tagName, (IDictionary<string, string>)null, C1StyleType.Any );
		}

		/// <summary>
		/// Applies specified CSS class
		/// </summary>
		/// <param name="className">CSS class name</param>
		public void ApplyClass( string className )
		{
			ApplyClass( className, C1StyleType.Any );
		}

		public void ApplyClass( string className, C1StyleType type )
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add( "class", className );

			Apply( null, dict, type );
		}

		/// <summary>
		/// Applies CSS properties for entire selection
		/// </summary>
		/// <param name="propertyName">property name</param>
		/// <param name="propertyValue">property value</param>
		public void ApplyStyle( string propertyName, string propertyValue )
		{
			ApplyStyle( propertyName, propertyValue, C1StyleType.Any );
		}

		public void ApplyStyle( string propertyName, string propertyValue, C1StyleType type )
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add( "style", propertyName + ":" + propertyValue );

			Apply( null, dict, type );
		}

		/// <summary>
		/// Removes specified tag
		/// </summary>
		/// <param name="tagName">tagName</param>
		public void RemoveTag( string tagName )
		{
			Remove( tagName, (IApplyStyleBehaviour)null );
		}

		/// <summary>
		/// Removes specified CSS class
		/// </summary>
		/// <param name="className">class name</param>
		public void RemoveClass( string className )
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add( "class", className );

			Remove( dict, null );
		}

		/// <summary>
		/// Removes specified CSS 
		/// </summary>
		/// <param name="propertyName">property name</param>
		/// <param name="propertyValue">property value</param>
		public void RemoveStyle( string propertyName, string propertyValue )
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add( "style", propertyName + ":" + propertyValue );

			Remove( dict, null );
		}

		/// <summary>
		/// Gest whether specified tags are applied to all text
		/// in range
		/// </summary>
		/// <param name="tagName">tagName</param>
		/// <returns>true if applied to all parts of selection, otherwise false</returns>
		public bool IsTagApplied( string tagName )
		{
			bool applied = true;

			foreach ( TextRangeStyler zone in m_zones )
				applied &= zone.IsElementApplied( tagName );

			return applied;
		}

		/// <summary>
		/// Gets whether class is applied to all text in range
		/// </summary>
		/// <param name="className">class name to check for</param>
		/// <returns>true is specified class name was applied to all parts
		/// of selection, otherwise false</returns>
		public bool IsClassApplied( string className )
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			dict.Add( "class", className );

			bool applied = true;

			foreach ( TextRangeStyler zone in m_zones )
				applied &= zone.IsAttributesApplied( dict );

			return applied;
		}

		/// <summary>
		/// Gets whether property is applied to all text in range
		/// </summary>
		/// <param name="propertyName">property name to check for</param>
		/// <returns>true is specified property name was applied to all parts
		/// of selection, otherwise false</returns>
		public bool IsStyleApplied( string propertyName )
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			// A property name with a trailing colon asks whether the property is set at all, with
			// any value.
			dict.Add( "style", propertyName + ":" );

			bool applied = true;

			foreach ( TextRangeStyler zone in m_zones )
				applied &= zone.IsAttributesApplied( dict );

			return applied;
		}

		/// <summary>
		/// Gets specified style value from range.
		/// </summary>
		/// <param name="propertyName">style name</param>
		/// <returns>style value if it is same for entire 
		/// selection, otherwise null</returns>
		public string GetStyleValue( string propertyName )
		{
			return GetStyleValue( propertyName, C1StyleType.Any );
		}

		/// <summary>
		/// Gets specified style value
		/// </summary>
		/// <param name="propertyName">style name</param>
		public string GetStyleValue( string propertyName, C1StyleType type )
		{
			string result = null;
			bool first = true;

			// The value is returned only if every zone reports the same value, compared without
			// regard to case; any mismatch gives null, and an empty range also gives null.
			foreach ( TextRangeStyler zone in m_zones )
			{
				string styleValue = zone.ReadStyleValue( propertyName, type );			
				if ( first )
				{
					result = styleValue;
					first = false;
				}
				else if ( string.Compare( result, styleValue, true ) != 0 )
				{
					return null;
				}			
			}	
			
			return result;
		}

		/// <summary>
		/// Sets XmlElement for text range;
		/// </summary>
		/// <param name="element">XmlElement to set</param>
		public void SetXmlElement( XmlElement element )
		{
			if ( Count == 1 )
				m_zones[ 0 ].WrapWithElement( element );

			UpdateStartEnd();
		}
		#endregion

		#region IQueryStyle members
		public List<XmlNode> GetTags( C1StyleType type, bool includePartialNodes )
		{
			List<XmlNode> id = new List<XmlNode>();

			foreach(TextRangeStyler zone in m_zones )
			{
				List<XmlNode> node = zone.GetStyledNodes( type, includePartialNodes );

				id.AddRange( node );
			}
			return id;
		}
		#endregion

		#region Private members
		/// <summary>
		/// Gets node for merging
		/// </summary>
		private XmlNode GetMergableNode( TextRangeStyler zone )
		{
			XmlNode node = null;

			if ( zone != null )
			{
				zone.NormalizePointers();

				// When the zone spans exactly one node, that node is used; otherwise the zone's
				// common ancestor is used.
				if ( zone.StartPointer().RightNode != null && zone.EndPointer().LeftNode != null && 
					zone.StartPointer().RightNode == zone.EndPointer().LeftNode )
				{
					node = zone.StartPointer().RightNode;
				}
				else
					node = zone.GetCommonAncestor();
			}

			return node;
		}

		/// <summary>
		/// Keeps Start at the first zone's start and End at the last zone's end; with no zones both
		/// pointers are cleared.
		/// </summary>
		private void UpdateStartEnd()
		{
			if ( m_zones.Count > 0 )
			{
				if ( m_zones[ 0 ].StartPointer() != null )
					m_start.MoveTo( m_zones[ 0 ].StartPointer() );
				if ( m_zones[ m_zones.Count - 1 ].EndPointer() != null )
					m_end.MoveTo( m_zones[ m_zones.Count - 1 ].EndPointer() );
			}
			else
			{
				m_start.ClearPosition();
				m_end.ClearPosition();
			}
		}

		internal static C1TextRange FromSelection ( NormeRel editor, 
			IHTMLDocument2 doc, XmlDocument xmlDoc, bool saveSelection )
		{
			C1TextRange range = new C1TextRange( editor );

			// With saveSelection the range is built from the caret alone instead of the browser
			// selection.
			if ( saveSelection == true )
			{
				range.AddSegment ( 
					TextRangeStyler.FromCaret( editor, doc, xmlDoc ) );
			}
			else
			{
				IHTMLSelectionObject selObject
					= (IHTMLSelectionObject)doc.selection;
				IHTMLSelectionObject2 selObject2
					= doc.selection as IHTMLSelectionObject2;

				// Control selections, or selections that cannot give a range collection, produce a
				// single zone.
				if ( string.Equals ( selObject.EventType, "Control", 
					StringComparison.OrdinalIgnoreCase ) || selObject2 == null )
				{
					range.AddSegment ( 
						TextRangeStyler.FromHtmlSelection( editor, doc, xmlDoc ) );
				}
				else
				{
					IHTMLTxtRange ptr = ComHelper.CreateRange( doc );
					IHTMLTxtRangeCollection htmlRanges = (IHTMLTxtRangeCollection)selObject2.createRangeCollection();

					TextRangeStyler prevZone = null;
					IMarkupPointer markupPtr = null;
					IMarkupServices doc2 = doc as IMarkupServices;
					doc2.CreateMarkupPointer( out markupPtr );

					bool firstRun = true;

					foreach ( IHTMLTxtRange htmlRange in htmlRanges )
					{ 
						C1TextPointer startPointer = null;
						C1TextPointer endPointer = null;

						// get start and end pointers from Html range
						IMarkupPointer ptrStart;
						doc2.CreateMarkupPointer( out ptrStart );
						IMarkupPointer ptrEnd;
						doc2.CreateMarkupPointer( out ptrEnd );
						doc2.MovePointersToRange( htmlRange, ptrStart, ptrEnd );
						ComHelper.ReleaseComObject( htmlRange );

						bool emptyZone = false;

						// A zone is treated as empty when there is no HTML between the previous
						// zone's end and this zone's start, so it is merged into the previous zone
						// instead of becoming a new one.
						if ( !firstRun )
						{
							// comapare HTML selection offset with the previous selection end
							// to indentify whether zone is empty
							doc2.MoveRangeToPointers( markupPtr, ptrStart, ptr );
							emptyZone = string.IsNullOrEmpty( ptr.htmlText );
						}
						else
							firstRun = false;

						// The running pointer now holds this zone's end, to be compared with the
						// start of the next zone.
						markupPtr.MoveToPointer( ptrEnd );

						startPointer = C1TextPointer.FromMarkupPointer( editor, ptrStart, xmlDoc );

						bool isEqual;
						ptrStart.IsEqualTo ( ptrEnd, out isEqual );

						// A collapsed HTML range gets an end pointer copied from the start pointer
						// rather than converted separately.
						if ( isEqual )
						{
							endPointer = new C1TextPointer ( editor,
								startPointer );
						}
						else
						{
							endPointer = C1TextPointer.FromMarkupPointer( editor, ptrEnd, xmlDoc );
						}

						// Uses the pointer equality operator: positions equal but objects
						// different, so the end is moved onto the start.
						if ( startPointer == endPointer && !ReferenceEquals( startPointer, endPointer ) )
						{
							endPointer.MoveTo( startPointer );
						}

						// The markup pointers are released as soon as they have been converted.
						ComHelper.ReleaseComObject( ptrStart );
						ComHelper.ReleaseComObject( ptrEnd );

						if ( emptyZone )
						{
							// prevZone is set whenever a zone is added; the first range never sets
							// emptyZone.
							prevZone.EndPointer().MoveTo( endPointer );
						}
						else
						{
							TextRangeStyler zone = null;

							if ( startPointer != null && endPointer != null )
							{
								zone = new TextRangeStyler ( editor, 
									startPointer, endPointer );

								range.AddSegment ( zone );
								prevZone = zone;
							}
						}
					}

					ComHelper.ReleaseComObject( markupPtr );
					ComHelper.ReleaseComObject( ptr );
				}
			}

			return range;
		}

		internal XmlNode FindNode( DialogItems node )
		{
			foreach ( TextRangeStyler zone in m_zones )
			{
				XmlNode returnValue = zone.FindFirstNodeNamed( node );
				
				if ( returnValue != null )
					return returnValue;
			}

			return null;
		}

		internal void Apply( string tagName, 
			IDictionary<string, string> styleList, IApplyStyleBehaviour behaviour )
		{
			// The transaction is committed only if every zone was styled; an exception rolls it
			// back. Either way Start and End are updated.
			bool committed = false, undoOpen = Editor.HasOpenTransaction();
			try
			{
				if ( !undoOpen )
					Editor.BeginTransaction ( StringResources.ConvertStyleTransaction );

				foreach ( TextRangeStyler zone in m_zones )
					zone.ApplyElementAttributes( tagName, styleList, behaviour );

				committed = true;
			}
			finally
			{
				if ( !undoOpen )
				{
					if ( committed )
						Editor.CommitTransaction();
					else
						Editor.RollbackTransaction();
				}

				UpdateStartEnd();
			}
		}

		internal void Apply( string tagName, 
			IDictionary<string, string> styleList, C1StyleType type )
		{
			bool committed = false, undoOpen = Editor.HasOpenTransaction();
			try
			{
				if ( !undoOpen )
					Editor.BeginTransaction ( StringResources.ConvertStyleTransaction );

				foreach ( TextRangeStyler zone in m_zones )
					zone.ApplyStyle( tagName, styleList, type );

				committed = true;
			}
			finally
			{
				if ( !undoOpen )
				{
					if ( committed )
						Editor.CommitTransaction();
					else
						Editor.RollbackTransaction();
				}

				UpdateStartEnd();
			}
		}

		internal void Remove( string tagName, IApplyStyleBehaviour behaviour )
		{
			bool committed = false, undoOpen = Editor.HasOpenTransaction();

			try
			{
				if ( !undoOpen )
					Editor.BeginTransaction ( StringResources.RemoveStyleTransaction );

				foreach ( TextRangeStyler zone in m_zones )
					zone.ApplyElementWithBehaviour( tagName, behaviour );

				committed = true;
			}
			finally
			{
				if ( !undoOpen )
				{
					if ( committed )
						Editor.CommitTransaction();
					else
						Editor.RollbackTransaction();
				}

				UpdateStartEnd();
			}
		}

		internal void Remove( IDictionary<string, string> styleList, IApplyStyleBehaviour behaviour )
		{
			bool committed = false, undoOpen = Editor.HasOpenTransaction();
			try
			{
				if ( !undoOpen )
					Editor.BeginTransaction ( StringResources.RemoveStyleTransaction );

				foreach ( TextRangeStyler zone in m_zones )
					zone.RemoveAttributesWithBehaviour( styleList, behaviour );

				committed = true;
			}
			finally
			{
				if ( !undoOpen )
				{
					if ( committed )
						Editor.CommitTransaction();
					else
						Editor.RollbackTransaction();
				}

				UpdateStartEnd();
			}
		}

		internal bool MatchesAll( ICheckForStyleBehaviour behaviour )
		{
			bool isSet = true;

			foreach ( TextRangeStyler zone in m_zones )
				isSet &= zone.IsStyleApplied( behaviour );

			return isSet;
		}

		internal bool MatchesAllDictionary( IDictionary<string, string> styles )
		{
			bool isSet = true;

			foreach ( TextRangeStyler zone in m_zones )
				isSet &= zone.IsAttributesApplied( styles );

			return isSet;
		}

		internal bool HasStyle( string styleName, string styleValue )
		{
			bool isSet = true;

			foreach ( TextRangeStyler zone in m_zones )
				isSet &= zone.IsClassApplied( styleName, styleValue );

			return isSet;
		}

		internal bool IsEmpty
		{
			get
			{ 
				bool empty = true;

				foreach ( TextRangeStyler zone in m_zones )
					empty &= zone.IsCollapsed();

				return empty;
			}
		}

		internal bool IsPositioned
		{
			get
			{
				if ( Count == 0 )
					return false;

				foreach ( TextRangeStyler zone in m_zones )
				{
					if ( !zone.HasValidSelection() )
						return false;
				}

				return true;
			}
		}

		internal bool IsTagPresent( string className )
		{
			TextRangeStyler.StylePropertyChecker test = new TextRangeStyler.StylePropertyChecker ( className );
			// The checker gathers its result as it is run against every zone, so the return value
			// of MatchesAll is not needed.
			MatchesAll( test );
			return test.IsFound();
		}

		#endregion
	}
}
