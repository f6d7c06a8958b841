// Written from their callers (in no part): the pane's constructor, which sets up the collections that
// its read-only fields name, and its attachment to the host (MisaViar's view model, an ICoverPaneHost)
// on template and load, and detachment on unload. The pane built is 309_C1's later copy, whose load
// handler is `al`; ClearCoveredElementsCache, which it calls but lacks, is joined from 566_C1's copy.
using System.Collections.Generic;
using Windows.UI.Xaml;

namespace C1.Xaml.Schedule
{
    public partial class CoverElementsPane
    {
        /// <summary>
        /// Initializes a new pane: no cover elements yet, fixed lanes, chunks broken at 10 degrees.
        /// </summary>
        public CoverElementsPane()
        {
            DefaultStyleKey = typeof(CoverElementsPane);
            _dataCoverElements = new CoverElementCollection(this);
            _overflowElementsCache = new Dictionary<FrameworkElement, FrameworkElement>();
            _coveredElements = new CoveredElementsCollection();
            _hostElementsList = new List<FrameworkElement>();
            _chunkBreakingAngle = 10d;
            _sizingType = SizingType.Fixed;
            Loaded += al;
            Unloaded += CoverElementsPane_Unloaded;
        }

        /// <summary>
        /// Registers the pane with the host found from its place in the tree (once); the host then feeds it.
        /// </summary>
        private void AttachToHost()
        {
            var host = GetHost();
            if (host == null || host == _host)
                return;
            if (_host != null)
                _host.Unregister(this);
            _host = host;
            _isDirty = true;
            _host.Register(this);
        }

        /// <summary>
        /// Leaves the host and drops what the pane held of its elements.
        /// </summary>
        private void CoverElementsPane_Unloaded(object sender, RoutedEventArgs e)
        {
            var host = _host;
            _host = null;
            if (host != null)
                host.Unregister(this);
            ClearCoveredElementsCache();
            _hostElementsList.Clear();
            _isDirty = true;
        }

        /// <summary>
        /// Stops listening to the covered elements' sizes and forgets them (joined from 566_C1's copy of the pane).
        /// </summary>
        private void ClearCoveredElementsCache()
        {
            for (var i = _coveredElements.Count; i-- > 0;)
            {
                _coveredElements[i].Owner.SizeChanged -= this.el_SizeChanged;
            }
            _coveredElements.Clear();
        }
    }
}
