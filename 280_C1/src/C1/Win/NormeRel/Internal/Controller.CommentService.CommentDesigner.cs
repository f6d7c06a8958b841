/*
 * Manages review comments in an MSHTML-based editor. Each top-level comment is a div box kept in
 * one container at the start of the body, and it is tied to the commented text by a begin anchor
 * marker and an optional end anchor marker that share its numeric suffix. Replies are nested div
 * boxes with no markers. Edits go through the owner's XML document inside an owner transaction,
 * joining one that is already open. The view is then restyled by a generated style sheet that
 * places each box beside its begin marker. The selected and hovered boxes are held as COM elements
 * and shown with highlight segments over the marked text plus an id-based border style. Mouse
 * events arrive in PreHandleEvent once the class is added as a designer on document load, and two
 * timers delay view updates and hover changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml;

using C1.Win.NormeRel.Internal.HTML;
using Presentation.Win.Xhtml;

using MarkupNames = Presentation.Win.Xhtml.XhtmlConstants.MarkupNames;
using CustomTagNames = Presentation.Win.Xhtml.XhtmlConstants.CustomTagNames;

namespace C1.Win.NormeRel.Internal
{
	// Implements the comments of the editor: the margin container, the comment
	// boxes, the markers around the commented text and their highlighting.
	internal class CommentDesigner : IHTMLEditDesigner, IDisposable
	{
		// Default comment markup.
		const string DefaultComment = "<p>Type text here.</p>";

		// Comment XPath queries.
		const string BeginCommentXPathQuery = "//xhtml:a[starts-with(@id, 'c1-marker-')]";
		/// <summary>
		/// Both queries match anchor elements by id prefix in the document's namespace, which
		/// GetMarkers binds to the xhtml prefix. SelectNodes returns them in document order, and
		/// the box stacking and the marker lookup below depend on that order.
		/// </summary>
		const string EndCommentXPathQuery = "//xhtml:a[starts-with(@id, 'c1-end-marker-')]";

		// Comment styles.
		const string BodyMarginStyle = "body {{margin-right: 160pt; border-right: dashed thin black;}}\n";
		/// <summary>
		/// In these formats, doubled braces are literal CSS braces for string.Format, and {0} takes
		/// a class or an id. The 140pt container sits 10pt from the right, inside the 160pt margin
		/// that BodyMarginStyle reserves on the body.
		/// </summary>
		const string FixedContainerStyle = ".{0} {{position:absolute;top:0pt;right:10pt;float:right;width:140pt;height:100%;background-color:white;}}\n";
		/// <summary>
		/// Used when comments are not active: display:none and a top of -1000pt keep the container
		/// out of view while its boxes stay in the document.
		/// </summary>
		const string HiddenContainerStyle = ".{0} {{ position:absolute;display:none;top:-1000pt;right:10pt;float:right;width:140pt;height:100%;background-color:white;}}\n";
		/// <summary>
		/// {1} receives the owner font height plus 2 as the top padding of each box, so a
		/// Font.Height of 15 gives padding-top:17pt.
		/// </summary>
		const string CommentBoxStyle = ".{0} {{position:absolute;width:140pt;background-color:white;border:1px solid white;margin:0pt;padding:2pt;padding-top:{1}pt}}\n";
		const string ReplyBoxStyle = ".{0} {{width:130pt;float:right;padding:2pt;margin:0pt;margin-top:5pt;padding-top:{1}pt}}\n";
		const string ParagraphStyle = ".{0} p, .{1} p {{margin:0pt;margin-bottom:2pt;padding:0pt;}}\n";
		/// <summary>
		/// Emitted once per comment box id by GetActionsContainerPosition. The top is in pixels,
		/// unlike the point sizes above.
		/// </summary>
		const string ContainerPositionStyle = "#{0} {{top:{1}px;}}\n";
		/// <summary>
		/// Applied by id to the selected comment box, and to the hovered one when it differs,
		/// through the separate selected-comment style sheet.
		/// </summary>
		const string ContainerHighlightStyle = "#{0} {{background-color:#F9F9F9;border:1px solid #B5082E;}}\n";
		/// <summary>
		/// Shrinks the marker anchors to almost no width while comments are shown.
		/// </summary>
		const string HideDisplayStyle = ".{0} {{width:0.1pt;}}\n";
		const string SelectedHighlightColor = "#FCABBD";
		const string HoverHighlightColor = "#FDD7DF";
		/// <summary>
		/// Month, day, year, hour, minute and second are written without padding, so a time of
		/// 9:05:03 ends in 9.5.3. The result follows the user name in each box's title.
		/// </summary>
		const string CommentFormat = "|{0}-{1}-{2}:{3}.{4}.{5}";

		// Designer results and event ids.
		const int S_OK = 0;
		/// <summary>
		/// Returned from PreHandleEvent: S_OK marks the event as handled by this designer, and
		/// S_FALSE lets the editor go on with its own handling.
		/// </summary>
		const int S_FALSE = 1;
		/// <summary>
		/// Dispatch ids for mouse down, move and up, compared with inEvtDispId in PreHandleEvent.
		/// </summary>
		const int DispIdMouseDown = -605;
		const int DispIdMouseMove = -606;
		const int DispIdMouseUp = -607;

		NormeRel m_owner;
		C1WebBrowserBase m_webBrowser;
		bool m_commentsAreActive;
		/// <summary>
		/// Numeric suffix shared by a new comment's id and its marker ids. It starts at 1 for each
		/// designer and advances only when a top-level comment is created.
		/// </summary>
		int m_idGenerator = 1;
		XhtmlProcessor m_processor;
		CommentOverlay m_commentHandler;
		/// <summary>
		/// COM element of the selected top-level comment box. It is released before it is replaced.
		/// </summary>
		IHTMLElement m_sourceContainerEl;
		/// <summary>
		/// Box under the last click, reply boxes included. It may be the same object as
		/// m_sourceContainerEl, and in that case it is not released separately.
		/// </summary>
		IHTMLElement m_sourceCommentEl;
		/// <summary>
		/// Hovered comment box, shown with the hover highlight when it differs from the selected
		/// one.
		/// </summary>
		IHTMLElement m_targetEl;
		/// <summary>
		/// Elements the current highlight segments were drawn for. UpdateHighlight compares them
		/// with the current selection and hover to skip redraws that would change nothing.
		/// </summary>
		IHTMLElement m_highlightedSourceEl;
		IHTMLElement m_highlightedTargetEl;
		/// <summary>
		/// Ids used to build the border style sheet in GetCommentCloseMarkup. m_sourceId also
		/// drives the height check in HasMarkersMoved.
		/// </summary>
		string m_sourceId;
		string m_targetId;
		/// <summary>
		/// offsetHeight of the selected box at the moment it was selected, so HasMarkersMoved can
		/// notice the box growing or shrinking.
		/// </summary>
		int m_sourceContainerHeight;
		string m_userName = Environment.UserName;
		bool m_cursorOverridden;
		/// <summary>
		/// Top of the last begin marker at the previous check. -1 stands for no markers.
		/// </summary>
		int m_lastMarkerTop = 1;
		/// <summary>
		/// Highlight segments over the commented text. Each one is removed and released before a
		/// new one is added.
		/// </summary>
		IHighlightSegment m_selectedSegment;
		IHighlightSegment m_hoverSegment;
		/// <summary>
		/// Both timers act once per start: their tick handlers disable or stop them before doing
		/// any work.
		/// </summary>
		Timer _updateTimer = new Timer();
		Timer _hoverTimer = new Timer();

		internal CommentDesigner(NormeRel owner, C1WebBrowserBase webBrowser, XhtmlProcessor processor)
		{
			this.m_owner = owner;
			this.m_webBrowser = webBrowser;
			m_processor = processor;
			// The overlay receives the selected, hovered and button-hot state from this class. It
			// is attached to the body as a behavior when a document loads.
			m_commentHandler = new CommentOverlay(this, webBrowser, owner.Font);
			// Connect to the events.
			m_webBrowser.OnDocumentLoaded += new EventHandler(WebBrowser_DocumentLoaded);
			m_webBrowser.SizeChanged += new EventHandler(WebBrowser_SizeChanged);
			// Document edits reach ScheduleUpdate through Owner_DocumentChanged, so box positions
			// follow text changes.
			m_owner.DocumentChanged += new EventHandler(Owner_DocumentChanged);

			// Delay, in milliseconds, for the deferred view updates requested through
			// ScheduleUpdate.
			_updateTimer.Interval = 200;
			_updateTimer.Tick += new EventHandler(UpdateTimer_Tick);

			// Delay, in milliseconds, before the comment whose markers enclose the pointer becomes
			// the hovered one.
			_hoverTimer.Interval = 1000;
			_hoverTimer.Tick += new EventHandler(HoverTimer_Tick);
		}

		// Checks if the element is a comment or a reply box.
		internal static bool IsCommentBox(IHTMLElement element)
		{
			// A null element yields empty strings, so the check returns false. tagName is
			// lowercased before it is compared with the custom tag names.
			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string className = element != null ? element.className : string.Empty;
			return tagName == CustomTagNames.DivBlockTag && (className == MarkupNames.CommentClass || className == MarkupNames.CommentReplyClass);
		}

		// Checks if the element is a marker, the comment container or a comment box.
		internal static bool IsCommentPart(IHTMLElement element)
		{
			// Any element whose id starts with either marker prefix counts, whatever its tag.
			// Otherwise only the container div and the comment or reply boxes match.
			string commentId = element.id;
			if (commentId != null)
			{
				if (commentId.StartsWith(MarkupNames.MarkerPrefix) || commentId.StartsWith(MarkupNames.EndMarkerPrefix))
					return true;
			}

			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string className = element != null ? element.className : string.Empty;
			return (tagName == CustomTagNames.DivTag && className == MarkupNames.CommentContainerStyle) ||
				   (tagName == CustomTagNames.DivBlockTag && (className == MarkupNames.CommentClass || className == MarkupNames.CommentReplyClass));
		}

		internal static bool IsMarkerNode(XmlNode element)
		{
			return PathResolver.IsMarkerId(XhtmlDomHelpers.GetAttributeValue(element, "id"));
		}

		/// <summary>
		/// Turns a begin marker id into the end marker id with the same suffix, and the reverse.
		/// For example, begin prefix + "7" becomes end prefix + "7". Any other id yields an empty
		/// string.
		/// </summary>
		internal static string SwapMarkerPrefix(string markerId)
		{
			if (PathResolver.IsBeginMarkerId(markerId))
				return MarkupNames.EndMarkerPrefix + markerId.Substring(MarkupNames.MarkerPrefix.Length);
			if (PathResolver.IsEndMarkerId(markerId))
				return MarkupNames.MarkerPrefix + markerId.Substring(MarkupNames.EndMarkerPrefix.Length);
			return "";
		}

		/// <summary>
		/// Comments the text between the two owner positions. Nothing happens unless comments are
		/// enabled and the editor is in design mode.
		/// </summary>
		public void InsertComment(int start, int end, string markup)
		{
			if ((!Enabled) || (m_owner.Mode != EditorMode.Design))
				return;

			EnterCommentMode();
			// The markup becomes the content of the box. A null or empty markup leaves the box
			// empty.
			C1TextRange range = m_owner.CreateRange(start, end);
			CreateHtmlComment(range, markup, null);
			RefreshView();
		}

		public void InsertCommentAtSelection()
		{
			if ((!Enabled) || (m_owner.Mode != EditorMode.Design))
				return;

			EnterCommentMode();
			// The parent is the top-level box around the caret, found without replies or markers.
			// So the new box becomes a reply when the caret is inside a comment box, and a new
			// marked comment otherwise.
			CreateHtmlComment(m_owner.Selection, DefaultComment, GetSelectedComment(false, false));
			RefreshView();
		}

		public void ReplyToComment()
		{
			if ((!Enabled) || (m_owner.Mode != EditorMode.Design))
				return;

			// The parent may also be found from the markers, so a reply can be added while the
			// caret is in the commented text rather than in a box.
			XmlElement parentComment = GetSelectedComment(false, true);
			if (parentComment == null)
				return;

			EnterCommentMode();
			CreateHtmlComment(m_owner.Selection, DefaultComment, parentComment);
			RefreshView();
		}

		public void DeleteCurrentComment()
		{
			if ((!Enabled) || (m_owner.Mode != EditorMode.Design))
				return;

			// Finds the top-level comment whose box or markers enclose the caret, then selects it
			// and makes it the selected box.
			XmlElement editedComment = GetSelectedComment(false, true);
			if (editedComment == null)
				return;

			SelectComment(editedComment);
		}

		public void DeleteSelectedComment()
		{
			if ((!Enabled) || (m_owner.Mode != EditorMode.Design))
				return;

			C1TextRange range = null;
			bool hasComments = true;
			// Replies count here, so with the caret inside a reply only that reply is removed.
			// Both the container and a comment must exist before anything changes.
			XmlNode comment = GetSelectedComment(true, true);
			XmlElement container = GetCommentContainer(false);
			if (container == null)
				return;
			if (comment == null)
				return;

			// An owner transaction that is already open is joined. Only a transaction begun here
			// is committed or rolled back here.
			bool tr = m_owner.HasOpenTransaction();
			try
			{
				if (!tr)
					m_owner.BeginTransaction(Strings.Transactions.AddComment);
				if (!IsReply(comment))
				{
					XmlNode beginMarker, endMarker;
					GetCommentRange(comment, out beginMarker, out endMarker);
					if (beginMarker != null)
					{
						// The range over the marker's parent is taken before the markers are
						// removed, so the caret can be placed there afterwards.
						range = m_owner.CreateRange(beginMarker.ParentNode);
						range.Normalize();
					}
					XmlNode beginParent = beginMarker != null ? beginMarker.ParentNode : null;
					// When begin and end are the same node, only one removal happens. After
					// removal, the former parents are normalized, which merges the adjacent text
					// nodes the markers had separated.
					XmlNode endParent = (endMarker != null && endMarker != beginMarker) ? endMarker.ParentNode : null;
					if (endMarker != null && endMarker != beginMarker)
						XhtmlDomHelpers.RemoveNodeShallow(endMarker, true);
					if (beginMarker != null)
						XhtmlDomHelpers.RemoveNodeShallow(beginMarker, true);
					if (endParent != null)
						endParent.Normalize();
					if (beginParent != null)
						beginParent.Normalize();
				}
				else
				{
					range = m_owner.CreateRange(comment.ParentNode);
				}
				XhtmlDomHelpers.RemoveNodeWithOptions(comment, true, true);
				// If the container has no content left once the box is gone, the container is
				// removed and comment mode is left after the commit.
				if (!XhtmlDomHelpers.HasNonEmptyContent(container))
				{
					XhtmlDomHelpers.RemoveNodeShallow(container, true);
					hasComments = false;
				}
				if (!tr)
					m_owner.CommitTransaction();
				if (!hasComments)
					ExitCommentMode();
				if (range != null)
					SelectContent(range);
			}
			catch
			{
				if (!tr)
					m_owner.RollbackTransaction();
				throw;
			}
			finally
			{
				RefreshView();
			}
		}

		/// <summary>
		/// Removes every begin marker, every end marker and the container in one transaction, then
		/// leaves comment mode.
		/// </summary>
		public void RemoveAllComments()
		{
			if ((!Enabled) || (m_owner.Mode != EditorMode.Design))
				return;

			bool tr = m_owner.HasOpenTransaction();
			// The caret's comment is read first, because it and its markers are gone after
			// removal. The grandparent of its begin marker is used to place the caret afterwards.
			XmlNode lastComment = GetSelectedComment(false, false);
			XmlNode firstChild = null, lastChild = null, parent = null;
			if (lastComment != null)
			{
				GetCommentRange(lastComment, out firstChild, out lastChild);
				parent = (firstChild != null) ? firstChild.ParentNode : null;
			}
			try
			{
				if (!tr)
					m_owner.BeginTransaction(Strings.Transactions.AddComment);
				// Markers are copied into lists before any removal, so deleting nodes does not
				// disturb the node list being enumerated.
				List<XmlNode> beginMarkers = new List<XmlNode>();
				foreach (XmlNode o in GetBeginMarkers())
					beginMarkers.Add(o);
				foreach (XmlNode o in beginMarkers)
					XhtmlDomHelpers.RemoveNodeAndNormalize(o);
				List<XmlNode> endMarkers = new List<XmlNode>();
				foreach (XmlNode o in GetEndMarkers())
					endMarkers.Add(o);
				foreach (XmlNode o in endMarkers)
					XhtmlDomHelpers.RemoveNodeAndNormalize(o);
				XmlNode container = GetCommentContainer(false);
				if (container != null)
					XhtmlDomHelpers.RemoveNodeAndNormalize(container);
				// A final body normalize merges text nodes left split anywhere by the removals.
				XhtmlDomHelpers.GetBody(m_owner.Document).Normalize();
				if (!tr)
					m_owner.CommitTransaction();
				ExitCommentMode();
				if (parent != null)
					this.SelectContent(m_owner.CreateRange(parent.ParentNode));
			}
			catch
			{
				if (!tr)
					m_owner.RollbackTransaction();
				throw;
			}
			finally
			{
				RefreshView();
			}
		}

		/// <summary>
		/// Both movement properties run the full GetNextComment search and discard the target. They
		/// are false outside design mode, without an active container, or when the search lands
		/// back on the current comment.
		/// </summary>
		public bool CanMovePrevious
		{
			get
			{
				XmlNode target;
				return GetNextComment(false, out target);
			}
		}

		public bool CanMoveNext
		{
			get
			{
				XmlNode target;
				return GetNextComment(true, out target);
			}
		}

		public void SelectPreviousComment()
		{
			XmlNode target;
			if (GetNextComment(false, out target))
				SelectComment(target);
		}

		public void SelectNextComment()
		{
			XmlNode target;
			if (GetNextComment(true, out target))
				SelectComment(target);
		}

		public bool Enabled
		{
			get
			{
				return m_commentsAreActive;
			}
			set
			{
				// Setting the same value does nothing. A change shows or hides the comments,
				// refreshes the view, reloads the owner's selection and raises the selection
				// event.
				if (value == m_commentsAreActive)
					return;
				m_commentsAreActive = value;
				if (m_commentsAreActive)
					this.EnterCommentMode();
				else
					this.ExitCommentMode();
				RefreshView();
				m_owner.ReloadSelection();
				m_owner.RaiseOnSelectionChanged(EventArgs.Empty);
			}
		}

		public string UserName
		{
			get
			{
				return m_userName;
			}
			set
			{
				m_userName = value;
			}
		}

		public void ReplyToElement(IHTMLElement link)
		{
			if (m_owner.Mode != EditorMode.Design)
				return;

			EnterCommentMode();
			// The reply's parent is looked up in the XML document by the element's id. This path
			// checks design mode but not Enabled.
			CreateHtmlComment(m_owner.Selection, DefaultComment, PathResolver.FindElementById(m_owner.Document, link.id));
			RefreshView();
		}

		internal void RemoveCommentElement(IHTMLElement element)
		{
			if ((!Enabled) || (m_owner.Mode != EditorMode.Design))
				return;
			string commentMarkerId = element.id;
			// A marker id is mapped to its comment id through PathResolver. Any other id is used
			// as the comment id directly.
			string commentId = PathResolver.IsMarkerId(commentMarkerId) ? PathResolver.GetCommentId(commentMarkerId) : commentMarkerId;
			XmlNode node = PathResolver.FindElementById(m_owner.Document, commentId);
			if (node == null)
				return;

			SelectComment(node);
		}

		internal void EnterCommentMode()
		{
			ShowComments();
			m_owner.RaiseOnSelectionChanged(EventArgs.Empty);
		}

		internal void ExitCommentMode()
		{
			HideComments();
			m_owner.RaiseOnSelectionChanged(EventArgs.Empty);
		}

		internal bool IsInsideComment
		{
			get
			{
				return GetSelectedComment(true, false) != null;
			}
		}

		/// <summary>
		/// True when the caret is in no comment box but lies within some comment's marker range.
		/// </summary>
		internal bool IsAdjacentToComment
		{
			get
			{
				return !IsInsideComment && GetSelectedComment(true, true) != null;
			}
		}

		internal bool HasMarkerElement
		{
			get
			{
				return GetCommentContainer(false) != null;
			}
		}

		/// <summary>
		/// Active means enabled with a container present. PreHandleEvent, navigation and
		/// DeleteActiveComment do nothing otherwise.
		/// </summary>
		internal bool IsCommentActive
		{
			get
			{
				return m_commentsAreActive && GetCommentContainer(false) != null;
			}
		}

		internal void RefreshComments()
		{
			RefreshView();
			UpdateHighlight(true);
		}

		internal void RefreshView()
		{
			UpdateView(false);
		}

		internal void UpdateView(bool refreshSelection)
		{
			ScheduleUpdate(refreshSelection, false);
		}

		/// <summary>
		/// With deferCommit, the request only stores refreshSelection in the timer's Tag and starts
		/// the 200 ms timer. The tick repeats this call without deferring, and the Tag keeps only
		/// the latest request.
		/// </summary>
		internal void ScheduleUpdate(bool refreshSelection, bool deferCommit)
		{
			if (deferCommit)
			{
				_updateTimer.Tag = refreshSelection;
				_updateTimer.Enabled = true;
				return;
			}

			if (this.Enabled)
			{
				bool hasComments = HasMarkerElement;
				if (hasComments)
					m_commentHandler.Refresh();

				// With refreshSelection false, the short-circuit skips HasMarkersMoved and the
				// view is always restyled. With true, restyling waits for a marker move or a
				// height change of the selected box. In both cases a missing container leads to
				// HideComments.
				if (!refreshSelection || HasMarkersMoved())
				{
					if (hasComments)
					{
						ShowComments();
						return;
					}
					HideComments();
				}
			}
		}

		/// <summary>
		/// Hiding first clears all highlight state. The comments are then shown again only while
		/// they are active.
		/// </summary>
		internal void ResetAndRefresh()
		{
			HideComments();
			if (IsCommentActive)
				ShowComments();
		}

		internal void DeleteActiveComment()
		{
			if (!IsCommentActive)
				return;

			XmlElement comment = GetSelectedComment(true, false);
			if (comment != null)
				SelectComment(comment);
		}

		/// <summary>
		/// ActiveStyleSheet includes the body margin and per-comment positions only when comments
		/// are active. StyleSheet always gives the hidden form.
		/// </summary>
		internal string ActiveStyleSheet
		{
			get
			{
				return GetCommentMarkup(IsCommentActive);
			}
		}

		internal string StyleSheet
		{
			get
			{
				return GetCommentMarkup(false);
			}
		}

		// Finds the begin and the end marker elements of a comment.
		internal void FindMarkerPair(IHTMLElement element, out IHTMLElement beginMarker, out IHTMLElement endMarker)
		{
			beginMarker = null;
			endMarker = null;

			if (element == null)
				return;

			try
			{
				string id = element.id;
				// The suffix of the comment id is carried over to the marker ids. The length test
				// rejects an id equal to the bare prefix. Any exception, such as one from a null
				// id, leaves both outputs null.
				if (id.StartsWith(MarkupNames.CommentIdPrefix) && (id.Length > MarkupNames.CommentIdPrefix.Length))
				{
					IHTMLDocument2 document = m_webBrowser.Document;
					string beginId = MarkupNames.MarkerPrefix + id.Substring(MarkupNames.CommentIdPrefix.Length);
					string endId = MarkupNames.EndMarkerPrefix + id.Substring(MarkupNames.CommentIdPrefix.Length);
					beginMarker = ComHelper.GetElementById(document, beginId);
					endMarker = ComHelper.GetElementById(document, endId);
				}
			}
			catch
			{
			}
		}

		// Gets the top and the bottom points of the line where the element starts.
		internal void GetMarkerLocations(IHTMLElement element, out Point top, out Point bottom)
		{
			// Both points stay at (0,0) when the element is null or when a pointer, flow element
			// or line info cannot be obtained.
			top = new Point();
			bottom = new Point();

			if (element == null)
				return;

			IMarkupPointer markup = null;
			(m_webBrowser.Document as IMarkupServices).CreateMarkupPointer(out markup);
			if (markup != null)
			{
				markup.MoveAdjacentToElement(element, 0);

				IDisplayServices displayServices = m_webBrowser.Document as IDisplayServices;
				IDisplayPointer displayPointer = null;
				displayServices.CreateDisplayPointer(out displayPointer);
				if (displayPointer != null)
				{
					displayPointer.MoveToMarkupPointer(markup, null);

					IHTMLElement spot = null;
					displayPointer.GetFlowElement(out spot);
					if (spot != null)
					{
						Point offset = ComHelper.GetScreenPosition(spot);

						ILineInfo lineInfo = null;
						displayPointer.GetLineInfo(out lineInfo);
						if (lineInfo != null)
						{
							bottom.X = lineInfo.x + offset.X;
							// Coordinates are the line info plus the flow element's screen
							// position. With baseline 14, descent 3, element height 16 and offset
							// Y 100, bottom.Y is 117 and top.Y is 98.
							bottom.Y = lineInfo.baseLine + lineInfo.textDescent + offset.Y;
							top.X = lineInfo.x + offset.X;
							top.Y = lineInfo.baseLine - element.offsetHeight + offset.Y;
							ComHelper.Release(lineInfo);
						}
						ComHelper.Release(spot);
					}
					ComHelper.Release(displayPointer);
				}
				ComHelper.Release(markup);
			}
		}

		internal bool IsSelectableComment(IHTMLElement element, bool includeReplies)
		{
			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string className = element != null ? element.className : string.Empty;
			// Reply boxes match only when includeReplies is set. FindCommentAncestor uses this to
			// find either the top-level box or the nearest box of any kind.
			return tagName == CustomTagNames.DivBlockTag && (className == MarkupNames.CommentClass || (includeReplies && className == MarkupNames.CommentReplyClass));
		}

		internal bool IsReplyBox(IHTMLElement element)
		{
			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string className = element != null ? element.className : string.Empty;
			return tagName == CustomTagNames.DivBlockTag && className == MarkupNames.CommentReplyClass;
		}

		internal Rectangle GetButtonBounds(IHTMLElement element)
		{
			Point offset = ComHelper.GetScreenPosition(element);
			return CalculateButtonRect(element, offset);
		}

		// Gets the button rectangle of a comment element.
		internal Rectangle CalculateButtonRect(IHTMLElement element, Point offset)
		{
			int width = element.offsetWidth;
			// A 16 by 16 square, 2 pixels below the top and 2 pixels in from the right edge. Width
			// 200 at offset (10,20) gives X 192 and Y 22.
			return new Rectangle(offset.X + width - 18, offset.Y + 2, 16, 16);
		}

		// Shows the comment container.
		void ShowComments()
		{
			// Writes the style sheet for the current state into the same style slot each call. The
			// overlay is enabled only while comments are active.
			bool active = this.IsCommentActive;
			m_webBrowser.SetStyleSheet(MarkupNames.CommentStyle, GetCommentMarkup(active));
			m_commentHandler.SetEnabled(active);
		}

		// Hides the comment container and selects the text of the current comment.
		void HideComments()
		{
			// The caret's comment is read before restyling. Afterwards the caret moves to that
			// comment's begin marker, so it does not stay inside a hidden box.
			XmlNode comment = GetSelectedComment(true, false);
			m_webBrowser.SetStyleSheet(MarkupNames.CommentStyle, GetCommentMarkup(false));
			m_webBrowser.SetStyleSheet(MarkupNames.SelectedCommentStyle, "");
			m_commentHandler.SetEnabled(false);
			m_commentHandler.ReleaseElements();
			this.ResetHighlightSegments();
			if (comment != null)
			{
				XmlNode beginMarker, endMarker;
				GetCommentRange(comment, out beginMarker, out endMarker);
				if (beginMarker != null)
					SelectContent(m_owner.CreateRange(beginMarker));
			}
		}

		internal void ResetHighlightSegments()
		{
			// Drops the held elements and ids and removes both highlight segments. HideComments
			// calls this each time comments are hidden.
			m_sourceCommentEl = null;
			m_targetEl = null;
			m_sourceContainerEl = null;
			m_highlightedSourceEl = null;
			m_highlightedTargetEl = null;
			m_sourceId = null;
			m_targetId = null;
			SetHighlight(null, ref m_selectedSegment, SelectedHighlightColor);
			SetHighlight(null, ref m_hoverSegment, HoverHighlightColor);
		}

		void RefreshHighlight()
		{
			UpdateHighlight(false);
		}

		// Refreshes the highlight of the selected and the hovered comment.
		void UpdateHighlight(bool force)
		{
			// Redraws only when forced, or when the selected or hovered element differs from the
			// one last drawn. The border style sheet is rewritten on every redraw.
			bool sourceChanged = m_highlightedSourceEl != m_sourceContainerEl;
			bool targetChanged = m_highlightedTargetEl != m_targetEl;
			if (force | sourceChanged | targetChanged)
			{
				m_webBrowser.SetStyleSheet(MarkupNames.SelectedCommentStyle, GetCommentCloseMarkup());
				if (sourceChanged)
				{
					SetHighlight(m_sourceContainerEl, ref m_selectedSegment, SelectedHighlightColor);
					if (m_hoverSegment != null)
						SetHighlight(null, ref m_hoverSegment, HoverHighlightColor);
				}
				// Hover is drawn only for a comment other than the selected one. A new selection
				// also clears any hover segment first.
				if (targetChanged)
					SetHighlight(m_targetEl != m_sourceContainerEl ? m_targetEl : null, ref m_hoverSegment, HoverHighlightColor);
				if (sourceChanged)
					m_highlightedSourceEl = m_sourceContainerEl;
				if (targetChanged)
					m_highlightedTargetEl = m_targetEl;
			}
		}

		// Replaces the highlight segment with one over the text between the comment markers.
		void SetHighlight(IHTMLElement comment, ref IHighlightSegment segment, string color)
		{
			IHighlightRenderingServices renderingServices = m_webBrowser.Document as IHighlightRenderingServices;
			// The old segment is always removed first, so passing a null comment simply clears the
			// highlight.
			if (segment != null)
			{
				renderingServices.RemoveSegment(segment);
				ComHelper.Release(segment);
				segment = null;
			}

			if (comment == null)
				return;

			IHTMLElement beginMarker = null;
			IHTMLElement endMarker = null;
			FindMarkerPair(comment, out beginMarker, out endMarker);
			if (beginMarker == null)
				return;

			IMarkupServices markupServices = m_webBrowser.Document as IMarkupServices;
			IMarkupPointer begin;
			markupServices.CreateMarkupPointer(out begin);
			IMarkupPointer end;
			markupServices.CreateMarkupPointer(out end);
			if (begin == null || end == null)
				return;
			begin.MoveAdjacentToElement(beginMarker, 0);
			// The begin pointer goes beside the begin marker. The end pointer goes beside the end
			// marker, or beside the begin marker again for a comment on an empty range, which has
			// no end marker.
			end.MoveAdjacentToElement(endMarker != null ? endMarker : beginMarker, 3);

			IDisplayServices displayServices = m_webBrowser.Document as IDisplayServices;
			IDisplayPointer beginDisplay;
			displayServices.CreateDisplayPointer(out beginDisplay);
			IDisplayPointer endDisplay;
			displayServices.CreateDisplayPointer(out endDisplay);
			if (beginDisplay == null || endDisplay == null)
				return;
			beginDisplay.MoveToMarkupPointer(begin, null);
			endDisplay.MoveToMarkupPointer(end, null);

			// Only the background color comes from the argument. The text color is set to
			// transparent, default text selection rendering is turned off, and the rendering
			// priority is 1.
			IHTMLRenderStyle renderStyle = (m_webBrowser.Document as IHTMLDocument4).createRenderStyle(IntPtr.Zero);
			if (renderStyle == null)
				return;
			renderStyle.defaultTextSelection = "false";
			renderStyle.textBackgroundColor = color;
			renderStyle.textColor = "transparent";
			renderStyle.renderingPriority = 1;
			try
			{
				bool beginPositioned = false;
				bool endPositioned = false;
				beginDisplay.IsPositioned(out beginPositioned);
				endDisplay.IsPositioned(out endPositioned);
				// Any failure while adding the segment is swallowed, leaving segment null and the
				// text without highlight.
				renderingServices.AddSegment(beginDisplay, endDisplay, renderStyle, out segment);
			}
			catch
			{
			}
		}

		// Gets the begin and the end marker nodes of a comment.
		void GetCommentRange(XmlNode commentNode, out XmlNode start, out XmlNode end)
		{
			start = null;
			end = null;

			if (commentNode == null)
				return;

			// Non-element nodes, and ids that do not start with the comment prefix, yield null
			// markers. Otherwise both markers are looked up by derived id, and the end marker is
			// null for a comment on an empty range.
			string id = (commentNode is XmlElement) ? (commentNode as XmlElement).GetAttribute("id") : "";
			if (id.StartsWith(MarkupNames.CommentIdPrefix) && (id.Length > MarkupNames.CommentIdPrefix.Length))
			{
				string beginId = MarkupNames.MarkerPrefix + id.Substring(MarkupNames.CommentIdPrefix.Length);
				string endId = MarkupNames.EndMarkerPrefix + id.Substring(MarkupNames.CommentIdPrefix.Length);
				start = PathResolver.FindElementById(m_owner.Document, beginId);
				end = PathResolver.FindElementById(m_owner.Document, endId);
			}
		}

		// Gets the style sheet of the comments.
		string GetCommentMarkup(bool includePosition)
		{
			StringBuilder style = new StringBuilder();

			if (includePosition)
			{
				// Make room for the comments at the right.
				style.Append(string.Format(BodyMarginStyle));
				style.Append(string.Format(FixedContainerStyle, MarkupNames.CommentContainerStyle));
				style.Append(string.Format(HideDisplayStyle, MarkupNames.MarkerClass));
			}
			else
			{
				style.Append(string.Format(HiddenContainerStyle, MarkupNames.CommentContainerStyle));
			}

			// Setup layout settings (using the current font).
			style.Append(string.Format(CommentBoxStyle, MarkupNames.CommentClass, m_owner.Font.Height + 2));
			// Both box formats get the owner font height plus 2 as top padding. The value is
			// recomputed on each call, so a font change shows after the next restyle.
			style.Append(string.Format(ReplyBoxStyle, MarkupNames.CommentReplyClass, m_owner.Font.Height + 2));
			style.Append(string.Format(ParagraphStyle, MarkupNames.CommentClass, MarkupNames.CommentReplyClass));

			if (includePosition)
			{
				// Set each comment's position.
				int lastTop = 0;
				// lastTop carries the bottom of the previous box plus a gap from one marker to the
				// next, so the boxes are stacked without overlap.
				foreach (XmlElement beginMarker in GetBeginMarkers())
				{
					style.Append(GetActionsContainerPosition(beginMarker, ref lastTop));
				}
			}

			return style.ToString();
		}

		// Gets the highlight style of the selected and the hovered comment.
		string GetCommentCloseMarkup()
		{
			StringBuilder style = new StringBuilder();

			// The selected and hovered boxes share the same border style. The hovered id is added
			// only when it differs from the selected one.
			if (!string.IsNullOrEmpty(m_sourceId))
				style.Append(string.Format(ContainerHighlightStyle, m_sourceId));
			if (!string.IsNullOrEmpty(m_targetId) && (m_sourceId != m_targetId))
				style.Append(string.Format(ContainerHighlightStyle, m_targetId));

			return style.ToString();
		}

		// Gets or creates the comment container.
		XmlElement GetCommentContainer(bool create)
		{
			// A created container becomes the first child of the body, with the fixed id and the
			// container class that every other lookup relies on.
			XmlElement container = PathResolver.FindElementById(m_owner.Document, MarkupNames.CommentContainer);
			if (container == null && create)
			{
				XmlElement body = XhtmlDomHelpers.GetBody(m_owner.Document);
				container = m_owner.Document.CreateElement(CustomTagNames.DivTag);
				XhtmlDomHelpers.SetAttributeValue(container, "id", MarkupNames.CommentContainer);
				XhtmlDomHelpers.SetAttributeValue(container, "class", MarkupNames.CommentContainerStyle);
				body.PrependChild(container);
			}

			return container;
		}

		// Creates a comment or a reply and its markers.
		XmlElement CreateHtmlComment(C1TextRange range, string markup, XmlElement parentComment)
		{
			// Markers use the range's last segment. For a reply, the parent box is the container,
			// and no id or markers are added.
			TextRangeStyler last = range[range.Count - 1];
			bool empty = range.IsEmpty;
			bool tr = m_owner.HasOpenTransaction();
			XmlElement comment = null;
			bool isReply = (parentComment != null);
			try
			{
				if (!tr)
					m_owner.BeginTransaction(isReply ? Strings.Transactions.ReplyComment : Strings.Transactions.AddComment);

				XmlElement container = isReply ? parentComment : GetCommentContainer(true);
				if (container == null)
					return null;

				comment = m_owner.Document.CreateElement(CustomTagNames.DivBlockTag);
				// Only top-level boxes get an id: CommentIdPrefix plus the counter. For counter 3,
				// the markers get MarkerPrefix + 3 and EndMarkerPrefix + 3.
				if (!isReply)
					XhtmlDomHelpers.SetAttributeValue(comment, "id", MarkupNames.CommentIdPrefix + m_idGenerator.ToString());
				XhtmlDomHelpers.SetAttributeValue(comment, "class", isReply ? MarkupNames.CommentReplyClass : MarkupNames.CommentClass);
				XhtmlDomHelpers.SetAttributeValue(comment, "title", this.UserName + CommentStamp);

				container.AppendChild(comment);
				if (!isReply)
				{
					// An empty range gets only the begin marker. When an end marker is made, it is
					// inserted before the begin marker, and both use pointers from the same
					// segment.
					if (!empty)
						InsertMarker(last.EndPointer, MarkupNames.EndMarkerPrefix + m_idGenerator.ToString(), false);
					InsertMarker(last.StartPointer, MarkupNames.MarkerPrefix + m_idGenerator.ToString(), true);
					m_idGenerator++;
				}

				if (!string.IsNullOrEmpty(markup))
					comment.InnerXml = markup;

				if (!tr)
					m_owner.CommitTransaction();

				// After the commit, selecting the box's range puts the caret in the new box, which
				// then becomes the selected comment.
				m_owner.CreateRange(comment).Select();
				this.ShowCommentForm(comment, isReply);
			}
			catch
			{
				if (!tr)
					m_owner.RollbackTransaction();
				throw;
			}

			return comment;
		}

		// Gets the next or the previous comment.
		bool GetNextComment(bool next, out XmlNode result)
		{
			// No movement happens outside design mode, without active comments, or when neither a
			// box nor markers tie the caret to a comment.
			result = null;
			if ((m_owner.Mode != EditorMode.Design) || !IsCommentActive)
				return false;

			XmlNode commentNode = GetSelectedComment(true, true);
			if (commentNode == null)
				return false;

			if (next)
			{
				// The forward search steps through nodes with XhtmlDomHelpers.GetNextNode until it
				// reaches a comment or reply box or runs out of nodes.
				result = commentNode;
				do
				{
					result = XhtmlDomHelpers.GetNextNode(result, null, true);
					if (result == null)
						break;
				}
				while (!IsComment(result, true));
			}
			else
			{
				// Backward search: a previous sibling that is a top-level comment yields its last
				// reply, if it has one. A sibling that is not a box is searched from its last
				// child backwards, bounded by the current parent.
				XmlNode parent = commentNode.ParentNode;
				result = commentNode.PreviousSibling;
				if (!IsComment(result, true))
				{
					if (result != null)
						result = result.LastChild;

					while ((result != null) && (!IsComment(result, true)))
					{
						result = XhtmlDomHelpers.GetPreviousNode(result, parent, true);
					}
				}
				else if (IsComment(result, false))
				{
					XmlNode lastReply = GetLastReply(result);
					if (lastReply != null)
						result = lastReply;
				}
			}

			// Running off either end wraps to the box from GetRootComment. A result equal to the
			// starting box counts as no movement.
			if (result == null)
				result = GetRootComment(next);

			return (result != null) && (result != commentNode);
		}

		// Selects the text of a comment and shows it.
		void SelectComment(XmlNode commentNode)
		{
			SelectContent(m_owner.CreateRange(commentNode));
			ShowCommentForm(commentNode, IsReply(commentNode));
		}

		// Checks if the node is a comment or, optionally, a reply.
		bool IsComment(XmlNode node, bool includeReplies)
		{
			if (node == null)
				return false;
			if (node.Name == CustomTagNames.DivBlockTag)
			{
				string hClass = XhtmlDomHelpers.GetAttributeValue(node, "class");
				return (hClass == MarkupNames.CommentClass) || (includeReplies && (hClass == MarkupNames.CommentReplyClass));
			}
			return false;
		}

		// Gets the first or the last comment.
		XmlNode GetRootComment(bool first)
		{
			XmlNode node = GetCommentContainer(false);
			// Starts at the container's first or last child. While that box's first or last child
			// is a comment or reply, it steps to the box's last child.
			XmlNode commentNode = first ? node.FirstChild : node.LastChild;
			while ((commentNode != null) && IsComment(first ? commentNode.FirstChild : commentNode.LastChild, true))
			{
				commentNode = commentNode.LastChild;
			}
			return commentNode;
		}

		// Gets the last reply of a comment.
		XmlNode GetLastReply(XmlNode commentNode)
		{
			// Scans the comment's children from the end and returns the last comment or reply box,
			// or null when there is none.
			XmlNode lastReply = commentNode.LastChild;
			while ((lastReply != null) && (!IsComment(lastReply, true)))
				lastReply = lastReply.PreviousSibling;
			return lastReply;
		}

		// Makes the comment (or the comment of the reply) the selected one.
		void ShowCommentForm(XmlNode commentNode, bool isReply)
		{
			IHTMLDocument2 document = m_webBrowser.Document;
			// For a reply, the selected container becomes its parent comment. The old selected
			// element is released before it is replaced.
			XmlNode parentNode = isReply ? commentNode.ParentNode : commentNode;
			if (parentNode != null)
			{
				string id = XhtmlDomHelpers.GetAttributeValue(parentNode, "id");
				IHTMLElement element = ComHelper.GetElementById(document, id);
				if (element != null)
				{
					if (m_sourceContainerEl != null)
						ComHelper.Release(m_sourceContainerEl);
					m_sourceContainerEl = element;
					m_sourceId = m_sourceContainerEl.id;
					m_sourceContainerHeight = GetActionsContainerHeight(m_sourceId);
					m_commentHandler.SetSelectedElement(m_sourceContainerEl);
				}
			}

			string commentId = XhtmlDomHelpers.GetAttributeValue(commentNode, "id");
			IHTMLElement primaryComment = ComHelper.GetElementById(document, commentId);
			if (primaryComment != null)
			{
				// The previous box is released unless it is the same object now held as the
				// selected container.
				if ((m_sourceCommentEl != null) && (m_sourceCommentEl != m_sourceContainerEl))
					ComHelper.Release(m_sourceCommentEl);
				m_sourceCommentEl = primaryComment;
			}
			RefreshHighlight();
		}

		// Sets the selection from the range.
		void SelectContent(C1TextRange range)
		{
			// Collapses the first segment to its start before selecting, so the caret lands at the
			// range start instead of selecting the whole range.
			range[0].Collapse(true);
			range.Normalize();
			range.Select();
		}

		// Inserts a marker at the pointer, outside of any link.
		void InsertMarker(C1TextPointer pointer, string id, bool isLeft)
		{
			C1TextRange range = m_owner.CreateRange(pointer, pointer);
			// When the pointer is inside a link, the marker goes just outside it: before the link
			// for a begin marker, and after it for an end marker.
			XmlNode anchor = XhtmlDomHelpers.FindAncestorByNames(range.Node, new List<string>(new string[] { "a" }));
			if (anchor != null)
			{
				range.MoveTo(anchor);
				if (isLeft)
					range[0].Collapse(true);
				else
					range[0].Collapse(false);
			}
			// The marker is an anchor in the document element's namespace, so the xhtml XPath
			// queries find it.
			XmlElement marker = m_owner.Document.CreateElement(CustomTagNames.AnchorTag, m_owner.Document.DocumentElement.NamespaceURI);
			marker.SetAttribute("id", id);
			marker.SetAttribute("class", MarkupNames.MarkerClass);
			range[0].WrapWithElement(marker);
		}

		// Gets the begin markers.
		XmlNodeList GetBeginMarkers()
		{
			return GetMarkers(BeginCommentXPathQuery);
		}

		// Gets the end markers.
		XmlNodeList GetEndMarkers()
		{
			return GetMarkers(EndCommentXPathQuery);
		}

		// Gets the markers by type. 
		XmlNodeList GetMarkers(string type)
		{
			XmlDocument xmlDocument = m_owner.Document;
			XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(xmlDocument.NameTable);
			// The namespace manager maps the xhtml prefix to whatever namespace the document
			// element uses.
			xmlNamespaceManager.AddNamespace("xhtml", xmlDocument.DocumentElement.NamespaceURI);
			return xmlDocument.DocumentElement.SelectNodes(type, xmlNamespaceManager);
		}

		// Gets the end marker of a begin marker.
		XmlNode GetOtherMarker(XmlNode markerNode)
		{
			return GetOtherMarker(markerNode, MarkupNames.MarkerPrefix, MarkupNames.EndMarkerPrefix);
		}

		// Gets the comment of a begin marker.
		XmlNode GetMarkerComment(XmlNode markerNode)
		{
			return GetOtherMarker(markerNode, MarkupNames.MarkerPrefix, MarkupNames.CommentIdPrefix);
		}

		/// <summary>
		/// Replaces the id's prefix and keeps the suffix. Begin prefix + 4 maps to end prefix + 4,
		/// or to comment prefix + 4 for GetMarkerComment. An id equal to the bare prefix, or with
		/// another prefix, gives null.
		/// </summary>
		XmlNode GetOtherMarker(XmlNode markerNode, string prefix, string validPrefix)
		{
			string id = XhtmlDomHelpers.GetAttributeValue(markerNode, "id");
			if (id.StartsWith(prefix) && (id.Length > prefix.Length))
			{
				string otherId = validPrefix + id.Substring(prefix.Length);
				return PathResolver.FindElementById(m_owner.Document, otherId);
			}
			return null;
		}

		// Gets the position style of the comment of a begin marker.
		string GetActionsContainerPosition(XmlElement beginMarker, ref int lastTop)
		{
			string id = beginMarker.GetAttribute("id");
			if (id.StartsWith(MarkupNames.MarkerPrefix) && (id.Length > MarkupNames.MarkerPrefix.Length))
			{
				id = MarkupNames.CommentIdPrefix + id.Substring(MarkupNames.MarkerPrefix.Length);
				// Boxes are stacked. With a marker top of 100 and a box height of 40, the box gets
				// 105 and lastTop becomes 147. A next marker at 120 would give 125, which is
				// raised to 147.
				int top = GetMarkerTopPosition(beginMarker) + 5;
				if (top < lastTop)
					top = lastTop;
				lastTop = top + GetActionsContainerHeight(id) + 2;
				return string.Format(ContainerPositionStyle, id, top);
			}
			return "";
		}

		// Gets a marker top position.
		int GetMarkerTopPosition(XmlNode markerNode)
		{
			Point pt0, pt1;
			// Only the top point is used. It is 0 when the marker's HTML element cannot be found.
			GetMarkerLocations(markerNode, out pt0, out pt1);
			return pt0.Y;
		}

		void GetMarkerLocations(XmlNode node, out Point pt0, out Point pt1)
		{
			pt0 = new Point();
			pt1 = new Point();
			XmlElement element = node as XmlElement;
			if (element != null)
			{
				// The XML marker is matched to its live HTML element by id, and that element is
				// released after measuring.
				IHTMLElement marker = ComHelper.GetElementById(m_webBrowser.Document, element.GetAttribute("id"));
				if (marker != null)
				{
					GetMarkerLocations(marker, out pt0, out pt1);
					ComHelper.Release(marker);
				}
			}
		}

		int GetActionsContainerHeight(string containerId)
		{
			int height = 0;
			IHTMLElement container = ComHelper.GetElementById(m_webBrowser.Document, containerId);
			if (container != null)
			{
				// The height is 0 when no element with that id exists in the HTML document.
				height = container.offsetHeight;
				ComHelper.Release(container);
			}
			return height;
		}

		bool IsReply(XmlNode node)
		{
			// Only the class attribute decides here; the tag name is not checked.
			return XhtmlDomHelpers.GetAttributeValue(node, "class") == MarkupNames.CommentReplyClass;
		}

		bool IsInActionsParentContainer(IHTMLElement element)
		{
			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string className = element != null ? element.className : string.Empty;
			// True only for the container div itself, not for the boxes inside it.
			return tagName == CustomTagNames.DivTag && className == MarkupNames.CommentContainerStyle;
		}

		bool IsInCommentContainer(IHTMLElement element)
		{
			string tagName = element != null ? element.tagName.ToLowerInvariant() : string.Empty;
			string id = element != null ? element.id : string.Empty;
			// Matches anchor elements whose id starts with either marker prefix.
			return tagName == CustomTagNames.AnchorTag && (id.StartsWith(MarkupNames.MarkerPrefix) || id.StartsWith(MarkupNames.EndMarkerPrefix));
		}

		// Gets the comment at the selection.
		XmlElement GetSelectedComment(bool includeReplies, bool useMarkers)
		{
			C1TextRange selection = m_owner.Selection;
			if (selection == null)
				return null;
			C1TextPointer markupPointer = selection.Start;
			if ((markupPointer == null) || (!markupPointer.IsPositioned))
				return null;
			XmlNode node = markupPointer.Node;
			if (node == null)
				return null;
			// Check for comments.
			List<XmlNode> parentsList = new List<XmlNode>(XhtmlDomHelpers.GetAncestorChain(node));
			// Ancestors of the selection start are scanned after reversal. The first div block
			// with the comment class, or the reply class when includeReplies is set, is returned.
			parentsList.Reverse();
			foreach (XmlNode item in parentsList)
			{
				if (item.Name == CustomTagNames.DivBlockTag)
				{
					string className = XhtmlDomHelpers.GetAttributeValue(item, "class");
					if ((className == MarkupNames.CommentClass) || (includeReplies && (className == MarkupNames.CommentReplyClass)))
						return item as XmlElement;
				}
			}
			// Without an enclosing box, useMarkers falls back to the marker ranges around the
			// pointer.
			if (useMarkers)
				return GetSelectedCommentFromMarkers(markupPointer);
			return null;
		}

		// Gets the comment whose markers enclose the pointer.
		XmlElement GetSelectedCommentFromMarkers(C1TextPointer pointer)
		{
			XmlNode result = null;
			// Begin markers come in document order, so the loop stops at the first one after the
			// pointer. Among the earlier ones whose end marker ends at or after the pointer, the
			// last one wins. Begin markers with no end marker never match.
			foreach (XmlNode beginMarker in GetBeginMarkers())
			{
				if (m_owner.CreateRange(beginMarker).Start > pointer)
					break;
				XmlNode endMarker = GetOtherMarker(beginMarker);
				if (endMarker != null && m_owner.CreateRange(endMarker).End >= pointer)
					result = GetMarkerComment(beginMarker);
			}
			if (result != null)
				return (XmlElement)result;
			return null;
		}

		// Gets the comment element that contains the supplied element.
		internal IHTMLElement FindCommentAncestor(IHTMLElement element, bool includeReplies)
		{
			IHTMLElement parentElement = element;
			// Walks up from the element until a matching box or the body, releasing each
			// intermediate parent but never the input. Reaching the body gives null. The caller
			// keeps the returned element.
			while (!IsSelectableComment(parentElement, includeReplies) && (parentElement.tagName.ToLowerInvariant() != "body"))
			{
				IHTMLElement lastParent = parentElement.parentElement;
				if (parentElement != element)
					ComHelper.Release(parentElement);
				parentElement = lastParent;
			}

			if (parentElement.tagName.ToLowerInvariant() == "body")
			{
				if (parentElement != element)
					ComHelper.Release(parentElement);
				return null;
			}
			return parentElement;
		}

		// Gets the comment whose markers enclose the mouse position.
		XmlNode GetCommentTarget(IHTMLEventObj e)
		{
			XmlNode commentNode = null;
			IDisplayPointer displayPointer;
			(m_webBrowser.Document as IDisplayServices).CreateDisplayPointer(out displayPointer);
			if (displayPointer != null)
			{
				// The mouse client coordinates become a display pointer, then a markup pointer,
				// then an owner text pointer. That text pointer is tested against the marker
				// ranges.
				tagPOINT pt = new tagPOINT();
				pt.X = e.ClientX;
				pt.Y = e.ClientY;
				uint pParams;
				displayPointer.MoveToPoint(pt, 0, e.SrcElement, 0, out pParams);
				IMarkupPointer markupPointer;
				(m_webBrowser.Document as IMarkupServices).CreateMarkupPointer(out markupPointer);
				if (markupPointer != null)
				{
					displayPointer.PositionMarkupPointer(markupPointer);
					C1TextPointer pointer = C1TextPointer.FromMarkupPointer(m_owner, markupPointer, m_owner.Document);
					if ((pointer != null) && pointer.IsPositioned)
						commentNode = GetSelectedCommentFromMarkers(pointer);
					ComHelper.Release(markupPointer);
				}
				ComHelper.Release(displayPointer);
			}
			return commentNode;
		}

		// Gets or sets whether the designer sets the mouse cursor.
		bool IsCursorOverridden
		{
			get
			{
				return m_cursorOverridden;
			}
			set
			{
				// The document property is written only when the value actually changes.
				if (m_cursorOverridden != value)
				{
					m_cursorOverridden = value;
					ComHelper.PutProperty(m_webBrowser.Document, ResourceId.V2420, m_cursorOverridden);
				}
			}
		}

		bool HasMarkersMoved()
		{
			// Compares only the last begin marker's top with the stored value, then stores the new
			// one. The stored value starts at 1, and -1 stands for no markers. When the top is
			// unchanged, a height change of the selected box also counts as a move.
			int lastTop = -1;
			XmlNodeList beginMarkers = GetBeginMarkers();
			if (beginMarkers.Count > 0)
				lastTop = GetMarkerTopPosition(beginMarkers[beginMarkers.Count - 1]);
			bool moved = (lastTop != m_lastMarkerTop);
			m_lastMarkerTop = lastTop;

			if (!moved && !string.IsNullOrEmpty(m_sourceId))
				moved = GetActionsContainerHeight(m_sourceId) != m_sourceContainerHeight;
			return moved;
		}

		// Checks if the mouse is over the button of the comment.
		bool IsOverButton(IHTMLElement commentEl, IHTMLEventObj e)
		{
			// The rectangle is built with a zero offset and compared with the event's offsets. The
			// strict comparisons exclude the edges, so for width 200, X must lie between 182 and
			// 198.
			Rectangle posRect = CalculateButtonRect(commentEl, new Point());
			return (posRect.X < e.OffsetX) &&
				   (posRect.Y < e.OffsetY) &&
				   (posRect.X + posRect.Width > e.OffsetX) &&
				   (posRect.Y + posRect.Height > e.OffsetY);
		}

		// Gets the comment stamp.
		string CommentStamp
		{
			get
			{
				// The stamp uses UTC time.
				DateTime now = DateTime.Now.ToUniversalTime();
				return string.Format(CommentFormat, now.Month, now.Day, now.Year, now.Hour, now.Minute, now.Second);
			}
		}

		// Makes the comment the hovered one.
		void SetContainers(XmlNode node)
		{
			string targetId = XhtmlDomHelpers.GetAttributeValue(node, "id");
			// Ignores nodes without an id and the comment that is already selected. Otherwise the
			// hovered element is replaced and the highlight refreshed.
			if (!string.IsNullOrEmpty(targetId) && (targetId != m_sourceId))
			{
				IHTMLElement targetEl = ComHelper.GetElementById(m_webBrowser.Document, targetId);
				if (targetEl != null)
				{
					if (m_targetEl != null)
						ComHelper.Release(m_targetEl);
					m_targetEl = targetEl;
					m_targetId = targetId;
					m_commentHandler.SetHoverElement(m_targetEl);
					RefreshHighlight();
				}
			}
		}

		/// <summary>
		/// On each document load, the overlay is added to the body as a behavior and its cookie is
		/// stored. This class is then added as a designer through ComHelper.AddDesigner, which is
		/// how PreHandleEvent receives events.
		/// </summary>
		void WebBrowser_DocumentLoaded(object sender, EventArgs e)
		{
			// Add the comment handler behavior.
			IHTMLElement2 bodyHtmlEl = m_webBrowser.Document.body as IHTMLElement2;
			if (bodyHtmlEl != null)
			{
				object pHtmlEditDesigner = m_commentHandler;
				m_commentHandler.SetBehaviorCookie(bodyHtmlEl.addBehavior("CommentHandler", ref pHtmlEditDesigner));
			}

			IHTMLDocument2 document = m_webBrowser.Document;
			ComHelper.AddDesigner(document, this);
			ComHelper.PutProperty(document, ResourceId.V2404, true);
		}

		void WebBrowser_SizeChanged(object sender, EventArgs e)
		{
			// A resize requests an immediate update, which restyles only when markers or the
			// selected box height changed.
			UpdateView(true);
		}

		void Owner_DocumentChanged(object sender, EventArgs e)
		{
			// Edits inside a comment box update the view at once. Other edits go through the
			// deferred timer.
			ScheduleUpdate(false, !IsInsideComment);
		}

		void UpdateTimer_Tick(object sender, EventArgs e)
		{
			// The timer is disabled before the update, so each scheduled request runs once.
			_updateTimer.Enabled = false;
			ScheduleUpdate((bool)_updateTimer.Tag, false);
		}

		void HoverTimer_Tick(object sender, EventArgs e)
		{
			// The Tag holds the node from the latest mouse move over a marked range.
			_hoverTimer.Stop();
			XmlNode node = (XmlNode)_hoverTimer.Tag;
			if (node != null)
				SetContainers(node);
		}

		#region IHTMLEditDesigner Members

		int IHTMLEditDesigner.PreHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
		{
			// Does nothing while comments are inactive. Every other path starts from S_FALSE, and
			// exceptions are swallowed so the editor keeps its default handling.
			if (!IsCommentActive)
				return S_FALSE;

			int result = S_FALSE;
			try
			{
				if (inEvtDispId == DispIdMouseDown && pIEventObj.Button == 1)
				{
					IHTMLElement srcElement = pIEventObj.SrcElement;
					// A click on the container background itself is consumed with S_OK. Clicks
					// elsewhere update the selected comment.
					if (IsInActionsParentContainer(srcElement))
					{
						result = S_OK;
					}
					else
					{
						// Only top-level boxes are searched here. The nearest box, replies
						// included, is looked up separately below and activated.
						IHTMLElement sourceEl = FindCommentAncestor(srcElement, false);
						if (sourceEl != m_sourceContainerEl)
						{
							if (m_sourceContainerEl != null)
								ComHelper.Release(m_sourceContainerEl);
							m_sourceContainerEl = sourceEl;
							if (m_sourceContainerEl != null)
							{
								m_sourceId = m_sourceContainerEl.id;
								m_sourceContainerHeight = GetActionsContainerHeight(m_sourceId);
								m_commentHandler.SetSelectedElement(m_sourceContainerEl);
							}
							else
							{
								// A click outside all boxes clears the selection. The marker range
								// under the click, if any, becomes the hovered comment.
								m_sourceId = null;
								m_sourceContainerHeight = 0;
								m_commentHandler.SetSelectedElement(null);
								XmlNode sourceNode = GetCommentTarget(pIEventObj);
								if (sourceNode != null)
									SetContainers(sourceNode);
							}
							RefreshHighlight();
						}
						IHTMLElement sourceCommentEl = FindCommentAncestor(srcElement, true);
						if (sourceCommentEl != m_sourceCommentEl)
						{
							if (m_sourceCommentEl != null && (m_sourceCommentEl != m_sourceContainerEl))
								ComHelper.Release(m_sourceCommentEl);
							m_sourceCommentEl = sourceCommentEl;
							if (m_sourceCommentEl != null)
							{
								IHTMLDocument2 document = m_webBrowser.Document;
								ComHelper.ActivateElement(m_sourceCommentEl, document);
							}
						}
					}
				}
				else if (inEvtDispId == DispIdMouseUp && pIEventObj.Button == 1)
				{
					// Releasing the button over a box's button adds a reply whose parent is looked
					// up by the event source's id.
					IHTMLElement commentEl = FindCommentAncestor(pIEventObj.SrcElement, false);
					if ((commentEl != null) && IsOverButton(commentEl, pIEventObj))
						ReplyToElement(pIEventObj.SrcElement);
				}
				else if (inEvtDispId == DispIdMouseMove)
				{
					// The button hot state is cleared on every move and set again only over a
					// button.
					m_commentHandler.SetButtonHot(false);
					IHTMLElement element = pIEventObj.SrcElement;
					IHTMLElement commentEl = FindCommentAncestor(element, false);
					if (commentEl != null)
					{
						if (IsOverButton(commentEl, pIEventObj))
						{
							IsCursorOverridden = true;
							m_webBrowser.Cursor = Cursors.Hand;
							m_commentHandler.SetButtonHot(true);
						}
						else if (!ComHelper.HasOwnCursor(element))
						{
							// Over box text whose element has no cursor of its own, a text cursor
							// from the resources is set while the override flag is on, and the
							// flag is then turned off again.
							IsCursorOverridden = true;
							m_webBrowser.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.Text.Handle);
							IsCursorOverridden = false;
						}
						else
						{
							IsCursorOverridden = false;
						}
						m_targetEl = commentEl;
						m_targetId = commentEl.id;
						m_commentHandler.SetHoverElement(m_targetEl);
					}
					else
					{
						// Outside boxes, text inside a comment's markers starts the hover timer
						// instead of hovering at once. Otherwise the hover is cleared right away.
						XmlNode targetNode = GetCommentTarget(pIEventObj);
						if (targetNode != null)
						{
							_hoverTimer.Tag = targetNode;
							_hoverTimer.Start();
						}
						else
						{
							m_targetEl = null;
							m_targetId = null;
							m_commentHandler.SetHoverElement(null);
						}
						// The arrow cursor is forced over the container or over a marker anchor.
						if (IsInActionsParentContainer(pIEventObj.SrcElement) || IsInCommentContainer(pIEventObj.SrcElement))
						{
							IsCursorOverridden = true;
							m_webBrowser.Cursor = Cursors.Arrow;
						}
						else
						{
							IsCursorOverridden = false;
						}
					}
					RefreshHighlight();
				}
			}
			catch
			{
			}
			// S_OK is returned only for clicks on the container background.
			return result;
		}

		int IHTMLEditDesigner.PostHandleEvent(int inEvtDispId, IHTMLEventObj pIEventObj)
		{
			// The remaining designer callbacks leave all handling to the editor.
			return S_FALSE;
		}

		int IHTMLEditDesigner.TranslateAccelerator(int inEvtDispId, IHTMLEventObj pIEventObj)
		{
			return S_FALSE;
		}

		int IHTMLEditDesigner.PostEditorEventNotify(int inEvtDispId, IHTMLEventObj pIEventObj)
		{
			return S_FALSE;
		}

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// Releases the held selected elements, removes the designer from the current document
			// and unhooks the browser events.
			m_commentHandler.Dispose();
			if (m_sourceContainerEl != null)
				ComHelper.Release(m_sourceContainerEl);
			if (m_sourceCommentEl != null)
				ComHelper.Release(m_sourceCommentEl);
			if (m_webBrowser != null)
			{
				ComHelper.RemoveDesigner(m_webBrowser.Document, this);
				m_webBrowser.OnDocumentLoaded -= new EventHandler(WebBrowser_DocumentLoaded);
				m_webBrowser.SizeChanged -= new EventHandler(WebBrowser_SizeChanged);
			}
		}

		#endregion
	}
}
