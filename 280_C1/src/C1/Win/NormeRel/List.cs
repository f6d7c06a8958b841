using C1.Win.NormeRel.Internal;
using Presentation.Win.Xhtml;

namespace C1.Win.NormeRel
{
#if EXPORT
	/// <summary>
	/// Utility class that can execute commands with the list.
	/// </summary>
#endif
	public sealed class List
	{
		NormeRel editor;
		ListFormatter listHelper;

		internal List( NormeRel editor )
		{
			this.editor = editor;
		}

		#region List Utilities
		/// <summary>
		/// Executes an action over the list.
		/// </summary>
		/// <param name="action">List action.</param>
		public void Execute( Action action )
		{
			if ( !CanExecute( action ) )
			{
				return;
			}
			if ( action == Action.IncreaseLevel )
			{
				ListHelper.IndentList();
			}
			else if ( action == Action.DecreaseLevel )
			{
				ListHelper.OutdentList();
			}
			else if ( action == Action.ContinueNumbering )
			{
				MergeIntoPreviousList();
			}
			else if ( action == Action.RestartNumbering )
			{
				SplitListAtItem();
			}
		}

		/// <summary>
		/// Returns <b>true</b> if you can <see cref="Execute">execute</see>
		/// the specified action, or <b>false</b> otherwise.
		/// </summary>
		/// <param name="action"><see cref="Action">Action</see> that needs to be checked.</param>
		/// <returns></returns>
		public bool CanExecute( Action action )
		{
			if ( action == Action.IncreaseLevel )
			{
				return ListHelper.HasRootList() && ListHelper.CanIndent();
			}
			if ( action == Action.DecreaseLevel )
			{
				return ListHelper.HasRootList() && ListHelper.CanOutdent();
			}
			if ( action == Action.ContinueNumbering )
			{
				return CanContinueNumbering( editor.Selection );
			}
			if ( action == Action.RestartNumbering )
			{
				return CanRestartNumbering( editor.Selection );
			}

			return false;
		}
#endregion

		#region List Type
		/// <summary>
		/// Gets or sets the type of list at cursor position.
		/// </summary>
		/// <value>A value from the <see cref="ListType"/> enumeration.</value>
		public ListType Type
		{
			get
			{
				bool isInList = ListHelper.HasRootList();
				if ( isInList )
				{
					if ( ListHelper.IsOrderedList() )
					{
						return ListType.Numbered;
					}

					if ( ListHelper.IsUnorderedList() )
					{
						return ListType.Bulleted;
					}
				}

				return ListType.None;
			}

			set
			{
				if ( ListHelper.CanApplyList() )
				{
					if ( value == ListType.Numbered )
					{
						if ( !ListHelper.IsOrderedList() )
						{
							ListHelper.SetOrderedList( true );
						}
					}
					else if ( value == ListType.Bulleted )
					{
						if ( !ListHelper.IsUnorderedList() )
						{
							ListHelper.SetUnorderedList( true );
						}
					}
					else if ( value == ListType.None )
					{
						if ( ListHelper.IsOrderedList() )
						{
							ListHelper.SetOrderedList( false );
						}
						else if ( ListHelper.IsUnorderedList() )
						{
							ListHelper.SetUnorderedList( false );
						}
					}
				}
			}
		}
		#endregion

		/// <summary>
		/// Returns true if the selection is inside the list.
		/// </summary>
		internal bool SelectionInsideList
		{
			get
			{
				return ListHelper.HasRootList();
			}
		}

		private ListFormatter ListHelper
		{
			get
			{
				if ( listHelper == null )
				{
					listHelper = new ListFormatter( editor, editor.Selection );
				}
				return listHelper;
			}
		}

		private bool CanRestartNumbering( C1TextRange range )
		{
			bool found = false;

			if (range.Count == 1)
			{
				var startParagraph = XhtmlDomHelpers.FindAncestor(range.Start.Node, new System.Collections.Generic.List<string>(new string[] { "li" }));
				found = startParagraph != null && startParagraph.PreviousSibling != null && string.Compare(startParagraph.ParentNode.Name, "ol", true) == 0;
			}

			return found;
		}

		private bool CanContinueNumbering( C1TextRange range )
		{
			return GetNodeToContinueNumbering( range ) != null;
		}

