using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using C1.Win.NormeRel.Internal;
using C1.Win.NormeRel.Internal.HTML;
using C1.Win.NormeRel.Resources;
using C1.Win.Xhtml;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Handles comment specific tasks.
	/// </summary>
	internal sealed class CommentSupport : IHTMLEditDesigner, IDisposable
	{
		#region ** constants
		/// <summary>
		/// The default text for the comment.
		/// </summary>
		const string DefaultText = "<p>Type text here.</p>";
			
		/// <summary>
		/// XPath to find all comment start markers, must be used with an XmlNameSpaceManager.
		/// </summary>
		const string XPathStartMarkers = "//xhtml:a[starts-with(@id, 'c1-marker-')]";
		
		/// <summary>
		/// XPath to find all comment end markers, must be used with an XmlNameSpaceManager.
		/// </summary>
		const string XPathEndMarkers = "//xhtml:a[starts-with(@id, 'c1-end-marker-')]";
		
		/// <summary>
		/// CSS to extend the document when comments are shown.
		/// </summary>
		const string BodyCSS = "body {{margin-right: 160pt; border-right: dashed thin black;}}\n";
		
		/// <summary>
		/// CSS for the comments container in case it is visible.
		/// </summary>
		const string CommentContainerCSS = ".{0} {{position:absolute;top:0pt;right:10pt;float:right;width:140pt;height:100%;background-color:white;}}\n";
		
		/// <summary>
		/// CSS for the comments container in case it is not visible.
		/// </summary>
		const string CommentContainerInvisibleCSS = ".{0} {{ position:absolute;display:none;top:-1000pt;right:10pt;float:right;width:140pt;height:100%;background-color:white;}}\n";

		/// <summary>
		/// CSS for comments in general.
		/// </summary>
		const string CommentCSS = ".{0} {{position:absolute;width:140pt;background-color:white;border:1px solid white;margin:0pt;padding:2pt;padding-top:{1}pt}}\n";
		const string CommentReplyCSS = ".{0} {{width:130pt;float:right;padding:2pt;margin:0pt;margin-top:5pt;padding-top:{1}pt}}\n";

		/// <summary>
		/// CSS to set paragraph margins for base and reply comments.
		/// </summary>
		const string CommentParagraphCSS = ".{0} p, .{1} p {{margin:0pt;margin-bottom:2pt;padding:0pt;}}\n";
		
		/// <summary>
		/// CSS template for a specific comment id (to adjust the position).
		/// </summary>
		const string CommentIDCSS = "#{0} {{top:{1}px;}}\n";

		/// <summary>
		/// CSS template for a selected comment id (to adjust the appearance).
		/// </summary>
		const string CommentSelectedIDCSS = "#{0} {{background-color:#F9F9F9;border:1px solid #B5082E;}}\n";
		const string CommentHoverIDCSS = "#{0} {{background-color:#F9F9F9;border:1px solid #B5082E;}}\n";

		/// <summary>
		/// CSS for the comment markers.
		/// </summary>
		const string CommentMarkerCSS = ".{0} {{width:0.1pt;}}\n";
		
		/// <summary>
		/// Color for the fragment between comment markers.
		/// </summary>
		const string SelectedFragmentColor = "#FCABBD";
		const string HoverFragmentColor = "#FDD7DF";
		
		/// <summary>
		/// String format to store date/time.
		/// </summary>
		const string dateTimeStoreFormat = "|{0}-{1}-{2}:{3}.{4}.{5}";
		#endregion
		
		#region ** fields
		private NormeRel _editor;
		private C1WebBrowserBase _browser;
		private bool _enabled;
		private XmlValidator _xmlValidator;
		private int _currentID = 1;
		private string _author = Environment.UserName;
		private CommentBehavior _commentBehavior; 
		private IHTMLElement _selectedCommentRoot;
		private IHTMLElement _selectedComment;
		private IHTMLElement _hoverComment;
		private IHTMLElement _lastSelectedComment;
		private IHTMLElement _lastHoverComment;
		private string _selectedCommentID;
		private string _hoverCommentID;
		private int _selectedCommentHeight;
		private int _lastTopPosition = 1;
		private bool _isCursorOverride;
		private IHighlightSegment _selectedSegment;
		private IHighlightSegment _hoverSegment;
		private Timer _refreshCommentsTimer;
		private Timer _refreshSelectedCommentTimer;
		#endregion

		#region ** initialization
		/// <summary>
		/// Creates a new instance of the <see cref="CommentSupport"/> class.
		/// </summary>
		/// <param name="editor">Instance of the owning editor class.</param>
		/// <param name="browser">Instance of the webbrowser internally used.</param>
		/// <param name="xmlValidator">Instance of the <see cref="XmlValidator"/> class.</param>
		internal CommentSupport(NormeRel editor, C1WebBrowserBase browser, XmlValidator xmlValidator)
		{
			_refreshCommentsTimer = new Timer();
			_refreshSelectedCommentTimer = new Timer();

			_editor = editor;
			_browser = browser;
			_xmlValidator = xmlValidator;

			// The behavior takes the editor font at construction. GetCSS reads the current editor
			// font each time.
			_commentBehavior = new CommentBehavior(this, browser, editor.Font);

			_browser.OnDocumentLoaded += new EventHandler(_browser_OnDocumentLoaded);
			_browser.SizeChanged += new EventHandler(_browser_SizeChanged);
			_editor.DocumentChanged += new EventHandler(_editor_DocumentChanged);

			_refreshCommentsTimer.Interval = 200;
			_refreshCommentsTimer.Tick += new EventHandler(_refreshCommentsTimer_Tick);

			_refreshSelectedCommentTimer.Interval = 1000;
			_refreshSelectedCommentTimer.Tick += new EventHandler(_refreshSelectedCommentTimer_Tick);
		}

		/// <summary>
		/// Returns whether the specified <see cref="IHTMLElement"/> is a comment.
		/// </summary>
		/// <param name="element">An <see cref="IHTMLElement"/>.</param>
		/// <returns>Whether the specified <see cref="IHTMLElement"/> is a comment.</returns>
		internal static bool IsComment(IHTMLElement element)
		{
			string tagName = (element != null ? element.tagName.ToLowerInvariant() : string.Empty);
			string className = (element != null ? element.className : string.Empty);
			return (tagName == Const.CustomTags.Comment) 
				&& ((className == Const.IDs.CommentStyle) || (className == Const.IDs.CommentReplyStyle));
		}

		/// <summary>
		/// Returns whether the specified <see cref="IHTMLElement"/> is a comment or a comment marker element.
		/// </summary>
		/// <param name="element">An <see cref="IHTMLElement"/>.</param>
		/// <returns>Whether the specified <see cref="IHTMLElement"/> is a comment of a comment marker element.</returns>
		internal static bool IsCommentOrMarkerElement(IHTMLElement element)
		{
			string id = element.id;
			if (id != null)
			{
				if ((id.StartsWith(Const.IDs.CommentMarkerPrefix)) || (id.StartsWith(Const.IDs.CommentMarkerEndPrefix)))
				{
					return true;
				}
			}

			string tagName = (element != null ? element.tagName.ToLowerInvariant() : string.Empty);
			string className = (element != null ? element.className : string.Empty);
			return ((tagName == Const.CustomTags.CommentContainer) && (className == Const.IDs.CommentContainerStyle))
				|| ((tagName == Const.CustomTags.Comment) && ((className == Const.IDs.CommentStyle) || (className == Const.IDs.CommentReplyStyle)));
		}
		
		/// <summary>
		/// Returns whether the specified <see cref="XmlNode"/> is a comment marker.
		/// </summary>
		/// <param name="node">An <see cref="XmlNode"/>.</param>
		/// <returns>Whether the specified <see cref="XmlNode"/> is a comment marker.</returns>
		internal static bool IsMarkerElement(XmlNode node)
		{
			string id = XmlNodeHelper.GetXmlAttribute(node, "id");
			return Xhtml.Common.IsCommentMarkerElementID(id);
		}

		/// <summary>
		/// Returns the id of the other marker bound with the one with the specified id.
		/// </summary>
		internal static string GetOtherBoundMarkerID(string id)
		{
			if (Xhtml.Common.IsCommentStartMarkerElementID(id))
			{
				// Maps a start marker id to its end marker id and back, keeping the shared number.
				// Any other id yields an empty string.
				return Const.IDs.CommentMarkerEndPrefix + id.Substring(Const.IDs.CommentMarkerPrefix.Length);
			}
			else if (Xhtml.Common.IsCommentEndMarkerElementID(id))
			{
				return Const.IDs.CommentMarkerPrefix + id.Substring(Const.IDs.CommentMarkerEndPrefix.Length);
			}
			return ""; 
		}
		#endregion
		
		#region ** public interface
		/// <summary>
		/// Adds a comment for a given text range.
		/// </summary>
		/// <param name="start">Start index of the <see cref="C1TextRange"/>.</param>
		/// <param name="length">Length of the <see cref="C1TextRange"/>.</param>
		/// <param name="xml">Xml representing the initial comment.</param>
		public void Add(int start, int length, string xml)
		{
			if ((!Enabled) || (_editor.Mode != EditorMode.Design))
				return;
				
			Activate();

			C1TextRange range = _editor.CreateRange(start, length);
			this.CreateComment(range, xml, null);
			Refresh();
		}
		
		/// <summary>
		/// Adds a comment for the currently selected text range.
		/// </summary>
		public void Add()
		{
			if ((!Enabled) || (_editor.Mode != EditorMode.Design))
				return;
				
			Activate();

			this.CreateComment(_editor.Selection, DefaultText, this.GetCurrentComment(false, false));
			Refresh();
		}
		
		/// <summary>
		/// Adds a reply to the comment where the cursor is currently laying in.
		/// </summary>
		public void Reply()
		{
			if ((!Enabled) || (_editor.Mode != EditorMode.Design))
				return;

			XmlElement comment = GetCurrentComment(false, true);
			if (comment == null)
				return;
		
			Activate();

			this.CreateComment(_editor.Selection, DefaultText, comment);
			Refresh();
		}
		
		/// <summary>
		/// Edits the content of the comment where the cursor is currently laying in.
		/// </summary>
		public void Edit()
		{
			if ((!Enabled) || (_editor.Mode != EditorMode.Design))
				return;

			XmlElement comment = GetCurrentComment(false, true);
			if (comment == null)
				return;
				
			Edit(comment);
		}
		
		/// <summary>
		/// Deletes the comment where the cursor is currently laying in.
		/// </summary>
		public void Delete()
		{
			if ((!Enabled) || (_editor.Mode != EditorMode.Design))
				return;

			C1TextRange affectedText = null;
			bool hasComments = true;

			XmlNode comment = GetCurrentComment(true, true);
			XmlElement container = GetOrCreateContainer(false);
			if (container == null)
				return;
			if (comment == null)
				return;

			// start a transaction:
			bool existingTransaction = _editor.HasOpenTransaction();
			try
			{
				if (existingTransaction == false)
					_editor.BeginTransaction(Strings.Transactions.AddComment);

				if (this.IsCommentReplyElement(comment) == false)
				{
					// we have a base comment where we should remove the markers of
					XmlNode marker1, marker2;
					this.GetMarkerElementsByComment(comment, out marker1, out marker2);
                    if (marker1 != null)
                    {
                        affectedText = _editor.CreateRange(marker1.ParentNode);
                        affectedText.Normalize();
                    }

					XmlNode endParent = (marker1 != null ? marker1.ParentNode : null);
					// The end parent is taken only when a distinct end marker exists. A comment
					// made on an empty range has just a start marker.
					XmlNode startParent = (marker2 != null && marker2 != marker1 ? marker2.ParentNode : null);
					
					// regarding to an issue with removing the end marker prior to the start marker,
					// we have to switch the sequence of removing in some cases.
					if (marker2 != null && marker2 != marker1)
					{
						// The end marker is removed before the start marker. The parents of both
						// are captured first because the markers are detached by then, and each
						// parent is normalized afterwards so the text pieces split around a marker
						// join up again.
						XmlNodeHelper.RemoveNode(marker2, true);
					}
					if (marker1 != null)
					{
						XmlNodeHelper.RemoveNode(marker1, true);
					}
					if (startParent != null)
					{
						startParent.Normalize();
					}
					if (endParent != null)
					{
						endParent.Normalize();
					}
				}
				else
				{
					affectedText = _editor.CreateRange(comment.ParentNode);
				}
				
				XmlNodeHelper.RemoveNode(comment, true, true);
				
				// Once the last comment is gone the empty container is removed too. HasComments
				// depends on the container existing, so the pane is hidden.
				if (XmlNodeHelper.NodeHasContent(container) == false)
				{
					XmlNodeHelper.RemoveNode(container, true);
					hasComments = false;
				}
				
				if (existingTransaction == false)
					_editor.CommitTransaction();

				if (hasComments == false)
					this.Deactivate();
				
				// The caret is moved to where the deleted comment's markers were, or to the base
				// comment for a reply, so it does not stay in removed markup.
				if (affectedText != null)
					this.SelectRangeStart(affectedText);
			}
			catch
			{
				if (existingTransaction == false)
					_editor.RollbackTransaction();
				throw;
			}
			finally
			{
				// Runs on success and failure alike, so the pane layout always matches the
				// document after the attempt.
				this.Refresh();
			}
		}
		
		/// <summary>
		/// Deletes all comments.
		/// </summary>
		public void DeleteAll()
		{
			if ((!Enabled) || (_editor.Mode != EditorMode.Design))
				return;
				
			bool existingTransaction = _editor.HasOpenTransaction();
			
			//we need to store some comment data because we are going to remove the comment and the positions then 
			//are not available anymore
			XmlNode comment = GetCurrentComment(false, false);
			XmlNode marker1 = null, marker2 = null, markerParent = null;
			if (comment != null)
			{
				GetMarkerElementsByComment(comment, out marker1, out marker2);
				markerParent = (marker1 != null ? marker1.ParentNode : null); 
			}
			
			try
			{
				if (existingTransaction == false)
					_editor.BeginTransaction(Strings.Transactions.AddComment);

				// remove all start markers (the query's list is read lazily, so it is copied
				// before any marker leaves the document):
				List<XmlElement> markers = new List<XmlElement>();
				foreach (XmlElement marker in GetStartMarkers())
				{
					markers.Add(marker);
				}

				// remove all end markers:
				foreach (XmlElement marker in GetEndMarkers())
				{
					markers.Add(marker);
				}
				foreach (XmlElement marker in markers)
				{
					XmlNodeHelper.RemoveNode(marker);
				}
				
				// remove the comment container:
				XmlElement container = GetOrCreateContainer(false);
				if (container != null)
				{
					XmlNodeHelper.RemoveNode(container);
				}

				// finally normalize the document and close the transaction:
				XmlElement body = XmlNodeHelper.GetBodyElement(_editor.Document);
				// Removing markers leaves adjacent text nodes split. Normalizing the body merges
				// them.
				body.Normalize();
				if (existingTransaction == false)
					_editor.CommitTransaction();
					
				this.Deactivate();

				if (markerParent != null)
					this.SelectRangeStart(_editor.CreateRange(markerParent.ParentNode));
			}
			catch
			{
				if (existingTransaction == false)
					_editor.RollbackTransaction();
				throw;
			}
			finally
			{
				this.Refresh();
			}
		}

		public bool CanMovePrevious
		{
			get
			{
				XmlNode comment;
				return this.CanMove(false, out comment);
			}
		}

		public bool CanMoveNext
		{
			get
			{
				XmlNode comment;
				return this.CanMove(true, out comment);
			}
		}
		
		public void MovePrevious()
		{
			XmlNode comment;
			if (this.CanMove(false, out comment))
			{
				this.Edit(comment);
			}
		}
		
		public void MoveNext()
		{
			XmlNode comment;
			if (this.CanMove(true, out comment))
			{
				this.Edit(comment);
			}
		}

		/// <summary>
		/// Gets or sets if the comments are shown as a selectable vertical pane.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return _enabled;
			}
			set
			{
				if (value == _enabled)
					return;
					
				_enabled = value;
				if (_enabled)
				{
					this.Activate();
				}
				else
				{
					this.Deactivate();
				}
				// Refresh runs after activation or deactivation so the CSS reflects the new state.
				// The editor selection is then reloaded and listeners are told the
				// selection-dependent commands may have changed.
				this.Refresh();
				this._editor.ReloadSelection();
				this._editor.RaiseOnSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the author used for new comments.
		/// </summary>
		public string Author
		{
			get
			{
				return _author;
			}
			set
			{
				_author = value;
			}
		}
		#endregion

		#region ** internal interface
		/// <summary>
		/// Adds a reply to the comment.
		/// </summary>
		public void Reply(IHTMLElement comment)
		{
			if (_editor.Mode != EditorMode.Design)
				return;
				
			Activate();

			this.CreateComment(_editor.Selection, DefaultText, Xhtml.Common.GetXmlElementById(_editor.Document, comment.id));
			Refresh();
		}
		
		/// <summary>
		/// Activates editing for the specified comment.
		/// </summary>
		internal void Edit(IHTMLElement commentOrMarker)
		{
			if ((!Enabled) || (_editor.Mode != EditorMode.Design))
				return;
				
			string id = commentOrMarker.id;
			if (Xhtml.Common.IsCommentMarkerElementID(id))
			{
				id = Xhtml.Common.GetCommentIDByMarkerID(id);
			}

			XmlNode comment = Xhtml.Common.GetXmlElementById(_editor.Document, id);
			if (comment == null)
				return;
				
			Edit(comment);
		}
		
		/// <summary>
		/// Activates comment behavior.
		/// </summary>
		internal void Activate()
		{
			this.ShowComments();
			_editor.RaiseOnSelectionChanged(EventArgs.Empty);
		}
		
		/// <summary>
		/// Deactivates comment behavior.
		/// </summary>
		internal void Deactivate()
		{
			this.HideComments();
			_editor.RaiseOnSelectionChanged(EventArgs.Empty);
		}
		
		/// <summary>
		/// Returns if the current selection is in a comment or in a comment reply.
		/// </summary>
		internal bool IsSelectionInsideComment
		{
			get
			{
				return this.GetCurrentComment(true, false) != null;
			}
		}

		/// <summary>
		/// Returns if the current selection is between comment markers but not inside a comment.
		/// </summary>
		internal bool IsSelectionBetweenCommentMarkers
		{
			get
			{
				return (this.IsSelectionInsideComment == false) 
					&& (this.GetCurrentComment(true, true) != null);
			}
		}

		/// <summary>
		/// Returns if there are any comments in the current document.
		/// </summary>
		internal bool HasComments
		{
			get
			{
				return this.GetOrCreateContainer(false) != null;
			}
		}

		/// <summary>
		/// Returns if the comment feature is enabled and comments exist.
		/// </summary>
		internal bool EnabledAndHasComments
		{
			get
			{
				return _enabled && this.GetOrCreateContainer(false) != null;
			}
		}

		internal void RefreshAll()
		{
			this.Refresh();
			this.UpdateSelectedCommentAppearance(true);
		}
		
		/// <summary>
		/// Refreshes all comments.
		/// </summary>
		internal void Refresh()
		{
			this.Refresh(false);
		}

		/// <summary>
		/// Refreshes all comments.
		/// <param name="detectHeightChange">Whether to check if the comments height has been changed.</param>
		/// </summary>
		internal void Refresh(bool detectHeightChange)
		{
			this.Refresh(detectHeightChange, false);
		}
		
		internal void Refresh(bool detectHeightChange, bool withDelay)
		{
			if (withDelay)
			{
				// The timer's Tag carries the flag to the tick handler. Several delayed requests
				// before the tick are merged into one refresh, the last flag winning.
				_refreshCommentsTimer.Tag = detectHeightChange;
				_refreshCommentsTimer.Enabled = true;
			}
			else
			{
				if (this.Enabled)
				{
					// first refresh the comment layout (to have the correct height) 
					// and then change the active bounds.

					bool hasComments = this.HasComments;
					if (hasComments)
						_commentBehavior.Refresh();
					
					if ((!detectHeightChange) || (this.IsHeightChanged()))
					{
						if (hasComments)
						{
							this.ShowComments();
						}
						else
						{
							this.HideComments();
						}	
					}
				}
			}
		}
		
		/// <summary>
		/// Reloads comments (recreates the whole <see cref="IHTMLStyleElement"/>.
		/// </summary>
		internal void Reload()
		{
			this.HideComments();
			if (this.EnabledAndHasComments)
			{
				this.ShowComments();
			}
		}

		/// <summary>
		/// Refreshes the current comment.
		/// </summary>
		internal void RefreshSelection()
		{
			if (this.EnabledAndHasComments == false)
				return;
				
			// the current selection is a comment:
			XmlElement comment = GetCurrentComment(true, false);
			if (comment != null)
			{
				this.Edit(comment);
			}
		}
		
		/// <summary>
		/// Gets the CSS for currently existing comments.
		/// </summary>
		internal string CSS
		{
			get
			{
				return this.GetCSS(this.EnabledAndHasComments);
			}
		}
		
		/// <summary>
		/// Gets the necessary comment CSS to hide them.
		/// </summary>
		internal string CSSNoComments
		{
			get
			{
				return this.GetCSS(false);
			}
		}
		
		/// <summary>
		/// Gets the start and end markers of the given comment element.
		/// </summary>
		/// <param name="comment">The element of the comment.</param>
		/// <param name="startMarker">The out parameter for the comment's start marker element.</param>
		/// <param name="endMarker">The out parameter for the comment's end marker element.</param>
		internal void GetMarkerElementsByComment(IHTMLElement comment, out IHTMLElement startMarker, out IHTMLElement endMarker)
		{
			startMarker = null;
			endMarker = null;
			if (comment == null)
				return;

			try
			{
				string id = comment.id;
				// The id must have the comment prefix followed by at least one character;
				// otherwise no markers are looked up and both stay null.
				if ((id.StartsWith(Const.IDs.CommentID)) && id.Length > Const.IDs.CommentID.Length)
				{
					IHTMLDocument2 doc = _browser.Document;
					string id1 = Const.IDs.CommentMarkerPrefix + id.Substring(Const.IDs.CommentID.Length);
					string id2 = Const.IDs.CommentMarkerEndPrefix + id.Substring(Const.IDs.CommentID.Length);
					startMarker = Common.GetHTMLElementByID(doc, id1);
					endMarker = Common.GetHTMLElementByID(doc, id2);
				}
			}
			catch
			{
				//				ignore eventually occuring exceptions
				//				- can occur if the last comment is deleted
			}
		
		}
		
		/// <summary>
		/// Gets the points of the highest and the lowest line of the given element.
		/// </summary>
		/// <param name="element">The IHTMLElement to get the position for.</param>
		/// <param name="upperPoint">Out parameter: the top left point of the first line.</param>
		/// <param name="lowerPoint">Out parameter: the bottom left point of the last line.</param>
		internal void GetElementPosition(IHTMLElement element, out Point upperPoint, out Point lowerPoint)
		{
			upperPoint = new Point();
			lowerPoint = new Point();
			
			if (element == null)
				return;
				
			IMarkupPointer pointer = null;
			((IMarkupServices)_browser.Document).CreateMarkupPointer(out pointer);
			if (pointer != null)
			{
				pointer.MoveAdjacentToElement(element, (int)Elem_Adjacency.BEFOREBEGIN);

				IDisplayServices displayServices = ((IDisplayServices)_browser.Document);
				IDisplayPointer displayPointer = null;
				displayServices.CreateDisplayPointer(out displayPointer);
				if (displayPointer != null)
				{
					displayPointer.MoveToMarkupPointer(pointer, null);
					IHTMLElement displayPointerElement = null;
					displayPointer.GetFlowElement(out displayPointerElement);
					if (displayPointerElement != null)
					{
						Point offSet = Common.GetElementLocation(displayPointerElement);
						ILineInfo lineInfo = null;
						displayPointer.GetLineInfo(out lineInfo);					
						if (lineInfo != null)
						{
							lowerPoint.X = lineInfo.x + offSet.X;
							lowerPoint.Y = lineInfo.baseLine + lineInfo.textDescent + offSet.Y;						
							
							upperPoint.X = lineInfo.x + offSet.X;
							// The top is the baseline minus the element's height, offset by the
							// flow element's location. The bottom adds the text descent below the
							// baseline.
							upperPoint.Y = lineInfo.baseLine - element.offsetHeight + offSet.Y;
							
							Common.ReleaseComObject(lineInfo);
						}
						Common.ReleaseComObject(displayPointerElement);
					}	
					
					Common.ReleaseComObject(displayPointer);
				}
				
				Common.ReleaseComObject(pointer);
			}
		}
		
		/// <summary>
		/// Returns whether the specified <see cref="IHTMLElement"/> is a comment.
		/// </summary>
		/// <param name="element">An <see cref="IHTMLElement"/>.</param>
		/// <param name="includeReply">Whether reply comments are accepted as well.</param>
		internal bool IsCommentElement(IHTMLElement element, bool includeReply)
		{
			string tagName = (element != null ? element.tagName.ToLowerInvariant() : string.Empty);
			string className = (element != null ? element.className : string.Empty);
			
			return (tagName == Const.CustomTags.Comment) 
				&& ((className == Const.IDs.CommentStyle) || ((includeReply==true) && (className == Const.IDs.CommentReplyStyle)));
		}
		
		/// <summary>
		/// Returns whether the specified <see cref="IHTMLElement"/> is a comment reply.
		/// </summary>
		/// <param name="element">An <see cref="IHTMLElement"/>.</param>
		internal bool IsCommentReplyElement(IHTMLElement element)
		{
			string tagName = (element != null ? element.tagName.ToLowerInvariant() : string.Empty);
			string className = (element != null ? element.className : string.Empty);
			
			return (tagName == Const.CustomTags.Comment) 
				&& (className == Const.IDs.CommentReplyStyle);
		}
		
		/// <summary>
		/// Gets the rectangle of the reply button of the given comment.
		/// </summary>
		/// <param name="element">Element to get the reply button rectangle for.</param>
		/// <param name="location">(Optional) Location of the element within the document.</param>
		/// <returns>Returns the rectangle of the reply button of the given comment.</returns>
		internal Rectangle GetReplyRect(IHTMLElement element, Point location)
		{
			int width = element.offsetWidth;
			// A 16×16 button 2px from the element's top and right. Example: a width of 187 at
			// location (0,0) gives the rectangle x=169, y=2.
			return new Rectangle(location.X + width - 18, location.Y + 2, 16, 16);
		}

		/// <summary>
		/// Gets the rectangle of the reply button of the given comment.
		/// </summary>
		/// <param name="element">Element to get the reply button rectangle for.</param>
		/// <returns>Returns the rectangle of the reply button of the given comment.</returns>
		internal Rectangle GetReplyRect(IHTMLElement element)
		{
			Point location = Common.GetElementLocation(element);
			return this.GetReplyRect(element, location);
		}
		#endregion
		
		#region ** private methods (comment interface)
		/// <summary>
		/// Activates the behavior and applies the comment styles to the document.
		/// </summary>
		private void ShowComments()
		{
			bool hasComments = this.EnabledAndHasComments;
			_browser.AddStyle(Const.IDs.CommentStyleSheet, GetCSS(hasComments));
			_commentBehavior.IsActive = hasComments;
		}
		
		/// <summary>
		/// Deactivates the behavior and hides the comments of the document.
		/// </summary>
		private void HideComments()
		{
			// memorize the current comment selection:
			XmlNode comment = GetCurrentComment(true, false);
			
			_browser.AddStyle(Const.IDs.CommentStyleSheet, GetCSS(false));
			// Clears the selected and hover style sheet as well, matching ResetSelectedComment
			// below.
			_browser.AddStyle(Const.IDs.SelectedCommentStyleSheet, "");

			_commentBehavior.IsActive = false;
			_commentBehavior.Reset();
			this.ResetSelectedComment();

			// restore the comment selection:
			if (comment != null)
			{
				XmlNode marker1, marker2;
				this.GetMarkerElementsByComment(comment, out marker1, out marker2);
				if (marker1 != null)
				{
					// The caret is put at the comment's start marker, in the document text, since
					// the comment pane is no longer visible.
					this.SelectRangeStart(_editor.CreateRange(marker1));
				}
			}
		}
		
		/// <summary>
		/// Removes the selected element markup and the hover element.
		/// </summary>
		internal void ResetSelectedComment()
		{
			_selectedComment = null;
			_hoverComment = null;
			_selectedCommentRoot = null;
			_lastSelectedComment = null;
			_lastHoverComment = null;
			_selectedCommentID = null;
			_hoverCommentID = null;
			this.UpdateMarkerHighlight(null, ref _selectedSegment, SelectedFragmentColor);
			this.UpdateMarkerHighlight(null, ref _hoverSegment, HoverFragmentColor);
		}
		
		/// <summary>
		/// Generates the CSS to mark the selected fragment.
		/// </summary>
		private void UpdateSelectedCommentAppearance()
		{
			this.UpdateSelectedCommentAppearance(false);
		}

		/// <summary>
		/// Generates the CSS to mark the selected fragment.
		/// </summary>
		/// <param name="force">Forces the update.</param>
		private void UpdateSelectedCommentAppearance(bool force)
		{
			// Compared against the last applied state so the style sheet and highlight segments
			// are rebuilt only when the selected or hovered comment changed, or when forced.
			bool selChanged = _lastSelectedComment != _selectedCommentRoot;
			bool hovChanged = _lastHoverComment != _hoverComment;
			
			if (force || selChanged || hovChanged)
			{
				_browser.AddStyle(Const.IDs.SelectedCommentStyleSheet, this.GetSelectedCommentCSS());
				
				if (selChanged)
				{
					this.UpdateMarkerHighlight(_selectedCommentRoot, ref _selectedSegment, SelectedFragmentColor);
					// A new selection clears the hover highlight, which is rebuilt below only if
					// hover also changed.
					if (_hoverSegment != null)
					{
						this.UpdateMarkerHighlight(null, ref _hoverSegment, HoverFragmentColor);
					}
				}
				if (hovChanged)
				{
					// do not highlight the hover element if it is already selected:
					this.UpdateMarkerHighlight((_hoverComment != _selectedCommentRoot ? _hoverComment : null), ref _hoverSegment, HoverFragmentColor);
				}
				
				if (selChanged)
				{
					_lastSelectedComment = _selectedCommentRoot;
				}
				if (hovChanged)
				{
					_lastHoverComment = _hoverComment;
				}
			}
		}
		
		/// <summary>
		/// Highlights the fragment between the markers of the given comment.
		/// </summary>
		private void UpdateMarkerHighlight(IHTMLElement comment, ref IHighlightSegment segment, string color)
		{
			// built the segment around the selected comment markers
			IHighlightRenderingServices highlightingService = ((IHighlightRenderingServices)_browser.Document);
			// The previous segment is always removed first, so a null comment simply clears the
			// highlight.
			if (segment != null)
			{
				highlightingService.RemoveSegment(segment);
                Common.ReleaseComObject(segment);
				segment = null;
			}
			if (comment != null)
			{
				IHTMLElement marker1, marker2;
				GetMarkerElementsByComment(comment, out marker1, out marker2);
				if (marker1 != null)
				{
					IMarkupServices markupServices = ((IMarkupServices)_browser.Document);
					IMarkupPointer p1;
					IMarkupPointer p2;
					markupServices.CreateMarkupPointer(out p1);
					markupServices.CreateMarkupPointer(out p2);
					if ((p1 != null) && (p2 != null))
					{
						p1.MoveAdjacentToElement(marker1, (int)Elem_Adjacency.BEFOREBEGIN);
						// With no end marker the highlight spans just the start marker itself.
						p2.MoveAdjacentToElement(marker2 != null ? marker2 : marker1, (int)Elem_Adjacency.AFTEREND);
						
						IDisplayServices displayServices = ((IDisplayServices)_browser.Document);
						IDisplayPointer dp1;
						IDisplayPointer dp2;
						displayServices.CreateDisplayPointer(out dp1);
						displayServices.CreateDisplayPointer(out dp2);
						if ((dp1 != null) && (dp2 != null))
						{
							dp1.MoveToMarkupPointer(p1, null);
							dp2.MoveToMarkupPointer(p2, null);
						
							IHTMLRenderStyle style = ((IHTMLDocument4)_browser.Document).createRenderStyle(IntPtr.Zero);
							
							if (style != null)
							{
								// The segment only tints the background between the markers. The
								// text is made transparent so the existing rendering shows
								// through, and the segment is kept out of the normal selection.
								style.defaultTextSelection = "false";
								style.textBackgroundColor = color;
								style.textColor = "transparent";
								style.renderingPriority = 1;
						
								try
								{
									bool p1Positioned = false;
									bool p2Positioned = false;
									dp1.IsPositioned(out p1Positioned);
									dp2.IsPositioned(out p2Positioned);
									// If AddSegment throws, segment stays null and the next call
									// has nothing to remove.
									highlightingService.AddSegment(dp1, dp2, style, out segment);
								}
								catch
								{
//									the highlighting service sometimes throws an exception if the doc is changing while this method is invoked
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Returns the comment start and end marker of the specified comment.
		/// </summary>
		/// <param name="comment">The comment node.</param>
		/// <param name="startMarker">The out parameter for the comment's start marker.</param>
		/// <param name="endMarker">The out parameter for the comment's end marker.</param>
		private void GetMarkerElementsByComment(XmlNode comment, out XmlNode startMarker, out XmlNode endMarker)
		{
			startMarker = null;
			endMarker = null;
			if (comment == null)
				return;
				
			string id = (comment is XmlElement) ? (comment as XmlElement).GetAttribute("id") : "";
			if ((id.StartsWith(Const.IDs.CommentID)) && id.Length > Const.IDs.CommentID.Length)
			{
				string id1 = Const.IDs.CommentMarkerPrefix + id.Substring(Const.IDs.CommentID.Length);
				string id2 = Const.IDs.CommentMarkerEndPrefix + id.Substring(Const.IDs.CommentID.Length);
				startMarker = Xhtml.Common.GetXmlElementById(_editor.Document, id1);
				endMarker = Xhtml.Common.GetXmlElementById(_editor.Document, id2);
			}
		}

		/// <summary>
		/// Generates the CSS necessary to highlight comments properly.
		/// </summary>
		/// <param name="active">If comments are shown.</param>
		private string GetCSS(bool active)
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			
			// first define some default behavior (the style can get overwritten if necessary):
			if (active)
			{
				// The body's 160pt right margin makes room for the 140pt container placed 10pt
				// from the right edge.
				result.Append(BodyCSS);
				result.Append(string.Format(CommentContainerCSS, Const.IDs.CommentContainerStyle));
				result.Append(string.Format(CommentMarkerCSS, Const.IDs.CommentMarkerStyle));
			}
			else
			{
				// When comments are hidden the container stays in the markup but is moved
				// off-screen and not displayed. Nothing in the comments is lost.
				result.Append(string.Format(CommentContainerInvisibleCSS, Const.IDs.CommentContainerStyle));
			}
			
			// The top padding leaves one font height plus 2pt above the comment text. Example: a
			// font height of 13 gives 15pt.
			result.Append(string.Format(CommentCSS, Const.IDs.CommentStyle, _editor.Font.Height + 2));
			result.Append(string.Format(CommentReplyCSS, Const.IDs.CommentReplyStyle, _editor.Font.Height + 2));
			
			result.Append(string.Format(CommentParagraphCSS, Const.IDs.CommentStyle, Const.IDs.CommentReplyStyle));
			
			// iterate through the comments and highlight them separately:
			// (to provide absolute positioning and move them to their correct position)
			if (active)
			{
				// Reset per CSS build, so stacking always starts from the top of the document.
				int minTopPosition = 0;
				foreach (XmlElement marker in GetStartMarkers())
				{
					result.Append(GetCommentCSS(marker, ref minTopPosition));
				}
			}
			
			// return the generated CSS styles:
			return result.ToString();
		}
		
		/// <summary>
		/// Generates the CSS for the individual comments.
		/// </summary>
		private string GetSelectedCommentCSS()
		{
			System.Text.StringBuilder result = new System.Text.StringBuilder();
			
			if (_selectedCommentID != null && _selectedCommentID.Length > 0)
			{
				result.Append(string.Format(CommentSelectedIDCSS, _selectedCommentID));
			}
			// A hovered comment that is also selected gets only the selected style.
			if (_hoverCommentID != null && _hoverCommentID.Length > 0 && _selectedCommentID != _hoverCommentID)
			{
				result.Append(string.Format(CommentHoverIDCSS, _hoverCommentID));
			}
			
			return result.ToString();		
		}
		
		/// <summary>
		/// Gets the comments container element, might create it if not existing.
		/// </summary>
		/// <param name="create">If true, the container gets created if it doesn't exist.</param>
		private XmlElement GetOrCreateContainer(bool create)
		{
			XmlElement container = Xhtml.Common.GetXmlElementById(_editor.Document, Const.IDs.CommentContainerID);
		
			if ((container == null) && create)
			{
				// get the body element
				XmlElement body = XmlNodeHelper.GetBodyElement(_editor.Document);

				container = _editor.Document.CreateElement(Const.CustomTags.CommentContainer);
				XmlNodeHelper.SetAttribute(container, "id", Const.IDs.CommentContainerID);
				XmlNodeHelper.SetAttribute(container, "class", Const.IDs.CommentContainerStyle);

				// prepend to document
				body.PrependChild(container);

			}
			
			return container;
		}
		
		/// <summary>
		/// Creates a new comment and a reply as necessary and inserts it into the document markup.
		/// </summary>
		private XmlElement CreateComment(C1TextRange range, string xml, XmlElement currentComment)
		{
			//used to select the inserted comment after creation : 
			Range lastRange = range[range.Count - 1];
			bool rangeIsEmptyBeforeInsert = range.IsEmpty;

			bool existingTransaction = _editor.HasOpenTransaction();
			XmlElement comment = null;
			bool isReply = currentComment != null;

            try
			{
                if (existingTransaction == false)
                    _editor.BeginTransaction(isReply ? Strings.Transactions.ReplyComment : Strings.Transactions.AddComment);

                // A reply is appended inside the base comment element rather than into the
                // container.
                XmlElement container = (isReply ? currentComment : GetOrCreateContainer(true));
				if (container == null)
					return null;
					
				// create new comment:
				comment = _editor.Document.CreateElement(Const.CustomTags.Comment);
				if (isReply == false)
				{
					// Only base comments get an id. Replies are found through their parent base
					// comment, and their markers share the base comment's number.
					while (Xhtml.Common.GetXmlElementById(_editor.Document, Const.IDs.CommentID + _currentID.ToString()) != null)
						_currentID++;
					XmlNodeHelper.SetAttribute(comment, "id", Const.IDs.CommentID + _currentID.ToString());
				}
				XmlNodeHelper.SetAttribute(comment, "class", isReply ? Const.IDs.CommentReplyStyle : Const.IDs.CommentStyle);
				// The title carries the author followed by the UTC time stamp from
				// GetDateTimeForAuthor.
				XmlNodeHelper.SetAttribute(comment, "title", _author + GetDateTimeForAuthor());
				container.AppendChild(comment);
				
				if (isReply == false)
				{
					// insert comment markers pointing to comments id:
					if (rangeIsEmptyBeforeInsert == false)
					{
						// Inserting at the end position before the start position means the start
						// insertion, which lies earlier in the document, cannot move the end
						// position already captured in lastRange. An empty range gets only a start
						// marker.
						CreateMarker(lastRange.EndPosition, Const.IDs.CommentMarkerEndPrefix + _currentID.ToString(), false);
					}
					CreateMarker(lastRange.StartPosition, Const.IDs.CommentMarkerPrefix + _currentID.ToString(), true);
					_currentID++;
				}
				
				// set comment text
				if (xml != null && xml.Length > 0)
				{
					comment.InnerXml = xml;
				}

				if (existingTransaction == false)
					_editor.CommitTransaction();

				// activate the comment just added:
				_editor.CreateRange(comment).Select();
				this.ActivateComment(comment, isReply);
            }
			catch
			{
				// A transaction opened by the caller is left for the caller to roll back. Only one
				// opened here is rolled back.
				if (existingTransaction == false)
					_editor.RollbackTransaction();
				throw;
			}

            return comment;
		}

		private bool CanMove(bool forward, out XmlNode commentToMove)
		{
			commentToMove = null;
			
			// do not move when not in the HTML editor mode:
			if (_editor.Mode != EditorMode.Design || this.EnabledAndHasComments == false)
				return false;
		
			// get current comment element
			XmlNode currentComment = this.GetCurrentComment(true, true);
			if (currentComment == null)
				return false;

			if (forward)
			{
				// move next comment
				commentToMove = currentComment;
				do
				{
					// Forward: the next comment or reply in document order.
					commentToMove = XmlNodeHelper.GetNextXmlNode(commentToMove, null, true);
					if (commentToMove == null)
					{
						break;
					}
				}
				while (this.IsCommentElement(commentToMove, true) == false);
			}
			else
			{
				// move prev comment
				XmlNode oldParent = currentComment.ParentNode;
				commentToMove = currentComment.PreviousSibling;
				// Backward: a base comment's preceding sibling may hold replies, in which case the
				// last of them is the previous stop. Otherwise the search goes back within the
				// current parent.
				if (this.IsCommentElement(commentToMove, true) == false)
				{
					if (commentToMove != null) commentToMove = commentToMove.LastChild;
					while (commentToMove != null && this.IsCommentElement(commentToMove, true) == false)
					{
						commentToMove = XmlNodeHelper.GetPreviousXmlNode(commentToMove, oldParent, true);
					}
				}
				else if (this.IsCommentElement(commentToMove, false))
				{
					XmlNode lastReplyComment = this.GetLastReplyComment(commentToMove);
					if (lastReplyComment != null)
					{
						commentToMove = lastReplyComment; 
					}
				}
			}
			
			if (commentToMove == null)
			{
				// then the current comment is on the last/first position
				// and we move to the first/last comment on the beginning/end
				commentToMove = this.GetBoundComment(forward);
			}
			return (commentToMove != null) && (commentToMove != currentComment);
		}
		
		private void Edit(XmlNode currentComment)
		{
			this.SelectRangeStart(_editor.CreateRange(currentComment));
			ActivateComment(currentComment, this.IsCommentReplyElement(currentComment));
		}
		
		private bool IsCommentElement(XmlNode element, bool includeReply)
		{
			if (element == null)
				return false;

			if (element.Name == Const.CustomTags.Comment)
			{
				string className = XmlNodeHelper.GetXmlAttribute(element, "class");
				
				return (className == Const.IDs.CommentStyle) || (includeReply == true && className == Const.IDs.CommentReplyStyle);
			}
			return false;
		}
		
		private XmlNode GetFirstComment()
		{
			XmlNode firstComment = null;
			XmlNode root = GetOrCreateContainer(false);
			if (root != null)
			{
				firstComment = root;
				do
				{
					firstComment = XmlNodeHelper.GetNextXmlNode(firstComment, null, true);
				}
				while ((firstComment != null) && this.IsCommentElement(firstComment, true));
			}

			return firstComment;
		}
		
		private XmlNode GetBoundComment(bool first)
		{
			XmlNode root = GetOrCreateContainer(false);
			XmlNode comment = first ? root.FirstChild : root.LastChild;
			// Descends while the first or last child is itself a comment, so the bound stop may be
			// a reply.
			while (comment != null && this.IsCommentElement((first ? comment.FirstChild : comment.LastChild), true))
			{
				comment = comment.LastChild;
			}
			return comment;
		}

		private XmlNode GetLastReplyComment(XmlNode comment)
		{
			XmlNode lastReply = comment.LastChild;
			// Skips non-comment children so only a reply or null is returned.
			while (lastReply != null && !this.IsCommentElement(lastReply, true))
			{
				lastReply = lastReply.PreviousSibling;
			}
			return lastReply;
		}
		
		/// <summary>
		/// Activates the specified comment by reading attributes and sets some properties.
		/// </summary>
		private void ActivateComment(XmlNode comment, bool isReply)
		{
			IHTMLDocument2 htmlDoc = _browser.Document;
			// A reply has no id of its own and lives inside its base comment, so the parent
			// supplies the id used for the selected root and its position.
			XmlNode baseComment = (isReply ? comment.ParentNode : comment);
			if (baseComment != null)
			{
				string id = XmlNodeHelper.GetXmlAttribute(baseComment, "id");
				IHTMLElement root = Common.GetHTMLElementByID(htmlDoc, id);
				if (root != null)
				{
					// if another comment got selected
					if (_selectedCommentRoot != null)
					{
						Common.ReleaseComObject(_selectedCommentRoot);
					}
					
					// set the new root element
					_selectedCommentRoot = root;
					_selectedCommentID = _selectedCommentRoot.id;
					_selectedCommentHeight = this.GetCommentHeight(_selectedCommentID);
					_commentBehavior.SelectedComment = _selectedCommentRoot;
	            }
			}
			
			// For a reply this id is empty, so the lookup below can fail and _selectedComment
			// keeps its previous value.
			string selectedCommentID = XmlNodeHelper.GetXmlAttribute(comment, "id");
            IHTMLElement newChild = Common.GetHTMLElementByID(htmlDoc, selectedCommentID);
            if (newChild != null)
            {
				// if another comment got selected
				if (_selectedComment != null)
				{
					// The reply and the root can be the same COM object when a base comment is
					// activated. Releasing it here would invalidate _selectedCommentRoot.
					if (_selectedComment != _selectedCommentRoot)
					{
						Common.ReleaseComObject(_selectedComment);
					}
				}
				
				// set the new root element
				_selectedComment = newChild;
            }
            
            // update the selected element appearance
            this.UpdateSelectedCommentAppearance();
		}
		
		
		/// <summary>
		/// Selects the first character of a given <see cref="C1TextRange"/>.
		/// </summary>
		/// <param name="range"><see cref="C1TextRange"/> to select the start of.</param>
		private void SelectRangeStart(C1TextRange range)
		{
			// Collapses to the start so the caret, not a whole range, is placed, and the comment's
			// text is not replaced by typing.
			range[0].Collapse(true);
			range.Normalize();
			range.Select();
		}
		
		/// <summary>
		/// Creates an marker that indicates a comments bounds.
		/// </summary>
		/// <param name="pointer">The position to insert the marker at.</param>
		/// <param name="id">The id of the marker.</param>
		/// <param name="isStartMarker">Whether the marker is a start marker.</param>
		private void CreateMarker(C1TextPointer pointer, string id, bool isStartMarker)
		{
			C1TextRange range = _editor.CreateRange(pointer, pointer);

			List<string> anchorNames = new List<string>();
			anchorNames.Add("a");

			// Markers are anchor elements themselves. An insertion point inside an existing anchor
			// is moved to just before it (start marker) or just after it (end marker) so a marker
			// is never nested in another anchor.
			XmlNode parent = XmlNodeHelper.GetParentWithName(range.Node, anchorNames);
            if (parent != null)
            {
                range.MoveTo(parent);

                if (isStartMarker)
                {
                    range[0].Collapse(true);
                }
                else
                {
                    range[0].Collapse(false);
                }
            }
			
			// Created in the document element's namespace so the xhtml-prefixed XPath in
			// GetMarkers finds it.
			XmlElement marker = _editor.Document.CreateElement(Const.CustomTags.CommentMarker, _editor.Document.DocumentElement.NamespaceURI);
			marker.SetAttribute("id", id);
			marker.SetAttribute("class", Const.IDs.CommentMarkerStyle);
			range[0].InsertXmlElement(marker);
		}
		
		/// <summary>
		/// Gets all markers indicating the start of a comment element.
		/// </summary>
		private XmlNodeList GetStartMarkers()
		{
			return this.GetMarkers(XPathStartMarkers);
		}
		
		/// <summary>
		/// Gets all markers indicating the end of a comment element.
		/// </summary>
		private XmlNodeList GetEndMarkers()
		{
			return this.GetMarkers(XPathEndMarkers);
		}

		/// <summary>
		/// Returns all element that match the given xPath to select them.
		/// </summary>
		/// <param name="xPath">The XPath used to select the markers.</param>
		private XmlNodeList GetMarkers(string xPath)
		{
			XmlDocument document = _editor.Document;
			XmlNamespaceManager nsMgr = new XmlNamespaceManager(document.NameTable);
			// The document uses a default namespace. An unprefixed XPath would match only elements
			// in no namespace, so the prefix is bound to the document's own namespace URI.
			nsMgr.AddNamespace("xhtml", document.DocumentElement.NamespaceURI);
			return document.DocumentElement.SelectNodes(xPath, nsMgr);
		}

		private XmlNode GetEndMarkerByStartMarker(XmlNode startMarker)
		{
			return this.GetElementByTemplateID(startMarker, Const.IDs.CommentMarkerPrefix, Const.IDs.CommentMarkerEndPrefix);
		}

		private XmlNode GetCommentElementByStartMarker(XmlNode startMarker)
		{
			return this.GetElementByTemplateID(startMarker, Const.IDs.CommentMarkerPrefix, Const.IDs.CommentID);
		}

		private XmlNode GetElementByTemplateID(XmlNode element, string sourceIDTemplate, string targetIDTemplate)
		{
			string id = XmlNodeHelper.GetXmlAttribute(element, "id");
			if ((id.StartsWith(sourceIDTemplate)) && (id.Length > sourceIDTemplate.Length))
			{
				return Xhtml.Common.GetXmlElementById(_editor.Document, targetIDTemplate + id.Substring(sourceIDTemplate.Length));	            
			}
			return null;
		}

		private string GetCommentCSS(XmlElement marker, ref int minTopPosition)
		{
			string id = marker.GetAttribute("id");
			if (id.StartsWith(Const.IDs.CommentMarkerPrefix) && id.Length > Const.IDs.CommentMarkerPrefix.Length)
			{
				id = Const.IDs.CommentID + id.Substring(Const.IDs.CommentMarkerPrefix.Length);
				// set the position
				int topPos = this.GetMarkerTopPosition(marker) + 5;
				if(topPos<minTopPosition)
				{
					topPos = minTopPosition;
				}
				// Depends on the comment's rendered height, so the layout must already be current.
				// That is why Refresh lays out the behavior before ShowComments regenerates this
				// CSS.
				minTopPosition = topPos + this.GetCommentHeight(id) + 2;
				return string.Format(CommentIDCSS, id, topPos);
			}
			return "";
		}
		
		private int GetMarkerTopPosition(XmlNode marker)
		{
			Point upperPoint, lowerPoint;
			this.GetElementPosition(marker, out upperPoint, out lowerPoint);
			return upperPoint.Y;
		}

		private void GetElementPosition(XmlNode node, out Point upperPoint, out Point lowerPoint)
		{
			upperPoint = new Point();
			lowerPoint = new Point();
			
			XmlElement element = node as XmlElement;
			if (element != null)
			{
				IHTMLElement htmlElement = Common.GetHTMLElementByID(_browser.Document, element.GetAttribute("id"));
				if (htmlElement != null)
				{
					this.GetElementPosition(htmlElement, out upperPoint, out lowerPoint);
					Common.ReleaseComObject(htmlElement);
				}
			}
		}

		/// <summary>
		/// Returns the height of a comment element with the specified id. 
		/// </summary>
		/// <param name="id">The id of the comment element.</param>
		private int GetCommentHeight(string id)
		{
			int commentHeight = 0;
			
			IHTMLElement htmlElement = Common.GetHTMLElementByID(_browser.Document, id);
			if (htmlElement != null)
			{
				commentHeight = htmlElement.offsetHeight;
				Common.ReleaseComObject(htmlElement);
			}
			
			return commentHeight;
		}
		
		/// <summary>
		/// Returns whether the specified <see cref="XmlNode"/> is a comment reply.
		/// </summary>
		/// <param name="element">An <see cref="XmlNode"/>.</param>
		private bool IsCommentReplyElement(XmlNode element)
		{
			return XmlNodeHelper.GetXmlAttribute(element, "class") == Const.IDs.CommentReplyStyle;
		}
		
		private bool IsCommentContainerElement(IHTMLElement element)
		{
			string tagName = (element != null ? element.tagName.ToLowerInvariant() : string.Empty);
			string className = (element != null ? element.className : string.Empty);
			
			return (tagName == Const.CustomTags.CommentContainer) 
				&& (className == Const.IDs.CommentContainerStyle);
		}

		private bool IsMarkerElement(IHTMLElement element)
		{
			string tagName = (element != null ? element.tagName.ToLowerInvariant() : string.Empty);
			string id = (element != null ? element.id : string.Empty);
			
			return (tagName == Const.CustomTags.CommentMarker)
				&& (id.StartsWith(Const.IDs.CommentMarkerPrefix) || id.StartsWith(Const.IDs.CommentMarkerEndPrefix));
		}
		
		#region ** private methods (support for comment interface)
		/// <summary>
		/// Gets the comment of the current position.
		/// </summary>
		/// <param name="includeReply">Whether reply comments are accepted as well.</param>
		/// <param name="includeMarkers">Whether the position between comment markers is checked as well.</param>
		private XmlElement GetCurrentComment(bool includeReply, bool includeMarkers)
		{
			// get the current selection
			C1TextRange selection = _editor.Selection;
			if (selection == null)
				return null;

			C1TextPointer startPointer = selection.Start;
			if (startPointer == null || startPointer.IsPositioned == false)
				return null;
			
			XmlNode node = startPointer.Node;
			if (node == null)
				return null;
				
            List<XmlNode> parents = new List<XmlNode>(XmlNodeHelper.GetParents(node));
			// Reversed so the outermost ancestor is tested first. A caret inside a reply therefore
			// yields the base comment whenever base comments match.
			parents.Reverse();

			// return the first match (highest comment in hierarchy)
			foreach (XmlNode parentNode in parents)
			{
				if ((parentNode.Name == Const.CustomTags.Comment))
				{
					string className = XmlNodeHelper.GetXmlAttribute(parentNode, "class");

					if ((className == Const.IDs.CommentStyle) || (includeReply == true && className == Const.IDs.CommentReplyStyle))
					{
						return parentNode as XmlElement;
					}
				}
			}
			
			if (includeMarkers)
			{
				// Only when the caret is not inside any comment element does the position between
				// markers count. The shown comment then wins over the commented text.
				return this.GetCurrentCommentByMarkers(startPointer);
			}
			
			return null;
		}

		/// <summary>
		/// Gets the comment of the current position by checking the position between comment markers.
		/// </summary>
		private XmlElement GetCurrentCommentByMarkers()
		{
			// get the current selection
			C1TextRange selection = _editor.Selection;
			if (selection == null)
				return null;

			C1TextPointer startPointer = selection.Start;
			if (startPointer == null || startPointer.IsPositioned == false)
				return null;
			
			return this.GetCurrentCommentByMarkers(startPointer);
		}

		/// <summary>
		/// Gets the comment of the current position by checking the position between comment markers.
		/// </summary>
		/// <param name="pointer">The <see cref="C1TextPointer"/> position.</param>
		private XmlElement GetCurrentCommentByMarkers(C1TextPointer pointer)
		{

			XmlNode markerNode = null;
			//get the first marker that begins after the selection:
			foreach (XmlNode beginMarker in this.GetStartMarkers())
			{
				// Start markers come in document order, so the scan can stop at the first one
				// after the pointer.
				if (_editor.CreateRange(beginMarker).Start > pointer)
				{
					break;
				}
				
				//get the end marker of the surrounding comment fragment
				XmlNode endMarker = this.GetEndMarkerByStartMarker(beginMarker);
				if (endMarker != null)
				{
                    // The end test is inclusive, so a caret right at the end marker still belongs
                    // to the comment. When ranges nest or overlap, the last enclosing start marker
                    // wins, which is the one starting nearest before the pointer.
                    if (_editor.CreateRange(endMarker).End >= pointer)
                    {
                        //get the comment element containing the selection
                        markerNode = this.GetCommentElementByStartMarker(beginMarker);
                    }
				}
			}
			
			if (markerNode != null)
			{
				return markerNode as XmlElement;
			}
			
			return null;
		}

		/// <summary>
		/// Gets the root comment element for the given element.
		/// </summary>
		/// <param name="element">The element to start the search at.</param>
		/// <param name="includeReply">Whether reply comments are accepted as well.</param>
		internal IHTMLElement GetCommentElement(IHTMLElement element, bool includeReply)
		{
			IHTMLElement currentElement = element;

			// Walks up from the element until it reaches a comment or the body. Intermediate COM
			// wrappers are released, but the caller's own element never is.
			while ((this.IsCommentElement(currentElement, includeReply) == false) && (currentElement.tagName.ToLowerInvariant() != "body"))
			{
				IHTMLElement parent = currentElement.parentElement;
				if (currentElement != element)
				{
					Common.ReleaseComObject(currentElement);
				}
				currentElement = parent;
			}
			
			// Reaching the body means no comment encloses the element, so null is returned.
			if (currentElement.tagName.ToLowerInvariant() == "body")
			{
				if (currentElement != element)
				{
					Common.ReleaseComObject(currentElement);
				}
				return null;
			}

			return currentElement;
		}

		/// <summary>
		/// Finds the first comment within the specified container element.
		/// </summary>
		/// <param name="container">The container element to search in.</param>
		private IHTMLElement FindFirstComment(IHTMLElement container)
		{
			foreach (IHTMLElement child in (container.all as IHTMLElementCollection))
			{
				if (this.IsCommentElement(child, false))
				{
					return child;
				}
				
				Common.ReleaseComObject(child);
			}
			
			return null;
		}
		
		/// <summary>
		/// Gets the nearest <see cref="XmlNode"/> that represents a comment to the location of the event.
		/// </summary>
		/// <param name="evt">An <see cref="IHTMLEventObj"/>.</param>
		/// <returns>Returns the nearest <see cref="XmlNode"/> that represents a comment to the location of the event or null if there is no comment near the specified event location.</returns>
		private XmlNode GetCommentByEvent(IHTMLEventObj evt)
		{
			XmlNode comment = null;
		
			// hover comment bounds correction:
			IDisplayPointer pointer = null;
			((IDisplayServices)_browser.Document).CreateDisplayPointer(out pointer);
			if (pointer != null)
			{
				tagPOINT pt = new tagPOINT();
				pt.X = evt.ClientX;
				pt.Y = evt.ClientY;
				uint hitTestResult;
				// The client point is hit-tested into a display pointer, then mapped to a markup
				// and text position. The comment is then found by its markers, like a caret
				// position.
				pointer.MoveToPoint(pt, (int)Display_Point.COORD_SYSTEM_GLOBAL, evt.SrcElement, 0, out hitTestResult);
				IMarkupPointer markupPointer = null;
				((IMarkupServices)_browser.Document).CreateMarkupPointer(out markupPointer);
				if (markupPointer != null)
				{							
					pointer.PositionMarkupPointer(markupPointer);
					C1TextPointer textPointer = C1TextPointer.GetXmlMarkupPointer(_editor, markupPointer, _editor.Document);
					if ((textPointer != null) && (textPointer.IsPositioned))
					{
						comment = this.GetCurrentCommentByMarkers(textPointer);
					}
					Common.ReleaseComObject(markupPointer);
				}
				Common.ReleaseComObject(pointer);
			}
			
			return comment;
		}
		
		/// <summary>
		/// Gets or sets if the cursor has been overridden by the comment behavior.
		/// </summary>
		private bool IsCursorOverride
		{
			get
			{
				return _isCursorOverride;
			}
			set
			{
				if (_isCursorOverride != value)
				{
					_isCursorOverride = value;
					// Only a real change is sent to MSHTML, so repeated mouse moves do not
					// re-issue the command.
					Common.ExecuteCommand(_browser.Document, MSHTML_COMMAND_IDS.IDM_OVERRIDE_CURSOR, _isCursorOverride);
				}
			}
		}
		
		/// <summary>
		/// Compares the offset of the last comment marker element with the 
		/// last one. Also checks if the offsetHeight of the selected comment 
		/// has been changed.
		/// </summary>
		private bool IsHeightChanged()
		{
			// detect if a layout change has occured:
			// (find the position of the last start marker)
			int topPosition = -1;
			XmlNodeList markers = GetStartMarkers();
			if (markers.Count > 0)
			{
				topPosition = GetMarkerTopPosition(markers[markers.Count - 1]);
			}
			
			// _lastTopPosition starts at 1 and becomes -1 when there are no start markers, so the
			// first check after load, or a change between having and not having markers, counts as
			// a layout change.
			bool layoutChanged = (topPosition != _lastTopPosition);
			_lastTopPosition = topPosition;
			
			// check the height of the selected comment as well:
			if (layoutChanged == false && String.IsNullOrEmpty(_selectedCommentID) == false)
			{
				// A caret or text change inside the selected comment can grow it without moving
				// any marker. Its height is compared too, because every comment below it must be
				// shifted.
				layoutChanged = (GetCommentHeight(_selectedCommentID) != _selectedCommentHeight);
			}
			
			// return if a change has been detected:
			return layoutChanged;
		}
		
		/// <summary>
		/// Checks if the cursor overlaps the reply button of the given comment.
		/// </summary>
		private bool CursorOverReplyButton(IHTMLElement element, IHTMLEventObj evt)
		{
			Rectangle rect = this.GetReplyRect(element, new Point());
			// The event offsets are relative to the element, so the button rectangle is built at a
			// zero origin. The strict comparisons leave out its edge pixels.
			return ((rect.X < evt.OffsetX) && (rect.Y < evt.OffsetY) && (rect.X + rect.Width > evt.OffsetX) && (rect.Y + rect.Height > evt.OffsetY));
		}
		
		/// <summary>
		/// Transforms the current point coordinates to the coordinate system used for the element.
		/// </summary>
		private Point CorrectPoint(IHTMLElement element, IHTMLEventObj evt)
		{
			tagPOINT pt = new tagPOINT();
			pt.X = evt.ScreenX; 
			pt.Y = evt.ScreenY;
			((IDisplayServices)_browser.Document).TransformPoint(out pt, (uint)Display_Point.COORD_SYSTEM_GLOBAL, (uint)Display_Point.COORD_SYSTEM_CONTAINER, element);
			return new Point(pt.X, pt.Y);
		}
		
		/// <summary>
		/// Returns the current date/time in the format for current author
		/// </summary>
		private string GetDateTimeForAuthor()
		{
			// UTC without zero padding, month before day. Example: month 3, day 7, 9:05:02 gives
			// "|3-7-<year>:9.5.2".
			DateTime now = DateTime.Now.ToUniversalTime();
			return string.Format(dateTimeStoreFormat, now.Month, now.Day, now.Year, now.Hour, now.Minute, now.Second);
		}
		
		/// <summary>
		/// Hovers the comment with the given id if possible (if it isn't already selected).
		/// </summary>
		private void HoverCommentIfPossible(XmlNode comment)
		{
			string id = XmlNodeHelper.GetXmlAttribute(comment, "id");
			if (!string.IsNullOrEmpty(id) && id != _selectedCommentID)
			{
				IHTMLElement root = Common.GetHTMLElementByID(_browser.Document, id);
				if (root != null)
				{
					// destore other comment element:
					if (_hoverComment != null)
					{
						Common.ReleaseComObject(_hoverComment);
					}
					_hoverComment = root;
					_hoverCommentID = id;
					_commentBehavior.HoverComment = _hoverComment;
	
					//update styles						
					this.UpdateSelectedCommentAppearance();
				}
			}
		}
		#endregion
		#endregion
		
		#region ** private methods (events of the class) 
		/// <summary>
		/// Activate the designer when the document is loaded
		/// </summary>
		private void _browser_OnDocumentLoaded(object sender, EventArgs e)
		{
			// The behavior and designer are attached on every document load, since each load
			// brings a new body and document.
			IHTMLElement2 body = _browser.Document.body as IHTMLElement2;
			if (body != null)
			{
				object behavior = _commentBehavior;
				_commentBehavior.Cookie = body.addBehavior("CommentHandler", ref behavior);
			}
			
			IHTMLDocument2 htmlDocument = _browser.Document;
			Common.RegisterDesigner(htmlDocument, this);
			
			// Turns off MSHTML's edit-focus decoration so focusing a comment does not draw it.
			Common.ExecuteCommand(htmlDocument, MSHTML_COMMAND_IDS.IDM_DISABLE_EDITFOCUS_UI, true);
		}

		private void _browser_SizeChanged(object sender, EventArgs e)
		{
			// Resizing can rewrap the text, so only a measured layout change triggers regenerating
			// the positions.
			Refresh(true);
		}

		/// <summary>
		/// The active document has changed either by changing the caret or typing text.
		/// </summary>
		private void _editor_DocumentChanged(object sender, EventArgs e)
		{
			//refresh the comments, with a delay unless the selection is inside a comment,
			//to have correctly positioned and created comments.
			this.Refresh(false, !this.IsSelectionInsideComment);
		}
		
		private void _refreshCommentsTimer_Tick(object sender, EventArgs e)
		{
			// Stopped first so each delayed request produces a single refresh.
			_refreshCommentsTimer.Enabled = false;
			this.Refresh((bool)_refreshCommentsTimer.Tag);
		}

		private void _refreshSelectedCommentTimer_Tick(object sender, EventArgs e)
		{
			// A one-shot timer: hovering between markers updates the hover comment only after the
			// pointer has rested there for one interval of 1000 ms.
			_refreshSelectedCommentTimer.Stop();
			XmlNode comment = _refreshSelectedCommentTimer.Tag as XmlNode;
			if (comment != null)
			{
				this.HoverCommentIfPossible(comment);
			}
		}
		#endregion

		#region ** implementation of IHTMLEditDesigner

		int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
		{
			// do not execute if comments are disabled:
			if (EnabledAndHasComments == false)
				return (int)HTMLEditDesignerWillHandleEvent.HandleInSelf;

			int returnValue = (int)HTMLEditDesignerWillHandleEvent.HandleInSelf;
			
			try
			{
				// handle mouse down:
				if ((inEvtDispId == (int)DISPID.DISPID_HTMLELEMENTEVENTS2_ONMOUSEDOWN) && (pIEventObj.Button == (int)BUTTON_FLAGS.LEFTBUTTON))
				{
					IHTMLElement element = pIEventObj.SrcElement;
					if (this.IsCommentContainerElement(element))
					{
						// Clicks on the container itself fall through to default processing. Every
						// other click is handled here.
						returnValue = (int)HTMLEditDesignerWillHandleEvent.HandleInDefaultProcessing;
					}
					else
					{
						//check for the beginning comment root element and host it if possible:
						IHTMLElement eventComment = this.GetCommentElement(element, false);
						// GetCommentElement walks up to the base comment only. A click outside
						// every comment clears the selection and may hover the comment whose
						// markers enclose the click point.
						if (eventComment != _selectedCommentRoot)
						{
							//originally an comment has been selected
							if (_selectedCommentRoot != null)
							{
								Common.ReleaseComObject(_selectedCommentRoot);
							}
							
							// if another comment got selected
							_selectedCommentRoot = eventComment;
							if (_selectedCommentRoot != null)
							{
								_selectedCommentID = _selectedCommentRoot.id;
								_selectedCommentHeight = this.GetCommentHeight(_selectedCommentID);
								_commentBehavior.SelectedComment = _selectedCommentRoot;
							}
							else
							{
								_selectedCommentID = null;
								_selectedCommentHeight = 0;
								_commentBehavior.SelectedComment = null;

								XmlNode comment = this.GetCommentByEvent(pIEventObj);
								if (comment != null)
								{
									HoverCommentIfPossible(comment);
								}
							}
							
							// update the appearance for the selected comment
							UpdateSelectedCommentAppearance();
						}
					
						//check for the beginning comment child element and host it if well:
						IHTMLElement elementComment = this.GetCommentElement(element, true);
						if (elementComment != _selectedComment)
						{
							//originally an comment has been selected
							if (_selectedComment != null)
							{
								if (_selectedComment != _selectedCommentRoot)
								{
									Common.ReleaseComObject(_selectedComment);
								}
							}
							
							// if another comment got selected
							_selectedComment = elementComment;
							if (_selectedComment != null)
							{
								IHTMLDocument2 htmlDoc = _browser.Document;
								Common.FocusHTMLElement(_selectedComment, htmlDoc);
							}
						}						
					}
				}
				
				// handle mouse up:
				else if ((inEvtDispId == (int)DISPID.DISPID_HTMLELEMENTEVENTS2_ONMOUSEUP) && (pIEventObj.Button == (int)BUTTON_FLAGS.LEFTBUTTON))
				{
					IHTMLElement element = this.GetCommentElement(pIEventObj.SrcElement, false);
					if (element != null)
					{
						// we check if the cursor overlaps the reply button area:
						if (this.CursorOverReplyButton(element, pIEventObj))
						{
							Reply(element);
						}
					}
				}
				
				// handle mouse move:
				else if (inEvtDispId == (int)DISPID.DISPID_HTMLELEMENTEVENTS2_ONMOUSEMOVE)
				{
					_commentBehavior.ShowReplyButtonTooltip = false;
					
					IHTMLElement element = pIEventObj.SrcElement;
					IHTMLElement child = this.GetCommentElement(element, false);
					if (child != null)
					{
						if (this.CursorOverReplyButton(child, pIEventObj))
						{
							// show hand cursor and reply tooltip
							IsCursorOverride = true;
							_browser.Cursor = Cursors.Hand;
							_commentBehavior.ShowReplyButtonTooltip = true;
						}
						else if (Common.IsHTMLElementCanHaveSnapRect(element) == false)
						{
							// show text cursor
							IsCursorOverride = true;
							_browser.Cursor = new Cursor(Resources.Resources.Text.Handle);
							IsCursorOverride = false;
						}
						else
						{
							IsCursorOverride = false;
						}
						// Directly over a comment the hover is set at once, with no delay.
						_hoverComment = child;
						_hoverCommentID = child.id;
						_commentBehavior.HoverComment = _hoverComment;
					}
					else
					{
						XmlNode comment = this.GetCommentByEvent(pIEventObj);
						if (comment != null)
						{
							// The timer's Tag holds the comment to hover when the delay expires.
							// Moving to another marked fragment replaces it.
							_refreshSelectedCommentTimer.Tag = comment; 
							_refreshSelectedCommentTimer.Start();
						}
						else
						{
							_hoverComment = null;
							_hoverCommentID = null;
							_commentBehavior.HoverComment = null;
						}
						
						// show default cursor as long as we don't overlap a comment
						if (IsCommentContainerElement(pIEventObj.SrcElement) || IsMarkerElement(pIEventObj.SrcElement))
						{
							IsCursorOverride = true;
							_browser.Cursor = Cursors.Arrow;
						}
						else
						{
							IsCursorOverride = false;
						}
					}
					
					// update the appearance for the hovered comment
					UpdateSelectedCommentAppearance();
				}
			}
			catch
			{
				// do not break and ignore any exceptions
			}
			
			return returnValue;
		}

		int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
		{
			return (int)HTMLEditDesignerWillHandleEvent.HandleInSelf;
		}

		int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
		{
			return (int)HTMLEditDesignerWillHandleEvent.HandleInSelf;
		}

		int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
		{
			return (int)HTMLEditDesignerWillHandleEvent.HandleInSelf;
		}

		#region ** IDisposable

		public void Dispose()
		{
			// Events are detached and timers disposed before the COM references are released, so
			// no tick or event can reach released objects.
			_editor.DocumentChanged -= new EventHandler(_editor_DocumentChanged);
			_editor = null;

			_refreshCommentsTimer.Dispose();
			_refreshCommentsTimer = null;
			_refreshSelectedCommentTimer.Dispose();
			_refreshSelectedCommentTimer.Tag = null;
			_refreshSelectedCommentTimer = null;

			_commentBehavior.Dispose();
			_commentBehavior = null;

			if (_selectedCommentRoot != null)
			{
				Common.ReleaseComObject(_selectedCommentRoot);
			}
			_selectedCommentRoot = null;
			if (_selectedComment != null)
			{
				Common.ReleaseComObject(_selectedComment);
			}
			_selectedComment = null;

			if (_browser != null)
			{
				IHTMLDocument2 document = _browser.Document;
                if (document != null)
                {
				    // The designer is removed only while a document still exists.
				    Common.RemoveDesigner(document, this);
                }
				_browser.OnDocumentLoaded -= new EventHandler(_browser_OnDocumentLoaded);
				_browser.SizeChanged -= new EventHandler(_browser_SizeChanged);
				_browser = null;
			}
		}
		#endregion
		#endregion
	}
}
