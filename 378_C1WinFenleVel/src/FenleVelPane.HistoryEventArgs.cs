using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Licensing;
using C1.FenleVel;
#if FENLEVEL_SSRS // the SSRS report source (C1.Win.BeldaTor)
using C1.Win.BeldaTor;
#endif
#if FENLEVEL_SSRS // the export provider of the SSRS parameters' args (guarded below)
using IExportProvider = C1.FenleVel.IExportProvider;
#endif
using C1.Win.FenleVel.Design;

namespace C1.Win.FenleVel
{
#if FENLEVEL_DIRECT2D // the later pane's event args (109's FenleVelEventArgs.cs is built) and its SSRS parameters dialog args
	#region HistoryItemEventArgs

	/// <summary>
	/// Contains information about document inserted/deleted into/from <see cref="FenleVelPane.DocumentHistory"/>
	/// collection.
	/// </summary>
	public class VisitedDocumentAddingEventArgs : CancelEventArgs
	{
		private VisitedDocument	_visitedDocument;

		/// <summary>
		/// Creates an instance of the <see cref="VisitedDocumentAddingEventArgs"/>.
		/// </summary>
		/// <param name="visitedDocument"></param>
		public VisitedDocumentAddingEventArgs(VisitedDocument visitedDocument) : base(false)
		{
			this._visitedDocument = visitedDocument;
		}

		/// <summary>
		/// Gets the item that is saved to or loaded from the document history (you can set this
		/// item to null to prevent an item from being saved/loaded).
		/// </summary>
		public VisitedDocument VisitedDocument
		{
			get { return _visitedDocument; }
		}
	}

	/// <summary>
	/// Contains information about ViewHistoryItem inserted/deleted into/from <see cref="FenleVelPane.History"/>
	/// collection.
	/// </summary>
	public class HistoryItemAddingEventArgs : CancelEventArgs
	{
		private ViewHistoryItem _historyItem;

		/// <summary>
		/// Creates an instance of the <see cref="HistoryItemAddingEventArgs"/>.
		/// </summary>
		/// <param name="historyItem">History item being added/removed.</param>
		public HistoryItemAddingEventArgs(ViewHistoryItem historyItem) : base(false)
		{
			this._historyItem = historyItem;
		}

		/// <summary>
		/// Gets the item that is saved to or loaded from the document history (you can set this
		/// item to null to prevent an item from being saved/loaded).
		/// </summary>
		public ViewHistoryItem HistoryItem
		{
			get { return _historyItem; }
		}
	}

	/// <summary>
	/// Contains information about <see cref="FenleVelPane.SaveVisitedDocument"/> event.
	/// </summary>
	public class SaveVisitedDocumentEventArgs : EventArgs
	{
		private object _userData;

		/// <summary>
		/// Creates an instance of the <see cref="SaveVisitedDocumentEventArgs"/> class.
		/// </summary>
		/// <param name="userData">User data.</param>
		public SaveVisitedDocumentEventArgs(object userData)
		{
			this._userData = userData;
		}

		/// <summary>
		/// Gets or sets the user data of the document being saved.
		/// </summary>
		/// <remarks>
		/// This property is used to save the document-specific data, for example, zoom factor,
		/// page index, etc.
		/// The data should be serializable.
		/// </remarks>
		public object UserData
		{
			get { return _userData; }
			set { _userData = value; }
		}
	}

	/// <summary>
	/// Contains information about <see cref="FenleVelPane.LoadVisitedDocument"/> event.
	/// </summary>
	public class LoadVisitedDocumentEventArgs : SaveVisitedDocumentEventArgs
	{
		private object _document;

		/// <summary>
		/// Creates an instance of the <see cref="LoadVisitedDocumentEventArgs"/> class.
		/// </summary>
		/// <param name="userData">User data.</param>
		public LoadVisitedDocumentEventArgs(object userData) : base(userData)
		{
		}

