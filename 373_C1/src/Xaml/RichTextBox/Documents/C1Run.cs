/*
 * Holds a plain string as a text element and routes each edit of it (replace, insert, remove,
 * split, join) through TextChange, passing a range, a transform, an undo callback, a redo callback
 * and the mutation of _text as a final delegate. The undo and redo callbacks act on the Element of
 * the pointer they receive, so history can replay them against whatever run sits at a recorded
 * document offset. GetContent and SetContent expose the string by character index.
 */
using System;
using System.Linq;
using System.Diagnostics;

namespace C1.Xaml.RichTextBox.Documents
{
    /// <summary>
    /// Represents a text run.
    /// </summary>
    [DebuggerDisplay("C1Run Text=\"{Text}\"")]
    public class C1Run : C1Inline
    {
        /// <summary>
        /// Starts empty so ContentEnd and the length checks never meet null; the Text setter
        /// rejects null values.
        /// </summary>
        private string _text = "";

        /// <summary>
        /// Gets or sets a string representing the text content of a <see cref="C1Run"/> element.
        /// </summary>
        public string Text
        {
            get { return _text; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                // The old text is kept for the undo callback, and newlines are normalized first,
                // so both the stored text and the transform length use the normalized string.
                var oldText = this._text;
                var newText = TextHelper.NormalizeNewlines(value);
				
				// The range runs from ContentStart to a ContentEnd pointer with InsertBefore set,
				// covering the whole current text; _text only changes inside the last delegate
				// handed to TextChange.
				TextChange(TextChangedAction.Replace, new C1TextRange(ContentStart, new C1TextPointer(ContentEnd) { InsertBefore = true }),
                    new RunResetTransform(this, newText.Length),
                    p => (p.Element as C1Run).Text = oldText,
                    p => (p.Element as C1Run).Text = newText,
                    () => this._text = newText);
            }
        }

        /// <summary>
        /// Gets a position of the first insertion position within
        /// the content of this element.
        /// </summary>
        public override C1TextPointer ContentStart
        {
            get { return new C1TextPointer(this, 0); }
        }

        /// <summary>
        /// Gets a position of the last insertion position within
        /// the content of this element.
        /// </summary>
        public override C1TextPointer ContentEnd
        {
            // The end offset equals the text length, so an empty run has ContentStart and
            // ContentEnd both at 0.
            get { return new C1TextPointer(this, _text.Length); }
        }
		
		/// <summary>
		/// Records an add over a zero-width range at index; undo removes text.Length characters at
		/// that index, and the final string.Insert throws for an index outside 0 to the current
		/// length.
		/// </summary>
		public void Insert(int index, string text)
		{
				TextChange(TextChangedAction.Add,
				  new C1TextRange(new C1TextPointer(this, index), new C1TextPointer(this, index) { InsertBefore = true }),
                    new InsertTransform(this, index, text.Length),
				    p => p.Element.Remove(index, text.Length),
				    p => (p.Element as C1Run).Insert(index, text),
                    () => this._text = this._text.Insert(index, text));
		}

        public override void Remove(int start, int count)
        {
            // A zero-length removal returns before TextChange is called.
            if (count == 0)
            {
                return;
            }
            // Substring runs before TextChange, so an out-of-range start or count throws before
            // any change is raised; the removed text is kept so undo can reinsert it at the
            // pointer's offset.
            var oldText = _text.Substring(start, count);
            TextChange(TextChangedAction.Remove, new C1TextRange(new C1TextPointer(this, start), new C1TextPointer(this, start + count)),
                       new RunRemoveTransform(this, start, count),
                       p => (p.Element as C1Run).Insert(p.Offset, oldText),
                       p => (p.Element as C1Run).Remove(p.Offset, count),
                       () => _text = _text.Remove(start, count));
        }

