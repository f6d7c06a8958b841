// Written from their callers (in no part): the contracts between the cover panes that draw the
// appointments over a view (CoverElementsPane), the host that feeds them (MisaViarViewModel) and
// the control that holds both (MisaViar). Only the members their callers use.
using System.Collections;
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Input;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// What a pointer does to a cover element chunk: nothing, moves it, or resizes its start or end.
    /// </summary>
    public enum CoverPaneChunkActionEnum
    {
        None,
        Move,
        ResizeBeginning,
        ResizeEnding,
    }

    /// <summary>
    /// A pane of cover elements: each data object drawn as chunks over the elements it covers.
    /// </summary>
    public interface ICoverElementsPane
    {
        CoveredElementsCollection CoveredElements { get; }
        string PaneName { get; }
        object ContentKind { get; }
        object Owner { get; set; }
        UIElement CoordinatesRoot { get; }
        bool IsDirty { get; set; }
        List<FrameworkElement> HostElementsList { get; }
        void SetData(IList<KeyValuePair<object, IList<FrameworkElement>>> data);
        void UpdateObjectUI(object dataObject, IList<FrameworkElement> coveredElements);
        IList GetChunksDataContexts();
        void ContinueDataObjectAction(object dataObject, ICoverElementsPane oldPane, ICoverElementsPane newPane, Pointer pointer);
        void FinishDataObjectAction();
        void CancelDataObjectAction();
        bool IsPaneElement(FrameworkElement element);
        void UpdateHostElements();
    }

    /// <summary>
    /// The host of cover panes: registers them, gives each chunk its data context and template, and
    /// carries out the moves and resizes the panes report.
    /// </summary>
    public interface ICoverPaneHost
    {
        void Register(ICoverElementsPane pane);
        void Unregister(ICoverElementsPane pane);
        IList<ICoverElementsPane> GetRegisteredPanes();
        object GetChunkDataContext(ICoverElementsPane pane, object baseDataObject, ICollection<FrameworkElement> coveredElements);
        DataTemplate GetChunkDataTemplate(CoverElementChunk chunk);
        DataTemplate GetChunkDataTemplate(ICoverElementsPane pane, CoverElementChunk chunk);
        void RequestRefresh(ICoverElementsPane pane);
        void ProcessDataObjectAction(ICoverElementsPane pane, object dataObject, CoverPaneChunkActionEnum action,
            Point newPoint, bool finishAction, Pointer pointer);
        bool IsValidDragPoint(Point point, ICoverElementsPane pane, CoverPaneChunkActionEnum action);
        void CancelDataObjectAction(object dataObject);
        bool CheckForExternalDragging(PointerRoutedEventArgs e, object dataObject);
    }

    /// <summary>
    /// The control that holds cover panes: gives its default host.
    /// </summary>
    public interface ICoverPaneHostControl
    {
        ICoverPaneHost GetDefaultHost();
    }
}