		/// <summary>
		/// Gets or sets the <see cref="Document"/> to view.
		/// </summary>
		public object Document
		{
			get { return _document; }
			// This stays null unless a handler supplies a document.
			set { _document = value; }
		}
	}

	#endregion

	#region Hyperlink...EventArgs

	/// <summary>
	/// Contains information about <see cref="C1.FenleVel.C1Hyperlink"/> object.
	/// </summary>
	public class HyperlinkEventArgs : EventArgs
	{
		private C1Hyperlink _hyperlink;
		/// <summary>
		/// Creates an instance of the <see cref="HyperlinkEventArgs"/> class.
		/// </summary>
		public HyperlinkEventArgs(C1Hyperlink hyperlink)
		{
			_hyperlink = hyperlink;
		}

		/// <summary>
		/// Gets <see cref="C1.FenleVel.C1Hyperlink"/> object.
		/// </summary>
		public C1Hyperlink Hyperlink
		{
			get { return _hyperlink; }
		}
	}

	/// <summary>
	/// Contains information about <see cref="C1.FenleVel.C1Hyperlink"/> jump action.
	/// </summary>
	public class HyperlinkJumpEventArgs : HyperlinkEventArgs
	{
		/// <summary>
		/// This defaults to false, so the jump proceeds unless a handler sets it.
		/// </summary>
		private bool _cancel;
		/// <summary>
		/// Creates an instance of the <see cref="HyperlinkJumpEventArgs"/> class.
		/// </summary>
		public HyperlinkJumpEventArgs(C1Hyperlink hyperlink)
			: base(hyperlink)
		{
		}

		/// <summary>
		/// Gets or sets value that determines whether to cancel jump action or not.
		/// </summary>
		public bool Cancel
		{
			get { return _cancel; }
			set { _cancel = value; }
		}
	}

	/// <summary>
	/// Contains information about <see cref="C1.FenleVel.C1Hyperlink"/> mouse events.
	/// </summary>
	public class HyperlinkMouseEventArgs : MouseEventArgs
	{
		private C1Hyperlink _hyperlink;
		/// <summary>
		/// Creates an instance of the <see cref="HyperlinkMouseEventArgs"/> class.
		/// </summary>
		public HyperlinkMouseEventArgs(MouseEventArgs e, C1Hyperlink hyperlink)
			: base(e.Button, e.Clicks, e.X, e.Y, e.Delta)
		{
			_hyperlink = hyperlink;
		}

		/// <summary>
		/// Gets <see cref="C1.FenleVel.C1Hyperlink"/> object.
		/// </summary>
		public C1Hyperlink Hyperlink
		{
			get { return _hyperlink; }
		}
	}

	#endregion

	#region FormsUserActionEventArgs

	/// <summary>
	/// Provides data for the UserAction event.
	/// </summary>
	public class FormsUserActionEventArgs : EventArgs
	{
		/// <summary>
		/// This starts false, so the default action runs unless a handler marks it handled.
		/// </summary>
		private bool _handled;
		private UserActionEnum _userAction;
		private InputAction _inputAction;
		private RenderInputBase _renderObject;

		/// <summary>
		/// Creates a new instance of the <see cref="FormsUserActionEventArgs"/> class.
		/// </summary>
		/// <param name="renderObject">Render object.</param>
		/// <param name="userAction">User action.</param>
		/// <param name="inputAction">Action to perform.</param>
		public FormsUserActionEventArgs(RenderInputBase renderObject, UserActionEnum userAction, InputAction inputAction)
		{
			_userAction = userAction;
			_inputAction = inputAction;
			_renderObject = renderObject;
		}

		/// <summary>
		/// Gets an action performed by the end user.
		/// </summary>
		public UserActionEnum UserAction
		{
			get { return _userAction; }
		}

		/// <summary>
		/// Gets an object of action to perform.
		/// </summary>
		public InputAction InputAction
		{
			get { return _inputAction; }
		}

