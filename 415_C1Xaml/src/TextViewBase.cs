using System;
using System.Collections.Generic;
using System.ComponentModel;
using Windows.UI.Xaml.Input;
using System.Collections;

namespace C1.Xaml
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class TextViewBase : ITextView, IChaos
    {
        // Retrieve text extent on specified range in text
        public abstract void GetTextExt(int start, int end, out NativeMethods.RECT rect, out bool clipped);

        // Retrieve the bounding rect of the text area
        public abstract void GetScreenExt(out NativeMethods.RECT rect);

        // Text in text view, control should support duplex sync between ITextStore and Text property
        public abstract string Text { get; set; }

        // Inserts a string in text view, and updates Text property
        public abstract void InsertTextAtSelection(string str, int selectionStart, int selectionEnd);

        public abstract int SelectionStartACP { get; }

        public abstract int SelectionEndACP { get; }

        public abstract int GetCaretPos();
        public abstract void Select(int selectionStart, int selectionEnd);

        //Render the range area with composition adorner
        public abstract void OnRenderCompositionAdorner(List<TextRange> ranges);

        // TextView need to provide current text field input scope
        public abstract InputScope GetInputScope();

        /// <summary>
        /// Raised by TextViewBase class when SelectionStart or SelectionLength is changed
        /// </summary>
        public event EventHandler SelectionChanged;

        public event EventHandler TextChanged;

        // Used to communicate to TextServiceFramework (TSF) thread
        // to sync Text value from TextStore IF SDK, or Text property in the Provider SDk
        public event EventHandler SyncTextFromTextStore;

        /// <summary>
        /// Holds registered helpers in registration order; entries may be of any type.
        /// </summary>
        ArrayList _specialities;

        protected void OnSelectionChanged(EventArgs e)
        {
            // Nothing is raised when no handler is attached.
            if (SelectionChanged != null)
                SelectionChanged(this, e);
        }

        protected void OnTextChanged(EventArgs e)
        {
            if (TextChanged != null)
                TextChanged(this, e);
        }

        protected void OnSynTextFromTextStore(EventArgs e)
        {
            if (SyncTextFromTextStore != null)
                SyncTextFromTextStore(this, e);
        }

        // Return speciality (usually a control) to query/determine info on the textview
        public T Query<T>()
        {
            if (_specialities != null)
            {
                // Walks from the newest registration back, so a speciality added later answers
                // before earlier ones; the first non-null result wins.
                for (int i = _specialities.Count - 1; i >= 0; i--) // speciality registered later takes precedence
                {
                    object o = _specialities[i];
                    IChaos os = o as IChaos;
                    if (os != null)
                    {
                        // Skips this view when it sits in its own list, so a delegating Query
                        // cannot call itself forever.
                        if (!object.ReferenceEquals(o, this))
                        {
                            // A non-null result is cast to T, so a delegate that hands back an
                            // object not of type T makes this cast throw.
                            object oSpeciality = os.Query<T>();
                            if (oSpeciality != null)
                                return (T)oSpeciality;
                        }
                    }
                    else
                    {
                        // An entry that cannot delegate counts only if it is itself a T.
                        if (o is T)
                            return (T)o;
                    }
                }
            }
            // With no list, an empty list or no match, the view answers for itself before falling
            // back to default(T).
            if (this is T)
                return (T)(object)this;
            return default(T);
        }

        internal ArrayList Specialities
        {
            // Created on first access, so Query sees a null list until something reads this
            // property.
            get { if (_specialities == null) _specialities = new ArrayList(); return _specialities; }
        }
    }
}
