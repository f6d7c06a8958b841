/*
 * Turns the list of visual elements that one data object spans into chunks and lane assignments.
 * AddCoveredElements fills CoveredElements with CoveredElement instances taken from the pane's
 * shared collection, so lane state set here is seen by every cover element over the same visual.
 * BuildChunks then splits that ordered list into CoverElementChunk runs, AdjustLanes pads lane
 * counts to a common size, and AssignLanes gives all chunks one lane.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using C1.MisaVia;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.Schedule
{
    /// <summary>
    /// A cover element is responsible for the concrete appointment look and feel inside the calendar pane.
    /// </summary>
    public class CoverElement : DependencyObject
    {
        #region Private data

        /// <summary>
        /// Key under which CoverElementCollection stores this element; the constructor rejects
        /// null.
        /// </summary>
        private readonly object _dataObject;
        private readonly CoverElementChunkCollection _chunks;
        private readonly CoveredElementsCollection _coveredElements;

        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="CoverElement"/> class.
        /// </summary>
        /// <param name="dataObject">The data object.</param>
        public CoverElement(object dataObject)
        {
            if (dataObject == null)
                throw new ArgumentNullException("dataObject");
            _dataObject = dataObject;
            _chunks = new CoverElementChunkCollection(this);
            _coveredElements = new CoveredElementsCollection();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the data object that this cover element belongs to.
        /// It is usually an <see cref="C1.MisaVia.Appointment"/> object
        /// </summary>
        /// <value>
        /// The data object.
        /// </value>
        public object DataObject
        {
            get { return _dataObject; }
        }

        /// <summary>
        /// Gets the chunks collection.
        /// </summary>
        /// <value>
        /// The chunks.
        /// </value>
        public CoverElementChunkCollection Chunks
        {
            get { return _chunks; }
        }

        /// <summary>
        /// Gets the covered elements collection.
        /// </summary>
        /// <value>
        /// The covered elements.
        /// </value>
        public CoveredElementsCollection CoveredElements
        {
            get
            {
                return _coveredElements;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Keeps only elements the pane accepts. A null list adds nothing, while an element listed
        /// twice or already covered makes KeyedCollection.Add throw ArgumentException.
        /// </summary>
        internal void AddCoveredElements(ICoverElementsPane pane, IList<FrameworkElement> coveredElements)
        {
            if (coveredElements != null)
            {
                for (int i = coveredElements.Count, j = 0; j < i; j++)
                {
                    var e = coveredElements[j];
                    if (pane.IsPaneElement(e))
                    {
                        var existedCoveredElements = pane.CoveredElements;
                        // The first sight of a visual creates the pane-wide CoveredElement, which
                        // later cover elements reuse.
                        if (!existedCoveredElements.Contains(e))
                        {
                            existedCoveredElements.Add(new CoveredElement(e));
                        }
                        CoveredElements.Add(existedCoveredElements[e]);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds Chunks from CoveredElements in stored order, starting a new chunk where
        /// orientation breaks. For A, B, C where A to B is horizontal and B to C has no vector
        /// orientation, the result is [A, B] and [C].
        /// </summary>
        internal void BuildChunks(CoverElementsPane pane)
        {
            Chunks.Clear();
            CoverElementChunk chunk = null;
            FrameworkElement topParent = null;
            System.Windows.Vector prevPos = new System.Windows.Vector();
            Orientation? prevO = null;

            for (int i = CoveredElements.Count, j = 0; j < i; j++)
            {
                if (chunk == null)
                {
                    chunk = new CoverElementChunk();
                    Chunks.Add(chunk);
                }

                var e = CoveredElements[j].Owner;
                var pos = pane.GetStartRefPoint(e);
                var v = new System.Windows.Vector(pos.X, pos.Y);
                bool resetChunk = false;
                Orientation? o;

                if (topParent != null)
                {
                    var d = System.Windows.Vector.Subtract(v, prevPos);
                    var po = CoverElementsPane.GetOrientation(e) as Orientation?;
                    Orientation? expected = null;
                    // A null declared orientation on either side adopts the other without a break,
                    // while two different set values break the chunk.
                    if (prevO != po || !(prevO.HasValue == po.HasValue))
                    {
                        if (!prevO.HasValue)
                        {
                            expected = po;
                            resetChunk = false;
                        }
                        else
                        {
                            resetChunk = po.HasValue;
                            expected = prevO;
                        }
                    }
                    else
                    {
                        resetChunk = false;
                        expected = prevO;
                    }

                    // The measured direction from the previous start point breaks the chunk if it
                    // is null or differs from a known expected value.
                    var vo = pane.GetVectorOrientation(d);
                    if (!resetChunk)
                    {
                        resetChunk = !vo.HasValue || (vo != expected && expected.HasValue); // different orientation between elements
                    }
                    o = vo;
                }
                else
                {
                    o = CoverElementsPane.GetOrientation(e) as Orientation?;
                }

                if (!resetChunk)
                {
                    chunk.CoveredElements.Add(CoveredElements[e]);
                    // Each placement appends one lane slot to the shared CoveredElement.
                    CoveredElements[e].AddLane();
                    topParent = e;
                    prevPos = v;
                    prevO = o;
                    // Overwritten on each placement, so a chunk ends with the direction measured
                    // to its last element, or the declared one if it holds one element.
                    chunk.Orientation = o;
                }

                // Bounds run from the first element's start point to the last element's end point.
                if (resetChunk || j == i - 1) // OR Last element in collection
                {
                    // postprocess
                    var t = pane.GetStartRefPoint(chunk.CoveredElements[0].Owner);
                    var b = pane.GetEndRefPoint(chunk.CoveredElements[chunk.CoveredElements.Count - 1].Owner);
                    chunk.TunnelBoundRect = new Windows.Foundation.Rect(t, b);

                    // Runs only once the chunk's CoveredElements are complete.
                    chunk.InitUIandData(DataObject, pane);
                    if (resetChunk)
                    {
                        chunk = null;
                        topParent = null;
                        // Re-reads the breaking element as the first of a new chunk; with
                        // topParent null it cannot break again, so the loop still advances. A
                        // break on the last element is finalised in that repeated pass.
                        j--;
                    }
                }
            }
        }

        /// <summary>
        /// Pads every covered element to the largest lane count: counts 2 and 4 give AddLane(3),
        /// which adds keys 2 and 3 to the first. With no elements TotalLanes is -1 and nothing
        /// changes.
        /// </summary>
        internal void AdjustLanes()
        {
            int totalLanes = CoveredElements.TotalLanes;

            if (totalLanes > 0)
            {
                int itemsCount = CoveredElements.Count;
                totalLanes--;
                for (int i = 0; i < itemsCount; i++)
                {
                    CoveredElements[i].AddLane(totalLanes);
                }
            }
        }

        /// <summary>
        /// One lane, found free on all covered elements and marked busy on them, is shared by every
        /// chunk.
        /// </summary>
        internal void AssignLanes()
        {
            var lane = CoveredElements.GetFreeLane();
            for (int i = Chunks.Count, j = 0; j < i; j++)
            {
                Chunks[j].Lane = lane;
            }
        }

        #endregion
    }
}