		/// <summary>
		/// Gets the render object which is a subject of an action.
		/// </summary>
		public RenderInputBase RenderObject
		{
			get { return _renderObject; }
		}

		/// <summary>
		/// Determines whether the default action should be performed or not.
		/// </summary>
		public bool Handled
		{
			get	{ return _handled;}
			set	{ _handled = value; }
		}
	}

	#endregion

	#region	DocumentActionEventArgs

	/// <summary>
	/// Provides data for the DocumentAction event.
	/// </summary>
	public class DocumentActionEventArgs : EventArgs
	{
		private ActionHandlerBase _actionHandler;
		/// <summary>
		/// This starts false, so the default document action runs unless a handler marks it
		/// handled.
		/// </summary>
		private bool _handled;

		/// <summary>
		/// Creates a new instance of the <see cref="DocumentActionEventArgs"/> class.
		/// </summary>
		/// <param name="actionHandler">Action handler.</param>
		public DocumentActionEventArgs(ActionHandlerBase actionHandler)
		{
			_actionHandler = actionHandler;
		}

		/// <summary>
		/// Gets a document action.
		/// </summary>
		public ActionHandlerBase ActionHandler
		{
			get	{ return _actionHandler;}
		}

		/// <summary>
		/// Determines whether the default action should be performed or not.
		/// </summary>
		public bool Handled
		{
			get	{ return _handled;}
			set	{ _handled = value; }
		}
	}

	#endregion

	#region InitializeSSRSParametersDialog...

	/// <summary>
	/// Contains information about <see cref="FenleVelPane.InitializeSSRSParametersDialog"/> event.
	/// </summary>
	public class InitializeSSRSParametersDialogEventArgs : EventArgs
	{
		private Form     _dialog;
		private bool     _showDialog;
		private bool     _userAction;
		private BeldaTorSource    _documentSource;

		/// <summary>
		/// Only this assembly can create these arguments.
		/// </summary>
		internal InitializeSSRSParametersDialogEventArgs(Form dialog, bool userAction, BeldaTorSource documentSouce)
		{
			_dialog   = dialog;
			// The dialog is shown unless a handler clears this flag.
			_showDialog=true;
			_userAction = userAction;
			_documentSource = documentSouce;
		}

		/// <summary>
		/// Gets Dialog.
		/// </summary>
		public Form Dialog
		{
			get	{ return _dialog; }
		}

		/// <summary>
		/// Gets information about user action. 
		/// If UserAction is true then this event was raised due to user action, 
		/// otherwise - FenleVelPane.Document or FenleVelPane.DocumentSource property was set.
		/// </summary>
		public bool UserAction
		{
            get { return _userAction; }
        }

		/// <summary>
		/// Gets DocumentSource.
		/// </summary>
		public BeldaTorSource DocumentSource
		{
            get { return _documentSource; }
        }

		/// <summary>
		/// Gets Parameters.
		/// </summary>
		public ParameterCollection Parameters
		{
			// This is read from the document source on every access. A null document source makes
			// this getter throw NullReferenceException.
			get { return _documentSource.Parameters; }
		}

		/// <summary>
		/// Determines whether to show a dialog or not. By default value is true.
		/// </summary>
		public bool ShowDialog
		{
            get { return _showDialog; }
            set { _showDialog = value; }
        }
    }

	#endregion

#endif
	#region FenleVelPane

