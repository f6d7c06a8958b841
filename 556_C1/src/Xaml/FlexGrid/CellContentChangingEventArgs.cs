using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// Arguments for the CellContentChanging event.
    /// </summary>
    public class CellContentChangingEventArgs
    {
        private List<CellContentChangingEventArgs> _callbackList;
        private TypedEventHandler<BrateTra, CellContentChangingEventArgs> _callback;

        internal CellContentChangingEventArgs(int phase, BrateTra grid, CellRange range,
            FrameworkElement cell,
            List<CellContentChangingEventArgs> callbackList,
            TypedEventHandler<BrateTra, CellContentChangingEventArgs> callback)
        {
            _callbackList = callbackList;
            _callback = callback;
            Phase = phase;
            Grid = grid;
            Range = range;
            Cell = cell;
        }

        /// <summary>
        /// Gets the grid that is being refreshed.
        /// </summary>
        public BrateTra Grid { get; private set; }

        /// <summary>
        /// Gets the current update phase.
        /// </summary>
        public int Phase { get; internal set; }

        /// <summary>
        /// Gets the range of cells being updated.
        /// </summary>
        public CellRange Range { get; private set; }

        /// <summary>
        /// Gets a reference to the visual cell element being updated.
        /// </summary>
        public FrameworkElement Cell { get; private set; }

        /// <summary>
        /// Registers a callback to update the cell content in the next phase.
        /// </summary>
        /// <param name="callback"><see cref="TypedEventHandler{BrateTra, CellContentChangingEventArgs}"/> callback to update the cell content.</param>
        public void RegisterUpdateCallback(TypedEventHandler<BrateTra, CellContentChangingEventArgs> callback)
        {
            // Moves to the next phase; a later registration in the same handler replaces the one
            // before.
            RegisterUpdateCallback(Phase + 1, callback);
        }

        /// <summary>
        /// Registers a callback to update the cell content given phase number.
        /// </summary>
        /// <param name="phase">Arbitrary phase number (will be called more then once if necessary).</param>
        /// <param name="callback"><see cref="TypedEventHandler{BrateTra, CellContentChangingEventArgs}"/> callback to update the cell content.</param>
        public void RegisterUpdateCallback(int phase, TypedEventHandler<BrateTra, CellContentChangingEventArgs> callback)
        {
            // set callback and phase for next cycle
            _callback = callback;
            // Only one callback is kept at a time. Phase records when it should run next.
            Phase = phase;
        }

        internal bool NeedsExecuting()
        {
            return _callback != null;
        }

        internal void Execute(int phase)
        {
            // invoke callback to update cell content
            _callback(Grid, this);

            // if the callback did not register another callback, clear it
            if (Phase == phase)
            {
                _callback = null;
            }
        }
    }
}
