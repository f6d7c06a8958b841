/*
 * Edit designer for the HTML editor that lets the user drag a corner of the active image or object
 * to resize it. On every document load it attaches a MediaResizer behavior to the body. In
 * PreHandleEvent, a left mouse-down on one of the four corner zones of the active element starts a
 * resize: it sets up the behavior and overrides the cursor. Mouse-moves pass positions to the
 * behavior, and the left mouse-up applies the new width and height in an undo transaction. A plain
 * click instead makes the clicked img or object the active element. The fields carry this state
 * between events, so down, move and up must arrive in that order.
 */
using C1.Win.NormeRel.Internal.HTML;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.NormeRel.Internal
{
	internal class HTMLMediaBehaviours : IDisposable, IHTMLEditDesigner
	{
		#region fields
		private NormeRel _editor;
		private C1WebBrowserBase _browser;
		private MediaResizerBehavior _mediaResizerBehavior;
		private IHTMLElement _activeElement;
		private bool _isCursorOverride;
		private bool _canResizeActiveElement;
		private bool _hasActiveElement;
		#endregion
		#region constants
		/// <summary>
		/// Side, in pixels, of each square hit zone placed around the active element's edges and
		/// corners.
		/// </summary>
		private static int _resizeBorderThreshold = 8;
		#endregion
		#region public

		// ctor
		public HTMLMediaBehaviours( NormeRel editor )
		{
			_editor = editor;
			_browser = _editor.Design;

			_mediaResizerBehavior = new MediaResizerBehavior();
			_activeElement = null;

			_isCursorOverride = false;
			_canResizeActiveElement = false;
			_hasActiveElement = false;

			_browser.OnDocumentLoaded += new EventHandler( browser_OnDocumentLoaded );
		}

		/// <summary>
		/// Tags whose offsetLeft and offsetTop GetElementOffset adds up; the comparison ignores
		/// case.
		/// </summary>
		bool IsResizableTag( string tagName )
		{
			return IsPictureTag( tagName ) || IsFlashTag( tagName ) || string.Compare( tagName, "td", true ) == 0 ||
				string.Compare( tagName, "th", true ) == 0 || string.Compare( tagName, "table", true ) == 0;
		}

		/// <summary>
		/// Walks the offsetParent chain from the event's source up to body, adding the offsets of
		/// resizable tags only, then adds the event offset. For example, a click at OffsetX 5 in an
		/// img at offsetLeft 40 inside a td at offsetLeft 100 gives X = 145.
		/// </summary>
		Point GetElementOffset( IHTMLEventObj pIEventObj )
		{
			// pIEventObj.OffsetX and pIEventObj.OffsetY do not work properly when element is inside table.
			// we have to calculate offset for such elements manually.
			int offsetX = 0, offsetY = 0;
			IHTMLElement element = pIEventObj.SrcElement;
			while ( element != null && string.Compare( element.tagName, "body", true ) != 0 )
			{
				if ( IsResizableTag( element.tagName ) )
				{
					offsetX += element.offsetLeft;
					offsetY += element.offsetTop;
				}

				IHTMLElement elementToRelease = element;
				element = element.offsetParent;
				// Only elements reached through offsetParent are released here; the event's own
				// source element is not.
				if ( elementToRelease != pIEventObj.SrcElement )
				{
					Common.ReleaseComObject( elementToRelease );
				}
			}

			return new Point( offsetX + pIEventObj.OffsetX, offsetY + pIEventObj.OffsetY );
		}

		bool IsCursorOverride
		{
			get
			{
				return _isCursorOverride;
			}

			set
			{
				// The override command is sent only when the value changes, so repeated sets with
				// the same value cost nothing.
				if ( _isCursorOverride != value )
				{
					_isCursorOverride = value;
					Common.ExecuteCommand( _browser.Document, MSHTML_COMMAND_IDS.IDM_OVERRIDE_CURSOR, (object)_isCursorOverride );
				}
			}
		}

		public enum RectangleCorner
		{
			Undefined,
			LeftTop,
			RightTop,
			RightBottom,
			LeftBottom,
			LeftCenter,
			RightCenter,
			TopCenter,
			BottomCenter,
		};

		/// <summary>
		/// Tests the click point against eight zones in a fixed order, and the first zone that
		/// contains it wins. For an element at (100,50) of size 200x100, RightBottom covers x
		/// 300–307 and y 150–157. Undefined is returned when there is no active element or no zone
		/// is hit.
		/// </summary>
		RectangleCorner CursorCorner( IHTMLEventObj pIEventObj )
		{
			RectangleCorner rectCorner = RectangleCorner.Undefined;

			if ( _activeElement != null )
			{
				Point elementPoint = Common.GetElementLocation( _activeElement );
				Size elementSize = new Size( _activeElement.offsetWidth, _activeElement.offsetHeight );

				Point offsetPoint = GetElementOffset( pIEventObj );

				Rectangle leftTopRect = new Rectangle( elementPoint.X - _resizeBorderThreshold, elementPoint.Y - _resizeBorderThreshold, _resizeBorderThreshold, _resizeBorderThreshold );
				Rectangle rightTopRect = new Rectangle( elementPoint.X + elementSize.Width, elementPoint.Y - _resizeBorderThreshold, _resizeBorderThreshold, _resizeBorderThreshold );

				Rectangle leftBottomRect = new Rectangle( elementPoint.X - _resizeBorderThreshold, elementPoint.Y + elementSize.Height, _resizeBorderThreshold, _resizeBorderThreshold );
				Rectangle rightBottomRect = new Rectangle( elementPoint.X + elementSize.Width, elementPoint.Y + elementSize.Height, _resizeBorderThreshold, _resizeBorderThreshold );

				Rectangle leftCenterRect = new Rectangle( elementPoint.X - _resizeBorderThreshold, elementPoint.Y + elementSize.Height / 2 - _resizeBorderThreshold / 2, _resizeBorderThreshold, _resizeBorderThreshold );
				Rectangle rightCenterRect = new Rectangle( elementPoint.X + elementSize.Width, elementPoint.Y + elementSize.Height / 2 - _resizeBorderThreshold / 2, _resizeBorderThreshold, _resizeBorderThreshold );

				Rectangle topCenterRect = new Rectangle( elementPoint.X + elementSize.Width / 2 - _resizeBorderThreshold / 2, elementPoint.Y - _resizeBorderThreshold / 2, _resizeBorderThreshold, _resizeBorderThreshold );
				Rectangle bottomCenterRect = new Rectangle( elementPoint.X + elementSize.Width / 2, elementPoint.Y + elementSize.Height - _resizeBorderThreshold / 2, _resizeBorderThreshold, _resizeBorderThreshold );

				if ( leftTopRect.Contains( offsetPoint ) )
				{
					rectCorner = RectangleCorner.LeftTop;
				}
				else if ( rightTopRect.Contains( offsetPoint ) )
				{
					rectCorner = RectangleCorner.RightTop;
				}
				else if ( leftBottomRect.Contains( offsetPoint ) )
				{
					rectCorner = RectangleCorner.LeftBottom;
				}
				else if ( rightBottomRect.Contains( offsetPoint ) )
				{
					rectCorner = RectangleCorner.RightBottom;
				}
				else if ( leftCenterRect.Contains( offsetPoint ) )
				{
					rectCorner = RectangleCorner.LeftCenter;
				}
				else if ( rightCenterRect.Contains( offsetPoint ) )
				{
					rectCorner = RectangleCorner.RightCenter;
				}
				else if ( topCenterRect.Contains( offsetPoint ) )
				{
					rectCorner = RectangleCorner.TopCenter;
				}
				else if ( bottomCenterRect.Contains( offsetPoint ) )
				{
					rectCorner = RectangleCorner.BottomCenter;
				}
			}

			return rectCorner;
		}

		#region public

		// dtor
		public void Dispose()
		{
			// Releases the behavior and unsubscribes from document loads so no further behaviors
			// are attached.
			_mediaResizerBehavior.Dispose();

			if ( _browser != null )
			{
				_browser.OnDocumentLoaded -= new EventHandler( browser_OnDocumentLoaded );
			}
			_browser = null;
			_editor = null;

		}
		#endregion
		#endregion

		#region IHTMLEditDesigner
		#region events
		//Implement more complex behavior.
		int HTML.IHTMLEditDesigner.PreHandleEvent( int inEvtDispId, IHTMLEventObj pIEventObj )
		{
			// S_FALSE lets the editor go on with its own handling; S_OK is returned only when a
			// resize starts.
			int rc = HTML.MSHTML_CONSTS.S_FALSE;
			try
			{
				if ( inEvtDispId == HTML.MSHTML_CONSTS.DISPID_MOUSEDOWN &&
					pIEventObj.Button == 1 ) //leftclick
				{
					// Try to activate resize handles
					RectangleCorner corner = RectangleCorner.Undefined;

					try
					{
						if ( _activeElement != null )
						{
							corner = CursorCorner( pIEventObj );
						}
					}
					catch
					{
						// If the hit test throws, the active element is dropped and the corner
						// stays Undefined.
						_activeElement = null;
					}
					// True when the press missed every handle, so the matching mouse-up treats it
					// as a click that may pick a new active element.
					_hasActiveElement = corner == RectangleCorner.Undefined;

					// Only the four corner zones start a resize; a hit on an edge-center zone
					// neither resizes nor picks a new element.
					_canResizeActiveElement = corner == RectangleCorner.LeftTop ||
						corner == RectangleCorner.RightBottom || corner == RectangleCorner.RightTop || corner == RectangleCorner.LeftBottom;

					if ( _canResizeActiveElement )
					{
						_mediaResizerBehavior.Initialize( _activeElement, corner );
						_mediaResizerBehavior.IsActive = true;

						Point offsetPoint = GetElementOffset( pIEventObj );
						_mediaResizerBehavior.SetCurrentCursor( offsetPoint );
						IsCursorOverride = true;
						_browser.Cursor = new Cursor( C1.Win.NormeRel.Resources.Resources.Resize.Handle );
						// hack - to prevent resize handle disappear
						rc = HTML.MSHTML_CONSTS.S_OK;
					}
				}
				else if ( inEvtDispId == HTML.MSHTML_CONSTS.DISPID_MOUSEMOVE ) // mousemove
				{
					//check for cursor transition from the internal to the outer area of the active element
					if ( _canResizeActiveElement )
					{
						// Positions are only passed on while a corner resize is in progress.
						Point offsetPoint = GetElementOffset( pIEventObj );
						_mediaResizerBehavior.SetCurrentCursor( offsetPoint );
					}
				}
				else if ( inEvtDispId == HTML.MSHTML_CONSTS.DISPID_MOUSEUP &&
					pIEventObj.Button == 1 ) // leftbutton
				{
					// Case active element
					if ( _canResizeActiveElement )
					{
						// The size element if necessary
						// We are in the middle of the sizing operation
						// Call the function sizing Element
						ResizeElement();
					}
						// or we click on new element
					else if ( _hasActiveElement )
					{
						// Not handle resize here - it is already passed
						string tagName = pIEventObj.SrcElement != null ? pIEventObj.SrcElement.tagName.ToLowerInvariant() : string.Empty;
						// Only img and object become active; a click on anything else clears the
						// active element.
						_activeElement = IsPictureTag( tagName ) || IsFlashTag( tagName ) ? pIEventObj.SrcElement : null;
					}

					// Reset everything
					_canResizeActiveElement = false;
					// Cleared on every left mouse-up, whether or not a resize was applied.
					_mediaResizerBehavior.IsActive = false;
					IsCursorOverride = false;
				}
			}
			catch
			{
			}
			return rc;
		}

		/// <summary>
		/// The other designer callbacks return S_FALSE and leave every event to the editor.
		/// </summary>
		int HTML.IHTMLEditDesigner.PostHandleEvent( int inEvtDispId, IHTMLEventObj pIEventObj )
		{
			return HTML.MSHTML_CONSTS.S_FALSE;
		}

		int HTML.IHTMLEditDesigner.TranslateAccelerator( int inEvtDispId, IHTMLEventObj pIEventObj )
		{
			return HTML.MSHTML_CONSTS.S_FALSE;
		}

		int HTML.IHTMLEditDesigner.PostEditorEventNotify( int inEvtDispId, IHTMLEventObj pIEventObj )
		{
			return HTML.MSHTML_CONSTS.S_FALSE;
		}
		#endregion

		//it is necessary to add behavior when loading and creating documents
		private void browser_OnDocumentLoaded( object sender, EventArgs e )
		{
			// Each loaded document has a new body, so the behavior is attached again and its
			// cookie is stored on the behavior.
			IHTMLElement2 behaviourElement2 = _browser.Document.body as IHTMLElement2;
			if ( behaviourElement2 != null )
			{
				object mediaResizer = (object)_mediaResizerBehavior;
				_mediaResizerBehavior.Cookie = behaviourElement2.addBehavior( "MediaResizer", ref mediaResizer );
			}
		}

		/// <summary>
		/// Does nothing if the behavior reports an invalid size. Otherwise it picks an undo label
		/// by tag and writes width and height as attributes inside one history transaction.
		/// </summary>
		private void ResizeElement()
		{
			if ( !_mediaResizerBehavior.IsValidSize() )
			{
				return;
			}

			string srcTagElement = _activeElement.tagName.ToLowerInvariant();

			string logMessage = string.Empty;
			if ( IsPictureTag( srcTagElement ) )
			{
				logMessage = StringResources.sTransactionPictuteResize;
			}
			else if ( IsFlashTag( srcTagElement ) )
			{
				logMessage = StringResources.sTransactionFlashMovieResize;
			}
			else
			{
				logMessage = StringResources.sTransactionChangeItem;
			}

			_browser.Editor.HistoryDesign.StartTransaction( logMessage );

			_activeElement.setAttribute( "width", (object)_mediaResizerBehavior.Width, 0 );
			_activeElement.setAttribute( "height", (object)_mediaResizerBehavior.Height, 0 );

			// Reset outerHTML property to apply changes related to flash resizing

			if ( _activeElement.tagName.ToLowerInvariant() == "object" ||
				_activeElement.tagName.ToLowerInvariant() == "iframe" )
			{
				// Inline width and height styles are removed so the new attributes take effect;
				// reassigning outerHTML replaces the element with fresh markup, so the selection
				// is flagged to be restored.
				_activeElement.style.removeAttribute( "width", 0 );
				_activeElement.style.removeAttribute( "height", 0 );
				_activeElement.outerHTML = _activeElement.outerHTML;
				_browser.NeedToRestoreElementSelection = true;
			}

			_browser.Editor.HistoryDesign.EndTransaction();
		}

		/// <summary>
		/// Tag checks ignore case, so IMG and img match alike.
		/// </summary>
		bool IsPictureTag( string tag )
		{
			return string.Compare( tag, "img", true ) == 0;
		}

		bool IsFlashTag( string tag )
		{
			return string.Compare( tag, "object", true ) == 0;
		}
		#endregion
	}
}
