// In no part: what 519's DocumentHandler asks of 018's C1MultiDocument while an item whose pages were generated
// before (a stored document) takes part in a generation: the multi-document's progress (SerializationProgress, a
// C1MultiDocumentSerializationProgress whose Stage.Complete is the point the current item's stage ends at: the
// handler reports it, its pages being ready) and ReservePages (the item's pages counted into the multi-document's
// page count without being generated, so that the next item starts after them: 018's first pass reads the next
// item's first page index back from that count); SerializerBase.Loader (the load or save a serializer works for:
// the handler's progress event scales the serializer's progress into the load's part of the multi-document's).
// Written from those callers.
using System;

namespace C1.FenleVel
{
    /// <summary>The multi-document's progress as its items are generated, loaded or saved.</summary>
    public class C1MultiDocumentSerializationProgress
    {
        private readonly C1MultiDocument _owner;

        internal C1MultiDocumentSerializationProgress(C1MultiDocument owner)
        {
            _owner = owner;
        }

        /// <summary>The stage the multi-document is in: the range of progress of the item being generated.</summary>
        public ProgressStage Stage
        {
            get
            {
                GenerateData data = _owner.GenerateData;
                return new ProgressStage(data != null ? data.ProgressRange : ProgressRange.Empty);
            }
        }

        /// <summary>One stage of the multi-document's progress.</summary>
        public struct ProgressStage
        {
            private readonly ProgressRange _range;

            internal ProgressStage(ProgressRange range)
            {
                _range = range;
            }

            /// <summary>The multi-document's progress (0 to 1) once the stage is done; -1 (not known) outside a
            /// generation.</summary>
            public double Complete
            {
                get { return _range.IsEmpty ? -1 : _range.ScaleComplete(1); }
            }
        }
    }

    public partial class C1MultiDocument
    {
        private C1MultiDocumentSerializationProgress _serializationProgress;

        /// <summary>The multi-document's progress, as the item handlers report it.</summary>
        internal C1MultiDocumentSerializationProgress SerializationProgress
        {
            get
            {
                if (_serializationProgress == null)
                    _serializationProgress = new C1MultiDocumentSerializationProgress(this);
                return _serializationProgress;
            }
        }

        /// <summary>Counts <paramref name="count"/> pages from <paramref name="firstPageIndex"/> as the multi-document's
        /// own without generating them (an item whose pages stand already).</summary>
        internal void ReservePages(int firstPageIndex, int count)
        {
            if (firstPageIndex < 0)
                throw new ArgumentOutOfRangeException("firstPageIndex");
            if (count < 0)
                throw new ArgumentOutOfRangeException("count");
            PageCount = Math.Max(PageCount, firstPageIndex + count);
        }
    }

    public abstract partial class SerializerBase
    {
        private DocumentLoader _loader;

        /// <summary>The item handler's load or save this serializer works for (its progress is reported into the
        /// part of the multi-document's progress the loader covers), or null.</summary>
        internal DocumentLoader Loader
        {
            get { return _loader; }
            set { _loader = value; }
        }
    }
}
