/// <summary>
/// Edit designer that lets the user resize a selected img or object element by dragging a corner
/// handle in the design browser. In PreHandleEvent, event -605 with button 1 either starts a resize
/// on a corner handle of the selected element or marks that a selection may follow. Event -606
/// passes cursor points to the ResizeFramePainter during a resize. Event -607 with button 1 either
/// commits the frame size through ApplyResize or chooses the clicked element as the new selection.
/// AttachBehavior, run on the browser's f event, adds the painter to the body as a behavior.
/// </summary>
internal class MediaResizeDesigner : System.IDisposable, C1.Win.NormeRel.Internal.HTML.IHTMLEditDesigner
{
	// Fields
	private C1.Win.NormeRel.NormeRel editor;
	private C1.Win.NormeRel.Internal.C1WebBrowserBase browser;
	private ResizeFramePainter framePainter;
	/// <summary>
	/// Holds only an img or object element, chosen on a -607 event. It is cleared to null if hit
	/// testing throws.
	/// </summary>
	private C1.Win.NormeRel.Internal.HTML.IHTMLElement selectedElement;
	/// <summary>
	/// Change this through the ResizeCommandActive property, so the document is updated only when
	/// the value really changes.
	/// </summary>
	private bool resizeCommandActive;
	private bool resizing;
	/// <summary>
	/// Set by a -605 that hits no handle, so the following -607 may choose a new element.
	/// </summary>
	private bool selectionPending;
	/// <summary>
	/// Side length, in pixels, of each square handle box that HitTestHandle builds.
	/// </summary>
	private static int HandleSize = 8;

	public enum ResizeHandle
	{
		None,
		TopLeft,
		TopRight,
		BottomRight,
		BottomLeft,
		MiddleLeft,
		MiddleRight,
		TopCenter,
		BottomCenter
	}

	// Methods
	public MediaResizeDesigner(C1.Win.NormeRel.NormeRel editor)
	{
		this.editor = editor;
		this.browser = this.editor.DesignBrowser;
		this.framePainter = new ResizeFramePainter();
		this.selectedElement = null;
		this.resizeCommandActive = false;
		this.resizing = false;
		this.selectionPending = false;
		// AttachBehavior runs on each f event and attaches the painter to whatever body the
		// document has at that moment.
		this.browser.f += new System.EventHandler(this.AttachBehavior);
	}

	/// <summary>
	/// Only these tags' offsets are added while GetEventPoint climbs the offsetParent chain.
	/// </summary>
	private bool IsOffsetContainer(string tagName)
	{
		return this.IsImageTag(tagName) || this.IsObjectTag(tagName) || (string.Compare(tagName, "td", true) == 0) || (string.Compare(tagName, "th", true) == 0) || (string.Compare(tagName, "table", true) == 0);
	}

	/// <summary>
	/// Converts the event's element-relative OffsetX and OffsetY into body coordinates by adding
	/// the offsets of qualifying elements up to body. For example, an image at offsetLeft 30 inside
	/// a td at offsetLeft 100, clicked at OffsetX 5, gives x = 135.
	/// </summary>
	private System.Drawing.Point GetEventPoint(C1.Win.NormeRel.Internal.HTML.IHTMLEventObj eventObject)
	{
		int x = 0;
		int y = 0;
		C1.Win.NormeRel.Internal.HTML.IHTMLElement element = eventObject.SrcElement;
		while ((element != null) && (string.Compare(element.tagName, "body", true) != 0))
		{
			if (this.IsOffsetContainer(element.tagName))
			{
				x += element.offsetLeft;
				y += element.offsetTop;
			}
			C1.Win.NormeRel.Internal.HTML.IHTMLElement previous = element;
			element = element.offsetParent;
			if ((object)previous != (object)eventObject.SrcElement)
			{
				ComHelper.ac(previous);
			}
		}
		return new System.Drawing.Point(x + eventObject.OffsetX, y + eventObject.OffsetY);
	}

	private bool ResizeCommandActive { get { return this.resizeCommandActive; } set { if (this.resizeCommandActive != value) { this.resizeCommandActive = value; ComHelper.o(this.browser.Document, StatusCode.Value2420, this.resizeCommandActive); } } }