	/// <summary>
	/// Represents the barebones control showing the preview of the associated document.
	/// To add functionality, other FenleVel components can be connected to this control.
	/// </summary>
#if FENLEVEL_DIRECT2D // the later pane's theme and design interfaces
	public partial class FenleVelPane :
		System.Windows.Forms.Panel, INotifyPropertyChanged, ISupportInitialize, C1.FenleVel.ICollectionOwner, IC1WmComponentChanged, C1.Win.C1Themes.Shared.IC1ThemeControl
#else
	public partial class FenleVelPane
#endif
	{
		private enum CtxtMenuContext { Default, RulerHorz, RulerVert, MarginHorz, MarginVert, MarginAll, Ssrs };

#if FENLEVEL_DIRECT2D // the later pane's menu ids (106's FenleVelPane.cs declares them)
		private enum CtxtMenuItemIds { SelectTool, HandTool, ZoomTool, Copy, SelectAll, DeselectAll, Find, Print, ZoomIn, ZoomOut }
#endif

		// Provides an ability to draw a ruler for a FenleVelPane.
		private partial class Ruler : Control
		{
			// draws triangle with sides - 3, 6, 6, either inverted or not. 
			// Used for drawing mouse position tracker on horizontal and vertical rulers.
			protected void _drawMousePosTrack(Graphics g, Point[] pts)
			{
				using (GraphicsPath path = new GraphicsPath())
				{
					path.AddLines(pts);
					// Closing the figure joins the last point back to the first, so the fill
					// covers the whole outline.
					path.CloseFigure();
					using (PathGradientBrush br = new PathGradientBrush(path))
					{
						// The gradient runs from translucent light gray at the center to a darker
						// translucent edge. The path and brush are disposed after each fill.
						br.CenterColor = Color.FromArgb(100, Color.LightGray);
						br.SurroundColors = new Color[] { Color.FromArgb(140, Color.Black) };
						g.FillPath(br, path);
					}
				}
			}
		}

		// Provides an ability to draw a horizontal ruler for the FenleVelPane.
		private class HRuler : FenleVelPane.Ruler
		{
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);

				if (_pane == null || PageDesc == null)
					return;

                // The pane's rectangle is in pane client coordinates. It is mapped through screen
                // coordinates into this ruler's client coordinates.
                RectangleF rgn = RectangleToClient(_pane.RectangleToScreen(_pane.HorzPageRulerRectangle));
				// The two Intersect calls leave the clip as the overlap of the page ruler
				// rectangle and the ruler area.
				e.Graphics.SetClip(rgn, CombineMode.Intersect);
				e.Graphics.SetClip(RectangleToClient(_pane.RectangleToScreen(_pane.HorzRulerArea)), CombineMode.Intersect);

				float mfLeft = 0, mfRight = 0;
				PageDesc pd = _pd;
				if (_pane._hidingVertMargins)
				{
                    // With vertical margins hidden, the scale starts where the hidden margin ends,
                    // and the right edge stays put. For example, a difference of 50 at zoom 1.5
                    // moves X right by 75 and shrinks Width by 75.
                    rgn.X += (float)((pd.LocInPreview.X - pd.LocInPaper.X) * _pane.ZoomFactor);
					rgn.Width -= (float)((pd.LocInPreview.X - pd.LocInPaper.X) * _pane.ZoomFactor);
				}
				else if (_pane.PagesFitPaper)
				{
					// Margins reach the scale only when they are not hidden and pages fit the
					// paper; otherwise both stay zero.
					mfLeft = pd.Margins.Left;
					mfRight = pd.Margins.Right;
				}

				// Passing true selects the horizontal scale, which uses the horizontal DPI.
				_drawRulerScale(e.Graphics, _pane.DpiX, true, rgn.X, rgn.Y, rgn.Width, rgn.Height, mfLeft, mfRight);
				// mouse position tracking
				if (_pane.TrackMousePosition && !_pane.CompatibilityOptions.LegacyMouseTrack && !_pane.IsDesignMode)
				{
					// The tracker is drawn only while the cursor lies inside the pane's preview
					// rectangle. That test uses pane coordinates, while the tracker is placed in
					// ruler coordinates.
					if (_pane.PreviewRectangle.Contains(_pane.PointToClient(Cursor.Position)))
					{
						Point pt = PointToClient(Cursor.Position);
						// This leaves a 1-pixel gap at the top and bottom of the ruler. For Top 0
						// and Height 20, t is 1 and h is 18, so the tip sits at y 19 and the
						// shoulders at y 15.
						int h = (int)Math.Round(rgn.Height) - 2;
						int t = (int)Math.Round(rgn.Top) + 1;
						// These points form a downward-pointing pentagon with its tip under the
						// cursor's X.
						Point[] pts = new Point[]{new Point(pt.X-3, t),
												new Point(pt.X+3+1, t),
												new Point(pt.X+3+1, t + h - 3-1),
												new Point(pt.X, t + h),
												new Point(pt.X-3, t + h - 3-1)};
						_drawMousePosTrack(e.Graphics, pts);
					}
				}
			}
		}

		// Provides an ability to draw a vertical ruler for the FenleVelPane.
		private class VRuler : FenleVelPane.Ruler
		{
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);

				if (_pane == null || PageDesc == null)
					return;

				// The cached page is replaced whenever it differs from the pane's start page. The
				// lookup can yield no page, which ends painting.
				if (_pd.PageIdx != _pane.StartPageIdx)
					_pd = _pane._pageDescByPageIdx(_pane.StartPageIdx);

				if (_pd == null)
					return;

				RectangleF rgn = RectangleToClient(_pane.RectangleToScreen(_pane.VertPageRulerRectangle));
				e.Graphics.SetClip(rgn, CombineMode.Intersect);
				e.Graphics.SetClip(RectangleToClient(_pane.RectangleToScreen(_pane.VertRulerArea)), CombineMode.Intersect);

				float mfTop = 0, mfBottom = 0;
				PageDesc pd = _pd;
				if (_pane._hidingHorzMargins)
				{
                    // With horizontal margins hidden, the scale starts below the hidden margin by
                    // the zoomed difference, and the bottom edge stays put.
                    rgn.Y += (float)((pd.LocInPreview.Y - pd.LocInPaper.Y) * _pane.ZoomFactor);
					rgn.Height -= (float)((pd.LocInPreview.Y - pd.LocInPaper.Y) * _pane.ZoomFactor);
				}
				else if (_pane.PagesFitPaper)
				{
					mfTop = pd.Margins.Top;
					mfBottom = pd.Margins.Bottom;
				}

				// Rotating by -90 degrees makes the ruler scale draw along the vertical axis. In
				// the rotated space, device Y equals minus the rotated X, so rgn.Y is negated and
				// the height and width swap roles as the scale's length and thickness.
				e.Graphics.RotateTransform(-90);
				_drawRulerScale(e.Graphics, _pane.DpiY, false, -rgn.Y, rgn.X, rgn.Height, rgn.Width, mfTop, mfBottom);

				// mouse position tracking
				if (_pane.TrackMousePosition && !_pane.CompatibilityOptions.LegacyMouseTrack && !_pane.IsDesignMode)
				{
					if (_pane.PreviewRectangle.Contains(_pane.PointToClient(Cursor.Position)))
					{
						// Rotating back by +90 restores the unrotated transform, so the tracker
						// points below are plain ruler client coordinates.
						e.Graphics.RotateTransform(90);
						Point pt = PointToClient(Cursor.Position);
						// For Left 0 and Width 20, l is 1 and w is 18, so the tip sits at x 19 and
						// the shoulders at x 16.
						int w = (int)Math.Round(rgn.Width) - 2;
						int l = (int)Math.Round(rgn.Left) + 1;
						// These points form a right-pointing pentagon with its tip level with the
						// cursor's Y.
						Point[] pts = new Point[]{new Point(l, pt.Y-3),
													new Point(l+w-3, pt.Y-3),
													new Point(l+w, pt.Y),
													new Point(l+w-3-1, pt.Y+3+1),
													new Point(l, pt.Y+3+1)};
						_drawMousePosTrack(e.Graphics, pts);
					}
				}
			}
		}
	}

	#endregion
}
