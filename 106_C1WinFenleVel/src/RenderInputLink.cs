/*
 * Ties a render-input fragment of a previewed document to a live Windows Forms control on the
 * preview pane. A link creates its control on the first InitControl call and reports the control's
 * focus, mouse and click events to the document handler as user actions. It also keeps the
 * control's value and the render object's value in step, using lock counters so an update does not
 * echo back. RenderInputLinkCollection holds the links, tracks the focused one, and finds links by
 * fragment or control. It sets tab order by on-screen position and disposes links when the
 * collection is cleared or a page's links are cleared.
 */
using System;
using System.Collections.Generic;
using C1.Win.FenleVel;
using C1.FenleVel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FenleVel
{
	/// <summary>
	/// _owner is set only through the IOwnedCollectionItem.Owner setter when the link joins a
	/// collection; until then DocHandler is null and focus and user-action handling do nothing.
	/// </summary>
	internal class RenderInputLink : IOwnedCollectionItem, IDisposable
	{
		private RenderInputLinkCollection _owner;
		private RenderInputFragment _fragment;
		private Control _control;

		//control and value synchronization
		private int _controlValueLockCount, _renderObjectValueLockCount;

		/// <summary>
		/// The render-object side of value sync is hooked here, before any control exists; the
		/// control side waits for InitControl because the ControlValueChanged accessor reads
		/// _control.
		/// </summary>
		public RenderInputLink( RenderInputFragment fragment )
		{
			_fragment = fragment;
			RenderObjectValueChanged += DoRenderObjectValueChanged;
		}

	    ~RenderInputLink()
	    {
		    Dispose();
	    }

		/// <summary>
		/// Drops the action when the link has no owner collection, because there is then no
		/// document handler to receive it.
		/// </summary>
		private void PostAction( UserActionEnum userAction )
		{
			if( DocHandler != null )
				DocHandler.AddUserAction( userAction, RenderObject );
		}

		//Handlers for input control events and object's value synchronization
		private void DoControlValueChanged(object sender, EventArgs e)
		{
			// A nonzero count means the control changed because DoRenderObjectValueChanged pushed
			// a value into it, so nothing is copied back. Otherwise the render object is written
			// under its own lock, so the ValueChanged it raises does not write back into the
			// control.
			if (_controlValueLockCount != 0)
				return;
			_renderObjectValueLockCount++;
			RenderObjectValue = ControlValue;
			_renderObjectValueLockCount--;
		}

		private void DoRenderObjectValueChanged(object sender, EventArgs e)
		{
			// Mirror of DoControlValueChanged: skips changes this link caused by writing into the
			// render object.
			if (_renderObjectValueLockCount != 0)
				return;
			_controlValueLockCount++;
			ControlValue = RenderObjectValue;
			_controlValueLockCount--;
		}

		private void DoControlEnter( object sender, EventArgs e )
		{
			// Focus is recorded only for links inside a collection; the preview selection is
			// cleared only when the render object asks for it.
			if( _owner != null )
			{
				_owner.FocusedLink = this;
				if( DocHandler != null )
				{
					if( RenderObject.IsResetSelectionNeeded() )
						DocHandler.PreviewPane.SelectionClear();
					DocHandler.PreviewPane.StatusText = RenderObject.StatusText;
					PostAction( UserActionEnum.LinkGotFocus );
				}
			}
		}
	 
		private void DoControlLeave( object sender, EventArgs e )
		{
			if( _owner != null )
			{
				// Clears the focus record only if it still points at this link, so another link's
				// record is left as it is.
				if( _owner.FocusedLink == this )
					_owner.FocusedLink = null;
				PostAction( UserActionEnum.LinkLostFocus );
			}
		}

		private void DoControlMouseDown( object sender, MouseEventArgs e )
		{
			PostAction( UserActionEnum.LinkMouseDown );
		}

		private void DoControlMouseUp( object sender, MouseEventArgs e )
		{
			PostAction( UserActionEnum.LinkMouseUp );
		}

		private void DoControlMouseEnter( object sender, EventArgs e )
		{
			PostAction( UserActionEnum.LinkMouseEnter );
		}

		private void DoControlMouseLeave( object sender, EventArgs e )
		{
			PostAction( UserActionEnum.LinkMouseLeave );
		}

		private void DoControlClick( object sender, EventArgs e )
		{
			PostAction(UserActionEnum.LinkClick);
		}

		private void DoControlKeyDown( object sender, KeyEventArgs e )
		{
			// Only a bare Escape moves focus back to the preview pane and is marked handled; other
			// keys and Escape with modifiers reach the control as usual.
			if( e.Modifiers == Keys.None && e.KeyCode == Keys.Escape && DocHandler != null )
			{
				DocHandler.PreviewPane.Focus();
				e.Handled = true;
			}
		}

	    #region IDisposable

	    /// <summary>
	    /// Undoes everything InitControl did: detaches the control from its parent, removes each
	    /// handler, clears the tooltip and disposes the control. It then drops the render-object
	    /// subscription and the fragment. A second call does nothing, because both fields end up
	    /// null.
	    /// </summary>
	    public void Dispose()
	    {
		    if (_control != null)
		    {
			    _control.Parent = null;
			    _control.Enter -= DoControlEnter;
			    _control.Leave -= DoControlLeave;
			    _control.Click -= DoControlClick;
			    _control.MouseEnter -= DoControlMouseEnter;
			    _control.MouseLeave -= DoControlMouseLeave;
			    _control.MouseDown -= DoControlMouseDown;
			    _control.MouseUp -= DoControlMouseUp;
			    _control.KeyDown -= DoControlKeyDown;
					// This must run while _control is still set, because the event's remove
					// accessor reads _control to find the value provider.
					ControlValueChanged -= DoControlValueChanged;
					DocHandler.PreviewPane.ToolTip.SetToolTip(_control, null);
			    _control.Dispose();
			    _control = null;
			    if (_owner != null && _owner.FocusedLink == this) _owner.FocusedLink = null;
		    }
		    if (_fragment != null)
		    {
			    // Removed before _fragment is cleared, because the remove accessor reaches the
			    // render object through _fragment.
			    RenderObjectValueChanged -= DoRenderObjectValueChanged;
			    _fragment = null;
		    }
	    }

	    #endregion

	    /// <summary>
	    /// The control is created and hooked only on the first call; later calls only move and
	    /// resize it. Controls that implement IScalableControl get the bounds plus the pane's zoom
	    /// factor, and others get the bounds directly. The control is added to the pane only while
	    /// it has no parent, so repeated calls do not add it twice.
	    /// </summary>
	    internal void InitControl( FenleVelPane pane, Rectangle bounds )
		{
			if( _control == null )
			{
				_control = RenderObject.CreateControl();
				_control.Enter += DoControlEnter;
				_control.Leave += DoControlLeave;
				_control.Click += DoControlClick;

				_control.MouseEnter += DoControlMouseEnter;
				_control.MouseLeave += DoControlMouseLeave;
				_control.MouseDown += DoControlMouseDown;
				_control.MouseUp += DoControlMouseUp;
				_control.KeyDown += DoControlKeyDown;
				// Must follow the assignment of _control, because the add accessor subscribes only
				// when _control implements IValueProvider; other controls get no value sync.
				ControlValueChanged += DoControlValueChanged;
				pane.ToolTip.SetToolTip( _control, RenderObject.ToolTip );
			}
			IScalableControl iResizeControl = _control as IScalableControl;
			if (iResizeControl != null)
				iResizeControl.SetBounds(bounds.X, bounds.Y, bounds.Width, bounds.Height, pane.ZoomFactor);
			else
				_control.Bounds = bounds;
			
			if( _control.Parent == null )
				pane.Controls.Add( _control );
		}

		public RenderInputLinkCollection Owner
		{
			get { return _owner; }
		}

		public Control Control
		{
			get { return _control; }
		}

		/// <summary>
		/// Null while the link is not in a collection; focus and action handlers check this before
		/// using the handler.
		/// </summary>
		public DocumentHandlerC1Doc DocHandler
		{
			get
			{
				if( _owner != null )
					return _owner.Owner;
				return null;
			}
		}

		public RenderInputBase RenderObject
		{
			get
			{
				// Only valid before Dispose, which sets _fragment to null.
				return _fragment.RenderObject;
			}
		}

		public RenderInputFragment Fragment
		{
			get
			{
				return _fragment;
			}
		}

		public C1Page Page
		{
			get { return _fragment.PageArea.Page; }
		}

		public int PageIndex
		{
			get { return Page.Index; }
		}

		public RectangleD InnerBoundsOnPage
		{
			get { return _fragment.InnerBoundsOnPage; }
		}

		/// <summary>
		/// Reads null and ignores writes when the fragment has no render object.
		/// </summary>
		public object RenderObjectValue
		{
			get
			{
				IValueProvider iValueProvider = RenderObject;
				if (iValueProvider != null)
					return iValueProvider.Value;
				return null;
			}
			set
			{
				IValueProvider iValueProvider = RenderObject;
				if (iValueProvider != null)
					iValueProvider.Value = value;
			}
		}

		/// <summary>
		/// Handlers are stored on the render object's ValueChanged, not on this link, so only an
		/// explicit remove, as in Dispose, detaches them.
		/// </summary>
		public event EventHandler RenderObjectValueChanged
		{
			add
			{
				IValueProvider iValueProvider = RenderObject;
				if (iValueProvider != null)
					iValueProvider.ValueChanged += value;
			}
			remove
			{
				IValueProvider iValueProvider = RenderObject;
				if (iValueProvider != null)
					iValueProvider.ValueChanged -= value;
			}
		}

		/// <summary>
		/// Reads null and ignores writes before InitControl or when the control is not an
		/// IValueProvider.
		/// </summary>
		public object ControlValue
		{
			get
			{
				IValueProvider iValueProvider = _control as IValueProvider;
				if (iValueProvider != null)
					return iValueProvider.Value;
				return null;
			}
			set
			{
				IValueProvider iValueProvider = _control as IValueProvider;
				if (iValueProvider != null)
					iValueProvider.Value = value;
			}
		}

		/// <summary>
		/// Adding a handler before the control exists is silently ignored, so subscribing only
		/// works after InitControl.
		/// </summary>
		public event EventHandler ControlValueChanged
		{
			add
			{
				IValueProvider iValueProvider = _control as IValueProvider;
				if (iValueProvider != null)
					iValueProvider.ValueChanged += value;
			}
			remove
			{
				IValueProvider iValueProvider = _control as IValueProvider;
				if (iValueProvider != null)
					iValueProvider.ValueChanged -= value;
			}
		}
		#region IOwnedCollectionItem Members

		/// <summary>
		/// The setter casts, so assigning an owner of another type throws InvalidCastException;
		/// null is accepted and detaches the link.
		/// </summary>
		object IOwnedCollectionItem.Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = (RenderInputLinkCollection)value;
			}
		}

		#endregion
	}

	internal class RenderInputLinkCollection : OwnedCollection
	{
		private RenderInputLink _focusedLink;

		public RenderInputLinkCollection(ICollectionOwner owner)
			: base(owner)
		{
		}

		// protected methods

		protected override void OnClear()
		{
			// Disposing each link removes its control from the pane and unhooks its events.
			foreach( RenderInputLink link in this )
				link.Dispose();
		}

		// public methods

		public int IndexOf( RenderInputLink link )
		{
			return InnerList.IndexOf(link);
		}

		public int Add( RenderInputLink link )
		{
			return AddInt(link);
		}

		/// <summary>
		/// Linear scan comparing by reference; returns -1 when no link holds this fragment.
		/// IndexByControl works the same way.
		/// </summary>
		public int IndexByFragment( RenderInputFragment rf )
		{
			for( int i = 0; i < Count; i++ )
				if( this[ i ].Fragment == rf )
					return i;
			return -1;
		}

		public int IndexByControl( Control control )
		{
			for( int i = 0; i < Count; i++ )
				if( this[ i ].Control == control )
					return i;
			return -1;
		}

		public RenderInputLink FindByFragment( RenderInputFragment rf )
		{
			int index = IndexByFragment( rf );
			if( index != -1 )
				return this[ index ];
			return null;
		}

		public RenderInputLink FindByControl( Control control )
		{
			int index = IndexByControl( control );
			if( index != -1 )
				return this[ index ];
			return null;
		}

		private class TabOrderComparer : System.Collections.IComparer
		{
			public static TabOrderComparer Instance = new TabOrderComparer();
			#region IComparer Members

			/// <summary>
			/// Orders row by row: smaller Y first, then smaller X within the same Y. For (x 50, y
			/// 10) against (x 5, y 20), it returns 10 - 20 = -10, so the first comes first. Every
			/// link must already have a control.
			/// </summary>
			public int Compare( object x, object y )
			{
				RenderInputLink left = (RenderInputLink)x;
				RenderInputLink right = (RenderInputLink)y;
				if( left.Control.Location.Y == right.Control.Location.Y )
					return left.Control.Location.X - right.Control.Location.X;
				else
					return left.Control.Location.Y - right.Control.Location.Y;
			}

			#endregion
		}

		/// <summary>
		/// Sorts the collection's own list, so earlier indexes from IndexOf no longer hold.
		/// Controls at (0,0), (50,0) and (0,30) get tab indexes 0, 1 and 2.
		/// </summary>
		public void UpdateTabIndex()
		{
			
			InnerList.Sort( TabOrderComparer.Instance );

			for( int i = 0; i < Count; i++ )
				this[i].Control.TabIndex = i;
		}

		/// <summary>
		/// Walks backward so RemoveAt does not shift links not yet visited. Dispose runs before
		/// removal and also clears FocusedLink if it pointed at the removed link.
		/// </summary>
		public void ClearOnPage( int pageIndex )
		{
			for( int i = Count - 1; i >= 0; i-- )
				if( this[i].PageIndex == pageIndex )
				{
					this[i].Dispose();
					RemoveAt( i );
				}
		}

		public DocumentHandlerC1Doc Owner
		{
			get { return (DocumentHandlerC1Doc)base.Owner; }
		}

		/// <summary>
		/// Plain field, written by the links' Enter, Leave and Dispose handling.
		/// </summary>
		public RenderInputLink FocusedLink
		{
			get { return _focusedLink; }
			set { _focusedLink = value; }
		}

		public RenderInputFragment FocusedFragment
		{
			get
			{
				if( _focusedLink != null )
					return _focusedLink.Fragment;
				return null;
			}
		}

		public RenderInputLink this[int index]
		{
			get { return (RenderInputLink)(InnerList[index]); }
		}
	}
}
