using System;
using System.Collections;
using System.Threading;
using System.Threading.Tasks;

namespace C1.DataCollection
{
    /// <summary>
    /// Editable data collection
    /// </summary>
    public class C1EditableDataCollection<T> : C1WrapDataCollection<T> where T : class
    {
        private C1InsertionsDataCollection<T>? _insertions;

        private C1ReplacementsDataCollection<T>? _replacements;

        private C1RemovalsDataCollection<T>? _removals;

        /// <summary>
        /// Creates an instance of <see cref="C1EditableDataCollection{T}"/>.
        /// </summary>
        protected C1EditableDataCollection()
        {
        }

        /// <summary>
        /// Creatts an instance of <see cref="C1EditableDataCollection{T}"/> with specified <paramref name="source"/>.
        /// </summary>
        /// <param name="source">The source collection.</param>
        public C1EditableDataCollection(IEnumerable source) : base(source)
        {
            WrapSource(source);
        }

        /// <summary>
        /// Gets or sets the source collection.
        /// </summary>
        protected override System.Collections.Generic.IReadOnlyList<T>? Source
        {
            get => base.Source;
            set => WrapSource(value);
        }

        /// <summary>
        /// Builds the layers innermost first, each wrapping the one before: removals over the
        /// source, replacements over removals, insertions over replacements. Each assignment to
        /// Source builds a fresh chain, and the previous layers are no longer referenced here.
        /// </summary>
        private void WrapSource(IEnumerable source)
        {
            _removals = new C1RemovalsDataCollection<T>(source);
            _replacements = new C1ReplacementsDataCollection<T>(_removals);
            _insertions = new C1InsertionsDataCollection<T>(_replacements);
            // The base class sees only the outermost layer, so what it reads reflects all three
            // layers of edits.
            base.Source = _insertions;
        }

        /// <summary>
        /// Gets a value indicating whether any changes are pending for this instance.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                // The layers stay null after the protected constructor until Source is assigned;
                // then this reports no changes instead of throwing.
                if (_removals == null || _replacements == null || _insertions == null)
                {
                    return false;
                }

                return _insertions.HasChanges || _replacements.HasChanges || _removals.HasChanges;
            }
        }

        /// <summary>
        /// Commit any changes
        /// </summary>
        /// <param name="cancellationToken">The token to monitor for cancellation requests.</param>
        /// <returns>returns the asynchronous task that is completed when the changes are finished.</returns>
        /// <exception cref="InvalidOperationException">Source is not set.</exception>
        public async Task CommitChangesAsync(CancellationToken cancellationToken = default)
        {
            if (_removals == null || _replacements == null || _insertions == null)
            {
                throw new InvalidOperationException("The Source must be set before executing this method.");
            }

            // Commits start at the layer nearest the source and move outward. Each step is awaited
            // in turn, so a cancellation or failure stops the later layers while earlier ones stay
            // committed.
            await _removals.CommitChangesAsync(cancellationToken);
            await _replacements.CommitChangesAsync(cancellationToken);
            await _insertions.CommitChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Undo the changes made for this instance
        /// </summary>
        /// <param name="cancellationToken">The token to monitor for cancellation requests.</param>
        /// <returns>returns the asynchronous task that is completed when the changes are finished.</returns>
        /// <exception cref="InvalidOperationException">Source is not set.</exception>
        public async Task UndoChangesAsync(CancellationToken cancellationToken = default)
        {
            if (_removals == null || _replacements == null || _insertions == null)
            {
                throw new InvalidOperationException("The Source must be set before executing this method.");
            }

            // Undo runs in the reverse of the commit order, starting at the outermost layer.
            await _insertions.UndoChangesAsync(cancellationToken);
            await _replacements.UndoChangesAsync(cancellationToken);
            await _removals.UndoChangesAsync(cancellationToken);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _insertions?.Dispose();
                _replacements?.Dispose();
                _removals?.Dispose();
            }
        }
    }
}