        public override C1TextPointer Split(int offset, bool splitEdges)
        {
            if (this.Parent == null)
            {
                throw new InvalidOperationException("Root element cannot be split.");
            }

            // Without splitEdges, a split at or past the end, or at 0, creates nothing and returns
            // a pointer in the parent after or before this run; for example "Hello" at offset 5
            // yields (Parent, Index + 1).
            if (offset >= _text.Length && !splitEdges)
            {
                return new C1TextPointer(Parent, Index + 1);
            }
            if (offset == 0 && !splitEdges)
            {
                return new C1TextPointer(Parent, Index);
            }

            // Otherwise the tail moves to a new run with a copy of this run's style: "Hello" split
            // at 2 keeps "He" here and gives "llo" to the new run. With splitEdges at offset 0,
            // this run ends up empty and the new run holds all the text.
            var newRun = (C1Run)CreateNewElement();
            newRun.Text = _text.Substring(offset);
            newRun.Style = new C1TextElementStyle(Style);
            
			TextChange(TextChangedAction.Add, new C1TextRange(new C1TextPointer(this, offset), new C1TextPointer(this, offset) { InsertBefore = true}),
			           new SplitTransform(this, newRun, Parent, offset, Index),
			           p => p.Element.JoinSibling(),
			           p => p.Element.Split(offset, splitEdges),
			           () =>
			               {
			                   _text = _text.Remove(offset, _text.Length - offset);
			                   Parent.PreventCollectionChanged = true;
			                   // Index + 1 places the new run directly after this one in the
			                   // parent's children.
			                   Parent.Children.Insert(Index + 1, newRun);
			                   Parent.PreventCollectionChanged = false;
			               });
			
            // The returned pointer sits between the two halves, at the new run's slot in the
            // parent.
            return new C1TextPointer(Parent, Index + 1);
        }

        /// <summary>
        /// Joins the current element with the next element of the same type.
        /// </summary>
        public override void JoinSibling()
        {
            if (NextSibling == null)
            {
                throw new InvalidOperationException("Invalid join: this element doesn't have a following sibling");
            }
            if (GetType() != NextSibling.GetType())
            {
                throw new InvalidOperationException("Invalid join: next sibling has a different type");
            }

            // oldEnd is this run's length before the join, the offset where undo splits the merged
            // text again; the sibling's style is copied now because the join removes the sibling.
            var oldEnd = ContentEnd.Offset;
            var oldStyle = new C1TextElementStyle(NextSibling.Style);
			
			// The removal range spans only the boundary between this run's end and the sibling's
			// start.
			TextChange(TextChangedAction.Remove, new C1TextRange(ContentEnd, NextSibling.ContentStart),
                       new JoinTransform(this, Parent, NextSibling, oldEnd, Index),
                       p =>
                       {
                           // The split copies this run's style onto the new part. Keys the sibling
                           // lacked are cleared, and its own keys that are missing or differ are set again.
                           var sp = p.Element.Split(oldEnd, true);
                           var elem = sp.Element.Children[sp.Offset];
                           foreach (var s in elem.Style.ToList())
                           {
                               if (!oldStyle.ContainsKey(s.Key))
                               {
                                   elem.ClearValue(s.Key);
                               }
                           }
                           foreach (var s in oldStyle)
                           {
                               if (!elem.Style.Any(e => Equals(e.Key, s.Key) && Equals(e.Value, s.Value)))
                               {
                                   elem.SetValue(s.Key, s.Value);
                               }
                           }
                       }, p => p.Element.JoinSibling(), () =>
                              {
                                  // Index + 1 is the sibling being merged; its text is appended
                                  // before it is removed from the parent.
                                  _text += (NextSibling as C1Run).Text;
                                  Parent.PreventCollectionChanged = true;
                                  Parent.Children.RemoveAt(Index + 1);
                                  Parent.PreventCollectionChanged = false;
                              });
        }

        /// <summary>
        /// Makes a deep copy of this element.
        /// </summary>
        /// <returns></returns>
        public override C1TextElement Clone()
        {
            var v = ShallowClone();
            ((v as C1Run).Text) = Text; 
            return v;
        }

        internal override object GetContent(int index)
        {
            // Returns the single character at index as a boxed char, or null for any index outside
            // 0 to length minus 1.
            if (index < 0 || index >= _text.Length)
                return null;
            return _text[index];
        }

        internal override object GetContent(int start, int count)
        {
            // start is clamped into 0 to length and count cut to what remains; for "abc", start 5
            // with count 2 becomes start 3, count 0 and returns null, as does any count of zero or
            // less.
            start = Math.Max(0, Math.Min(start, _text.Length));
            count = Math.Min(count, _text.Length - start);
            if (count > 0)
            {
              return _text.Substring(start, count);   
            }
            return null;
        }

        internal override void SetContent(int index, object content)
        {
            // Null content is ignored; anything else is inserted at index as its string form,
            // adding to the text rather than replacing the character there.
            if (content != null)
            {
                Insert(index, content.ToString());
            }
        }
    }
}
