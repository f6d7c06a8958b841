/*
 * Models one bookmark in a PDF outline tree: title, text color and style, a destination or action,
 * an expanded flag and a lazily created child collection. Read fills it from a parsed dictionary,
 * recursing into children when a First key exists, keeps unrecognised keys, and marks the object
 * id as parsed. Doc and Parent are derived from the owning collection, so both are null for a
 * detached node.
 */
using GrapeCity.Documents.Common;
using GrapeCity.Documents.Drawing;
using GrapeCity.Documents.Pdf.Actions;
using GrapeCity.Documents.Pdf.Graphics;
using GrapeCity.Documents.Pdf.Parser;
using GrapeCity.Documents.Pdf.Spec;
using GrapeCity.Documents.Pdf.Writer;
using GrapeCity.Documents.Text;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace GrapeCity.Documents.Pdf
{
    /// <summary>
    /// Outline node. Outline nodes are linked into 
    /// <see cref="GcPdfDocument.Outlines"/> or <see cref="Children"/> collections.
    /// </summary>
    internal class OutlineNode : PdfIndirectSerializableObject, IOwnedObject, IDocProvider
    {
        /// <summary>
        /// This is a flags enum, so Italic | Bold gives 3. Read casts the integer F entry straight
        /// to this type, so any bits beyond these two stay in the value unnamed.
        /// </summary>
        [Flags]
        public enum FontStyle
        {
            Regular = 0,
            Italic = 1,
            Bold = 2,
        }

        /// <summary>
        /// These keys are kept out of _unknownProps. Besides the ones Read stores, they include the
        /// link keys Last, Prev, Next and Parent, which Read does not keep.
        /// </summary>
        private static readonly HashSet<string> s_KnownProps = new HashSet<string>()
        {
            "Title",
            "C",
            "F",
            "Count",
            "A",
            "Dest",
            "First",
            "Last",
            "Prev",
            "Next",
            "Parent"
        };

        internal const string c_DefTitle = "Outline";
        internal static readonly Color c_DefColor = Color.Black;
        internal const FontStyle c_DefTextStyle = FontStyle.Regular;

        OutlineNodeCollection _owner;
        string _title;
        Color _textColor = c_DefColor;
        FontStyle _textStyle = c_DefTextStyle;
        DestinationBase _dest;
        ActionBase _action;
        bool _expanded;
        OutlineNodeCollection _children;
        PdfDict _unknownProps = null;

        public OutlineNode()
        {
        }

        public OutlineNode(string title)
        {
            _title = title;
        }

        public OutlineNode(string title, DestinationBase dest, bool expanded = false)
        {
            _title = title;
            _dest = dest;
            _expanded = expanded;
        }

        public OutlineNode(string title, ActionBase action, bool expanded = false)
        {
            _title = title;
            _action = action;
            _expanded = expanded;
        }

        internal void Read(GcPdfDocument doc, IPdfDictHolder ipdh)
        {
            GcPdfDocument.ParserLog?.BeginParseValue(GetType(), ipdh);

            _title = ipdh.Value.GetString(doc, "Title").AsString();
            _textColor = ipdh.Value.GetDeviceRGBColor("C", c_DefColor);
            _textStyle = (FontStyle)ipdh.Value.GetInt("F", (int)c_DefTextStyle);
            // The sign of Count encodes the open state: a non-negative value marks the node
            // expanded, including a missing key that defaults to 0, while -3 gives collapsed.
            _expanded = ipdh.Value.GetInt("Count", 0) >= 0;

            _action = ipdh.Value.GetObject(doc, "A", ActionBase.Parser.Instance);
            _dest = ipdh.Value.GetObject(doc, "Dest", DestinationBase.Parser.Instance);

            // Children are read only when a First link exists; otherwise _children stays null and
            // HasChildren reports false without allocating.
            if (ipdh.Value.ContainsKey("First"))
                Children.Read(doc, ipdh);

            ipdh.Value.CopyToExcluding(ref _unknownProps, s_KnownProps);

            // Marks the object id as parsed. OutlineNodeCollection.Read checks this before reading
            // each sibling, so a Next link that reaches an already read node ends that chain; this
            // happens after the children are read.
            doc.Parser.SetParsedObject(ipdh.ObjID, this);
            Loaded(doc);
            GcPdfDocument.ParserLog?.EndOperation();
        }

        /// <summary>
        /// Clears the children collection's Changed flag after loading, so the nodes added during
        /// Read do not count as a modification.
        /// </summary>
        internal override void Loaded(GcPdfDocument doc)
        {
            base.Loaded(doc);
            if (_children != null)
                _children.Changed = false;
        }

        public OutlineNodeCollection Owner => _owner;

        public GcPdfDocument Doc => _owner?.Owner?.Doc;

        public OutlineNode Parent => _owner?.Owner as OutlineNode;

        public string Title
        {
            get => _title;
            set => _title = value;
        }

        public Color TextColor
        {
            get => _textColor;
            set
            {
                if (_textColor == value)
                    return;
                _textColor = value;
            }
        }

        public FontStyle TextStyle
        {
            get => _textStyle;
            set
            {
                if (_textStyle == value)
                    return;
                _textStyle = value;
            }
        }

        public DestinationBase Dest
        {
            get => _dest;
            set
            {
                if ((object)_dest == (object)value)
                    return;
                _dest = value;
            }
        }

        public ActionBase Action
        {
            get => _action;
            set
            {
                if ((object)_action == (object)value)
                    return;
                _action = value;
            }
        }

        public bool Expanded
        {
            get => _expanded;
            set
            {
                if (_expanded == value)
                    return;
                _expanded = value;
            }
        }

        /// <summary>
        /// The collection is created on first access, so reading Children on a leaf allocates an
        /// empty collection; use HasChildren to test without that.
        /// </summary>
        public OutlineNodeCollection Children
        {
            get
            {
                if (_children == null)
                    _children = new OutlineNodeCollection(this);
                return _children;
            }
        }

        public bool HasChildren => _children != null && _children.Count > 0;

        object IOwnedObject.Owner
        {
            get => _owner;
            set => _owner = (OutlineNodeCollection) value;
        }
    }
}