	/// <summary>
	/// Builds eight handle boxes around the location from ComHelper.bt and the element's offset
	/// size, tests the corners first, and returns the first box that holds the point. It returns
	/// None when nothing is selected or nothing is hit. For example, location (10,10) gives a
	/// top-left box covering x 2..9 and y 2..9.
	/// </summary>
	private MediaResizeDesigner.ResizeHandle HitTestHandle(C1.Win.NormeRel.Internal.HTML.IHTMLEventObj eventObject)
	{
		MediaResizeDesigner.ResizeHandle handle = MediaResizeDesigner.ResizeHandle.None;
		if (this.selectedElement != null)
		{
			System.Drawing.Point location = ComHelper.bt(this.selectedElement);
			System.Drawing.Size size = new System.Drawing.Size(this.selectedElement.offsetWidth, this.selectedElement.offsetHeight);
			System.Drawing.Point point = this.GetEventPoint(eventObject);
			System.Drawing.Rectangle topLeft = new System.Drawing.Rectangle(location.X - MediaResizeDesigner.HandleSize, location.Y - MediaResizeDesigner.HandleSize, MediaResizeDesigner.HandleSize, MediaResizeDesigner.HandleSize);
			System.Drawing.Rectangle topRight = new System.Drawing.Rectangle(location.X + size.Width, location.Y - MediaResizeDesigner.HandleSize, MediaResizeDesigner.HandleSize, MediaResizeDesigner.HandleSize);
			System.Drawing.Rectangle bottomLeft = new System.Drawing.Rectangle(location.X - MediaResizeDesigner.HandleSize, location.Y + size.Height, MediaResizeDesigner.HandleSize, MediaResizeDesigner.HandleSize);
			System.Drawing.Rectangle bottomRight = new System.Drawing.Rectangle(location.X + size.Width, location.Y + size.Height, MediaResizeDesigner.HandleSize, MediaResizeDesigner.HandleSize);
			System.Drawing.Rectangle middleLeft = new System.Drawing.Rectangle(location.X - MediaResizeDesigner.HandleSize, location.Y + size.Height / 2 - MediaResizeDesigner.HandleSize / 2, MediaResizeDesigner.HandleSize, MediaResizeDesigner.HandleSize);
			System.Drawing.Rectangle middleRight = new System.Drawing.Rectangle(location.X + size.Width, location.Y + size.Height / 2 - MediaResizeDesigner.HandleSize / 2, MediaResizeDesigner.HandleSize, MediaResizeDesigner.HandleSize);
			System.Drawing.Rectangle topCenter = new System.Drawing.Rectangle(location.X + size.Width / 2 - MediaResizeDesigner.HandleSize / 2, location.Y - MediaResizeDesigner.HandleSize / 2, MediaResizeDesigner.HandleSize, MediaResizeDesigner.HandleSize);
			System.Drawing.Rectangle bottomCenter = new System.Drawing.Rectangle(location.X + size.Width / 2, location.Y + size.Height - MediaResizeDesigner.HandleSize / 2, MediaResizeDesigner.HandleSize, MediaResizeDesigner.HandleSize);
			if (topLeft.Contains(point))
			{
				handle = MediaResizeDesigner.ResizeHandle.TopLeft;
			}
			else
			{
				if (topRight.Contains(point))
				{
					handle = MediaResizeDesigner.ResizeHandle.TopRight;
				}
				else
				{
					if (bottomLeft.Contains(point))
					{
						handle = MediaResizeDesigner.ResizeHandle.BottomLeft;
					}
					else
					{
						if (bottomRight.Contains(point))
						{
							handle = MediaResizeDesigner.ResizeHandle.BottomRight;
						}
						else
						{
							if (middleLeft.Contains(point))
							{
								handle = MediaResizeDesigner.ResizeHandle.MiddleLeft;
							}
							else
							{
								if (middleRight.Contains(point))
								{
									handle = MediaResizeDesigner.ResizeHandle.MiddleRight;
								}
								else
								{
									if (topCenter.Contains(point))
									{
										handle = MediaResizeDesigner.ResizeHandle.TopCenter;
									}
									else
									{
										if (bottomCenter.Contains(point))
										{
											handle = MediaResizeDesigner.ResizeHandle.BottomCenter;
										}
									}
								}
							}
						}
					}
				}
			}
		}
		return handle;
	}

	/// <summary>
	/// Does nothing unless the painter reports a frame. Otherwise it writes the frame size as width
	/// and height attributes inside one named history step. It opens and commits its own
	/// transaction only when none is already open, so an outer transaction is not committed early.
	/// </summary>
	private void ApplyResize()
	{
		if (!this.framePainter.HasFrame())
		{
			return;
		}
		string tagName = this.selectedElement.tagName.ToLowerInvariant();
		string transactionName = string.Empty;
		if (this.IsImageTag(tagName))
		{
			transactionName = LocalizedStrings.TransactionPictureResize;
		}
		else
		{
			if (this.IsObjectTag(tagName))
			{
				transactionName = LocalizedStrings.TransactionFlashMovieResize;
			}
			else
			{
				transactionName = LocalizedStrings.TransactionChangeItem;
			}
		}
		C1.Win.NormeRel.NormeRel owner = this.browser.bn;
		owner.DesignHistory.b(transactionName);
		bool ownsTransaction = !owner.HasOpenTransaction();
		if (ownsTransaction)
		{
			owner.BeginTransaction(transactionName);
		}
		this.selectedElement.setAttribute("width", this.framePainter.FrameWidth, 0);
		this.selectedElement.setAttribute("height", this.framePainter.FrameHeight, 0);
		// For object and iframe, the inline width and height styles are removed so they cannot
		// override the new attributes. The element is then rebuilt by assigning its own outerHTML
		// back to it.
		if ((this.selectedElement.tagName.ToLowerInvariant() == "object") || (this.selectedElement.tagName.ToLowerInvariant() == "iframe"))
		{
			this.selectedElement.style.removeAttribute("width", 0);
			this.selectedElement.style.removeAttribute("height", 0);
			this.selectedElement.outerHTML = this.selectedElement.outerHTML;
			this.browser.bw = true;
		}
		if (ownsTransaction)
		{
			owner.CommitTransaction();
		}
		owner.DesignHistory.c();
	}