		private System.Xml.XmlNode GetNodeToContinueNumbering( C1TextRange range )
		{
			System.Xml.XmlNode orderedList = null;
			if ( range.Count == 1 )
			{
				System.Xml.XmlNode startNode = range.Start.Node;
				// looking for a paragraph
				System.Xml.XmlNode paragraph = startNode;
				while ( paragraph != null && ! editor.IsParagraphElement( paragraph.Name ) )
				{
					paragraph = paragraph.ParentNode;
				}

				// determining if we are in the list (ol -> li -> node)
				System.Xml.XmlNode listItem = startNode;
				while ( listItem != null && string.Compare( listItem.Name, "li", true ) != 0 )
				{
					listItem = listItem.ParentNode;
				}
				System.Xml.XmlNode orderedListTmp = listItem != null ? listItem.ParentNode : null;

				// finding previous sibling ol, if needed
				if ( orderedListTmp != null && string.Compare( orderedListTmp.Name, "ol", true ) == 0 )
				{
					System.Xml.XmlNode child = orderedListTmp.PreviousSibling;
					while ( child != null && orderedList == null )
					{
						if ( string.Compare( child.Name, "ol", true ) == 0 )
						{
							orderedList = child;
						}
						child = child.PreviousSibling;
					}
				}
				else if ( orderedListTmp == null && paragraph != null )
				{
					System.Xml.XmlDocument xdoc = editor.Document;
					System.Xml.XmlNamespaceManager namespaceManager = new System.Xml.XmlNamespaceManager( xdoc.NameTable );
					namespaceManager.AddNamespace( "xhtml", xdoc.DocumentElement.NamespaceURI );

					System.Xml.XmlNodeList orderedLists = xdoc.DocumentElement.SelectNodes( "//xhtml:ol", namespaceManager );
					for ( int i = 0; i < orderedLists.Count; i++ )
					{
						System.Xml.XmlNode list = orderedLists[ i ];
						if ( ! XhtmlDomHelpers.IsBeforeInDocument( list, paragraph ) )
						{
							break;
						}
						if ( list.ParentNode == paragraph.ParentNode )
						{
							orderedList = list;
						}
					}
				}
			}

			return orderedList;
		}

		internal void SplitListAtItem()
		{
			editor.BeginTransaction( StringResources.EditList_Reset );
			try
			{
				C1TextRange range = editor.Selection;
				System.Xml.XmlNode listItem = XhtmlDomHelpers.FindAncestor( range.Start.Node, new System.Collections.Generic.List<string>( new string[] { "li" } ) );
				System.Xml.XmlNode oldOl = listItem.ParentNode;
				System.Xml.XmlDocument xdoc = oldOl.OwnerDocument;
				System.Xml.XmlNode newOl = xdoc.CreateElement( oldOl.Name, xdoc.DocumentElement.NamespaceURI );

				while ( oldOl.LastChild != listItem )
				{
					newOl.PrependChild( oldOl.LastChild );
				}

				newOl.PrependChild( listItem );
				oldOl.ParentNode.InsertAfter( newOl, oldOl );

				editor.CommitTransaction();
			}
			catch
			{
				editor.RollbackTransaction();
			}
		}

		internal void MergeIntoPreviousList()
		{
			C1TextRange range = editor.Selection;
			System.Xml.XmlNode orderedList = GetNodeToContinueNumbering( range );

			if (orderedList == null)
			{
				return;
			}

			editor.BeginTransaction( StringResources.EditList_Reset );
			try
			{
				System.Xml.XmlNode startParagraph = range.Start.Node;

				System.Xml.XmlNode orderedListToRemove = orderedList.NextSibling;
				System.Xml.XmlNode lastChild = orderedList.LastChild;
				while ( ! XhtmlDomHelpers.IsAncestor( orderedListToRemove, startParagraph ) )
				{
					System.Xml.XmlNode toRemove = orderedListToRemove;
					orderedListToRemove = orderedListToRemove.NextSibling;
					lastChild.AppendChild( toRemove );
				}

				if ( string.Compare( orderedListToRemove.Name, "ol", true ) == 0 )
				{
					while ( orderedListToRemove.FirstChild != null )
					{
						orderedList.AppendChild( orderedListToRemove.FirstChild );
					}

					orderedListToRemove.ParentNode.RemoveChild( orderedListToRemove );
				}
				else
				{
					System.Xml.XmlNode newListItem = editor.Document.CreateElement("li", editor.Document.DocumentElement.NamespaceURI);
					newListItem.AppendChild( orderedListToRemove );
					orderedList.AppendChild( newListItem );
				}

				editor.CommitTransaction();
			}
			catch
			{
				editor.RollbackTransaction();
			}
		}

		/// <summary>
		/// This enumeration defines all the list
		/// actions the <see cref="List"/> class implements.
		/// </summary>
		public enum Action
		{
			/// <summary>Increases the list level by one.</summary>
			IncreaseLevel,
			/// <summary>Decreases the list level by one.</summary>
			DecreaseLevel,
			/// <summary>Continues ordered list numbering.</summary>
			ContinueNumbering,
			/// <summary>Restarts ordered list numbering.</summary>
			RestartNumbering
		}

		/// <summary>
		/// This enumeration defines list types.
		/// </summary>
		/// <remarks>
		/// These correspond to "No list", "Numbered list" and "Bulleted list"
		/// buttons found on the toolbar.
		/// </remarks>
		public enum ListType
		{
			/// <summary>No list.</summary>
			None = 0,
			/// <summary>Numbered list.</summary>
			Numbered = 1,
			/// <summary>Bulleted list.</summary>
			Bulleted = 2
		}
	}
}
