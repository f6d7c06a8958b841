using System;
using System.ComponentModel;
using System.Drawing;
using C1.Util.Localization;
using C1.Win.C1List;
using C1.Win.C1List.ListBase;


namespace C1.Win.C1List.Util
{
	/// <summary>
	/// HBar implements the abstraction of an horizontal scroll bar.
	/// </summary>
	[
	TypeConverter(typeof(GenericTypeConverter)),
	]	
	public class HBar : IDisposable
	{	
		#region fields
		C1.Win.C1List.ListBase.View ownerView = null;
		ScrollBarStyleEnum valueStyle = ScrollBarStyleEnum.Automatic;
		bool displayed = false;
		#endregion

        bool disposed = false;
		System.Windows.Forms.HScrollBar scroll = null;
		#region object model
		#region constructors
		/// <summary>
		/// Creates a new instance of the HBar class
		/// </summary>
		/// <param name="owner">Owner of this ScrollBar.</param>
		public HBar(C1.Win.C1List.ListBase.View owner)
		{
			this.ownerView = owner;
			scroll = new System.Windows.Forms.HScrollBar();
			// Starts at a zero range. The setters below accept only positive values, so setting
			// either bound back to 0 is ignored.
			this.scroll.Minimum = this.scroll.Maximum = 0;		
			this.scroll.Scroll += new System.Windows.Forms.ScrollEventHandler(this.HBar_Scroll);
			this.scroll.MouseEnter += new EventHandler(this.scroll_MouseEnter);
		}
		#endregion

		#region IDispose

		/// <summary>
		/// Does not call GC.SuppressFinalize; the class has no finalizer.
		/// </summary>
		void IDisposable.Dispose() 
		{
			Dispose(true);
		}

		public virtual void Dispose(bool disposing)
		{
			if(!this.disposed)
			{		
				if(disposing)
				{
					// unhook event and dispose object
					this.scroll.Scroll -= new System.Windows.Forms.ScrollEventHandler(this.HBar_Scroll);
					this.scroll.MouseEnter -= new EventHandler(this.scroll_MouseEnter);
					this.scroll.Dispose();
				}
				this.disposed = true;
			}
		}
		#endregion

		#region private
		/// <summary>
		/// Handles the Scroll event and passes it to the owner view.
		/// </summary>
		/// <param name="sender">Object that generated the Scroll event.</param>
		/// <param name="e">Event data with information about the scroll operation.</param>
		private void HBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
		{
			if(this.ownerView != null)
				this.ownerView.OnInternalHScroll(e);
		}

        private void scroll_MouseEnter(object sender, EventArgs e)
		{
			if(this.ownerView != null)
			{
				// Cancels and ends any pending batched update on the view before the user
				// interacts with the bar.
				this.ownerView.CancelUpdate();			
				this.ownerView.EndUpdate();
			}
		}
		#endregion

		#region internal
		internal System.Windows.Forms.HScrollBar ScrollBarControl
		{
			get
			{
				return scroll;
			}
		}
		#endregion

		#region public
		/// <summary>
		/// Gets or sets the height of the HBar control.
		/// </summary>
		public int Height 
		{
			get
			{
				return this.scroll.Height;
			}
			set
			{
				if(value < 0)
					throw new ArgumentOutOfRangeException(C1Localizer.GetString("Value greater than or equal to zero is valid."));
				this.scroll.Height = value;
				// Only a visible bar changes the view layout, so resizing a hidden bar skips the
				// relayout.
				if(this.IsVisible)
				{
					this.ownerView.SizeChanged();
					this.ownerView.ResetVScrollBars();
				}
			}
		}

		internal int ScrollBarWidth
		{
			get
			{
				return this.scroll.Width;
			}
			set
			{
				this.scroll.Width = value;
			}
		}		

		/// <summary>
		/// Gets or sets the style of a scroll bar.
		/// </summary>
		[DefaultValue(ScrollBarStyleEnum.Automatic)]
		public ScrollBarStyleEnum Style
		{
			get 
			{
				return this.valueStyle;			
			}
			set 
			{			
				if(value != this.Style)
				{			
					this.valueStyle = value;
					// A style change rebuilds the design columns, and setting the same value again
					// does nothing. ownerView must not be null here.
					this.ownerView.RebuildGridDesignColumns();
				}
			}
		}
		
		internal bool IsVisible
		{
			get
			{
				return this.scroll.Visible;
			}
			set
			{
				// Keeps displayed in step with Visible. VisibleFlag can set displayed alone,
				// without touching the control.
				this.scroll.Visible = value;
				this.displayed = value;
			}
		}		

		internal bool VisibleFlag
		{
			get
			{
				return this.displayed;
			}
			set
			{
				this.displayed = value;
			}
		}		

		internal System.Drawing.Point Location
		{
			get
			{
				return this.scroll.Location;
			}
			set
			{
				this.scroll.Location = value;
			}
		}

		internal int Maximum
		{
			get
			{
				return this.scroll.Maximum;
			}
			set
			{
				// Zero and negative values are ignored silently rather than rejected.
				if(value > 0)
					this.scroll.Maximum = value;
			}
		}

		internal int Minimum
		{
			get
			{
				return this.scroll.Minimum;
			}
			set
			{
				if(value > 0)
					this.scroll.Minimum = value;
			}
		}

		internal int LargeChange
		{
			get
			{
				return this.scroll.LargeChange;
			}
			set
			{
				if(value > 0)
					this.scroll.LargeChange = value;
			}
		}			

		internal int SmallChange
		{
			get
			{
				return this.scroll.SmallChange;
			}
			set
			{
				if(value > 0)
					this.scroll.SmallChange = value;
			}
		}

		internal int Value
		{
			get
			{
				return this.scroll.Value;
			}
			set
			{
				// Value is checked only against negatives. A value outside Minimum..Maximum still
				// reaches HScrollBar, which throws.
				if(value >= 0)
					this.scroll.Value = value;
			}
		}
		#endregion

		#endregion

		#region overrides
		/// <summary>
		/// Returns the class name
		/// </summary>
		/// <returns>The class name</returns>
		public override string ToString()		
		{
			return "Horizontal ScrollBar";
		}
		#endregion
	}
	
}
