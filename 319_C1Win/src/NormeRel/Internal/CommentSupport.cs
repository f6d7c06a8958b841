/*
 * Keeps review comments for the XHTML editor. Each comment is a custom element inside one
 * container at the start of body, and its commented text sits between start and end marker
 * elements whose ids share the comment's number. Commands change the XML document inside editor
 * transactions and then refresh a generated style sheet that reserves a right margin and places
 * each comment box beside its start marker. As an MSHTML edit designer, the class turns mouse
 * events into selection, hover, highlighting and replies, and it shares the selected and hovered
 * elements with a CommentBehavior. Browser, editor and timer events drive delayed refreshes.
 */
using C1.Win.Xhtml;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using CT = C1.Win.NormeRel.Internal.HTML;

namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Implements IHTMLEditDesigner so MSHTML hands mouse events to PreHandleEvent before its own
	/// handling. The other three designer callbacks return S_FALSE and leave events to the editor.
	/// Dispose unhooks the editor and browser events, disposes both timers and releases the COM
	/// elements held in the selection fields.
	/// </summary>
	internal sealed class CommentSupport : CT.IHTMLEditDesigner, IDisposable
	{
		NormeRel _editor;
		C1WebBrowserBase _browser;
		/// <summary>
		/// Number for the next root comment. Add2 builds the comment id and both marker ids from it
		/// and increments it only after inserting a root comment's markers. A comment and its
		/// markers therefore share one number, and replies never use one.
		/// </summary>
		int _transactionID = 1;
		/// <summary>
		/// _disabled is the backing store of Enabled: setting Enabled to true stores true here and
		/// shows the comments. _cursorOverride caches the last value sent to MSHTML through
		/// IsCursorOverride.
		/// </summary>
		bool _disabled = false, _cursorOverride = false;
		XmlValidator _xmlValidator;
		CommentBehavior _behavior;
		/// <summary>
		/// The ...HTMLElement fields hold the current click and hover targets. _selectedComment and
		/// _hoverComment record which of them RefreshSelectionInfo last applied, so it can skip
		/// repainting when nothing changed.
		/// </summary>
		CT.IHTMLElement _selectedCommentHTMLElement, _selectedCommentForReplyHTMLElement, _hoverCommentHTMLElement, _selectedComment, _hoverComment;
		/// <summary>
		/// Ids of the selected and hovered comment elements. CreateSelectedComment uses them as CSS
		/// id selectors to restyle those boxes; null means none.
		/// </summary>
		string _selectedColor, _hoverColor;
		/// <summary>
		/// offsetHeight of the selected comment at the moment it was picked.
		/// RefreshPositionsIfChanged compares it with the current height to notice a box that grew
		/// or shrank while being typed in.
		/// </summary>
		int _selectedCommentHeight;
		/// <summary>
		/// Highlight segments painted over commented text: _shadeStart for the selected comment,
		/// _shadeEnd for a hovered comment that is not the selected one.
		/// </summary>
		CT.IHighlightSegment _shadeStart, _shadeEnd;
		/// <summary>
		/// _timer debounces Refresh at 200 ms. _timerMoveToComment delays hovering a comment found
		/// under the mouse in the text by 1000 ms. Each timer's Tag carries the argument for its
		/// tick handler.
		/// </summary>
		Timer _timer = new Timer(), _timerMoveToComment = new Timer();
		/// <summary>
		/// Default body of a new comment or reply; Add2 assigns it as InnerXml, so it must be
		/// well-formed XML.
		/// </summary>
		const string _textComment = "<p>Type text here.</p>";
		/// <summary>
		/// XPath over the editor XML that finds start markers by id prefix; the xhtml prefix is
		/// bound in SelectSingleNodeList. Matches come back in document order.
		/// </summary>
		const string _srchMarkerStartHref = "//xhtml:a[starts-with(@id, 'c1-marker-')]";
		const string _srchMarkerEndHref = "//xhtml:a[starts-with(@id, 'c1-end-marker-')]";
		/// <summary>
		/// A 160pt right margin on body keeps document text clear of the comment column, which is
		/// 140pt wide and sits 10pt from the right (10 + 140 = 150pt). Braces are doubled because
		/// every template here goes through string.Format.
		/// </summary>
		const string _commentsStyle = "body {{margin-right: 160pt; border-right: dashed thin black;}}\n";

		/// <summary>
		/// Comment column when comments are shown. {0} is the container class; the column is
		/// absolutely positioned at the top right and spans the full height.
		/// </summary>
		const string _containerStyleVisible =
			".{0} {{" +
			"position:absolute;" +
			"top:0pt;" +
			"right:10pt;" +
			"float:right;" +
			"width:140pt;" +
			"height:100%;" +
			"background-color:white;" +
			"}}\n";

		/// <summary>
		/// The same column hidden: display:none plus a large negative top keep it out of view when
		/// comments are off or none exist.
		/// </summary>
		const string _containerStyleHidden =
			".{0} {{ " +
			"position:absolute;" +
			"display:none;" +
			"top:-1000pt;" +
			"right:10pt;" +
			"float:right;" +
			"width:140pt;" +
			"height:100%;" +
			"background-color:white;" +
			"}}\n";

		/// <summary>
		/// Root comment box. {0} is the class and {1} the top padding; CreateCss passes the editor
		/// font height plus 2, so a 15-pixel font gives padding-top:17pt.
		/// </summary>
		const string _styleCommentBox =
			".{0} {{" +
			"position:absolute;" +
			"width:140pt;" +
			"background-color:white;" +
			"border:1px solid white;" +
			"margin:0pt;" +
			"padding:2pt;" +
			"padding-top:{1}pt" +
			"}}\n";

		/// <summary>
		/// Reply boxes float right inside their root comment, 10pt narrower than it, and use the
		/// same top padding rule.
		/// </summary>
		const string _styleCommentReplyBox =
			".{0} {{" +
			"width:130pt;" +
			"float:right;" +
			"padding:2pt;" +
			"margin:0pt;" +
			"margin-top:5pt;" +
			"padding-top:{1}pt" +
			"}}\n";

		/// <summary>
		/// Paragraph spacing shared by root comments ({0}) and replies ({1}).
		/// </summary>
		const string _commonStyle =
			".{0} p, .{1} p {{" +
			"margin:0pt;" +
			"margin-bottom:2pt;" +
			"padding:0pt;" +
			"}}\n";

		/// <summary>
		/// Per-comment rule emitted by GetMarkerCss: {0} is the comment id and {1} its top offset
		/// in pixels.
		/// </summary>
		const string _markerTop = "#{0} {{top:{1}px;}}\n";
		/// <summary>
		/// Highlight for the selected or hovered comment box, keyed by element id.
		/// </summary>
		const string _sessionCommentStyle =
			"#{0} {{" +
			"background-color:#F9F9F9;" +
			"border:1px solid #B5082E;" +
			"}}\n";

		/// <summary>
		/// Keeps marker elements almost zero width so they do not shift the text they bracket.
		/// </summary>
		const string _markerStyle = ".{0} {{width:0.1pt;}}\n";

		/// <summary>
		/// Background for the selected comment's text range; the next constant shades a hovered
		/// comment's range.
		/// </summary>
		const string _selectedCommentStartShading = "#FCABBD";
		const string _selectedCommentEndShading = "#FDD7DF";
		/// <summary>
		/// Title suffix in the form month-day-year:hour.minute.second. The leading bar separates it
		/// from the author name.
		/// </summary>
		const string _dateFormat = "|{0}-{1}-{2}:{3}.{4}.{5}";
		/// <summary>
		/// MSHTML dispatch ids of the mousedown, mousemove and mouseup events that PreHandleEvent
		/// compares against.
		/// </summary>
		const int _eventMouseDown = -605;
		const int _eventMouseMove = -606;
		const int _eventMouseUp = -607;
		/// <summary>
		/// Written into each new comment's title. It defaults to the Windows user name and can be
		/// changed through Author.
		/// </summary>
		string _author = Environment.UserName;
		/// <summary>
		/// Last top of the final start marker, as stored by RefreshPositionsIfChanged. It starts at
		/// 1; with no markers the check yields -1, so the first call then reports a change.
		/// </summary>
		int _scrollTop = 1;

		/// <summary>
		/// Wires the class to its collaborators. The behavior is created with the editor font.
		/// Browser load events later register the designer, resizes trigger height-aware refreshes,
		/// and each document edit schedules a refresh. Nothing is attached to the MSHTML document
		/// until OnDocumentLoaded.
		/// </summary>
		internal CommentSupport(NormeRel editor, C1WebBrowserBase browser, XmlValidator xmlValidator)
		{
			_editor = editor;
			_browser = browser;
			_xmlValidator = xmlValidator;

			_behavior = new CommentBehavior(this, browser, editor.Font);

			_browser.OnDocumentLoaded += _browser_OnDocumentLoaded;
			_browser.SizeChanged += _browser_SizeChanged;

			_editor.DocumentChanged += _editor_DocumentChanged;

			_timer.Interval = 200;
			_timer.Tick += _timer_Tick;

			_timerMoveToComment.Interval = 1000;
			_timerMoveToComment.Tick += _timerMoveToComment_Tick;
		}

		/// <summary>
		/// True for a root comment or a reply in the rendered HTML. A null element gives false
		/// because tag and class fall back to empty strings.
		/// </summary>
		internal static bool IsComment(CT.IHTMLElement element)
		{
			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string className = element != null ? element.className : string.Empty;
			return tagName == Const.CustomTags.Comment && (className == Const.IDs.CommentStyle || className == Const.IDs.CommentReplyStyle);
		}

		/// <summary>
		/// Recognizes any element of the comment UI: start or end markers by id prefix, the
		/// container, root comments and replies.
		/// </summary>
		internal static bool IsCommentOrMarkerElement(CT.IHTMLElement element)
		{
			var id = element.id;
			if (id != null && (id.StartsWith(Const.IDs.CommentMarkerPrefix) || id.StartsWith(Const.IDs.CommentMarkerEndPrefix)))
			{
				return true;
			}

			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string className = element != null ? element.className : string.Empty;
			return (tagName == Const.CustomTags.CommentContainer && className == Const.IDs.CommentContainerStyle) ||
				(tagName == Const.CustomTags.Comment && (className == Const.IDs.CommentStyle || className == Const.IDs.CommentReplyStyle));
		}

		/// <summary>
		/// Checks an XML node's id with the shared marker-id test, which accepts both start and end
		/// markers.
		/// </summary>
		internal static bool IsMarkerElement(XmlNode node)
		{
			return C1.Win.Xhtml.Common.IsCommentMarkerElementID(XmlNodeHelper.GetXmlAttribute(node, "id"));
		}

		/// <summary>
		/// Maps a start marker id to its end marker id, or back, by swapping the prefix and keeping
		/// the suffix. For example, the start prefix plus "7" becomes the end prefix plus "7". Any
		/// other id returns an empty string.
		/// </summary>
		internal static string GetOtherBoundMarkerID(string id)
		{
			if (C1.Win.Xhtml.Common.IsCommentStartMarkerElementID(id))
			{
				return Const.IDs.CommentMarkerEndPrefix + id.Substring(Const.IDs.CommentMarkerPrefix.Length);
			}
			else if (C1.Win.Xhtml.Common.IsCommentEndMarkerElementID(id))
			{
				return Const.IDs.CommentMarkerPrefix + id.Substring(Const.IDs.CommentMarkerEndPrefix.Length);
			}
			return "";
		}

		#region ** IComments

		/// <summary>
		/// Add comment.
		/// </summary>
		public void Add(int start, int length, string xml)
		{
			// Commands do nothing unless comments are enabled and the editor is in design mode.
			if (!Enabled || _editor.Mode != CT.MSHTML_DESIGN_MODE.ON)
			{
				return;
			}

			// Activate re-applies the comment style sheet and raises SelectionChanged. The Refresh
			// after Add2 applies the styles again once the new comment exists.
			Activate();

			// ** add a comment
			// ** add the initial paragraph with comment to the marked range
			C1TextRange text = _editor.CreateRange(start, length);
			// The caller's xml becomes the comment body. A null reply target makes it a root
			// comment over the created range.
			Add2(text, xml, null);

			// ** refresh UI
			Refresh();
		}

		/// <summary>
		/// Add comment.
		/// </summary>
		public void Add()
		{
			if (!Enabled || _editor.Mode != CT.MSHTML_DESIGN_MODE.ON)
			{
				return;
			}

			// Add2 below receives the root comment around the caret, if there is one, as its reply
			// target. Adding while the caret is inside a comment therefore appends a reply instead
			// of a new root comment.
			Activate();

			// ** add a comment
			// ** add the initial paragraph with comment to the marked range
			Add2((C1TextRange)_editor.Selection, _textComment, this.GetCommentInSelection(false, false));

			// ** refresh UI
			Refresh();
		}

		/// <summary>
		/// Add reply.
		/// </summary>
		public void Reply()
		{
			if (!Enabled || _editor.Mode != CT.MSHTML_DESIGN_MODE.ON)
			{
				return;
			}

			// The first flag false means only root comments match among the caret's ancestors, so
			// a caret inside a reply resolves to its root. The second flag also accepts a caret in
			// the commented text between markers.
			XmlElement commentElem = this.GetCommentInSelection(false, true);
			if (commentElem == null)
			{
				return;
			}

			Activate();

			Add2((C1TextRange)_editor.Selection, _textComment, commentElem);

			Refresh();
		}

		/// <summary>
		/// Edit selected comment.
		/// </summary>
		public void Edit()
		{
			if (!Enabled || _editor.Mode != CT.MSHTML_DESIGN_MODE.ON)
			{
				return;
			}

			// Same lookup as Reply. Edit only moves the caret into the comment and marks it
			// selected.
			XmlElement commentElem = this.GetCommentInSelection(false, true);
			if (commentElem == null)
			{
				return;
			}

			SelectComment(commentElem);
		}

		/// <summary>
		/// Delete selected comment.
		/// </summary>
		public void Delete()
		{
			if (!Enabled || _editor.Mode != CT.MSHTML_DESIGN_MODE.ON)
			{
				return;
			}

			C1TextRange selection = null;
			bool hasComments = true;

			// Both flags true: replies also match among the caret's ancestors, and a caret in
			// marked text resolves to that comment.
			XmlNode commentElemInSelection = this.GetCommentInSelection(true, true);
			XmlElement containerComment = this.GetCommentsContainer(false);
			if (containerComment == null)
			{
				return;
			}

			if (commentElemInSelection == null)
			{
				return;
			}

			// If the caller already opened a transaction, the deletion joins it and neither
			// commits nor rolls back here.
			bool hasOpenTransaction = _editor.HasOpenTransaction();

			try
			{
				if (!hasOpenTransaction)
				{
					_editor.BeginTransaction(Strings.Transactions.AddComment);
				}

				// Only root comments own markers in the text; a reply has none, so only a root
				// deletion touches the document body.
				if (!this.IsReply(commentElemInSelection))
				{
					XmlNode endNodeStart, endNodeEnd;
					this.GetMarkerElementsByComment(commentElemInSelection, out endNodeStart, out endNodeEnd);
					// The caret target is built from the start marker's parent before that marker
					// is removed.
					if (endNodeStart != null)
					{
						selection = _editor.CreateRange(endNodeStart.ParentNode);
						selection.Normalize();
					}

					// Parents are captured before removal because a removed XmlNode no longer
					// reports one. The end marker's parent is skipped when both markers are the
					// same node.
					var endNodeStartParentNode = endNodeStart != null ? endNodeStart.ParentNode : null;
					var endNodeEndParentNode = endNodeEnd != null && endNodeEnd != endNodeStart ? endNodeEnd.ParentNode : null;

					if (endNodeEnd != null && endNodeEnd != endNodeStart)
					{
						XmlNodeHelper.RemoveNode(endNodeEnd, true);
					}

					if (endNodeStart != null)
					{
						XmlNodeHelper.RemoveNode(endNodeStart, true);
					}

					// Normalize merges the text nodes that the removed markers had split.
					if (endNodeEndParentNode != null)
					{
						endNodeEndParentNode.Normalize();
					}

					if (endNodeStartParentNode != null)
					{
						endNodeStartParentNode.Normalize();
					}
				}
				else
				{
					// Deleting a reply leaves the caret at the start of its root comment.
					selection = _editor.CreateRange(commentElemInSelection.ParentNode);
				}

				// A root comment's replies are its child elements, so they go with it.
				XmlNodeHelper.RemoveNode(commentElemInSelection, true, true);

				// An emptied container is removed, so HasComments turns false and Deactivate below
				// hides the column.
				if (!XmlNodeHelper.NodeHasContent(containerComment))
				{
					XmlNodeHelper.RemoveNode(containerComment, true);
					hasComments = false;
				}

				if (!hasOpenTransaction)
				{
					_editor.CommitTransaction();
				}

				if (!hasComments)
				{
					Deactivate();
				}

				// The caret goes to the start of the recorded range: the former parent of the
				// start marker, or the root of a deleted reply.
				if (selection != null)
				{
					this.Collapse(selection);
				}
			}
			catch
			{
				if (!hasOpenTransaction)
				{
					_editor.RollbackTransaction();
				}
				throw;
			}
			finally
			{
				// Refresh also runs after a failure, so the column and styles match whatever state
				// the document is left in.
				Refresh();
			}
		}

		/// <summary>
		/// Delete all comments. All markers are removed simultaneously.
		/// </summary>
		public void DeleteAll()
		{
			if (!Enabled || _editor.Mode != CT.MSHTML_DESIGN_MODE.ON)
			{
				return;
			}

			bool hasOpenTransaction = _editor.HasOpenTransaction();

			// The caret's comment is resolved before anything is removed, so the caret can later
			// be put back near the text it marked.
			XmlNode commentElement = this.GetCommentInSelection(false, false);

			XmlNode startMarker = null;
			XmlNode endMarker = null;
			XmlNode markerParentNode = null;

			if (commentElement != null)
			{
				this.GetMarkerElementsByComment(commentElement, out startMarker, out endMarker);
				markerParentNode = startMarker != null ? startMarker.ParentNode : null;
			}

			try
			{
				if (!hasOpenTransaction)
				{
					_editor.BeginTransaction(Strings.Transactions.AddComment);
				}

				// The matches are copied into a list first, so the removal loop walks a fixed
				// snapshot rather than the query result itself.
				foreach (XmlNode node in GetListOfCommentMarkerStartElements().Cast<XmlNode>().ToList())
				{
					XmlNodeHelper.RemoveNode(node);
				}

				foreach (XmlNode node in GetListOfCommentMarkerEndElements().Cast<XmlNode>().ToList())
				{
					XmlNodeHelper.RemoveNode(node);
				}

				XmlNode commentContainer = this.GetCommentsContainer(false);
				if (commentContainer != null)
				{
					XmlNodeHelper.RemoveNode(commentContainer);
				}

				// One Normalize on body merges every text node that the removed markers had split.
				XmlElement bodyElement = XmlNodeHelper.GetBodyElement(_editor.Document);
				bodyElement.Normalize();

				if (!hasOpenTransaction)
				{
					_editor.CommitTransaction();
				}

				Deactivate();

				if (markerParentNode != null)
				{
					// The caret goes to the start of the grandparent of that comment's former
					// start marker.
					this.Collapse(_editor.CreateRange(markerParentNode.ParentNode));
				}
			}
			catch
			{
				if (!hasOpenTransaction)
				{
					_editor.RollbackTransaction();
				}
				throw;
			}
			finally
			{
				Refresh();
			}
		}

		/// <summary>
		/// Return value that indicates whether there is a previous comment.
		/// </summary>
		public bool CanMovePrevious
		{
			get
			{
				XmlNode nextCommentNode;
				// Availability comes from running the search itself, so it is false in source
				// mode, with comments off, or without a comment at the caret.
				return this.GetNextCommentNode(false, out nextCommentNode);
			}
		}

		/// <summary>
		/// Return value that indicates whether there is a next comment.
		/// </summary>
		public bool CanMoveNext
		{
			get
			{
				XmlNode nextCommentNode;
				return this.GetNextCommentNode(true, out nextCommentNode);
			}
		}

		public void MovePrevious()
		{
			XmlNode node;
			if (this.GetNextCommentNode(false, out node))
			{
				this.SelectComment(node);
			}
		}

		public void MoveNext()
		{
			XmlNode node;
			if (this.GetNextCommentNode(true, out node))
			{
				this.SelectComment(node);
			}
		}

		/// <summary>
		/// Turn comments on or off.
		/// </summary>
		public bool Enabled
		{
			get
			{
				return _disabled;
			}
			set
			{
				// Setting the current value again does nothing, which avoids a style rebuild and
				// selection events.
				if (value == _disabled)
				{
					return;
				}

				_disabled = value;

				if (_disabled == true)
				{
					this.Activate();
				}
				else
				{
					this.Deactivate();
				}

				this.Refresh();

				// After the styles change, the editor reloads its selection and raises
				// SelectionChanged.
				_editor.ReloadSelection();
				_editor.RaiseOnSelectionChanged(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Get or set current user name.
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

		/// <summary>
		/// Add reply to a existing comment.
		/// </summary>
		public void Reply(CT.IHTMLElement comment)
		{
			// Reply from the reply button. Unlike the other commands it checks only design mode,
			// not Enabled, and finds the XML target through the element's id.
			if (_editor.Mode != CT.MSHTML_DESIGN_MODE.ON)
			{
				return;
			}

			this.Activate();

			// ** add a comment
			// ** add the initial paragraph with comment to the marked range
			Add2(_editor.Selection, _textComment, C1.Win.Xhtml.Common.GetXmlElementById(_editor.Document, comment.id));

			// ** refresh UI
			this.Refresh();
		}

		internal void Edit(CT.IHTMLElement commentOrMarker)
		{
			if (!Enabled || _editor.Mode != CT.MSHTML_DESIGN_MODE.ON)
			{
				return;
			}

			string id = commentOrMarker.id;
			// A marker id is translated to its comment id, so a marker and its comment open the
			// same comment.
			string commentID = C1.Win.Xhtml.Common.IsCommentMarkerElementID(id) ? C1.Win.Xhtml.Common.GetCommentIDByMarkerID(id) : id;
			XmlNode commentElem = C1.Win.Xhtml.Common.GetXmlElementById(_editor.Document, commentID);
			if (commentElem == null) return;

			this.SelectComment(commentElem);
		}

		/// <summary>
		/// Activate and Deactivate show or hide the column and then notify selection listeners.
		/// </summary>
		internal void Activate()
		{
			this.ShowComments();
			_editor.RaiseOnSelectionChanged(EventArgs.Empty);
		}

		internal void Deactivate()
		{
			this.HideComments();
			_editor.RaiseOnSelectionChanged(EventArgs.Empty);
		}

		#endregion

		/// <summary>
		/// True when the caret is inside a root comment element, or inside a reply, whose root is
		/// then found.
		/// </summary>
		internal bool IsSelectionInsideComment
		{
			get { return this.GetCommentInSelection(true, false) != null; }
		}

		/// <summary>
		/// True when the caret is in the marked text of a comment rather than inside a comment
		/// element.
		/// </summary>
		internal bool IsSelectionBetweenCommentMarkers
		{
			get { return !IsSelectionInsideComment && this.GetCommentInSelection(true, true) != null; }
		}

		internal bool HasComments
		{
			get { return this.GetCommentsContainer(false) != null; }
		}

		/// <summary>
		/// Styling and event handling need both conditions: comments switched on and a container
		/// present.
		/// </summary>
		internal bool EnabledAndHasComments
		{
			get { return _disabled && this.GetCommentsContainer(false) != null; }
		}

		internal void RefreshAll()
		{
			Refresh();
			RefreshSelectionInfo(true);
		}

		internal void Refresh()
		{
			Refresh(false);
		}

		internal void Refresh(bool detectHeightChange)
		{
			Refresh(detectHeightChange, false);
		}

		/// <summary>
		/// With withDelay the call only arms the 200 ms timer and stores the flag in its Tag.
		/// Further calls before it fires change only the stored flag, so they collapse into one
		/// refresh.
		/// </summary>
		internal void Refresh(bool detectHeightChange, bool withDelay)
		{
			if (withDelay)
			{
				_timer.Tag = detectHeightChange;
				_timer.Enabled = true;
				return;
			}

			if (!Enabled)
			{
				return;
			}

			bool hasComments = HasComments;
			if (hasComments)
			{
				_behavior.Refresh();
			}

			// With detectHeightChange the styles are re-applied only if the last marker moved or
			// the selected box changed height; otherwise they are always re-applied.
			if (!detectHeightChange || RefreshPositionsIfChanged())
			{
				if (hasComments)
				{
					ShowComments();
				}
				else
				{
					HideComments();
				}
			}
		}

		/// <summary>
		/// Hides first, which clears selection and shading, and shows again only when comments are
		/// on and present.
		/// </summary>
		internal void Reload()
		{
			HideComments();
			if (EnabledAndHasComments)
			{
				ShowComments();
			}
		}

		internal void RefreshSelection()
		{
			if (!EnabledAndHasComments)
				return;

			// Only a caret inside a comment element causes reselection; text between markers does
			// not count here.
			XmlElement commentInSelection = GetCommentInSelection(true, false);
			if (commentInSelection != null)
				SelectComment(commentInSelection);
		}

		internal string CSS
		{
			get { return CreateCss(EnabledAndHasComments); }
		}

		internal string CSSNoComments
		{
			get { return CreateCss(false); }
		}

		/// <summary>
		/// Finds the rendered markers of a comment by replacing the comment id prefix with the
		/// marker prefixes. A comment whose id has suffix "12" looks up the start and end markers
		/// with suffix "12". Ids without a suffix leave both outputs null, and lookup errors are
		/// swallowed, so callers just see null markers.
		/// </summary>
		internal void GetMarkerElementsByComment(CT.IHTMLElement comment, out CT.IHTMLElement startMarker, out CT.IHTMLElement endMarker)
		{
			startMarker = null;
			endMarker = null;
			if (comment == null)
			{
				return;
			}
			try
			{
				string id = comment.id;
				if (id.StartsWith(Const.IDs.CommentID) && id.Length > Const.IDs.CommentID.Length)
				{
					CT.IHTMLDocument2 document = _browser.Document;
					string startID = Const.IDs.CommentMarkerPrefix + id.Substring(Const.IDs.CommentID.Length);
					string endID = Const.IDs.CommentMarkerEndPrefix + id.Substring(Const.IDs.CommentID.Length);
					startMarker = Common.GetHTMLElementByID(document, startID);
					endMarker = Common.GetHTMLElementByID(document, endID);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Measures where an element sits on its text line. A markup pointer before the element
		/// becomes a display pointer, and its line metrics are offset by the location of the
		/// containing flow element. The lower point is baseline plus descent; the upper point is
		/// baseline minus the element's own height. When a pointer or the line info is missing,
		/// both points stay at (0,0). Every COM object created here is released.
		/// </summary>
		internal void GetElementPosition(CT.IHTMLElement element, out Point upperPoint, out Point lowerPoint)
		{
			upperPoint = new Point();
			lowerPoint = new Point();
			if (element == null)
			{
				return;
			}

			CT.IMarkupPointer markupPtr = null;
			((CT.IMarkupServices)_browser.Document).CreateMarkupPointer(out markupPtr);
			if (markupPtr != null)
			{
				markupPtr.MoveAdjacentToElement(element, CT.ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);

				CT.IDisplayServices displayServices = (CT.IDisplayServices)_browser.Document;
				CT.IDisplayPointer displayPointer = null;
				displayServices.CreateDisplayPointer(out displayPointer);
				if (displayPointer != null)
				{
					displayPointer.MoveToMarkupPointer(markupPtr, null);
					CT.IHTMLElement hostElement = null;
					displayPointer.GetFlowElement(out hostElement);
					if (hostElement != null)
					{
						Point elemPoint = Common.GetElementLocation(hostElement);
						CT.ILineInfo lineInfo = null;
						displayPointer.GetLineInfo(out lineInfo);
						if (lineInfo != null)
						{
							lowerPoint.X = lineInfo.x + elemPoint.X;
							lowerPoint.Y = lineInfo.baseLine + lineInfo.textDescent + elemPoint.Y;

							upperPoint.X = lineInfo.x + elemPoint.X;
							upperPoint.Y = lineInfo.baseLine - element.offsetHeight + elemPoint.Y;
							Common.ReleaseComObject(lineInfo);
						}
						Common.ReleaseComObject(hostElement);
					}
					Common.ReleaseComObject(displayPointer);
				}
				Common.ReleaseComObject(markupPtr);
			}
		}

		/// <summary>
		/// With includeReply false, only root comments match.
		/// </summary>
		internal bool IsCommentElement(CT.IHTMLElement element, bool includeReply)
		{
			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string className = element != null ? element.className : string.Empty;
			return tagName == Const.CustomTags.Comment && (className == Const.IDs.CommentStyle || (includeReply && className == Const.IDs.CommentReplyStyle));
		}

		internal bool IsCommentReplyElement(CT.IHTMLElement element)
		{
			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string className = element != null ? element.className : string.Empty;
			return tagName == Const.CustomTags.Comment && className == Const.IDs.CommentReplyStyle;
		}

		internal Rectangle GetReplyRect(CT.IHTMLElement element)
		{
			Point location = Common.GetElementLocation(element);
			return GetReplyRect(element, location);
		}

		/// <summary>
		/// Reply button area: a 16 by 16 square, 18 pixels in from the right edge and 2 below the
		/// top. For a 140-pixel-wide element at (10, 20) it starts at x 132, y 22.
		/// </summary>
		internal Rectangle GetReplyRect(CT.IHTMLElement element, Point location)
		{
			int width = element.offsetWidth;
			return new Rectangle(location.X + width - 18, location.Y + 2, 16, 16);
		}

		/// <summary>
		/// Rebuilds the comment style sheet and turns the behavior on only when comments are
		/// enabled and present; otherwise it applies the hidden layout.
		/// </summary>
		private void ShowComments()
		{
			bool hasComments = EnabledAndHasComments;
			_browser.AddStyle(Const.IDs.CommentStyleSheet, CreateCss(hasComments));
			_behavior.IsActive = hasComments;
		}

		/// <summary>
		/// The caret's comment is taken before the state is reset. The caret can then leave the box
		/// being hidden and land at the start of that comment's marked text.
		/// </summary>
		private void HideComments()
		{
			XmlNode prevComment = GetCommentInSelection(true, false);

			_browser.AddStyle(Const.IDs.CommentStyleSheet, CreateCss(false));
			// Emptying the selected-comment sheet removes the highlight from the selected and
			// hovered boxes.
			_browser.AddStyle(Const.IDs.SelectedCommentStyleSheet, "");
			_behavior.IsActive = false;
			_behavior.Reset();

			ResetSelectedComment();

			if (prevComment != null)
			{
				XmlNode startNode, endNode;
				GetMarkerElementsByComment(prevComment, out startNode, out endNode);
				if (startNode != null)
					Collapse(_editor.CreateRange(startNode));
			}
		}

		#region comments deselection

		/// <summary>
		/// Clears every selection and hover reference and removes both highlight segments;
		/// ShadeMarkers with a null element only removes.
		/// </summary>
		internal void ResetSelectedComment()
		{
			_selectedCommentForReplyHTMLElement = null;
			_hoverCommentHTMLElement = null;
			_selectedCommentHTMLElement = null;
			_selectedComment = null;
			_hoverComment = null;
			_selectedColor = null;
			_hoverColor = null;

			this.ShadeMarkers(null, ref _shadeStart, _selectedCommentStartShading);
			this.ShadeMarkers(null, ref _shadeEnd, _selectedCommentEndShading);
		}

		private void ResetSelectedCommentAndRefresh()
		{
			RefreshSelectionInfo(false);
		}

		/// <summary>
		/// Applies the current selection and hover state to the page only when it differs from what
		/// was last applied, unless forceUpdate is set. A selection change rewrites the box
		/// highlight sheet, reshades the selected comment's text and clears the hover shade. The
		/// hovered comment is shaded unless it is the selected one. The applied references are
		/// stored afterwards so the next call can skip.
		/// </summary>
		private void RefreshSelectionInfo(bool forceUpdate)
		{
			// ** selected comment changed
			bool allowUpdateSelection = !(_selectedComment == _selectedCommentHTMLElement);
			bool allowUpdateHover = !(_hoverComment == _hoverCommentHTMLElement);

			if (forceUpdate || allowUpdateSelection || allowUpdateHover)
			{
				_browser.AddStyle(Const.IDs.SelectedCommentStyleSheet, CreateSelectedComment());
				if (allowUpdateSelection)
				{
					// ** shade
					ShadeMarkers(_selectedCommentHTMLElement, ref _shadeStart, _selectedCommentStartShading);
					// ** turn off shade
					if (_shadeEnd != null)
					{
						ShadeMarkers(null, ref _shadeEnd, _selectedCommentEndShading);
					}
				}
				if (allowUpdateHover)
				{
					// ** shade hovered comment
					ShadeMarkers(_hoverCommentHTMLElement != _selectedCommentHTMLElement ? _hoverCommentHTMLElement : null,
						ref _shadeEnd, _selectedCommentEndShading);
				}

				if (allowUpdateSelection)
				{
					_selectedComment = _selectedCommentHTMLElement;
				}
				if (allowUpdateHover)
				{
					_hoverComment = _hoverCommentHTMLElement;
				}
			}
		}

		/// <summary>
		/// Removes the segment held in shade. Then, for a comment with a start marker, it paints a
		/// highlight from just before that marker to just after the end marker, or just after the
		/// start marker when there is no end marker. The new segment comes back through shade so
		/// the next call can remove it.
		/// </summary>
		private void ShadeMarkers(CT.IHTMLElement element, ref CT.IHighlightSegment shade, string color)
		{
			CT.IHighlightRenderingServices hlServices = _browser.Document as CT.IHighlightRenderingServices;

			if (shade != null)
			{
				hlServices.RemoveSegment(shade);

				Common.ReleaseComObject(shade);
				shade = null;
			}

			if (element != null)
			{
				CT.IHTMLElement startMarkerElem = null, endMarkerElem = null;
				GetMarkerElementsByComment(element, out startMarkerElem, out endMarkerElem);

				if (startMarkerElem != null)
				{
					CT.IMarkupServices markupServices = _browser.Document as CT.IMarkupServices;
					CT.IMarkupPointer startMarkupPtr, endMarkupPtr;
					markupServices.CreateMarkupPointer(out startMarkupPtr);
					markupServices.CreateMarkupPointer(out endMarkupPtr);
					if (startMarkupPtr != null && endMarkupPtr != null)
					{
						startMarkupPtr.MoveAdjacentToElement(startMarkerElem, CT.ELEMENT_ADJACENCY.ELEM_ADJ_BeforeBegin);
						endMarkupPtr.MoveAdjacentToElement(endMarkerElem ?? startMarkerElem, CT.ELEMENT_ADJACENCY.ELEM_ADJ_AfterEnd);

						CT.IDisplayServices displayServices = _browser.Document as CT.IDisplayServices;
						CT.IDisplayPointer startDisplayPtr, endDisplayPtr;
						displayServices.CreateDisplayPointer(out startDisplayPtr);
						displayServices.CreateDisplayPointer(out endDisplayPtr);
						if (startDisplayPtr != null && endDisplayPtr != null)
						{
							startDisplayPtr.MoveToMarkupPointer(startMarkupPtr, null);
							endDisplayPtr.MoveToMarkupPointer(endMarkupPtr, null);

							CT.IHTMLRenderStyle renderStyle = (_browser.Document as CT.IHTMLDocument4).createRenderStyle(IntPtr.Zero);
							if (renderStyle != null)
							{
								renderStyle.defaultTextSelection = "false";
								renderStyle.textBackgroundColor = color;
								renderStyle.textColor = "transparent";
								renderStyle.renderingPriority = 1;

								try
								{
									bool positioned = false, secondPositioned = false;
									startDisplayPtr.IsPositioned(out positioned);
									endDisplayPtr.IsPositioned(out secondPositioned);

									hlServices.AddSegment(startDisplayPtr, endDisplayPtr, renderStyle, out shade);
								}
								catch
								{ }
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// XML counterpart of the HTML marker lookup, using the same id rewrite on the editor
		/// document. A non-element node or an id without a suffix leaves both outputs null.
		/// </summary>
		private void GetMarkerElementsByComment(XmlNode comment, out XmlNode startMarker, out XmlNode endMarker)
		{
			startMarker = endMarker = null;

			string attrID = comment is XmlElement ? (comment as XmlElement).GetAttribute("id") : "";

			if (attrID.StartsWith(Const.IDs.CommentID) && attrID.Length > Const.IDs.CommentID.Length)
			{
				string startID = Const.IDs.CommentMarkerPrefix + attrID.Substring(Const.IDs.CommentID.Length);
				string endID = Const.IDs.CommentMarkerEndPrefix + attrID.Substring(Const.IDs.CommentID.Length);

				startMarker = C1.Win.Xhtml.Common.GetXmlElementById(_editor.Document, startID);
				endMarker = C1.Win.Xhtml.Common.GetXmlElementById(_editor.Document, endID);
			}
		}
		#endregion

		#region css

		/// <summary>
		/// Builds the whole comment style sheet. With hasComments it adds the body margin, the
		/// visible column, thin markers and one top rule per start marker; otherwise it adds only
		/// the hidden column. Box, reply and paragraph rules are always included.
		/// </summary>
		private string CreateCss(bool hasComments)
		{
			StringBuilder css = new StringBuilder();

			if (hasComments)
			{
				// Formatting with no arguments still turns the doubled braces into single ones.
				css.Append(string.Format(_commentsStyle));
				css.Append(string.Format(_containerStyleVisible, Const.IDs.CommentContainerStyle));
				css.Append(string.Format(_markerStyle, Const.IDs.CommentMarkerStyle));
			}
			else
			{
				css.Append(string.Format(_containerStyleHidden, Const.IDs.CommentContainerStyle));
			}

			css.Append(string.Format(_styleCommentBox, Const.IDs.CommentStyle, _editor.Font.Height + 2));
			css.Append(string.Format(_styleCommentReplyBox, Const.IDs.CommentReplyStyle, _editor.Font.Height + 2));
			css.Append(string.Format(_commonStyle, Const.IDs.CommentStyle, Const.IDs.CommentReplyStyle));

			if (hasComments)
			{
				// index carries the lowest free top so far, so GetMarkerCss can push each box
				// below the previous one; markers arrive in document order.
				int index = 0;
				foreach (XmlElement el in GetListOfCommentMarkerStartElements())
				{
					css.Append(GetMarkerCss(el, ref index));
				}
			}

			return css.ToString();
		}

		/// <summary>
		/// Emits the highlight rule for the selected box and, when it differs, for the hovered one.
		/// </summary>
		private string CreateSelectedComment()
		{
			StringBuilder css = new StringBuilder();

			if (!string.IsNullOrEmpty(_selectedColor))
			{
				css.Append(string.Format(_sessionCommentStyle, _selectedColor));
			}
			if (!string.IsNullOrEmpty(_hoverColor) && _selectedColor != _hoverColor)
			{
				css.Append(string.Format(_sessionCommentStyle, _hoverColor));
			}

			return css.ToString();
		}

		#endregion

		/// <summary>
		/// Looks up the single container by its fixed id. With createIfAbsent, a new container with
		/// that id and class is prepended to body, ahead of all document content.
		/// </summary>
		private XmlElement GetCommentsContainer(bool createIfAbsent)
		{
			XmlElement element = C1.Win.Xhtml.Common.GetXmlElementById(_editor.Document, Const.IDs.CommentContainerID);
			if (element == null && createIfAbsent)
			{
				XmlElement bodyElement = XmlNodeHelper.GetBodyElement(_editor.Document);

				element = _editor.Document.CreateElement(Const.CustomTags.CommentContainer);
				XmlNodeHelper.SetAttribute(element, "id", Const.IDs.CommentContainerID);
				XmlNodeHelper.SetAttribute(element, "class", Const.IDs.CommentContainerStyle);
				bodyElement.PrependChild(element);
			}
			return element;
		}

		/// <summary>
		/// Inserts a root comment over text, or a reply when reply is set, in one transaction
		/// unless one is already open. A root comment gets the next numbered id, an end marker only
		/// when the selection is not empty, and a start marker. A reply goes inside its root and
		/// gets neither an id nor markers. Afterwards the caret moves into the new comment and it
		/// becomes the selected one.
		/// </summary>
		private XmlElement Add2(C1TextRange text, string innerText, XmlElement reply)
		{
			// Both markers are placed relative to the last segment of the range; with a single
			// segment that is the whole selection.
			Range commentEnd = text[text.Count - 1];
			bool isEmpty = text.IsEmpty;

			bool hasOpenTransaction = _editor.HasOpenTransaction();

			XmlElement comment = null;
			bool isReply = reply != null;

			try
			{
				if (!hasOpenTransaction)
				{
					_editor.BeginTransaction(isReply ? Strings.Transactions.ReplyComment : Strings.Transactions.AddComment);
				}

				// ** add comment to gather
				XmlElement commentContainer = isReply ? reply : this.GetCommentsContainer(true);
				if (commentContainer == null)
				{
					return null;
				}

				// ** add a comment
				comment = _editor.Document.CreateElement(Const.CustomTags.Comment);
				if (!isReply)
				{
					XmlNodeHelper.SetAttribute(comment, "id", Const.IDs.CommentID + _transactionID.ToString());
				}
				XmlNodeHelper.SetAttribute(comment, "class", isReply ? Const.IDs.CommentReplyStyle : Const.IDs.CommentStyle);
				// The title is the author followed by the UTC time string, giving
				// author|month-day-year:hour.minute.second.
				XmlNodeHelper.SetAttribute(comment, "title", this.Author + GetTitleDateString());
				commentContainer.AppendChild(comment);
				if (!isReply)
				{
					if (!isEmpty)
					{
						// An empty selection gets no end marker; the marker lookups then fall back
						// to the start marker alone.
						this.InsertCommentMarker((C1TextPointer)commentEnd.EndPosition, Const.IDs.CommentMarkerEndPrefix + _transactionID.ToString(), false);
					}
					this.InsertCommentMarker((C1TextPointer)commentEnd.StartPosition, Const.IDs.CommentMarkerPrefix + _transactionID.ToString(), true);
					_transactionID++;
				}

				// InnerXml parses the text, so it must be well-formed XML such as the default
				// paragraph.
				if (!string.IsNullOrEmpty(innerText))
				{
					comment.InnerXml = innerText;
				}

				if (!hasOpenTransaction)
				{
					_editor.CommitTransaction();
				}

				// ** focus on comment
				_editor.CreateRange(comment).Select();

				// SelectCommentInternal finds the new element in the rendered page by id to mark
				// it selected.
				SelectCommentInternal(comment, isReply);
			}
			catch
			{
				if (!hasOpenTransaction)
				{
					_editor.RollbackTransaction();
				}
				throw;
			}

			return comment;
		}

		#region Comment Navigation

		private bool GetNextCommentNode(bool forward, out XmlNode nextCommentNode)
		{
			nextCommentNode = null;
			if (_editor.Mode != CT.MSHTML_DESIGN_MODE.ON || !EnabledAndHasComments)
			{
				return false;
			}

			// Navigation starts from the comment at the caret, a reply included; without one there
			// is nowhere to move from.
			XmlNode commentInSelection = this.GetCommentInSelection(true, true);
			if (commentInSelection == null)
			{
				return false;
			}

			if (forward)
			{
				// Forward search walks nodes in document order from the current comment until it
				// meets a root comment or a reply. The order is a root, then its replies, then the
				// next root.
				nextCommentNode = commentInSelection;
				do
				{
					nextCommentNode = XmlNodeHelper.GetNextXmlNode(nextCommentNode, null, true);
					if (nextCommentNode == null)
					{
						break;
					}
				} while (!IsComment(nextCommentNode, true));

			}
			else
			{
				// left
				XmlNode parent = commentInSelection.ParentNode;
				// Backward search takes a preceding comment sibling directly, or that root's last
				// reply if it has any. Otherwise it descends to the last child of the previous
				// sibling and walks backward, bounded by the current comment's parent.
				nextCommentNode = commentInSelection.PreviousSibling;
				if (!IsComment(nextCommentNode, true))
				{
					if (nextCommentNode != null)
					{
						nextCommentNode = nextCommentNode.LastChild;
					}

					while (nextCommentNode != null)
					{
						if (IsComment(nextCommentNode, true))
						{
							break;
						}
						nextCommentNode = XmlNodeHelper.GetPreviousXmlNode(nextCommentNode, parent, true);
					}
				}
				else
				{
					if (IsComment(nextCommentNode, false))
					{
						XmlNode lastChild = GetLastValidChildComment(nextCommentNode);
						if (lastChild != null)
						{
							nextCommentNode = lastChild;
						}
					}
				}
			}
			// When nothing is found in that direction, the search wraps to the first or last
			// comment. A result equal to the current comment counts as no move, so a lone comment
			// gives false.
			if (nextCommentNode == null)
			{
				nextCommentNode = GetFirstOrLastComment(forward);
			}
			return nextCommentNode != null && !(nextCommentNode == commentInSelection);
		}

		private bool IsComment(XmlNode node, bool includeReply)
		{
			if (node == null)
			{
				return false;
			}

			if (node.Name == Const.CustomTags.Comment)
			{
				string className = XmlNodeHelper.GetXmlAttribute(node, "class");
				return className == Const.IDs.CommentStyle || (includeReply && className == Const.IDs.CommentReplyStyle);
			}
			return false;
		}

		/// <summary>
		/// Starts at the container's first or last child. While that node's first (or last) child
		/// is a comment, it descends into its last child; going backward this ends on the last
		/// reply of the last root.
		/// </summary>
		private XmlNode GetFirstOrLastComment(bool getFirst)
		{
			XmlNode commentContainer = GetCommentsContainer(false);
			XmlNode nextCommentNode = getFirst ? commentContainer.FirstChild : commentContainer.LastChild;
			while (nextCommentNode != null && IsComment(getFirst ? nextCommentNode.FirstChild : nextCommentNode.LastChild, true))
			{
				nextCommentNode = nextCommentNode.LastChild;
			}
			return nextCommentNode;
		}

		/// <summary>
		/// Last child of a root that is a comment or reply, skipping paragraph content; null when
		/// the root has no replies.
		/// </summary>
		private XmlNode GetLastValidChildComment(XmlNode node)
		{
			XmlNode child = node.LastChild;
			while (child != null && !IsComment(child, true))
			{
				child = child.PreviousSibling;
			}
			return child;
		}

		/// <summary>
		/// Moves the caret to the start of the comment, then marks it selected, using its root when
		/// it is a reply.
		/// </summary>
		private void SelectComment(XmlNode nextNode)
		{
			Collapse(_editor.CreateRange(nextNode));
			SelectCommentInternal(nextNode, IsReply(nextNode));
		}
		#endregion

		/// <summary>
		/// For a reply the root comment becomes the selected element, because highlighting works on
		/// root ids. The element with the given node's own id, if rendered, becomes the reply
		/// target. A previously selected element is released before being replaced.
		/// </summary>
		private void SelectCommentInternal(XmlNode commentElem, bool isReply)
		{
			CT.IHTMLDocument2 doc = _browser.Document;

			XmlNode parent = isReply ? commentElem.ParentNode : commentElem;
			if (parent != null)
			{
				string id = parent is XmlElement ? (parent as XmlElement).GetAttribute("id") : "";
				CT.IHTMLElement el = Common.GetHTMLElementByID(doc, id);
				if (el != null)
				{
					if (_selectedCommentHTMLElement != null)
						Common.ReleaseComObject(_selectedCommentHTMLElement);

					_selectedCommentHTMLElement = el;
					_selectedColor = _selectedCommentHTMLElement.id;
					_selectedCommentHeight = GetHeightComment(_selectedColor);
					_behavior.SelectedComment = _selectedCommentHTMLElement;
				}
			}

			string attrId = XmlNodeHelper.GetXmlAttribute(commentElem, "id");

			CT.IHTMLElement elem = Common.GetHTMLElementByID(doc, attrId);
			if (elem != null)
			{
				if (_selectedCommentForReplyHTMLElement != null && _selectedCommentForReplyHTMLElement != _selectedCommentHTMLElement)
					Common.ReleaseComObject(_selectedCommentForReplyHTMLElement);
				_selectedCommentForReplyHTMLElement = elem;
			}

			ResetSelectedCommentAndRefresh();
		}

		/// <summary>
		/// Collapses the first segment to its start, normalizes and selects, leaving an empty caret
		/// at the start of the range.
		/// </summary>
		private void Collapse(C1TextRange range)
		{
			range[0].Collapse(true);
			range.Normalize();
			range.Select();
		}

		/// <summary>
		/// A marker never goes inside an existing link. If the position lies in an a element, the
		/// range moves to the whole link and collapses to its start for a start marker or its end
		/// for an end marker.
		/// </summary>
		private void InsertCommentMarker(C1TextPointer position, string id, bool startPosition)
		{
			C1TextRange newRange = _editor.CreateRange(position, position);
			XmlNode linkNode = XmlNodeHelper.GetParentWithName(newRange.Node, new List<string>(new string[] { "a" }));
			if (linkNode != null)
			{
				newRange.MoveTo(linkNode);
				if (startPosition)
				{
					newRange[0].Collapse(true);
				}
				else
				{
					newRange[0].Collapse(false);
				}
			}
			// The marker takes the document element's namespace, which SelectSingleNodeList binds
			// to the xhtml prefix, so the marker queries can find it.
			XmlElement marker = _editor.Document.CreateElement(Const.CustomTags.CommentMarker, _editor.Document.DocumentElement.NamespaceURI);
			marker.SetAttribute("id", id);
			marker.SetAttribute("class", Const.IDs.CommentMarkerStyle);
			newRange[0].InsertXmlElement(marker);
		}

		/// <summary>
		/// Gets a collection of the first comment markers in a document.
		/// </summary>
		private XmlNodeList GetListOfCommentMarkerStartElements()
		{
			return SelectSingleNodeList(_srchMarkerStartHref);
		}

		/// <summary>
		/// Gets a collection of the last comment markers in a document.
		/// </summary>
		private XmlNodeList GetListOfCommentMarkerEndElements()
		{
			return SelectSingleNodeList(_srchMarkerEndHref);
		}

		/// <summary>
		/// Binds xhtml to the root element's namespace so the prefixed patterns match; results are
		/// in document order.
		/// </summary>
		private XmlNodeList SelectSingleNodeList(string mask)
		{
			XmlDocument xDoc = _editor.Document;
			XmlNamespaceManager manager = new XmlNamespaceManager(xDoc.NameTable);
			manager.AddNamespace("xhtml", xDoc.DocumentElement.NamespaceURI);

			return xDoc.DocumentElement.SelectNodes(mask, manager);
		}

		private XmlNode GetEndMarkerOfStartMarkerCommentAttribute(XmlNode node)
		{
			return GetOtherMarkerOfMarker(node, Const.IDs.CommentMarkerPrefix, Const.IDs.CommentMarkerEndPrefix);
		}

		private XmlNode GetCommentAttributeOfMarker(XmlNode node)
		{
			return GetOtherMarkerOfMarker(node, Const.IDs.CommentMarkerPrefix, Const.IDs.CommentID);
		}

		/// <summary>
		/// Rewrites a node's id from one prefix to another, keeping the suffix, and looks that id
		/// up. It leads from a start marker to its end marker or to its comment. An id without the
		/// prefix or without a suffix gives null.
		/// </summary>
		private XmlNode GetOtherMarkerOfMarker(XmlNode node, string markerPrefix, string anotherMarkerPrefix)
		{
			// ** get id of Comment Attribute by href attributes in start marker
			string id = XmlNodeHelper.GetXmlAttribute(node, "id");

			if (id.StartsWith(markerPrefix) && id.Length > markerPrefix.Length)
			{
				string commentID = anotherMarkerPrefix + id.Substring(markerPrefix.Length);
				return C1.Win.Xhtml.Common.GetXmlElementById(_editor.Document, commentID);
			}

			return null;
		}

		/// <summary>
		/// Creates CSS that visualizes a comment marker.
		/// </summary>
		/// <returns>String with CSS code.</returns>
		private string GetMarkerCss(XmlElement el, ref int index)
		{
			// The box top is the marker's line top plus 5, but never above index; index then
			// becomes that top plus the box height plus 2. Example: a marker at 40 gives top 45,
			// and a 30-pixel box moves index to 77, so a next marker at 50 (55) is pushed down to
			// 77.
			string id = el.GetAttribute("id");
			if (id.StartsWith(Const.IDs.CommentMarkerPrefix) && id.Length > Const.IDs.CommentMarkerPrefix.Length)
			{
				id = Const.IDs.CommentID + id.Substring(Const.IDs.CommentMarkerPrefix.Length);
				int top = GetComemntTop((XmlNode)el) + 5;
				if (top < index)
				{
					top = index;
				}
				index = top + GetHeightComment(id) + 2;
				return string.Format(_markerTop, id, top);
			}
			return "";
		}

		private int GetComemntTop(XmlNode node)
		{
			Point upperPoint, lowerPoint;
			GetElementPositions(node, out upperPoint, out lowerPoint);
			return upperPoint.Y;
		}

		private void GetElementPositions(XmlNode node, out Point upperPoint, out Point lowerPoint)
		{
			upperPoint = new Point();
			lowerPoint = new Point();

			XmlElement el = node as XmlElement;
			if (el != null)
			{
				CT.IHTMLElement hElement = Common.GetHTMLElementByID(_browser.Document, el.GetAttribute("id"));
				if (hElement != null)
				{
					GetElementPosition(hElement, out upperPoint, out lowerPoint);
					Common.ReleaseComObject(hElement);
				}
			}
		}

		/// <summary>
		/// Rendered offsetHeight of the element with that id, or 0 when no such element is in the
		/// page.
		/// </summary>
		private int GetHeightComment(string id)
		{
			int height = 0;
			CT.IHTMLElement element = Common.GetHTMLElementByID(_browser.Document, id);
			if (element != null)
			{
				height = element.offsetHeight;
				Common.ReleaseComObject(element);
			}
			return height;
		}

		/// <summary>
		/// Replies are told apart only by their class.
		/// </summary>
		private bool IsReply(XmlNode node)
		{
			return XmlNodeHelper.GetXmlAttribute(node, "class") == Const.IDs.CommentReplyStyle;
		}

		private bool IsCommentContainerElement(CT.IHTMLElement element)
		{
			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string className = element != null ? element.className : string.Empty;
			return tagName == Const.CustomTags.CommentContainer && className == Const.IDs.CommentContainerStyle;
		}

		private bool IsMarkerElement(CT.IHTMLElement element)
		{
			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string id = element != null ? element.id : string.Empty;
			return tagName == Const.CustomTags.CommentMarker && (id.StartsWith(Const.IDs.CommentMarkerPrefix) || id.StartsWith(Const.IDs.CommentMarkerEndPrefix));
		}

		/// <summary>
		/// Finds the comment related to the selection start, first among the ancestors of its node
		/// and then, if asked, by marker ranges. The ancestor list is reversed, and the first match
		/// in that order wins. searchRootComment true also accepts reply elements among the
		/// ancestors. Returns null without a positioned selection.
		/// </summary>
		private XmlElement GetCommentInSelection(bool searchRootComment, bool checkStartOrEndSelectionPosition)
		{
			C1TextRange textRange = (C1TextRange)_editor.Selection;
			if (textRange == null)
			{
				return null;
			}
			C1TextPointer pointer = textRange.Start;
			if (pointer == null || !pointer.IsPositioned)
			{
				return null;
			}

			XmlNode node = pointer.Node;
			if (node == null)
			{
				return null;
			}

			var parents = new List<XmlNode>(XmlNodeHelper.GetParents(node));
			parents.Reverse();
			foreach (XmlNode p in parents)
			{
				if (p.Name == Const.CustomTags.Comment)
				{
					string className = XmlNodeHelper.GetXmlAttribute(p, "class");
					if (className == Const.IDs.CommentStyle || (searchRootComment && className == Const.IDs.CommentReplyStyle))
					{
						return p as XmlElement;
					}
				}
			}

			if (checkStartOrEndSelectionPosition)
			{
				return GetCommentBetweenCommentMarkers(pointer);
			}
			return null;
		}

		/// <summary>
		/// Scans start markers in document order and stops at the first one beyond the pointer. Of
		/// the earlier ones, the last whose end marker ends at or after the pointer wins, so with
		/// overlapping comments the one starting nearest before the pointer is returned. Comments
		/// with only a start marker never match.
		/// </summary>
		private XmlElement GetCommentBetweenCommentMarkers(C1TextPointer pointer)
		{
			XmlNode commentNameAttr = null;
			foreach (XmlNode startMarkerNode in GetListOfCommentMarkerStartElements())
			{
				C1TextRange nextMarkerRange = _editor.CreateRange(startMarkerNode);
				// ** stop searching when nodes delimiter is less than position
				if (nextMarkerRange.Start > pointer)
				{
					break;
				}
				// ** selection is between markers
				XmlNode endMarkerNode = GetEndMarkerOfStartMarkerCommentAttribute(startMarkerNode);
				if (endMarkerNode != null && _editor.CreateRange(endMarkerNode).End >= pointer)
				{
					commentNameAttr = GetCommentAttributeOfMarker(startMarkerNode);
				}
			}
			if (commentNameAttr != null)
			{
				return commentNameAttr as XmlElement;
			}

			return null;
		}

		/// <summary>
		/// Gets element node of comment.
		/// </summary>
		/// <returns>Element node of comment.</returns>
		internal CT.IHTMLElement GetCommentElement(CT.IHTMLElement element, bool includeReply)
		{
			// Walks up from element to the first comment (itself included) or to body.
			// Intermediate COM objects are released, but the caller's element never is. Reaching
			// body returns null.
			CT.IHTMLElement tempElement = element;
			while (!IsCommentElement(tempElement, includeReply) && tempElement.tagName.ToLowerInvariant() != "body")
			{
				CT.IHTMLElement parentElement = tempElement.parentElement;
				if (tempElement != element)
				{
					Common.ReleaseComObject(tempElement);
				}
				tempElement = parentElement;
			}

			if (tempElement.tagName.ToLowerInvariant() == "body")
			{
				if (tempElement != element)
				{
					Common.ReleaseComObject(tempElement);
				}
				return null;
			}
			return tempElement;
		}

		/// <summary>
		/// Hit-tests the mouse position into a markup pointer, converts it to an editor text
		/// pointer and returns the comment whose marked text contains that point, or null.
		/// </summary>
		private XmlNode GetCommentFromCursorPosition(CT.IHTMLEventObj pEvtObj)
		{
			XmlNode commentElem = null;
			CT.IDisplayPointer dispPtr;
			(_browser.Document as CT.IDisplayServices).CreateDisplayPointer(out dispPtr);
			if (dispPtr != null)
			{
				CT.tagPOINT p;
				p = new CT.tagPOINT();
				p.X = pEvtObj.ClientX;
				p.Y = pEvtObj.ClientY;
				uint hitTestRes;
				dispPtr.MoveToPoint(p, CT.COORD_SYSTEM.COORD_SYSTEM_GLOBAL, pEvtObj.SrcElement, 0, out hitTestRes);
				CT.IMarkupPointer markPtr;
				(_browser.Document as CT.IMarkupServices).CreateMarkupPointer(out markPtr);
				if (markPtr != null)
				{
					dispPtr.PositionMarkupPointer(markPtr);
					C1TextPointer textPtr = C1TextPointer.GetXmlMarkupPointer(_editor, markPtr, _editor.Document);
					if (textPtr != null && textPtr.IsPositioned)
					{
						commentElem = GetCommentBetweenCommentMarkers(textPtr);
					}
					Common.ReleaseComObject(markPtr);
				}
				Common.ReleaseComObject(dispPtr);
			}
			return commentElem;
		}

		/// <summary>
		/// Sends IDM_OVERRIDE_CURSOR to MSHTML only when the value actually changes.
		/// </summary>
		private bool IsCursorOverride
		{
			get
			{
				return _cursorOverride;
			}
			set
			{
				if (_cursorOverride != value)
				{
					_cursorOverride = value;
					Common.ExecuteCommand(_browser.Document, CT.MSHTML_COMMAND_IDS.IDM_OVERRIDE_CURSOR, _cursorOverride);
				}
			}
		}

		/// <summary>
		/// Detects a layout change from the top of the last start marker, storing the new top for
		/// the next call. If the top moved, for example from 120 to 140 after a resize, it reports
		/// a change. With the top unchanged, a selected box whose height differs from the recorded
		/// one also counts.
		/// </summary>
		private bool RefreshPositionsIfChanged()
		{
			int lastH = -1;
			XmlNodeList startMarkerNodes = GetListOfCommentMarkerStartElements();
			if (startMarkerNodes.Count > 0)
			{
				lastH = GetComemntTop(startMarkerNodes[startMarkerNodes.Count - 1]);
			}
			bool hasChanged = lastH != _scrollTop;
			_scrollTop = lastH;

			if (!hasChanged && !string.IsNullOrEmpty(_selectedColor))
			{
				hasChanged = GetHeightComment(_selectedColor) != _selectedCommentHeight;
			}
			return hasChanged;
		}

		/// <summary>
		/// Hit-tests the event offset against the reply square measured from the element origin.
		/// For a 140-pixel-wide comment, x must lie strictly between 122 and 138 and y strictly
		/// between 2 and 18.
		/// </summary>
		private bool IsInsideReplyElements(CT.IHTMLElement element, CT.IHTMLEventObj pEvtObj)
		{
			Rectangle elemRect = this.GetReplyRect(element, new Point());

			return elemRect.X < pEvtObj.OffsetX && elemRect.Y < pEvtObj.OffsetY && (elemRect.X + elemRect.Width) > pEvtObj.OffsetX && (elemRect.Y + elemRect.Height) > pEvtObj.OffsetY;
		}

		/// <summary>
		/// Uses UTC and plain integer formatting, so no field is zero-padded.
		/// </summary>
		private static string GetTitleDateString()
		{
			DateTime nowUTC = DateTime.Now.ToUniversalTime();
			var formattedString = string.Format(_dateFormat, nowUTC.Month, nowUTC.Day, nowUTC.Year, nowUTC.Hour, nowUTC.Minute, nowUTC.Second);
			return formattedString;
		}

		/// <summary>
		/// Hovers a comment found from the text position unless it is already selected. The
		/// previous hover element is released and the highlights refreshed.
		/// </summary>
		private void SelectCommentIfOtherIsHandling(XmlNode node)
		{
			string id = XmlNodeHelper.GetXmlAttribute(node, "id");
			if (!string.IsNullOrEmpty(id) && id != _selectedColor)
			{
				CT.IHTMLElement el = Common.GetHTMLElementByID(_browser.Document, id);
				if (el != null)
				{
					if (_hoverCommentHTMLElement != null)
						Common.ReleaseComObject(_hoverCommentHTMLElement);

					_hoverCommentHTMLElement = el;
					_hoverColor = id;
					_behavior.HoverComment = _hoverCommentHTMLElement;

					RefreshSelectionInfo(false);
				}
			}
		}


		#region Browser Events

		/// <summary>
		/// On each document load, attaches the behavior to body and keeps its cookie. It then
		/// registers this object as edit designer so PreHandleEvent receives events, and turns off
		/// MSHTML's edit focus UI.
		/// </summary>
		private void _browser_OnDocumentLoaded(object sender, EventArgs e)
		{
			// ** initialize behavior
			var designHost = _browser.Document.body as CT.IHTMLElement2;
			if (designHost != null)
			{
				object factory = _behavior;
				_behavior.Cookie = designHost.addBehavior("CommentHandler", ref factory);
			}

			var doc = _browser.Document;

			// ** attach event handlers
			Common.RegisterDesigner(doc, this);

			Common.ExecuteCommand(doc, CT.MSHTML_COMMAND_IDS.IDM_DISABLE_EDITFOCUS_UI, true);
		}

		/// <summary>
		/// A resize can rewrap text, so the styles are re-applied only if marker positions or the
		/// selected box height changed.
		/// </summary>
		private void _browser_SizeChanged(object sender, EventArgs e)
		{
			Refresh(true);
		}

		#endregion

		private void _editor_DocumentChanged(object sender, EventArgs e)
		{
			// Edits outside a comment refresh through the delay timer; edits inside a comment
			// refresh at once.
			Refresh(false, !IsSelectionInsideComment);
		}

		/// <summary>
		/// Acts as a one-shot: the timer is disabled first, then the stored flag drives a direct
		/// refresh.
		/// </summary>
		private void _timer_Tick(object sender, EventArgs e)
		{
			_timer.Enabled = false;
			Refresh((bool)_timer.Tag, false);
		}

		/// <summary>
		/// Also one-shot; the Tag holds the comment node found under the mouse.
		/// </summary>
		private void _timerMoveToComment_Tick(object sender, EventArgs e)
		{
			_timerMoveToComment.Stop();
			var node = (XmlNode)_timerMoveToComment.Tag;
			if (node != null)
			{
				SelectCommentIfOtherIsHandling(node);
			}
		}

		/// <summary>
		/// Returns S_FALSE so MSHTML handles events normally; only a left mousedown on the
		/// container returns S_OK. With comments off or absent nothing is done. Exceptions during
		/// handling are swallowed, and the flag computed so far is returned.
		/// </summary>
		int CT.IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, CT.IHTMLEventObj pIEventObj)
		{
			if (!this.EnabledAndHasComments)
			{
				return (int)CT.HRESULTS.S_FALSE;
			}
			int flag = (int)CT.HRESULTS.S_FALSE;

			try
			{
				// Left button press: the root comment under the mouse becomes selected. Outside
				// comments, a comment whose marked text was clicked is hovered instead. Afterwards
				// the reply target is updated and focused.
				if (inEvtDispId == _eventMouseDown && pIEventObj.Button == 1)
				{
					CT.IHTMLElement hoverElement = pIEventObj.SrcElement;

					if (IsCommentContainerElement(hoverElement))
					{
						flag = (int)CT.HRESULTS.S_OK;
					}
					else
					{
						CT.IHTMLElement commentElem = GetCommentElement(hoverElement, false);
						// Compared by reference; a changed selection releases the previously held
						// element.
						if (commentElem != _selectedCommentHTMLElement)
						{
							if (_selectedCommentHTMLElement != null)
							{
								Common.ReleaseComObject(_selectedCommentHTMLElement);
							}
							_selectedCommentHTMLElement = commentElem;
							if (_selectedCommentHTMLElement != null)
							{
								this._selectedColor = _selectedCommentHTMLElement.id;
								this._selectedCommentHeight = GetHeightComment(_selectedColor);
								this._behavior.SelectedComment = _selectedCommentHTMLElement;
							}
							else
							{
								this._selectedColor = null;

								this._selectedCommentHeight = 0;
								this._behavior.SelectedComment = null;
								var comment = this.GetCommentFromCursorPosition(pIEventObj);
								if (comment != null)
								{
									this.SelectCommentIfOtherIsHandling(comment);
								}
							}

							this.ResetSelectedCommentAndRefresh();
						}

						CT.IHTMLElement commentElemForReply = GetCommentElement(hoverElement, true);
						if (commentElemForReply != _selectedCommentForReplyHTMLElement)
						{
							if (_selectedCommentForReplyHTMLElement != null && _selectedCommentForReplyHTMLElement != _selectedCommentHTMLElement)
							{
								Common.ReleaseComObject(_selectedCommentForReplyHTMLElement);
							}
							_selectedCommentForReplyHTMLElement = commentElemForReply;
							if (_selectedCommentForReplyHTMLElement != null)
							{
								CT.IHTMLDocument2 doc = _browser.Document;
								Common.FocusHTMLElement(_selectedCommentForReplyHTMLElement, doc);
							}
						}
					}
				}
				else if (inEvtDispId == _eventMouseUp && pIEventObj.Button == 1)
				{
					// Releasing the left button on a root comment's reply square adds a reply to
					// the element that received the event.
					CT.IHTMLElement selectedElement = pIEventObj.SrcElement;

					CT.IHTMLElement commentElemForReply = GetCommentElement(selectedElement, false);
					if (commentElemForReply != null && IsInsideReplyElements(commentElemForReply, pIEventObj))
					{
						Reply(pIEventObj.SrcElement);
					}
				}
				else if (inEvtDispId == _eventMouseMove)
				{
					// The tooltip flag is reset on each move and set again only over the reply
					// square.
					_behavior.ShowReplyButtonTooltip = false;
					CT.IHTMLElement hoverElement = pIEventObj.SrcElement;

					CT.IHTMLElement commentElement = GetCommentElement(hoverElement, false);
					if (commentElement != null)
					{
						if (IsInsideReplyElements(commentElement, pIEventObj))
						{
							IsCursorOverride = true;
							_browser.Cursor = Cursors.Hand;
							_behavior.ShowReplyButtonTooltip = true;
						}
						else if (!Common.IsHTMLElementCanHaveSnapRect(hoverElement))
						{
							// Over comment content that cannot take a snap rect, the text cursor
							// image is set while the override is on, and then the override is
							// turned off.
							IsCursorOverride = true;
							_browser.Cursor = new Cursor(Resources.Resources.Text.Handle);
							IsCursorOverride = false;
						}
						else
						{
							IsCursorOverride = false;
						}

						_hoverCommentHTMLElement = commentElement;
						_hoverColor = commentElement.id;
						_behavior.HoverComment = _hoverCommentHTMLElement;
					}
					else
					{
						// Over document text, a comment whose markers contain the mouse is hovered
						// only after the one-second timer fires.
						var comment = this.GetCommentFromCursorPosition(pIEventObj);
						if (comment != null)
						{
							_timerMoveToComment.Tag = comment;
							_timerMoveToComment.Start();
						}
						else
						{
							_hoverCommentHTMLElement = null;
							_hoverColor = null;
							_behavior.HoverComment = null;
						}

						// The container and the markers get an arrow cursor through the override.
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

					// Repaints only if the hover or the selection changed since it was last
					// applied.
					ResetSelectedCommentAndRefresh();
				}
			}
			catch
			{ }
			return flag;
		}

		/// <summary>
		/// The remaining designer callbacks leave every event to MSHTML.
		/// </summary>
		int CT.IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, CT.IHTMLEventObj pIEventObj)
		{
			return (int)CT.HRESULTS.S_FALSE;
		}

		int CT.IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, CT.IHTMLEventObj pIEventObj)
		{
			return (int)CT.HRESULTS.S_FALSE;
		}

		int CT.IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, CT.IHTMLEventObj pIEventObj)
		{
			return (int)CT.HRESULTS.S_FALSE;
		}

		/// <summary>
		/// Unhooks the editor and browser events, disposes both timers and the behavior, and
		/// releases the selected and reply-target elements. The designer is removed from the
		/// current document before the browser reference is dropped.
		/// </summary>
		public void Dispose()
		{
			_editor.DocumentChanged -= new EventHandler(_editor_DocumentChanged);
			_editor = null;

			_timer.Dispose();
			_timer = null;

			_timerMoveToComment.Dispose();
			_timerMoveToComment.Tag = null;
			_timerMoveToComment = null;

			_behavior.Dispose();
			_behavior = null;

			if (_selectedCommentHTMLElement != null)
				Common.ReleaseComObject(_selectedCommentHTMLElement);
			_selectedCommentHTMLElement = null;

			if (_selectedCommentForReplyHTMLElement != null)
				Common.ReleaseComObject(_selectedCommentForReplyHTMLElement);
			_selectedCommentForReplyHTMLElement = null;

			if (_browser != null)
			{
				CT.IHTMLDocument2 doc = _browser.Document;
				if (doc != null)
				{
					Common.RemoveDesigner(doc, this);
				}

				_browser.OnDocumentLoaded -= new EventHandler(_browser_OnDocumentLoaded);
				_browser.SizeChanged -= new EventHandler(_browser_SizeChanged);
				_browser = null;
			}
		}
	}
}
