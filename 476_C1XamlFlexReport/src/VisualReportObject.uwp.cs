using System;
using System.ComponentModel;
#if WINFORMS
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
#else
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml.FlexReport.ScriptEngine;
using Windows.UI;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Represents a visual report object.
    /// </summary>
    public abstract class VisualReportObject : ReportObject, IScriptContextProvider
    {
        /// <summary>
        /// Must name the same color as c_DefBackColor, because BackColor's DefaultValue attribute
        /// is built from this string.
        /// </summary>
        internal const string c_DefBackColorStr = "Transparent";
        /// <summary>
        /// Default Background color.
        /// </summary>
        internal static readonly Color c_DefBackColor = C1Colors.Transparent;
        private const BordersSplitMode c_DefBordersSplitVertMode = BordersSplitMode.None;
        private const BordersSplitMode c_DefBordersSplitHorzMode = BordersSplitMode.None;

        private BordersSplitMode _bordersSplitVertMode;
        private BordersSplitMode _bordersSplitHorzMode;
        private C1Brush _background;
        private Border _border;
        private ScriptStringValue _outlineLabel;
        private string _outlineParent;
        private ScriptStringValue _bookmark;

        internal StyleCache m_StyleCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualReportObject"/> class.
        /// </summary>
        public VisualReportObject()
        {
            _border = new Border();
            _border.PropertyChanged += BorderPropertyChanged;

            _background = new C1SolidBrush(c_DefBackColor);
            _background.PropertyChanged += BackgroundPropertyChanged;

            // This object is the Owner; it supplies the script context and relays OnChanged as a
            // property change.
            _outlineLabel = new ScriptStringValue { Owner = this };
            _bookmark = new ScriptStringValue { Owner = this };
        }

        internal bool ShouldSerializeBorder()
        {
            return _border.ShouldSerialize();
        }

        internal void ResetBorder()
        {
            _border.Reset();
        }

        internal bool ShouldSerializeBackground()
        {
            // Serialization rule: a null brush is not written, any non-solid brush is always
            // written, and a solid brush is written only when its color is not transparent (the
            // default).
            if (_background == (C1Brush)null)
            {
                return false;
            }
            C1SolidBrush sol = _background as C1SolidBrush;
            if (sol == null)
            {
                return true;
            }
            return !C1Colors.IsTransparent(sol.Color);
        }

        internal void ResetBackground()
        {
            // Goes through the setter so handlers and the style cache stay consistent.
            Background = new C1SolidBrush(C1Colors.Transparent);
        }

        private bool ShouldSerializeBookmark()
        {
            return _bookmark.ShouldSerialize(null);
        }

        private void ResetBookmark()
        {
            _bookmark.Clear();
        }

        private void BorderPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }

        private void BackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ResetStyle();
            OnPropertyChanged();
        }

        internal virtual void BeforeRender()
        {
            // The style cache lives only between BeforeRender and AfterRender, and it is built
            // from the render document's style children, so ParentReport and its RenderDocument
            // must be set here.
            m_StyleCache = new StyleCache(ParentReport.RenderDocument.Style.Children);
        }

        internal virtual void AfterRender()
        {
            // Dropping the cache turns ResetStyle into a no-op until the next render.
            m_StyleCache = null;
            _outlineLabel.Deinit();
            _bookmark.Deinit();
        }

        internal virtual void ResetStyle()
        {
            // Null outside rendering, when there is no cached style to invalidate.
            if (m_StyleCache != null)
                m_StyleCache.ResetStyle();
        }

        /// <summary>
        /// Registers a name, a writer and a reader for each property saved at this level, in
        /// addition to the base table's entries.
        /// </summary>
        internal class PropsTable<T> : ReportObject.PropsTable<T> where T : VisualReportObject
        {
            private const string c_BordersSplitVertMode = "BordersSplitVertMode";
            private const string c_BordersSplitHorzMode = "BordersSplitHorzMode";
            private const string c_Border = "Border";
            private const string c_Background = "Background";
            private const string c_OutlineLabel = "OutlineLabel";
            private const string c_OutlineParent = "OutlineParent";
            private const string c_Bookmark = "Bookmark";

            public PropsTable()
                : base()
            {
                RegisterProp(c_BordersSplitVertMode,
                    (w, o) =>
                    {
                        w.WriteEnum(c_BordersSplitVertMode, o._bordersSplitVertMode, c_DefBordersSplitVertMode);
                    },
                    (r, o) =>
                    {
                        o._bordersSplitVertMode = r.ReadEnum<BordersSplitMode>();
                    });

                RegisterProp(c_BordersSplitHorzMode,
                    (w, o) =>
                    {
                        w.WriteEnum(c_BordersSplitHorzMode, o._bordersSplitHorzMode, c_DefBordersSplitHorzMode);
                    },
                    (r, o) =>
                    {
                        o._bordersSplitHorzMode = r.ReadEnum<BordersSplitMode>();
                    });

                RegisterProp(c_Border,
                    (w, o) =>
                    {
                        // The border is written only when it differs from its reset state; on load
                        // the existing instance is filled in.
                        if (o._border.ShouldSerialize())
                        {
                            w.WriteObject(c_Border, o._border, false, false);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._border);
                    });

                RegisterProp(c_Background,
                    (w, o) =>
                    {
                        w.WriteBrush(c_Background, o._background, c_DefBackColor);
                    },
                    (r, o) =>
                    {
                        // The field is passed by ref, so the reader may put a different brush
                        // instance in it; the change handler goes with it.
                        r.ReadBrush(ref o._background, o.BackgroundPropertyChanged);
                    });

                RegisterProp(c_OutlineLabel,
                    (w, o) =>
                    {
                        if (o._outlineLabel.ShouldSerialize(null))
                        {
                            w.WriteObject(c_OutlineLabel, (object)o._outlineLabel, false, false, true);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._outlineLabel);
                    });

                RegisterProp(c_OutlineParent,
                    (w, o) =>
                    {
                        // A null or empty parent is not written, so after loading it stays null.
                        w.WriteIfNotNullOrEmpty(c_OutlineParent, o._outlineParent);
                    },
                    (r, o) =>
                    {
                        o._outlineParent = r.ReadString();
                    });

                RegisterProp(c_Bookmark,
                    (w, o) =>
                    {
                        if (o.ShouldSerializeBookmark())
                        {
                            w.WriteObject(c_Bookmark, o._bookmark, false, false);
                        }
                    },
                    (r, o) =>
                    {
                        r.ReadObject(o._bookmark);
                    });
            }
        }

        /// <summary>
        /// Copies the properties of the specified report object to this object.
        /// </summary>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);
            // When source is not a VisualReportObject, only the base properties are copied.
            VisualReportObject dest = source as VisualReportObject;
            if (dest != null)
            {
                _bordersSplitHorzMode = dest._bordersSplitHorzMode;
                _bordersSplitVertMode = dest._bordersSplitVertMode;
                // These copy into the existing instances, so the fields keep their Owner and the
                // border keeps its change subscription.
                _outlineLabel.AssignFrom(dest._outlineLabel);
                _outlineParent = dest._outlineParent;
                _border.AssignFrom(dest._border);
                _bookmark.AssignFrom(dest._bookmark);
                // Goes through the Background setter so the handler moves to the new brush and the
                // style cache is reset; the clone keeps the two objects from sharing one brush.
                Background = (C1Brush)dest.Background.Clone();
            }
        }

        #region Props

        /// <summary>
        /// Gets or sets the border style and color.
        /// </summary>
