using System;
using System.Drawing;
using System.Windows.Forms;
using Presentation.Win.Xhtml;
using C1.Win.NormeRel;
using C1.Win.NormeRel.Internal.HTML;
namespace C1.Win.NormeRel.Internal
{
	/// <summary>
	/// Handles resizing of media tags (img/object) in the design view.
	/// </summary>
	internal class MediaResizeDesigner : IDisposable, IHTMLEditDesigner
	{
		private NormeRel _editor;
		private C1WebBrowserBase _wb;
		private ResizeFramePainter _div;
		private IHTMLElement _selected;
		private bool _mouseButtonPressed;
		private bool _resizing;
		private bool _startResize;
		private const int DispIdMouseDown = -605;
		private const int DispIdMouseMove = -606;
		private const int DispIdMouseUp = -607;
		private const int LeftMouseButton = 1;
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="editor">Designer</param>
		public MediaResizeDesigner(NormeRel editor)
		{
			_editor = editor;
			_wb = _editor.Design;
			_div = new ResizeFramePainter();
			_selected = null;
			_mouseButtonPressed = false;
			_resizing = false;
			_startResize = false;
			
			_wb.OnDocumentLoaded += new EventHandler(_wb_OnDocLoaded);
		}
		private bool IsResizeSupportedTag(string tagName)
		{
			return IsImageTag(tagName) || IsObjectTag(tagName) ||
				string.Compare(tagName, "td", true) == 0 ||
				string.Compare(tagName, "th", true) == 0 ||
				string.Compare(tagName, "table", true) == 0;
		}
		private Point GetEventScreenPosition(IHTMLEventObj ev)
		{
			int curLeft = 0;
			int curTop = 0;
			IHTMLElement elem = ev.SrcElement;
			// Adds the offsets of only the resizable ancestors on the offsetParent chain up to the
			// body, then adds the event's offset. The source element itself is not released,
			// because the event owns it.
			while (elem != null && string.Compare(elem.tagName, "body", true) != 0)
			{
				if (this.IsResizeSupportedTag(elem.tagName))
				{
					curLeft += elem.offsetLeft;
					curTop += elem.offsetTop;
				}
				IHTMLElement oldElem = elem;
				elem = elem.offsetParent;
				if (oldElem != ev.SrcElement)
				{
					ComHelper.ReleaseComObject(oldElem);
				}
			}
			return new Point(curLeft + ev.OffsetX, curTop + ev.OffsetY);
		}
		private bool IsMouseButtonPressed
		{
			get
			{
				return this._mouseButtonPressed;
			}
			set
			{
				// The body property is written only when the state changes.
				if (this._mouseButtonPressed != value)
				{
					this._mouseButtonPressed = value;
					ComHelper.SetBodyProperty(this._wb.Document, ResourceId.V2420, this._mouseButtonPressed);
				}
			}
		}
		public enum ResizeHandle
		{
			None = 0,
			TopLeft = 1,
			TopRight = 2,
			BottomRight = 3,
			BottomLeft = 4,
			Left = 5,
			Right = 6,
			Top = 7,
			Bottom = 8
		}
		private ResizeHandle CheckEvent(IHTMLEventObj ev)
		{
			ResizeHandle ret = ResizeHandle.None;
			if (_selected != null)
			{
				Point location = ComHelper.GetElementLocation(_selected);
				Size size = new Size(_selected.offsetWidth, _selected.offsetHeight);
				Point evPos = GetEventScreenPosition(ev);
				// The handle squares are _borderSize (8) pixels. For example, a 100x50 element at
				// (10,10) has its top-left handle at (2,2,8,8) and its bottom-right handle at
				// (110,60,8,8).
				Rectangle r1 = new Rectangle(location.X - _borderSize, location.Y - _borderSize, _borderSize, _borderSize);
				Rectangle r2 = new Rectangle(location.X + size.Width, location.Y - _borderSize, _borderSize, _borderSize);
				Rectangle r3 = new Rectangle(location.X - _borderSize, location.Y + size.Height, _borderSize, _borderSize);
				Rectangle r4 = new Rectangle(location.X + size.Width, location.Y + size.Height, _borderSize, _borderSize);
				Rectangle r5 = new Rectangle(location.X - _borderSize, location.Y + size.Height / 2 - _borderSize / 2, _borderSize, _borderSize);
				Rectangle r6 = new Rectangle(location.X + size.Width, location.Y + size.Height / 2 - _borderSize / 2, _borderSize, _borderSize);
				Rectangle r7 = new Rectangle(location.X + size.Width / 2 - _borderSize / 2, location.Y - _borderSize / 2, _borderSize, _borderSize);
				Rectangle r8 = new Rectangle(location.X + size.Width / 2, location.Y + size.Height - _borderSize / 2, _borderSize, _borderSize);
				if (r1.Contains(evPos))
					ret = ResizeHandle.TopLeft;
				else if (r2.Contains(evPos))
					ret = ResizeHandle.TopRight;
				else if (r3.Contains(evPos))
					ret = ResizeHandle.BottomLeft;
				else if (r4.Contains(evPos))
					ret = ResizeHandle.BottomRight;
				else if (r5.Contains(evPos))
					ret = ResizeHandle.Left;
				else if (r6.Contains(evPos))
					ret = ResizeHandle.Right;
				else if (r7.Contains(evPos))
					ret = ResizeHandle.Top;
				else if (r8.Contains(evPos))
					ret = ResizeHandle.Bottom;
			}
			return ret;
		}
		private void ResizeTag()
		{
			if (_div.HasFrame)
			{
				string str = _selected.tagName.ToLowerInvariant();
				string ev = string.Empty;
				if (this.IsImageTag(str))
				{
					ev = StringResources.ResizeImageAction;
				}
				else if (this.IsObjectTag(str))
				{
					ev = StringResources.ResizeObjectAction;
				}
				else
				{
					ev = StringResources.ResizeElementAction;
				}
				// Both size attributes are set inside one history action, so undo restores them
				// together.
				_wb.Editor.HistoryDesign.BeginAction(ev);
				this._selected.setAttribute("width", _div.FrameWidth, 0);
				this._selected.setAttribute("height", _div.FrameHeight, 0);
				if (this._selected.tagName.ToLowerInvariant() == "object" || this._selected.tagName.ToLowerInvariant() == "iframe")
				{
					this._selected.style.removeAttribute("width", 0);
					this._selected.style.removeAttribute("height", 0);
					// The element is re-serialised so that the new size takes effect. That makes
					// _selected refer to a replaced element, so the selection has to be restored.
					this._selected.outerHTML = this._selected.outerHTML;
					this._wb.NeedToRestoreElementSelection = true;
				}
				_wb.Editor.HistoryDesign.EndAction();
			}
		}
		private bool IsImageTag(string tagName)
		{
			return string.Compare(tagName, "img", true) == 0;
		}
		private bool IsObjectTag(string tagName)
		{
			return string.Compare(tagName, "object", true) == 0;
		}
		
