/*
 * Extends a text range into the editor's current selection, with caches that SetSelectedNodes
 * rebuilds each time the selection is set: the ancestor elements and their lower-case tag names, a
 * table helper, and List, Table and Comments wrappers. The table and list queries read
 * m_selTableHelper and m_curList, which are assigned only in SetSelectedNodes, so that call must
 * come first. SelectionStart and SelectionLength are character counts cached with -1 meaning "not
 * computed"; in Source mode without a browser they go straight to Editor.Source. Table cell
 * navigation, saving and restoring multi-cell selections, and blockquote changes are also routed
 * from here.
 */
using System;
using System.Collections.Specialized;
using System.Xml;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel
{
	/// <summary>
	/// Represents the text selection.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public class Selection : C1TextRange
	{
		/// <summary>
		/// Null gives false. Text nodes, names the editor treats as inline, and inline object names
		/// give true.
		/// </summary>
		private bool IsInlineElementOrParagraph(XmlNode node)
		{
			if ( node == null )
				return false;

			return XhtmlDomHelpers.IsTextNode(node) || 
				Editor.IsInlineElement ( node.Name ) ||
				XhtmlDomHelpers.IsInlineObjectName( node.Name );
		}

		/// <summary>
		/// Prefers an inline object just left of the pointer, then one just right of it, and
		/// otherwise returns the pointer's own node.
		/// </summary>
		private XmlNode GetPossibleIeSelectedNode( C1TextPointer ptr )
		{
			if ( ptr.LeftNode != null && XhtmlDomHelpers.IsInlineObjectName ( ptr.LeftNode.Name ) )
				return ptr.LeftNode;
			if ( ptr.RightNode != null && XhtmlDomHelpers.IsInlineObjectName ( ptr.RightNode.Name ) )
				return ptr.RightNode;
				
			return ptr.Node;				
		}

		#region Private variables

		/// <summary>
		/// Built from the zones in SetSelectedNodes; every table query and cell action below
		/// delegates to it.
		/// </summary>
		private  TableSelection		m_selTableHelper;

		private Table						m_curTable;
		private List						m_curList;
		private Comments					m_curComments;

		/// <summary>
		/// m_nodesTags holds the lower-cased names of these nodes in the same order, so Contains
		/// checks against lower-case literals match any letter case.
		/// </summary>
		private List<XmlNode>				m_nodesHierarchy = new List<XmlNode>();
		private StringCollection			m_nodesTags = new StringCollection();
		/// <summary>
		/// Cells stored by SaveTableNodes and handed back by RestoreTableNodes.
		/// </summary>
		private List<XmlNode>				m_tableSelection = new List<XmlNode>();
		private bool m_UseRestoreTableSelection = true;
		/// <summary>
		/// Both counts use -1 for "unknown"; the getters compute and cache them, and
		/// SetSelectedNodes resets them.
		/// </summary>
		private int m_selectionStart;
		private int m_selectionLength;

		internal Selection ( NormeRel editor) : base( editor )
		{
			m_selectionStart = -1;
			m_selectionLength = -1;
			m_style = null;
		}

		#endregion

		#region Public properties

		public Table Table
		{
			get
			{
				return m_curTable;
			}
		}

		public List List
		{
			get
			{
				return m_curList;
			}
		}

		public Comments Comments
		{
			get
			{
				return m_curComments;
			}
		}

		/// <summary>
		/// Created on first read of CurrentStyle and set back to null when the selection changes,
		/// so the next read builds a fresh RangeStyle.
		/// </summary>
		private RangeStyle m_style; 
		internal RangeStyle CurrentStyle
		{
			get
			{
				if ( m_style == null )
					m_style = new RangeStyle( Editor, this );

				return m_style;
			}
		}
		#endregion

		#region Internal Members

		internal void SetSelectedNodes( XmlNode htmlSource, C1TextRange zones )
		{ 
			// The same TextRangeStyler objects from zones are added, not copies.
			ClearSegments();

			m_selectionStart = -1;
			m_selectionLength = -1;
			m_style = null;

			for ( int i = 0; i < zones.Count; i++ )
				AddSegment( zones[ i ] );

			XhtmlDomHelpers.CollectAncestorElements( htmlSource, m_nodesHierarchy );

			m_nodesTags.Clear();
			for ( int i = 0; i < m_nodesHierarchy.Count; i++ )
				m_nodesTags.Add( m_nodesHierarchy[ i ].Name.ToLowerInvariant() );

			// Table is non-null only when the helper finds a table; the List and Comments wrappers
			// are always recreated.
			m_selTableHelper = new TableSelection( zones );

			m_curTable = m_selTableHelper.HasTable() ?
				new Table( Editor, m_selTableHelper ) : null;

			m_curList = new List( Editor );

			m_curComments = new Comments( Editor );
		}

		internal int SelectionStart
		{
			get
			{
				if ( Editor.Mode == EditorMode.Source && Editor.Source.WebBrowser == null )
					return Editor.Source.SelectionStart;

				if ( m_selectionStart == -1 )
				{
					// The offset is the number of successful one-character TryMoveUnit steps
					// (false argument) from a copy of Start before it fails.
					C1TextPointer pointer = new C1TextPointer( 
						Editor, this.Start );

					m_selectionStart = 0;
					while ( pointer.TryMoveUnit ( MoveUnit.Character, false ) )
						m_selectionStart++;
				}

				return m_selectionStart;
			}
			set
			{
				if ( value < 0 )
					throw new ArgumentOutOfRangeException();

				if ( Editor.Mode == EditorMode.Source && Editor.Source.WebBrowser == null )
				{
					Editor.Source.SelectionStart = value;
					return;
				}

				if ( value == m_selectionStart )
					return;

				// If Start is under body and the offset is cached, the pointer moves by the
				// difference, e.g. cached 10 and value 4 moves by -6. Otherwise it starts at the
				// beginning of body, is normalized, and moves value characters.
				bool inEditSurface = 
					XhtmlDomHelpers.FindParentByName ( Start.Node, 
					new List<string>( new string[] { "body" } ) ) != null;

				C1TextPointer pointer = null;

				if ( inEditSurface && m_selectionStart != -1 )
				{
					pointer = new C1TextPointer( 
						Editor, this.Start );
					pointer.Move( MoveUnit.Character, value - m_selectionStart );
				}
				else
				{
					XmlNode body = XhtmlDomHelpers.GetBody( Editor.Document );
					pointer = new C1TextPointer( 
						Editor, body, 0, body, body.FirstChild );

					pointer.NormalizeRight( true );
					pointer.Move( MoveUnit.Character, value );
				}

				Start.MoveTo( pointer );

				// If the length is known, End is placed that many characters past the new start so
				// the length is kept; with -1 End stays where it was.
				if ( m_selectionLength != -1 )
				{
					pointer.Move( MoveUnit.Character, m_selectionLength );
					End.MoveTo ( pointer );
				}

				m_selectionStart = value;

				Select();
			}
		}

		internal int SelectionLength
		{
			get
			{
				if ( Editor.Mode == EditorMode.Source && Editor.Source.WebBrowser == null )
					return Editor.Source.SelectionLength;

				if ( m_selectionLength == -1 )
				{
					C1TextPointer ptr = new C1TextPointer(
						Editor, this.Start );
					// Counts only the characters inside each segment, from its StartPointer to its
					// EndPointer, so two segments of 3 and 2 characters give 5 whatever lies
					// between them.
					m_selectionLength = 0;
					for ( int i = 0; i < Count; i++ )
					{
						ptr.MoveTo( this[ i ].StartPointer() );
						while ( ptr < this[ i ].EndPointer() )
						{
							ptr.TryMoveUnit( MoveUnit.Character, true );
							m_selectionLength++;
						}
					}
				}

				return m_selectionLength;
			}
			set
			{
				if ( value < 0 )
					throw new ArgumentOutOfRangeException();

				if ( Editor.Mode == EditorMode.Source && Editor.Source.WebBrowser == null )
				{
					Editor.Source.SelectionLength = value;
					return;
				}

				// With no cached length, End is reset to Start and moved value characters.
				// Otherwise it moves by the difference, e.g. from 5 to 8 moves End by 3.
				if ( m_selectionLength == -1 )
				{
					this.End.MoveTo( this.Start );
					this.End.Move( MoveUnit.Character, value );
				}
				else
				{
					int lengthOffset = value - m_selectionLength;
					this.End.Move( MoveUnit.Character, lengthOffset );
				}

				m_selectionLength = value;

				Select();
			}
		}

		/// <summary>
		/// Retrieves whether the HREF attribute can be applied to some 
		/// text of the selection
		/// </summary>
		internal bool IsAnchorEnabled
		{
			get
			{
				bool enabled = false;
				// Only a single segment in Design mode can qualify. The tag names are scanned from
				// last to first: an hr decides false, and the first inline or paragraph tag
				// decides true.
				if ( Editor.Mode == EditorMode.Design
					&& Count == 1 )
				{
                    XmlNode rNode, lNode;
                    for (int locIndex = m_nodesTags.Count - 1; locIndex >= 0; locIndex--)
                    {
                        if (string.Equals(m_nodesTags[locIndex], "hr"))
                            return false;
                        else if (Editor.IsInlineElement(m_nodesTags[locIndex]) ||
                                    Editor.IsParagraphElement(m_nodesTags[locIndex]))
                            return true;
                    }
					rNode = GetPossibleIeSelectedNode( End );
					lNode = GetPossibleIeSelectedNode( Start );

					// If the tags decide nothing, every node from the start node up to the end
					// node must pass IsInlineElementOrParagraph; a null start node gives false.
					enabled = lNode != null ;
					while ( lNode != null &&
						enabled )
					{
						if ( IsInlineElementOrParagraph( lNode ) == false )
						{
							enabled = false;
							break;
						}
						else if ( lNode == rNode )
							break;
						lNode = XhtmlDomHelpers.GetNextNode( lNode, rNode, true );
					}
				}
				return enabled;
			}
		}

		internal bool IsInsideDefinitionTerm
		{
			get
			{
				return m_nodesTags.Contains ( "dt" );
			}
		}
	
		internal bool IsBookmark
		{
			get
			{
				// True when any cached ancestor is an a element that has a name attribute.
				for ( int i = m_nodesHierarchy.Count - 1; i >= 0; i-- )
					if ( string.Equals ( m_nodesHierarchy[ i ].Name, "a", StringComparison.OrdinalIgnoreCase ) &&
						m_nodesHierarchy[ i ].Attributes[ "name" ] != null  )
						return true;
				return false;
			}
		}

		internal bool IsFlashMovie
		{
			get
			{
				return m_nodesTags.Contains( ComHelper.ElementNames.Flag( DialogItems.Flash ) );
			}
		}
	
		/// <summary>
		/// Retrieves whether the selection is inside an IMG element
		/// </summary>
		internal bool IsImage
		{
			get
			{
				return m_nodesTags.Contains( ComHelper.ElementNames.Flag( DialogItems.Image ) );
			}
		}

		internal bool IsInsideList
		{
			get
			{
				return m_curList.SelectionInsideList;
			}
		}

		internal bool IsInsideComment
		{
			get
			{
				return Editor.CommentSupport.IsCommentInside();
			}
		}

		internal bool IsBetweenCommentMarkers
		{
			get
			{
				return Editor.CommentSupport.IsBetweenCommentMarkers();
			}
		}

		internal bool IsSingleCellSelected
		{
			get
			{
				return m_selTableHelper.IsSingleCell();
			}
		}

		internal bool IsSingleSpanedCellSelected
		{
			get
			{
				return m_selTableHelper.IsSpannedCell();
			}
		}

		internal bool IsSingleRowSelected
		{
			get
			{
				return m_selTableHelper.IsSingleRow();
			}
		}

		internal bool IsSingleColumnSelected
		{
			get
			{
				return m_selTableHelper.IsSingleColumn();
			}
		}

		internal bool IsInsideTable
		{
			get
			{
				return m_selTableHelper.HasTable();
			}
		}

		internal bool AreOnlyCellsSelected
		{
			get
			{
				return m_selTableHelper.HasCells();
			}
		}

		/// <summary>
		/// Both the common horizontal and the common vertical alignment of the selected cells must
		/// match.
		/// </summary>
		internal bool IsCellAligned ( C1.Win.NormeRel.UICustomization.VerticalAlignment vAlign, 
			C1.Win.NormeRel.UICustomization.HorizontalAlignment hAlign )
			{
			return (m_selTableHelper.CommonHAlign() == hAlign) && 
				(m_selTableHelper.CommonVAlign() == vAlign);
			}

		/// <summary>
		/// InsertRow, SplitCell, InsertColumn and MergeCells each only pass the editor to the
		/// matching Select method of the table helper.
		/// </summary>
		internal void InsertRow()
		{
			m_selTableHelper.SelectRow( Editor );
		}

		internal void SplitCell()
		{
			m_selTableHelper.SelectCell( Editor );
		}

		internal void InsertColumn()
		{
			m_selTableHelper.SelectColumn( Editor );
		}

		internal void MergeCells()
		{
			m_selTableHelper.SelectCells( Editor );
		}

		internal void ChangeTableNodes( List<XmlNode> nodes )
		{
			Editor.TableBehaviours.MergeCells( nodes );
		}

		internal void MoveToNextCell()
		{
			List<XmlNode> cellList = m_selTableHelper.GetSelectedNodes();
			if ( cellList.Count > 0 )
			{
				// With several cells selected, the target is the first selected cell. With one
				// cell, it is the next cell in the row, or else the first cell of the next row.
				bool wasMultiSelection = cellList.Count > 1;

				XmlNode nextCellNode = null;
				if ( wasMultiSelection )
				{
					nextCellNode = cellList[ 0 ];
				}
				else
				{
					XmlNode nextCellCandidat = cellList[0].NextSibling;
					XmlNode rowNode = cellList[0].ParentNode.NextSibling;
					if ( nextCellCandidat == null && rowNode != null )
					nextCellCandidat = rowNode.FirstChild;
					nextCellNode = nextCellCandidat;
				}

				// At the last cell, a row is appended in its own transaction. If the row after the
				// current one then exists, its first cell replaces the node TryExecute returned;
				// any exception rolls back and leaves nothing to move to.
				if (nextCellNode == null)
				{
					Editor.BeginTransaction ( StringResources.AddTableRowTransaction );

					try
					{
						m_selTableHelper.TryExecute( TableAction.AppendRow, out nextCellNode );
						Editor.CommitTransaction();
						
						XmlNode rowNode = cellList[0].ParentNode.NextSibling;
						if (rowNode != null)
							nextCellNode = rowNode.FirstChild;
					}
					catch
					{
						Editor.RollbackTransaction();
						nextCellNode = null;
					}

				}

				if( nextCellNode != null )
				{
					if (wasMultiSelection)
						Editor.TableBehaviours.UnMergeCell();

					// The caret goes into the target cell through a normalized range built over
					// it.
					C1TextRange range = Editor.CreateRange( nextCellNode );
					range.Normalize();
					range.Select();
				}
			}
		}

		/// <summary>
		/// Mirrors MoveToNextCell going backwards, but at the first cell it stops instead of adding
		/// a row.
		/// </summary>
		internal void MoveToPreviousCell()
		{
			List<XmlNode> cellList = m_selTableHelper.GetSelectedNodes();
			if ( cellList.Count > 0 )
			{
				bool wasMultiSelection = cellList.Count > 1;

				XmlNode nextCellNode = null;
				if ( wasMultiSelection )
				{
					nextCellNode = cellList[ 0 ];
				}
				else
				{
					XmlNode nextCellCandidat = cellList[0].PreviousSibling;
					XmlNode rowNode = cellList[0].ParentNode.PreviousSibling;
					if ( nextCellCandidat == null && rowNode != null )
					nextCellCandidat = rowNode.LastChild;
					nextCellNode = nextCellCandidat;
				}


				if( nextCellNode != null )
				{
					if( wasMultiSelection )
						Editor.TableBehaviours.UnMergeCell();

					C1TextRange range = Editor.CreateRange( nextCellNode );
					range.Normalize();
					range.Select();
				}
			}
		}

		/// <summary>
		/// Applies the alignment class through the table helper only when HasClass reports true for
		/// the same arguments.
		/// </summary>
		internal void ToggleSellaRex( string vAlign, string hAlign )
		{
			if ( m_selTableHelper.HasClass( vAlign, hAlign ) )
				m_selTableHelper.ApplyClass( vAlign, hAlign );
		}

        internal bool HasSellaRex(string vAlign, string hAlign)
        {
            return m_selTableHelper.HasClass(vAlign, hAlign);
        }

		internal bool UseRestoreTableSelection
		{
			get
			{
				return m_UseRestoreTableSelection;
			}
			set
			{
				m_UseRestoreTableSelection = value;
			}
		}

		/// <summary>
		/// Always clears the list first, so only a selection of several cells is saved; cells with
		/// no parent are skipped.
		/// </summary>
		internal void SaveTableNodes()
		{
			m_tableSelection.Clear();

			if( UseRestoreTableSelection 
				&& m_selTableHelper.HasCells() 
				&& ! m_selTableHelper.IsSingleCell() )
			{
				foreach ( XmlNode cell in m_selTableHelper.GetSelectedNodes() )
				{
					if( cell.ParentNode != null )
						m_tableSelection.Add( cell );
				}
			}
		}

		/// <summary>
		/// Re-applies the saved cells through TableBehaviours.MergeCells, only when the current
		/// selection also has cells.
		/// </summary>
		internal void RestoreTableNodes()
		{
			if( UseRestoreTableSelection
				&& m_tableSelection.Count > 0	
				&& m_selTableHelper.HasCells() )
				ChangeTableNodes( m_tableSelection );
		}

		/// <summary>
		/// Runs on Editor.Selection through the behaviour overload of Apply, which opens its own
		/// transaction unless one is already open.
		/// </summary>
		internal void ApplyBlockquote()
		{
			Editor.Selection.Apply( 
				"blockquote", 
				null,
				new TextRangeStyler.FallbackElementBehaviour() );
		}


		/// <summary>
		/// The cast picks the Remove overload that takes a tag name and a behaviour, here
		/// BlockquoteCollector.
		/// </summary>
		internal void RemoveBlockquote()
		{
            ((C1TextRange)Editor.Selection).Remove(
				"blockquote",
				new TextRangeStyler.BlockquoteCollector() );
		}
		#endregion

		/// <summary>
		/// Block formats are refused inside a table or a list.
		/// </summary>
		internal bool CanApplyBlockFormat()
		{
			return !IsInsideTable && !IsInsideList;
		}
	}
}
