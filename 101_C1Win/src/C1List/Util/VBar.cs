/*
 * Wraps a Windows Forms VScrollBar for a ListBase.View, giving the view guarded access to its
 * range, steps, position, size and visibility. A user scroll flows from the bar's Scroll event to
 * the view's vbar_scrollEventHandler and then, when the view has a ListControl with a
 * ControlWorld, to BoundControlScrolled; setting Position in code sends that same notification.
 * Mouse entry over the bar asks the view to hide its split display and cancel a master split. The
 * owner passed in is read by the Width, Style and Position setters, and Dispose unhooks both event
 * handlers before disposing the bar.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.C1List.Util
{
    using C1.Util;
    using C1.Util.Localization;

    //--------------------------------------------------------------------------------------------
    // VBar: 

    [Serializable]
	[TypeConverter(typeof(GenericTypeConverter))]
	public class VBar : IDisposable
    {
		/// <summary>
		/// The event handlers test this for null, but the Width, Style and Position setters use it
		/// directly, so those need a non-null owner.
		/// </summary>
		private ListBase.View _lbView = null;

        /// <summary>
        /// Starts at Automatic to match the DefaultValue attribute on Style.
        /// </summary>
        private ScrollBarStyleEnum _style = ScrollBarStyleEnum.Automatic;
		/// <summary>
		/// Last visibility asked for; it can differ from Visible, which reads the control and
		/// reports false while a parent is hidden.
		/// </summary>
		private bool _show = false;
		private bool _disposed = false;

		private VScrollBar _pVSB = null;
        //----------------------------------------------------------------------------------------
        // Constructor:

        public VBar(ListBase.View owner)
        {
			_lbView = owner;
			_pVSB = new VScrollBar();
			// Both ends at 0 gives an empty range until the view sets real bounds.
			_pVSB.Minimum = _pVSB.Maximum = 0;
			_pVSB.Scroll += new ScrollEventHandler(_scrollEventHandler);
			_pVSB.MouseEnter+=new EventHandler(_mouseEnterHandler);
        }

        //--------------------------------------------------------------------------------------------
        // This method implements the IDisposable interface.

        void IDisposable.Dispose()
        {
            Dispose(true);
        }

        //--------------------------------------------------------------------------------------------
        // Dispose pattern method:

        virtual public void Dispose(bool disposing)
        {
			// The guard makes a second Dispose call a no-op for the managed cleanup.
			if (!this._disposed)
			{
				// Release all managed resources when Dispose is called:
				// Elsewise - let the Garbage Collector do it.  

				if (disposing)
				{
					// Removing with a new delegate works because delegates compare equal by target
					// and method.
					_pVSB.Scroll -= new ScrollEventHandler(_scrollEventHandler);
					_pVSB.MouseEnter-=new EventHandler(_mouseEnterHandler);
					_pVSB.Dispose();
                }
            }
			// Set outside the check, so the flag is raised even when disposing is false.
			_disposed = true;
        }

		//--------------------------------------------------------------------------------------------
		// _scrollEventHandler:
		//

        private void _scrollEventHandler(object sender, ScrollEventArgs e)
        {
			if (null != _lbView)
			{
				// The view handles the scroll first; the control world is told only afterwards.
				_lbView.vbar_scrollEventHandler(e);

			    // if the View has a ListControl attached, its control world is notified of the scroll:
			    if (null != _lbView.ListControl && null != _lbView.ListControl.ControlWorld)
			    {
			        _lbView.ListControl.ControlWorld.BoundControlScrolled();
			    }
			}
        }
        /// <summary>
        /// Entering the bar cancels any split feedback in the view.
        /// </summary>
        private void _mouseEnterHandler(object sender, EventArgs e)
        {
            if(null != _lbView)
            {
                _lbView.DisplaySplit_Hide();
                _lbView.cancelMasterSplit();
            }
        }

        //--------------------------------------------------------------------------------------------
        // object/runtime methods:

        internal VScrollBar NativeScrollBar
        {
            // Exposes the control itself so the view can parent and place it.
            get { return _pVSB; }
        }

        public int Width
        { 
            get { return _pVSB.Width; }
            set
            { 
                // Negative widths throw; zero is allowed.
                if (0 > value) throw new System.ArgumentOutOfRangeException(C1Localizer.GetString("Value greater than or equal to zero is valid."));
                _pVSB.Width = value;
                // Only a shown bar affects layout, so the horizontal bar is resynchronised only
                // then.
                if (Visible)
                {
                    _lbView.ResynchHScrollBar();
                    _lbView.IS_ARecalcHEVSB();
                }
            }
        }
        /// <summary>
        /// No range check here, unlike Width.
        /// </summary>
        internal int BarHeight
        { 
            get { return _pVSB.Height; }
            set { _pVSB.Height = value; }
        }

        [DefaultValue(ScrollBarStyleEnum.Automatic)]
        public ScrollBarStyleEnum Style
        {
            get { return _style; }
            set 
            { 
                // Assigning the current style does not trigger a redraw.
                if (value != this.Style)
                {
                    _style = value;
                    _lbView.FlexGrid_Lists_RedrawStyleChange();
                }
            }
        }
        internal bool Visible
        {
            get { return _pVSB.Visible; }
			// Setting Visible also records the request, keeping VisibleRequested in step.
			set { _pVSB.Visible = value; _show = value; }
        }

		/// <summary>
		/// Writes only the request, leaving the control's visibility unchanged.
		/// </summary>
		internal bool VisibleRequested
		{
			get { return _show; }
			set { _show = value; }
		}
        internal Point BarLocation
        {
            get { return _pVSB.Location; }
            set { _pVSB.Location = value; }    
        }
        internal int RangeMaximum
        {
            get { return _pVSB.Maximum; }
            set { if (0 <= value) _pVSB.Maximum = value; }    
        }
        internal int RangeMinimum
        {
            get { return _pVSB.Minimum; }
            set { if (0 <= value) _pVSB.Minimum = value; }    
        }
        internal int LargeStep
        {
            get { return _pVSB.LargeChange; }
            // Negative values are ignored here because ScrollBar's LargeChange and SmallChange
            // setters throw on them.
            set { if (0 <= value) _pVSB.LargeChange = value; }    
        }
        internal int SmallStep
        {
            get { return _pVSB.SmallChange; }
            set { if (0 <= value) _pVSB.SmallChange = value; }    
        }
        internal int Position
        {
            get { return _pVSB.Value; }
            set 
            { 
                if (0 <= value)
                {
                    // ScrollBar throws ArgumentOutOfRangeException if the value lies outside
                    // Minimum..Maximum, so the range must be set first.
                    _pVSB.Value = value;
                    // A programmatic Value change does not raise Scroll, so the control world is
                    // notified here by hand.
                    if (null != _lbView.ListControl && null != _lbView.ListControl.ControlWorld)
                    {
                        _lbView.ListControl.ControlWorld.BoundControlScrolled();
                    }

                }
            }    
        }

        //--------------------------------------------------------------------------------------------
        // ToString override for the Object:
        //
        
        public override string ToString() { return "Vertical ScrollBar"; }
    }

}
