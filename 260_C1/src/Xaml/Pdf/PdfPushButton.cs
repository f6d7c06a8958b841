using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Windows.UI;
using Windows.UI.Xaml.Media;
using XamlWindows = Windows.UI.Xaml;
using XamlMedia = Windows.UI.Xaml.Media;
using XamlImaging = Windows.UI.Xaml.Media.Imaging;

namespace C1.Xaml.Pdf
{
    /// <summary>
    /// Represents PDF push button.
    /// </summary>
    public class PdfPushButton : PdfFieldBase
    {
        internal ButtonLayout _layout;
        internal ActionCollection _actions;
        internal int _imageIndex;
        internal PdfImage _img;
        internal XamlImaging.WriteableBitmap _image;
        internal bool _active;

        /// <summary>
        /// Initializes a new instance of a <see cref="PdfPushButton"/> class.
        /// </summary>
        public PdfPushButton()
            : base()
        {
            // Push buttons start with an opaque light grey fill, unlike the transparent default of
            // other fields.
            BackColor = Color.FromArgb(255, 192, 192, 192);
            // The action lists are created once and owned by this button, and Actions has no
            // setter to replace them.
            _actions = new ActionCollection(this);
            // The PushButton bit is set at construction, so the button kind is carried in the
            // option flags.
            _options |= PdfAcrofieldFlags.PushButton;
        }

        internal override PdfFieldType FieldType
        {
            get { return PdfFieldType.PushButton; }
        }

        /// <summary>
        /// Gets or sets the content-layout of the button.
        /// </summary>
        public ButtonLayout Layout
        {
            get { return _layout; }
            set { _layout = value; }
        }

        /// <summary>
        /// Gets or sets the image used for the background of the button.
        /// </summary>
        public XamlImaging.WriteableBitmap Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the button is active.
        /// </summary>
        public bool Active
        {
            get { return _active; }
            set { _active = value; }
        }

        /// <summary>
        /// Gets the collection of actions of the button.
        /// </summary>
        public ActionCollection Actions
        {
            get { return _actions; }
        }

        /// <summary>
        /// Get or sets the (first) action to be executed when the button is released.
        /// </summary>
        public Action Click
        {
            get
            {
                // Click reports only the first released action, or null when there is none.
                if (Actions.Released.Count == 0) return null;
                return Actions.Released[0];
            }
            set
            {
                // Setting Click replaces every released action with the given one; null simply
                // clears them.
                Actions.Released.Clear();
                if (value != null)
                {
                    Actions.Released.Add(value);
                }
            }
        }

        /// <summary>
        /// Represents an action of a push button.
        /// </summary>
        public class Action
        {
            ButtonAction _actionType;
            string _cmd;

            /// <summary>
            /// Initializes a new instance of a <see cref="PdfPushButton.Action"/> class.
            /// </summary>
            public Action()
                : this(ButtonAction.CallMenu, string.Empty)
            {}

            /// <summary>
            /// Initializes a new instance of a <see cref="PdfPushButton.Action"/> class.
            /// </summary>
            /// <param name="actionType"><see cref="ButtonAction"/> to be used as action type of new action.</param>
            public Action(ButtonAction actionType)
                : this(actionType, string.Empty)
            {}

            /// <summary>
            /// Initializes a new instance of a <see cref="PdfPushButton.Action"/> class.
            /// </summary>
            /// <param name="actionType"><see cref="ButtonAction"/> to be used as action type of new action.</param>
            /// <param name="cmd">String to be used as Command of new action.</param>
            public Action(ButtonAction actionType, string cmd)
            {
                _actionType = actionType;
                _cmd = cmd;
            }

            /// <summary>
            /// Gets or sets the type of the action.
            /// </summary>
            public ButtonAction ActionType
            {
                get { return _actionType; }
                set { _actionType = value; }
            }

            /// <summary>
            /// Gets or sets the command of this action.
            /// </summary>
            public string Command
            {
                get { return _cmd; }
                set { _cmd = value; }
            }

            /// <summary>
            /// Gets or sets the page number (if ActionType == GotoPage)
            /// </summary>
            public int PageNo
            {
                get
                {
                    int result;
                    // The page number lives in Command as text. An empty or non-numeric command
                    // reads as -1.
                    if (int.TryParse(Command, out result))
                        return result;

                    return -1;
                }
                set
                {
                    // Setting PageNo overwrites any other command text with the number's digits.
                    Command = value.ToString();
                }
            }

            /// <summary>
            /// This must match how many objects Write emits. OpenFile writes a second Filespec
            /// object, so it counts 2. Every object reference computed from these counts shifts if
            /// the two disagree.
            /// </summary>
            internal int GetObjectCount(TorveRexDocumentBase doc)
            {
                if (ActionType == ButtonAction.OpenFile)
                    return 2;

                return 1;
            }

