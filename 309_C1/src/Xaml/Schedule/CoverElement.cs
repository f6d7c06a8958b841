using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
  /// <summary>
  /// Represents an appointment or event for which UI will be created.
  /// </summary>
  /// <remarks>
  /// This element is used internally.
  /// </remarks>
  public class CoverElement : DependencyObject
  {
    private readonly object _dataObject;
    private readonly CoverElementChunkCollection _chunks;
    private readonly CoveredElementsCollection _coveredElements;

    /// <summary>
    /// Initializes a new instance of the <see cref="CoverElement"/> class.
    /// </summary>
    /// <param name="dataObject">An appointment or event for which UI will be created.</param>
    public CoverElement(object dataObject)
    {
      if (dataObject == null)
        throw new ArgumentNullException("dataObject");

      _dataObject = dataObject;
      _chunks = new CoverElementChunkCollection(this);
      _coveredElements = new CoveredElementsCollection();
    }

    /// <summary>
    /// Gets the appointment or event that the cover element owns.
    /// </summary>
    public object DataObject { get { return _dataObject; } }

    /// <summary>
    /// Gets the chunks of the cover element.
    /// </summary>
    public CoverElementChunkCollection Chunks { get { return _chunks; } }

    /// <summary>
    /// Gets the covered by the cover element elements.
    /// </summary>
    public CoveredElementsCollection CoveredElements { get { return _coveredElements; } }

    /// <summary>
    /// Initializes a new instance of the <see cref="CoveredElement"/> class.
    /// </summary>
    /// <param name="owner">The owner of a created instance.</param>
    protected virtual CoveredElement GetCoveredElement(FrameworkElement owner)
    {
      return new CoveredElement(owner);
    }

    /// <summary>
    /// Covered elements are shared across the pane through pane.CoveredElements, so several cover
    /// elements that sit over the same host reuse one CoveredElement and its lane bookkeeping.
    /// </summary>
    internal void AddCoveredElements(ICoverElementsPane pane, IList<FrameworkElement> coveredElements)
    {
      if (coveredElements != null)
      {
        int count = coveredElements.Count;

        CoveredElementsCollection others = pane.CoveredElements;
        for (int i = 0; i < count; i++)
        {
          FrameworkElement owner = coveredElements[i];
          if (pane.IsPaneElement(owner))
          {
            if (!others.Contains(owner))
            {
              others.Add(GetCoveredElement(owner));
            }
            _coveredElements.Add(others[owner]);
          }
        }
      }
    }

    /// <summary>
    /// Groups consecutive covered elements into chunks that run in one direction. A break in
    /// direction closes the current chunk and starts a new one with the same element.
    /// </summary>
    internal void BuildChunks(CoverElementsPane pane)
    {
      Chunks.Clear();

      CoverElementChunk chunk = null;
      FrameworkElement lastElement = null;
      Vector lastStart = new Vector();
      Orientation? lastOrientation = null;
      int count = CoveredElements.Count;

      for (int i = 0; i < count; i++)
      {
        if (chunk == null)
        {
          chunk = new CoverElementChunk();
          Chunks.Add(chunk);
        }

        FrameworkElement element = CoveredElements[i].Owner;
        Point p = pane.GetStartRefPoint(element);
        Vector start = new Vector(p.X, p.Y);
        Orientation? elementOrientation = CoverElementsPane.GetOrientation(element) as Orientation?;

        bool combine = false;
        Orientation? vectorOrientation;
        if (lastElement == null)
        {
          vectorOrientation = elementOrientation;
        }
        else
        {
          Vector diff = Vector.Subtract(start, lastStart);
          Orientation? newOrientation = elementOrientation;
          Orientation? oldOrientation = lastOrientation;
          // A change in the elements' own orientation forces a split, except when the new element
          // has no orientation.
          if (oldOrientation != elementOrientation)
          {
            combine = elementOrientation.HasValue;
            newOrientation = lastOrientation;
          }
          vectorOrientation = pane.GetVectorOrientation(diff);
          if (!combine)
          {
            if (vectorOrientation.HasValue)
            {
              // A step that runs against the established orientation forces a split. A step with
              // no direction always forces one.
              combine = vectorOrientation != newOrientation && newOrientation.HasValue;
            }
            else
            {
              combine = true;
            }
          }
        }

        if (!combine)
        {
          chunk.CoveredElements.Add(CoveredElements[element]);
          lastElement = element;
          lastStart = start;
          lastOrientation = vectorOrientation;

          chunk.Orientation = vectorOrientation;
        }

        if (combine || i == count - 1)
        {
          SetChunkTunnelBoundRect(pane, chunk);

          chunk.InitUIandData(DataObject, pane);

          if (combine)
          {
            chunk = null;
            lastElement = null;
            // The element that caused the split is processed again as the first element of a fresh
            // chunk.
            i--;
          }
        }
      }
    }

    /// <summary>
    /// Sets tunnel bound rectangle to chunk.
    /// </summary>
    /// <param name="pane">Any body in parent tree end before new ascendant appears.</param>
    /// <param name="chunk">The tree which has got no new ascendant</param>
    protected internal virtual void SetChunkTunnelBoundRect(CoverElementsPane pane, CoverElementChunk chunk)
    {
      CoveredElementsCollection col = chunk.CoveredElements;

      // The chunk's bound runs from the first element's start point to the last element's end
      // point, so the elements must be in order.
      Point start = pane.GetStartRefPoint(col[0].Owner);
      Point end = pane.GetEndRefPoint(col[col.Count - 1].Owner);
      chunk.TunnelBoundRect = new Rect(start, end);
    }

    /// <summary>
    /// Pads every covered element up to the largest lane count among them, so all of them report
    /// the same number of lanes.
    /// </summary>
    internal void AdjustLanes()
    {
      int totalLanes = CoveredElements.TotalLanes;
      if (totalLanes > 0)
      {
        int count = CoveredElements.Count;
        totalLanes--;
        for (int i = 0; i < count; i++)
        {
          CoveredElements[i].AddLane(totalLanes);
        }
      }
    }

    /// <summary>
    /// One lane is chosen for the whole cover element, so all of its chunks stay in the same lane.
    /// </summary>
    internal void AssignLanes(CoverElementCollection coverElementCollection)
    {
      int lane = CoveredElements.GetFreeLane(this, coverElementCollection);

      for (int i = 0, count = Chunks.Count; i < count; i++)
      {
        Chunks[i].Lane = lane;
      }
    }
  }
}