	private bool IsImageTag(string tagName)
	{
		return string.Compare(tagName, "img", true) == 0;
	}

	private bool IsObjectTag(string tagName)
	{
		return string.Compare(tagName, "object", true) == 0;
	}

	/// <summary>
	/// Unsubscribes from f so the browser no longer calls AttachBehavior on this instance.
	/// </summary>
	public void Dispose()
	{
		this.framePainter.Dispose();
		if (this.browser != null)
		{
			this.browser.f -= new System.EventHandler(this.AttachBehavior);
		}
		this.browser = null;
		this.editor = null;
	}

	int C1.Win.NormeRel.Internal.HTML.IHTMLEditDesigner.PreHandleEvent(int eventId, C1.Win.NormeRel.Internal.HTML.IHTMLEventObj eventObject)
	{
		int result = 1;
		try
		{
			if ((eventId == -605) && (eventObject.Button == 1))
			{
				MediaResizeDesigner.ResizeHandle handle = MediaResizeDesigner.ResizeHandle.None;
				try
				{
					if (this.selectedElement != null)
					{
						handle = this.HitTestHandle(eventObject);
					}
				}
				catch
				{
					this.selectedElement = null;
				}
				this.selectionPending = (handle == MediaResizeDesigner.ResizeHandle.None);
				// Only corner handles start a resize. An edge or centre hit clears
				// selectionPending without resizing, so the following -607 keeps the current
				// selection.
				this.resizing = ((handle == MediaResizeDesigner.ResizeHandle.TopLeft) || (handle == MediaResizeDesigner.ResizeHandle.BottomRight) || (handle == MediaResizeDesigner.ResizeHandle.TopRight) || (handle == MediaResizeDesigner.ResizeHandle.BottomLeft));
				if (this.resizing)
				{
					this.framePainter.SetTarget(this.selectedElement, handle);
					this.framePainter.Visible = true;
					System.Drawing.Point startPoint = this.GetEventPoint(eventObject);
					this.framePainter.SetCursorPoint(startPoint);
					this.ResizeCommandActive = true;
					this.browser.Cursor = new System.Windows.Forms.Cursor(C1.Win.NormeRel.Resources.Resources.Resize.Handle);
					result = 0;
				}
			}
			else
			{
				if (eventId == -606)
				{
					if (this.resizing)
					{
						System.Drawing.Point movePoint = this.GetEventPoint(eventObject);
						this.framePainter.SetCursorPoint(movePoint);
					}
				}
				else
				{
					if ((eventId == -607) && (eventObject.Button == 1))
					{
						if (this.resizing)
						{
							this.ApplyResize();
						}
						else
						{
							if (this.selectionPending)
							{
								// A -607 over anything other than img or object clears the
								// selection, so HitTestHandle returns None until a new element is
								// chosen.
								string tagName = eventObject.SrcElement != null ? eventObject.SrcElement.tagName.ToLowerInvariant() : string.Empty;
								this.selectedElement = this.IsImageTag(tagName) || this.IsObjectTag(tagName) ? eventObject.SrcElement : null;
							}
						}
						// Reset after each button-1 -607 that completes without an exception,
						// whether it resized, selected or did neither.
						this.resizing = false;
						this.framePainter.Visible = false;
						this.ResizeCommandActive = false;
					}
				}
			}
		}
		catch
		{
		}
		return result;
	}

	int C1.Win.NormeRel.Internal.HTML.IHTMLEditDesigner.PostHandleEvent(int eventId, C1.Win.NormeRel.Internal.HTML.IHTMLEventObj eventObject)
	{
		return 1;
	}

	int C1.Win.NormeRel.Internal.HTML.IHTMLEditDesigner.TranslateAccelerator(int eventId, C1.Win.NormeRel.Internal.HTML.IHTMLEventObj eventObject)
	{
		return 1;
	}

	int C1.Win.NormeRel.Internal.HTML.IHTMLEditDesigner.PostEditorEventNotify(int eventId, C1.Win.NormeRel.Internal.HTML.IHTMLEventObj eventObject)
	{
		return 1;
	}

	/// <summary>
	/// Registers the painter as a behavior on the current body and stores the value addBehavior
	/// returns in its Layer. It is skipped when the body does not expose IHTMLElement2.
	/// </summary>
	private void AttachBehavior(object sender, System.EventArgs e)
	{
		C1.Win.NormeRel.Internal.HTML.IHTMLElement2 body = this.browser.Document.body as C1.Win.NormeRel.Internal.HTML.IHTMLElement2;
		if (body != null)
		{
			object behavior = this.framePainter;
			this.framePainter.Layer = body.addBehavior("MediaResizer", ref behavior);
		}
	}
}