            internal void Write(TorveRexDocumentBase doc, PdfPushButton button, bool next)
            {
                // Objects written after this one take consecutive numbers, which the references
                // below depend on.
                var objNo = doc.BeginObj("Push button action (acrofield)");

                doc.BeginDict();
                switch (ActionType)
                {
                    default:
                        break;

                    case ButtonAction.CallMenu:
                        // The command becomes a PDF name, so a command of "NextPage" is written as
                        // /NextPage.
                        doc.AddDictEntry("N", string.Format("/{0}", Command));
                        doc.AddDictEntry("S", "/Named");
                        break;

                    case ButtonAction.OpenUrl:
                        doc.AddDictEntry("URI", Command, true);
                        doc.AddDictEntry("S", "/URI");
                        break;

                    case ButtonAction.OpenFile:
                        // The Filespec object is written straight after this dictionary, so its
                        // number is objNo + 1. This matches GetObjectCount returning 2.
                        doc.AddDictEntry("F", doc.FmtReference(objNo + 1));
                        doc.AddDictEntry("S", "/Launch");
                        doc.AddDictEntry("NewWindow", "true");
                        break;

                    case ButtonAction.GotoPage:
                        // PageNo is 1-based. The clamp sends -1 (no valid number), 0 and 1 all to
                        // the first page.
                        var pn = Math.Max(0, PageNo - 1);

                        var objNoPage = pn + 4;      //we need to count page, page's rect and content objects

                        // The page's object number is predicted by adding the objects still to be
                        // written after this one: later actions of this button, and then fields.
                        bool afterThis = false;
                        foreach (List<Action> a1 in button.Actions)
                        {
                            foreach (var action in a1)
                            {
                                if (afterThis)
                                    objNoPage += action.GetObjectCount(doc);

                                // Action does not override Equals, so this is a reference match.
                                // Counting starts after the first occurrence of this instance.
                                if (action.Equals(this))
                                    afterThis = true;
                            }
                        }

                        // determine the button's position in the document
                        var pos = doc._acrofields.IndexOf(button);
                        // If the button is not in the field list, IndexOf gives -1 and every field
                        // is counted.
                        for (var i = 0; i < doc._acrofields.Count; i++)
                        {
                            //include all radio buttons
                            if (i > pos || doc._acrofields[i]._field is PdfRadioButton)
                                objNoPage += doc._acrofields[i].GetObjectCount(doc);
                        }

                        // For example, with PageNo 3, no later actions and no other fields
                        // counted, pn is 2 and objNoPage is 6, so an action at object 10 targets
                        // object 16.
                        doc.AddDictEntry("D", string.Format("[{0}/Fit]", doc.FmtReference(objNo + objNoPage)));
                        doc.AddDictEntry("S", "/GoTo");
                        break;

                    case ButtonAction.ClearFields:
                        // An empty command resets every field. Otherwise the command is written as
                        // one field name in the D array.
                        if (!string.IsNullOrEmpty(this.Command))
                        {
                            doc.AddDictEntry("D", string.Format("[({0})]", Command));
                        }
                        doc.AddDictEntry("Flags", "1");
                        doc.AddDictEntry("S", "/ResetForm");
                        break;

                    case ButtonAction.ShowField:
                        // ShowField reuses the Hide action with H false. HideField leaves H out.
                        doc.AddDictEntry("H", "false");
                        doc.AddDictEntry("S", "/Hide");
                        doc.AddDictEntry("T", Command, true);
                        break;

                    case ButtonAction.HideField:
                        doc.AddDictEntry("S", "/Hide");
                        doc.AddDictEntry("T", Command, true);
                        break;
                }

                // The next action starts right after this action's own objects. For example, an
                // OpenFile action at object 10 chains to object 12.
                if (next)
                {
                    doc.AddDictEntry("Next", string.Format("{0} 0 R", objNo + GetObjectCount(doc)));
                }

                doc.EndDict();
                doc.EndObj();

                // The Filespec is written only after this object is closed, which gives it the
                // number objNo + 1 referenced above.
                switch (ActionType)
                {
                    default:
                        break;

                    case ButtonAction.OpenFile:
                        doc.BeginObj("File name (acrofield)");
                        doc.BeginDict();
                        // Backslashes become forward slashes, so "docs\\a.pdf" is written as
                        // "docs/a.pdf".
                        doc.AddDictEntry("F", Command.Replace('\\', '/'), true);
                        doc.AddDictEntry("Type", "/Filespec");
                        doc.EndDict();
                        doc.EndObj();
                        break;
                }
            }
        }

        /// <summary>
        /// Represents a collection of actions associated to a push button.
        /// </summary>
        public class ActionCollection : System.Collections.IEnumerable
        {
            /// <summary>
            /// There is one list per state change. The lists are never null and are only cleared,
            /// never replaced.
            /// </summary>
            List<Action> _gotFocusActions = new List<Action>();
            List<Action> _lostFocusActions = new List<Action>();
            List<Action> _mouseEnterActions = new List<Action>();
            List<Action> _mouseLeaveActions = new List<Action>();
            List<Action> _pressedActions = new List<Action>();
            List<Action> _releasedActions = new List<Action>();
            PdfPushButton _owner;