		#region IDisposable
		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or
		/// resetting unmanaged resources. Detaches from _wb_OnDocLoaded event.
		/// </summary>
		public void Dispose()
		{
			this._div.Dispose();
			if (_wb != null)
			{
				_wb.OnDocumentLoaded -= new EventHandler(_wb_OnDocLoaded);
			}
		}
		#endregion
		#region IHTMLEditDesigner Implementation
		/// <summary>
		/// Called by Internet Explorer before processing the specified Internet Explorer event.
		/// </summary>
		/// <param name="dispId">The dispatch identifier of the event that is about to occur.</param>
		/// <param name="e">IHTMLEventObj that represents the status of Internet Explorer event model.</param>
		int IHTMLEditDesigner.PreHandleEvent(int dispId, IHTMLEventObj e)
		{
			int ret = OLE_CONSTANTS.S_FALSE;
			try
			{
				if (dispId == DispIdMouseDown)
				{
					if (e.Button == LeftMouseButton)
					{
						ResizeHandle bp = ResizeHandle.None;
						try
						{
							if (_selected != null)
							{
								bp = CheckEvent(e);
							}
						}
						catch
						{
							// If the selected element has become unusable, for example after a
							// reload, the selection is dropped.
							_selected = null;
						}
						// Only the four corner handles start a resize. A press outside any handle
						// arms a possible new selection when the button comes up.
						_startResize = bp == ResizeHandle.None;
						this._resizing = (bp == ResizeHandle.TopLeft || bp == ResizeHandle.BottomRight || bp == ResizeHandle.TopRight || bp == ResizeHandle.BottomLeft);
						if (_resizing)
						{
							_div.SetTarget(_selected, bp);
							_div.SetEnabled(true);
							Point start = GetEventScreenPosition(e);
							_div.SetAnchor(start);
							this.IsMouseButtonPressed = true;
							_wb.Cursor = new Cursor(C1.Win.NormeRel.Resources.Resources.Resize.Handle);
							// S_OK consumes the mouse-down, so MSHTML does not start its own
							// selection or drag.
							ret = OLE_CONSTANTS.S_OK;
						}
					}
				}
				else if (dispId == DispIdMouseMove)
				{
					if (_resizing)
					{
						Point cur = GetEventScreenPosition(e);
						_div.SetAnchor(cur);
					}
				}
				else if (dispId == DispIdMouseUp)
				{
					if (e.Button == LeftMouseButton)
					{
						if (this._resizing)
						{
							this.ResizeTag();
						}
						else if (this._startResize)
						{
							string platform = (e.SrcElement != null) ? e.SrcElement.tagName.ToLowerInvariant() : string.Empty;
							// Only an img or object becomes the resize target. Clicking anything
							// else clears it.
							_selected = (this.IsImageTag(platform) || this.IsObjectTag(platform)) ? e.SrcElement : null;
						}
						// The resize state is always reset when the left button comes up, whether
						// or not a resize was done.
						_resizing = false;
						_div.SetEnabled(false);
						this.IsMouseButtonPressed = false;
					}
				}
			}
			catch
			{
			}
			return ret;
		}
		/// <summary>
		/// Called by Internet Explorer after processing the specified Internet Explorer event.
		/// </summary>
		/// <param name="dispId">The dispatch identifier of the event.</param>
		/// <param name="e">IHTMLEventObj that represents the status of Internet Explorer event model.</param>
		int IHTMLEditDesigner.PostHandleEvent(int dispId, IHTMLEventObj e)
		{
			return OLE_CONSTANTS.S_FALSE;
		}
		/// <summary>
		/// Called by Internet Explorer when the specified Internet Explorer command is initiated.
		/// </summary>
		/// <param name="cmdId">The command identifier of the command about to be executed.</param>
		/// <param name="e">IHTMLEventObj that represents the status of Internet Explorer.</param>
		int IHTMLEditDesigner.TranslateAccelerator(int cmdId, IHTMLEventObj e)
		{
			return OLE_CONSTANTS.S_FALSE;
		}
		/// <summary>
		/// Called by Internet Explorer when the Internet Explorer editor is notified of IOleCommandtarget commands.
		/// </summary>
		/// <param name="cmdId">The dispatch identifier of the command that has been notified to the editor.</param>
		/// <param name="e">IHTMLEventObj that represents the status of Internet Explorer.</param>
		int IHTMLEditDesigner.PostEditorEventNotify(int cmdId, IHTMLEventObj e)
		{
			return OLE_CONSTANTS.S_FALSE;
		}
		#endregion
		private void _wb_OnDocLoaded(object sender, EventArgs e)
		{
			IHTMLElement2 body = _wb.Document.body as IHTMLElement2;
			if (body != null)
			{
				object div = _div;
				// The painter is attached as a body behavior each time a document loads, because a
				// new document drops the old behavior.
				this._div.SetTag(body.addBehavior("MediaResizer", ref div));
			}
		}
		/// <summary>
		/// Margin for detection triggers points
		/// </summary>
		private static int _borderSize = 8;
	}
}
