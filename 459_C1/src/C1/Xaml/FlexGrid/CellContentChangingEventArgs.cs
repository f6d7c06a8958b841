using System;
using System.Collections.Generic;
using Windows.UI.Xaml;

namespace C1.Xaml.FlexGrid 
{
#region ** CellContentChangingEventArgs

	/// <summary>
	/// Provides data for the <see cref="BrateTra.CellContentChanging"/> event.
	/// </summary>
	/// <remarks>
	/// When the value of the <see cref="Phase"/> property is set to a number higher than the current value, 
	/// the <see cref="BrateTra"/> raises the <see cref="BrateTra.CellContentChanging"/> event again to give you 
	/// the opportunity to update the cell content at a later time.
	/// </remarks>
	public class CellContentChangingEventArgs
	{
        /// <summary>
        /// This list is stored but is not used anywhere in this class.
        /// </summary>
        List<CellContentChangingEventArgs> _callbackList;
        Windows.Foundation.TypedEventHandler<BrateTra, CellContentChangingEventArgs> _callback;

		/// <summary>
		/// Initializes a new instance of a <see cref="CellContentChangingEventArgs"/> object. 
		/// </summary>
		/// <param name="phase">The current virtualization phase.</param>
		/// <param name="grid">The <see cref="BrateTra"/> object being populated.</param>
		/// <param name="range">Range of cells being read.</param>
		/// <param name="cell">Cell element being modified.</param>
        /// <param name="callbackList">List of callbacks waiting to be invoked.</param>
		/// <param name="callback">Current callback function.</param>
		internal CellContentChangingEventArgs(int phase, BrateTra grid, CellRange range, FrameworkElement cell,
        List<CellContentChangingEventArgs> callbackList, Windows.Foundation.TypedEventHandler<BrateTra, CellContentChangingEventArgs> callback)
		{
            _callbackList = callbackList;
            _callback = callback;
			Phase = phase;
			Grid = grid;
			Range = range;
			Cell = cell;
		}

        /// <summary>
        /// Gets the <see cref="BrateTra"/> object being populated.
        /// </summary>
        public BrateTra Grid { get; private set; }

		/// <summary>
		/// Gets the current virtualization phase.
		/// </summary>
		public int Phase { get; internal set; }

		/// <summary>
		/// Gets the range of cells being read.
		/// </summary>
		public CellRange Range { get; private set; }

		/// <summary>
		/// Gets the cell element being modified.
		/// </summary>
        public FrameworkElement Cell { get; private set; }

        /// <summary>
        /// Registers a callback function for the current phase.
        /// </summary>
        /// <param name="callback">Callback function to register.</param>
        public void RegisterUpdateCallback(Windows.Foundation.TypedEventHandler<BrateTra, CellContentChangingEventArgs> callback)
        {
            // With no phase given, the callback runs in the next phase.
            RegisterUpdateCallback(Phase + 1, callback);
        }

        /// <summary>
        /// Registers a callback function for a future phase.
        /// </summary>
        /// <param name="phase">Phase for which to register the callback.</param>
        /// <param name="callback">Callback function to register.</param>
        public void RegisterUpdateCallback(int phase, Windows.Foundation.TypedEventHandler<BrateTra, CellContentChangingEventArgs> callback)
        {
            // Only one callback is kept; registering again replaces the earlier callback and its
            // phase.
            _callback = callback;
            Phase = phase;
        }

        internal bool NeedsExecuting()
        {
            return _callback != null;
        }

        internal void Execute(int phase)
        {
            _callback(Grid, this);
            // If the callback registered again for a later phase, Phase has changed and the new
            // callback is kept; otherwise it is cleared so it runs only once.
            if (Phase == phase)
            {
                _callback = null;
            }
        }

    }
#endregion
}