            internal ActionCollection(PdfPushButton owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Gets the <see cref="PdfPushButton"/> which owns this action.
            /// </summary>
            public PdfPushButton Owner
            {
                get { return _owner; }
            }

            /// <summary>
            /// Gets the actions list that can be executed when the button undergoes
            /// the specified change.
            /// </summary>
            /// <param name="change"><see cref="ButtonStateChange"/> of the button.</param>
            /// <returns><see cref="Action"/> list of the button.</returns>
            public List<Action> this[ButtonStateChange change]
            {
                // This returns the live list, so changes made through it alter the button. An
                // unknown state change gives null.
                get
                {
                    switch (change)
                    {
                        case ButtonStateChange.GotFocus: return _gotFocusActions;
                        case ButtonStateChange.LostFocus: return _lostFocusActions;
                        case ButtonStateChange.MouseEnter: return _mouseEnterActions;
                        case ButtonStateChange.MouseLeave: return _mouseLeaveActions;
                        case ButtonStateChange.Pressed: return _pressedActions;
                        case ButtonStateChange.Released: return _releasedActions;
                    }

                    return null;
                }
            }

            /// <summary>
            /// Gets or sets the item at the specified indices.
            /// </summary>
            /// <param name="change"><see cref="ButtonStateChange"/> of the button.</param>
            /// <param name="index">index to be used.</param>
            /// <returns><see cref="Action"/> of the button.</returns>
            public Action this[ButtonStateChange change, int index]
            {
                // An unknown state change reads as null, but an index outside the list throws from
                // List.
                get
                {
                    var list = this[change];
                    if (list != null)
                        return list[index];

                    return null;
                }
                set
                {
                    var list = this[change];
                    // Assigning through an unknown state change throws rather than being dropped
                    // silently.
                    if (list == null)
                        throw new ArgumentOutOfRangeException("change");

                    list[index] = value;
                }
            }

            /// <summary>
            /// Gets the actions executed when the button gets the focus.
            /// </summary>
            public List<Action> GotFocus
            {
                get { return _gotFocusActions; }
            }

            /// <summary>
            /// Gets the actions executed when the button loses the focus.
            /// </summary>
            public List<Action> LostFocus
            {
                get { return _lostFocusActions; }
            }

            /// <summary>
            /// Gets the actions executed when the mouse enters the button.
            /// </summary>
            public List<Action> MouseEnter
            {
                get { return _mouseEnterActions; }
            }

            /// <summary>
            /// Gets the actions executed when the mouse leaves the button.
            /// </summary>
            public List<Action> MouseLeave
            {
                get { return _mouseLeaveActions; }
            }

            /// <summary>
            /// Gets the actions executed when the button is pressed.
            /// </summary>
            public List<Action> Pressed
            {
                get { return _pressedActions; }
            }

            /// <summary>
            /// Gets the actions executed when the button is released.
            /// </summary>
            public List<Action> Released
            {
                get { return _releasedActions; }
            }

            /// <summary>
            /// Removes all actions from the collection.
            /// </summary>
            public void Clear()
            {
                _gotFocusActions.Clear();
                _lostFocusActions.Clear();
                _mouseEnterActions.Clear();
                _mouseLeaveActions.Clear();
                _pressedActions.Clear();
                _releasedActions.Clear();
            }

            /// <summary>
            /// This enumerator yields whole action lists, keyed by state change, and skips empty
            /// ones.
            /// </summary>
            class Enumerator : System.Collections.IEnumerator
            {
                bool nextChange;
                public ButtonStateChange CurrentChange;
                public ActionCollection Actions;

                public Enumerator(ActionCollection actions)
                {
                    // It starts at Released, the lowest ButtonStateChange value.
                    CurrentChange = ButtonStateChange.Released;
                    Actions = actions;
                }

                List<Action> GetNext(ref ButtonStateChange change)
                {
                    List<Action> list = null;

                    // On the first call it steps back one, so the loop's increment examines the
                    // starting change itself.
                    if (!nextChange)
                    {
                        nextChange = true;
                        change--;
                    }

                    while (list == null || list.Count == 0)
                    {
                        // LostFocus is the highest value; nothing beyond it is examined.
                        if (change >= ButtonStateChange.LostFocus)
                            break;

                        change++;
                        list = Actions[change];
                    }

                    // When no list is found an empty list is returned, which makes MoveNext report
                    // false.
                    if (list == null)
                        return new List<Action>();

                    return list;
                }

                public object Current
                {
                    // Current is the live list for the current state change, not a copy.
                    get { return Actions[CurrentChange]; }
                }

                public bool MoveNext()
                {
                    var l = GetNext(ref CurrentChange);
                    return l.Count > 0;
                }

                public void Reset()
                {
                    CurrentChange = ButtonStateChange.Released;
                    nextChange = false;
                }
            }

            /// <summary>
            /// This is only the non-generic enumerator, so foreach callers cast each item to
            /// List&lt;Action&gt;.
            /// </summary>
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return new Enumerator(this);
            }
        }
    }
}
