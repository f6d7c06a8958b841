// Written from its callers: the position transforms of the document's text generations. Each text change
// (C1TextElement.TextChange and its collection changes, C1Run's edits, split, join, group, ungroup) records one,
// and a C1TextPointer or a laid-out line fragment made in an older generation replays the chain of transforms
// (TextGeneration.Transform, then Next) to find where it stands now. They stand in no part.
// A position is the element's UniqueId and an offset: a child index, or a character index in a run. A transform
// is made before its change is applied, so it reads what it needs from the tree then. InsertBefore (true on a
// range's end) moves a position that sits exactly where content is inserted after that content.
// 373_C1 (UWP) links this file too: what differs there stands under WINDOWS_UWP.
using System.Collections.Generic;
using System.Linq;

#if WINDOWS_UWP
namespace C1.Xaml.RichTextBox.Documents
#else
namespace C1.WPF.RichTextBox.Documents
#endif
{
    internal abstract class TextTransform
    {
        /// <summary>The generation that this transform leads to.</summary>
        public TextGeneration Next;

        /// <summary>Maps a position of the generation before the change to the generation after it.</summary>
        public abstract void Transform(ref int uniqueId, ref int offset, bool insertBefore);
    }

    /// <summary><c>count</c> children or characters inserted at <c>index</c>.</summary>
    internal class InsertTransform : TextTransform
    {
        private readonly int _id, _index, _count;

        public InsertTransform(C1TextElement element, int index, int count)
        {
            _id = element.UniqueId;
            _index = index;
            _count = count;
        }

        public override void Transform(ref int uniqueId, ref int offset, bool insertBefore)
        {
            if (uniqueId == _id && (offset > _index || offset == _index && insertBefore))
                offset += _count;
        }
    }

    /// <summary><c>count</c> children removed at <c>start</c>; positions in them go to where they were.</summary>
    internal class RemoveTransform : TextTransform
    {
        private readonly int _id, _start, _count;
        private readonly HashSet<int> _removed;

        public RemoveTransform(C1TextElement element, int start, int count, IEnumerable<C1TextElement> removedElements)
        {
            _id = element.UniqueId;
            _start = start;
            _count = count;
            _removed = new HashSet<int>(removedElements.Select(e => e.UniqueId));
            _removed.Remove(_id);
        }

        public override void Transform(ref int uniqueId, ref int offset, bool insertBefore)
        {
            if (_removed.Contains(uniqueId))
            {
                uniqueId = _id;
                offset = _start;
            }
            else if (uniqueId == _id)
            {
                if (offset >= _start + _count)
                    offset -= _count;
                else if (offset > _start)
                    offset = _start;
            }
        }
    }

    /// <summary>The child at <c>index</c> replaced by another; positions in the old one go before the new one.</summary>
    internal class ReplaceTransform : TextTransform
    {
        private readonly int _id, _index;
        private readonly HashSet<int> _replaced;

        public ReplaceTransform(C1TextElement element, int index, IEnumerable<C1TextElement> replacedElements)
        {
            _id = element.UniqueId;
            _index = index;
            _replaced = new HashSet<int>(replacedElements.Select(e => e.UniqueId));
        }

        public override void Transform(ref int uniqueId, ref int offset, bool insertBefore)
        {
            if (_replaced.Contains(uniqueId))
            {
                uniqueId = _id;
                offset = _index;
            }
        }
    }

    /// <summary><c>count</c> characters removed from a run at <c>start</c>.</summary>
    internal class RunRemoveTransform : RemoveTransform
    {
        public RunRemoveTransform(C1Run run, int start, int count)
            : base(run, start, count, Enumerable.Empty<C1TextElement>())
        {
        }
    }

    /// <summary>A run's whole text replaced: a position at its old end goes to the new end, the others stay
    /// within the new text.</summary>
    internal class RunResetTransform : TextTransform
    {
        private readonly int _id, _oldLength, _newLength;

        public RunResetTransform(C1Run run, int newLength)
        {
            _id = run.UniqueId;
            _oldLength = run.Text.Length;
            _newLength = newLength;
        }

        public override void Transform(ref int uniqueId, ref int offset, bool insertBefore)
        {
            if (uniqueId != _id) return;
            offset = offset >= _oldLength && insertBefore ? _newLength : System.Math.Min(offset, _newLength);
        }
    }

    /// <summary>An element split at <c>offset</c>: what follows moves into the new sibling inserted after it.</summary>
    internal class SplitTransform : TextTransform
    {
        private readonly int _id, _newId, _parentId, _offset, _index;

        public SplitTransform(C1TextElement element, C1TextElement newElement, C1TextElement parent, int offset, int index)
        {
            _id = element.UniqueId;
            _newId = newElement.UniqueId;
            _parentId = parent.UniqueId;
            _offset = offset;
            _index = index;
        }

        public override void Transform(ref int uniqueId, ref int offset, bool insertBefore)
        {
            if (uniqueId == _id)
            {
                if (offset > _offset || offset == _offset && insertBefore)
                {
                    uniqueId = _newId;
                    offset -= _offset;
                }
            }
            else if (uniqueId == _parentId && offset > _index)
            {
                offset++;
            }
        }
    }

    /// <summary>The next sibling joined to an element that ended at <c>oldEnd</c>.</summary>
    internal class JoinTransform : TextTransform
    {
        private readonly int _id, _parentId, _siblingId, _oldEnd, _index;

        public JoinTransform(C1TextElement element, C1TextElement parent, C1TextElement nextSibling, int oldEnd, int index)
        {
            _id = element.UniqueId;
            _parentId = parent.UniqueId;
            _siblingId = nextSibling.UniqueId;
            _oldEnd = oldEnd;
            _index = index;
        }

        public override void Transform(ref int uniqueId, ref int offset, bool insertBefore)
        {
            if (uniqueId == _siblingId)
            {
                uniqueId = _id;
                offset += _oldEnd;
            }
            else if (uniqueId == _parentId && offset > _index + 1)
            {
                offset--;
            }
        }
    }

    /// <summary><c>count</c> children at <c>start</c> moved into a new element inserted there.</summary>
    internal class GroupTransform : TextTransform
    {
        private readonly int _id, _groupId, _start, _count;

        public GroupTransform(C1TextElement element, C1TextElement group, int start, int count)
        {
            _id = element.UniqueId;
            _groupId = group.UniqueId;
            _start = start;
            _count = count;
        }

        public override void Transform(ref int uniqueId, ref int offset, bool insertBefore)
        {
            if (uniqueId != _id || offset <= _start) return;
            if (offset >= _start + _count)
            {
                offset += 1 - _count;
            }
            else
            {
                uniqueId = _groupId;
                offset -= _start;
            }
        }
    }

    /// <summary>The element at <c>index</c> of its parent replaced by its <c>count</c> children.</summary>
    internal class UngroupTransform : TextTransform
    {
        private readonly int _id, _parentId, _index, _count;

        public UngroupTransform(C1TextElement element, C1TextElement parent, int index, int count)
        {
            _id = element.UniqueId;
            _parentId = parent.UniqueId;
            _index = index;
            _count = count;
        }

        public override void Transform(ref int uniqueId, ref int offset, bool insertBefore)
        {
            if (uniqueId == _id)
            {
                uniqueId = _parentId;
                offset += _index;
            }
            else if (uniqueId == _parentId && offset > _index)
            {
                offset += _count - 1;
            }
        }
    }
}