#if WINFORMS
        public C1.Win.BeldaTor.Border Border
#else
        public C1.Xaml.Document.Border Border
#endif
        {
            get
            {
                return _border;
            }
            set
            {
                // Null is rejected; an object always has a border.
                if (value == null)
                {
                    throw new ArgumentException();
                }
                // Assigning the same instance does nothing, so no style reset and no notification.
                if (_border == value)
                {
                    return;
                }
                // Unhook the old border before swapping so its later changes no longer reset this
                // object's style or raise notifications; the new border is then hooked in its
                // place.
                _border.PropertyChanged -= BorderPropertyChanged;
                _border = value;
                _border.PropertyChanged += BorderPropertyChanged;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the behavior of 
        /// borders when element overlaps page, column, etc break.
        /// </summary>
        [DefaultValue(BordersSplitMode.None)]
        public BordersSplitMode BordersSplitVertMode
        {
            get
            {
                return _bordersSplitVertMode;
            }
            set
            {
                if (_bordersSplitVertMode == value)
                {
                    return;
                }
                _bordersSplitVertMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the behavior of 
        /// borders when element overlaps rows, etc break.
        /// </summary>
        [DefaultValue(BordersSplitMode.None)]
        public BordersSplitMode BordersSplitHorzMode
        {
            get
            {
                return _bordersSplitHorzMode;
            }
            set
            {
                if (_bordersSplitHorzMode == value)
                {
                    return;
                }
                _bordersSplitHorzMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the background <see cref="C1Brush"/>.
        /// </summary>
	    public C1Brush Background
        {
            get
            {
                return _background;
            }
            set
            {
                // Null is rejected; use ResetBackground for the default transparent brush.
                if (value == (C1Brush)null)
                {
                    throw new ArgumentException();
                }
                if (_background == value)
                {
                    return;
                }
                // Unhook the old brush before swapping so edits to it no longer reach this object;
                // the new brush takes over the handler.
                _background.PropertyChanged -= BackgroundPropertyChanged;
                _background = value;
                _background.PropertyChanged += BackgroundPropertyChanged;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// </summary>
        [DefaultValue(typeof(Color), c_DefBackColorStr)]
        public Color BackColor
        {
            get
            {
                // A non-solid brush has no single color, so the default (transparent) is reported
                // instead.
                var sol = Background as C1SolidBrush;
                if (sol != null)
                    return sol.Color;
                else
                    return c_DefBackColor;
            }
            set
            {
                var sol = Background as C1SolidBrush;
                // A non-solid brush is replaced by a solid one; otherwise the color is changed in
                // place, and the brush's PropertyChanged handler resets the style and notifies.
                if (sol == null)
                {
                    Background = new C1SolidBrush(value);
                }
                else
                {
                    sol.Color = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets a string, possibly scripted, to be used as the label for the outline node when exporting the report to formats
        /// that support outlines (PDF). By default the report object Name is used.
        /// </summary>
        public ScriptStringValue OutlineLabel
        {
            get
            {
                return _outlineLabel;
            }
            set
            {
                // Notification is raised only when SetProp reports a change.
                if (_outlineLabel.SetProp(value))
                {
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets a string used by certain exporters to determine the place in the document outline tree in which to add the
        /// object. The value must be the name of another rendered report object. If no such name is found, the outline node is
        /// added to the root node and a warning is added to the document warning list.
        /// The value is only used for report objects rendered at design/host time (i.e. not for data bound objects). To use this feature
        /// for data bound objects, use the second StartSection() overload to add user-implemented outline nodes to the render document
        /// and assign the appropriate names and <see cref="OutlineParent"/> properties.
        /// </summary>
        public string OutlineParent
        {
            get
            {
                return _outlineParent;
            }
            set
            {
                if (_outlineParent == value)
                {
                    return;
                }
                _outlineParent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the name of a reference within the destination document. Depending on the destination format not all characters are supported,
        /// e.g. HTML forbids some characters. Unsupported characters are removed.
        /// The value is only used for report objects rendered at design/host time (i.e. not for data bound objects). To use this feature
        /// for data bound objects, use the second StartSection() overload to add user-implemented bookmarks to the render document and
        /// assign the appropriate names.
        /// </summary>
        public ScriptStringValue Bookmark
        {
            get
            {
                return _bookmark;
            }
            set
            {
                if (_bookmark.SetProp(value))
                {
                    OnPropertyChanged();
                }
            }
        }
		#endregion Props

		#region IScriptContextProvider Members
        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            // Script values owned by this object evaluate in the parent report's context, so
            // ParentReport must be set.
            get { return ParentReport.ScriptContext; }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            OnPropertyChanged();
        }
		#endregion IScriptContextProvider Members
    }
}
