/*
 * A run of plain text in which every edit, whether setting Text, inserting, removing, splitting or
 * joining, goes through TextChange with a lambda that undoes it, one that redoes it and a last one
 * that changes the stored string. The undo and redo lambdas find the run again through the pointer
 * they are given, so they act on whichever run sits at the recorded position. Split and
 * JoinSibling undo each other, and a join's undo also restores the sibling's style. GetContent and
 * SetContent expose the text as single characters or substrings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace C1.WPF.RichTextBox.Documents
{
    [DebuggerDisplay("C1Run Text=\"{Text}\"")]
    public class C1Run : C1Inline
    {
        /// <summary>
        /// Never null: it starts empty and the setter rejects null.
        /// </summary>
        string _text = "";

        public String Text
        {
            get { return _text; }

            set
            {
                // Newlines are normalized before storing, so the stored length can differ from the
                // length of the value passed in.
                if (value == null) throw new ArgumentNullException("value");

                var oldText = _text;
                var newText = TextHelper.NormalizeNewlines(value);

                // The range spans the whole run, and undo puts back the old string captured above.
                TextChange(TextChangedAction.Replace,
                    new C1TextRange(ContentStart, new C1TextPointer(ContentEnd) { InsertBefore = true }),
                    new RunResetTransform(this, newText.Length),
                    p => (p.Element as C1Run).Text = oldText,
                    p => (p.Element as C1Run).Text = newText,
                    () => _text = newText);
            }
        }

        public override C1TextPointer ContentStart
        {
            get { return new C1TextPointer(this, 0); }
        }

        /// <summary>
        /// The end offset equals the text length, so an empty run has start and end at offset 0.
        /// </summary>
        public override C1TextPointer ContentEnd
        {
            get { return new C1TextPointer(this, _text.Length); }
        }

        /// <summary>
        /// Inserting "XY" at 1 into "abc" gives "aXYbc", and undo removes 2 characters at offset 1.
        /// </summary>
        public void Insert(int index, string text)
        {
            TextChange(TextChangedAction.Add, 
                new C1TextRange(new C1TextPointer(this, index), new C1TextPointer(this, index) { InsertBefore = true }),
                new InsertTransform(this, index, text.Length),
                p => (p.Element as C1Run).Remove(index, text.Length),
                p => (p.Element as C1Run).Insert(index, text),
                () => _text = _text.Insert(index, text));
        }



        /// <summary>
        /// A count of 0 returns early, so no history entry is recorded.
        /// </summary>
        public override void Remove(int start, int count)
        {
            if (count == 0) return;

            // The removed text is captured before the change so undo can insert it again at the
            // pointer's offset.
            var oldText = _text.Substring(start, count);
            TextChange(TextChangedAction.Remove,
                new C1TextRange(new C1TextPointer(this, start), new C1TextPointer(this, start + count)),
                new RunRemoveTransform(this, start, count),
                p => (p.Element as C1Run).Insert(p.Offset, oldText),
                p => (p.Element as C1Run).Remove(p.Offset, count),
                () => _text = _text.Remove(start, count));
        }

        /// <summary>
        /// Without splitEdges, an offset at or past the end, or at 0, changes nothing and returns
        /// the parent position after or before this run. Otherwise "hello" split at 2 keeps "he",
        /// puts "llo" in a new run with a copy of the style, and returns the parent position of
        /// that new run. Undo joins them again.
        /// </summary>
        public override C1TextPointer Split(int offset, bool splitEdges)
        {
            if (Parent == null) throw new InvalidOperationException("Root element cannot be split.");

            if (offset >= _text.Length && !splitEdges) return new C1TextPointer(Parent, Index + 1);
            if (offset == 0 && !splitEdges) return new C1TextPointer(Parent, Index);

            // The new run is filled before the change is recorded, so only its insertion into the
            // parent happens inside TextChange.
            var newRun = (C1Run)CreateNewElement();
            newRun.Text = _text.Substring(offset);
            newRun.Style = new C1TextElementStyle(Style);

            TextChange(TextChangedAction.Remove,
                new C1TextRange(new C1TextPointer(this, offset), new C1TextPointer(this, offset) { InsertBefore = true }),
                new SplitTransform(this, newRun, Parent, offset, Index),
                p => p.Element.JoinSibling(),
                p => p.Element.Split(offset, splitEdges),
                () =>
                {
                    _text = _text.Remove(offset, _text.Length - offset);
                    Parent.PreventCollectionChanged = true;
                    Parent.Children.Insert(Index + 1, newRun); 
                    Parent.PreventCollectionChanged = false;
                });
            return new C1TextPointer(Parent, Index + 1);
        }

        public override void JoinSibling()
        {
            if (NextSibling == null) throw new InvalidOperationException("Invalid join: this element doesn't have a following sibling");
            if (GetType() != NextSibling.GetType()) throw new InvalidOperationException("Invalid join: next sibling has a different type");

            // Undo splits again at the old end with splitEdges true. It then aligns the new run's
            // style with the sibling's saved style: keys the sibling lacked are cleared and
            // missing or differing keys are set.
            var oldEnd = ContentEnd.Offset;
            // The sibling's style is copied now, because after the join the sibling is gone and
            // undo must rebuild it.
            var oldStyle = new C1TextElementStyle(NextSibling.Style);
            TextChange(TextChangedAction.Remove,
                new C1TextRange(ContentEnd, NextSibling.ContentStart),
                new JoinTransform(this, Parent, NextSibling, oldEnd, Index),                
                p =>
                {
                    var sp = p.Element.Split(oldEnd, true);
                    var newSibling = sp.Element.Children[sp.Offset];
                    foreach (var kv in newSibling.Style.ToList())
                    {
                        if (!oldStyle.ContainsKey(kv.Key))
                        {
                            newSibling.ClearValue(kv.Key);
                        }
                    }
                    foreach (var kv in oldStyle)
                    {
                        if (!newSibling.Style.ContainsKey(kv.Key) || !Equals(newSibling.Style[kv.Key], kv.Value))
                        {
                            newSibling.SetValue<object>(kv.Key, kv.Value);
                        }
                    }
                },
                p => p.Element.JoinSibling(),
                () =>
                {
                    // Joining "he" with "llo" gives "hello", and the sibling is removed from the
                    // parent.
                    _text += (NextSibling as C1Run).Text;
                    Parent.PreventCollectionChanged = true;
                    Parent.Children.RemoveAt(Index + 1);
                    Parent.PreventCollectionChanged = false;
                });
        }

        /// <summary>
        /// The text is set through the Text setter, so copying it goes through TextChange like any
        /// other edit.
        /// </summary>
        public override C1TextElement Clone()
        {
            var el = ShallowClone();
            (el as C1Run).Text = Text;
            return el;
        }

        /// <summary>
        /// Returns the character at the index, or null when the index is outside the text.
        /// </summary>
        internal override object GetContent(int index)
        {
            if (index < 0 || index >= _text.Length)
            {
                return null;
            }
            return _text[index];
        }

        /// <summary>
        /// Start is clamped into the text and count is cut at its end. For "abc", start 1 and count
        /// 10 give "bc", while start 5 clamps to 3, leaves nothing, and gives null.
        /// </summary>
        internal override object GetContent(int start, int count)
        {
            start = Math.Max(0, Math.Min(start, _text.Length));
            count = Math.Min(count, _text.Length - start);
            return count > 0 ? _text.Substring(start, count) : null;
        }

        /// <summary>
        /// Null content is ignored; anything else is inserted as its string form at the index.
        /// </summary>
        internal override void SetContent(int index, object content)
        {
            if (content != null)
            {
                Insert(index, content.ToString());
            }
        }
    }
}
