/*
 * Serves as the abstract base for report layout objects that have a border, a background brush,
 * outline and bookmark script strings, and modes for drawing borders when the object splits across
 * pages. The class subscribes to the PropertyChanged events of its current Border and Background
 * brush, so edits inside either object clear the render style cache and raise OnPropertyChanged on
 * this object. Rendering is bracketed: BeforeRender builds a StyleCache from the parent report's
 * render document styles, and AfterRender drops it and deinitializes both script values. The
 * nested PropsTable maps each property name to writer and reader delegates for serialization.
 * AssignFrom copies all of this state from another visual object.
 */
using System;

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;

using C1.Win.Localization;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.Serialization;
using C1.Win.FlexReport.ScriptEngine;

using System.Linq.Expressions;
using C1.Win.Interop;

namespace C1.Win.FlexReport
{
    /// <summary>
    /// Defines a visual object in a report layout.
    /// </summary>
    public abstract class VisualReportObject : ReportObject, IScriptContextProvider
    {
        /// <summary>
        /// Text form of the default back color, used by the DefaultValue attribute on BackColor; it
        /// has to name the same color as c_DefBackColor.
        /// </summary>
        internal const string c_DefBackColorStr = "Transparent";
        internal static readonly Color c_DefBackColor = C1Colors.Transparent;
        /// <summary>
        /// Both split-mode defaults are the enum's zero value. They feed the DefaultValue
        /// attributes and the WriteEnum calls in PropsTable.
        /// </summary>
        const BordersSplitMode c_DefBordersSplitVertMode = default(BordersSplitMode);
        const BordersSplitMode c_DefBordersSplitHorzMode = default(BordersSplitMode);
        private BordersSplitMode _bordersSplitVertMode;
        private BordersSplitMode _bordersSplitHorzMode;
        private C1Brush _background;
        private C1.Win.BeldaTor.Border _border;
        private ScriptStringValue _outlineLabel;
        private string _outlineParent;
        private ScriptStringValue _bookmark;
        /// <summary>
        /// Null outside a render pass. BeforeRender sets it and AfterRender clears it, and
        /// ResetStyle checks for null, so design-time edits that reset styles are harmless.
        /// </summary>
        internal StyleCache m_StyleCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="VisualReportObject"/> class.
        /// </summary>
        public VisualReportObject()
            : base()
        {
            // Subscribing here means changes made inside the border or the brush, not only
            // replacing them, reach ResetStyle and OnPropertyChanged.
            _border = new C1.Win.BeldaTor.Border();
            _border.PropertyChanged += BorderPropertyChanged;
            // The starting background is a transparent solid brush, which
            // ShouldSerializeBackground treats as the default and does not write.
            _background = new C1SolidBrush(c_DefBackColor);

            _background.PropertyChanged += BackgroundPropertyChanged;

            // Both script strings record this object as their Owner. The class also implements
            // IScriptContextProvider, below.
            _outlineLabel = new ScriptStringValue { Owner = this };
            _bookmark = new ScriptStringValue { Owner = this };
        }
        #region virtual properties

        /// <summary>
        /// Gets a value indicating whether the Border property should be serialized.
        /// </summary>
        /// <returns>Whether the Border property should be serialized.</returns>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBorder()
        {
            // Defers the default check to the Border object itself; the Border writer in
            // PropsTable uses the same check.
            return _border.ShouldSerialize();
        }

        /// <summary>
        /// Resets the Border property.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBorder()
        {
            _border.Reset();
        }

        /// <summary>
        /// Gets a value indicating whether the Background property should be serialized.
        /// </summary>
        /// <returns>Whether the Background property should be serialized.</returns>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal bool ShouldSerializeBackground()
        {
            // With no brush there is nothing to write.
            if (_background == null)
                return false;

            // Any brush that is not solid, such as a gradient, is always serialized because it can
            // never equal the transparent default.
            C1SolidBrush brush = _background as C1SolidBrush;
            if (brush == null)
                return true;

            // A solid brush is written only when its color is not transparent. For example, a
            // solid Red brush is written, and a solid Transparent one is skipped.
            return !C1Colors.IsTransparent(brush.Color);
        }

        /// <summary>
        /// Resets the Background property.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        internal void ResetBackground()
        {
            // Goes through the Background setter, so the old brush's handler is detached, styles
            // are reset and the change is raised.
            Background = new C1SolidBrush(C1Colors.Transparent);
        }

        /// <summary>
        /// Gets a value indicating whether the Bookmark property should be serialized.
        /// </summary>
        /// <returns>Whether the Bookmark property should be serialized.</returns>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeBookmark()
        {
            // Delegates the default check to the script value; the Bookmark writer in PropsTable
            // calls this method.
            return _bookmark.ShouldSerialize(null);
        }

        /// <summary>
        /// Resets the Bookmark property.
        /// </summary>
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private void ResetBookmark()
        {
            // Clears the existing ScriptStringValue instance instead of replacing it with a new
            // one.
            _bookmark.Clear();
        }
        #endregion

        #region private methods
        /// <summary>
        /// Runs for any change inside the current Border. It clears cached styles so the next
        /// render rebuilds them, then reports this object as changed.
        /// </summary>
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
        #endregion

        #region render

        /// <summary>
        /// Must run before this object renders and needs ParentReport and its RenderDocument to be
        /// non-null. Each pass gets a fresh cache built from the document's child styles.
        /// </summary>
        internal virtual void BeforeRender()
        {
            m_StyleCache = new StyleCache(ParentReport.RenderDocument.Style.Children);
        }

        /// <summary>
        /// Pairs with BeforeRender. Once the cache is cleared, ResetStyle does nothing until the
        /// next pass, and both script values are deinitialized.
        /// </summary>
        internal virtual void AfterRender()
        {
            m_StyleCache = null;
            _outlineLabel.Deinit();
            _bookmark.Deinit();
        }

        /// <summary>
        /// Virtual so derived objects can clear more render state. It is called whenever the border
        /// or background changes.
        /// </summary>
        internal virtual void ResetStyle()
        {
            if (m_StyleCache != null)
                m_StyleCache.ResetStyle();
        }

        #endregion
        #region AssignFrom

        /// <override/>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            // The base class copies the common ReportObject state first.
            base.AssignFrom(source, assignName);

            // If the source is not a VisualReportObject, only base state is copied and the visual
            // fields keep their current values.
            VisualReportObject visSource = source as VisualReportObject;
            if (visSource != null)
            {
                _bordersSplitHorzMode = visSource._bordersSplitHorzMode;
                _bordersSplitVertMode = visSource._bordersSplitVertMode;
                // The outline label, border and bookmark are copied into their existing instances,
                // so this object's subscriptions and owners stay in place.
                _outlineLabel.AssignFrom(visSource._outlineLabel);
                _outlineParent = visSource._outlineParent;

                _border.AssignFrom(visSource._border);
                _bookmark.AssignFrom(visSource._bookmark);
                // The background is cloned and assigned through the setter, so the two objects
                // never share a brush and the change handler moves to the clone.
                Background = (C1Brush)visSource.Background.Clone();
            }
        }
        #endregion

        #region public properties

        /// <summary>
        /// Determines the border around the object.
        /// </summary>
        [C1Category(typeof(AttrStrings), "Appearance")]
        [C1Description(typeof(AttrStrings), "VisualReportObject.Border", "Determines the border around the object.")]
        public C1.Win.BeldaTor.Border Border
        {
            get { return _border; }
            set
            {
                // The constructor and this check keep the border non-null, which the handlers and
                // serializers depend on.
                if (value == null)
                    throw new ArgumentException();

                // Uses reference equality. Assigning the same instance does nothing, while
                // assigning a different but equal border still replaces it and raises a change.
                if (_border == value)
                    return;

                // Unsubscribe before replacing, so edits to the old border no longer reset this
                // object's styles.
                _border.PropertyChanged -= BorderPropertyChanged;
                _border = value;
                _border.PropertyChanged += BorderPropertyChanged;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines how borders are drawn if the object is too high and is split between pages.
        /// </summary>
        [DefaultValue(c_DefBordersSplitVertMode)]
        [C1Category(typeof(AttrStrings), "Appearance")]
        [C1Description(typeof(AttrStrings), "VisualReportObject.BordersSplitVertMode", "Determines how borders are drawn if the object is too high and is split between pages.")]
        public BordersSplitMode BordersSplitVertMode
        {
            get { return _bordersSplitVertMode; }
            set
            {
                // Returns early so that assigning the current value raises no change.
                if (_bordersSplitVertMode == value)
                    return;

                _bordersSplitVertMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Determines how borders are drawn if the object is too wide and is split between pages.
        /// </summary>
        [DefaultValue(c_DefBordersSplitHorzMode)]
        [C1Category(typeof(AttrStrings), "Appearance")]
        [C1Description(typeof(AttrStrings), "VisualReportObject.BordersSplitHorzMode", "Determines how borders are drawn if the object is too wide and is split between pages.")]
        public BordersSplitMode BordersSplitHorzMode
        {
            get { return _bordersSplitHorzMode; }
            set
            {
                if (_bordersSplitHorzMode == value)
                    return;

                _bordersSplitHorzMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The object's background (solid or gradient).
        /// </summary>
        [C1Category(typeof(AttrStrings), "Appearance")]
        [C1Description(typeof(AttrStrings), "VisualReportObject.Background", "The object's background (solid or gradient).")]
        public C1Brush Background
        {
            get { return _background; }
            set
            {
                // Same contract as Border: null is rejected, the same instance is a no-op, and the
                // handler moves to the new brush.
                if (value == null)
                    throw new ArgumentException();

                if (_background == value)
                    return;

                _background.PropertyChanged -= BackgroundPropertyChanged;
                _background = value;
                _background.PropertyChanged += BackgroundPropertyChanged;
                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Specifies the background color of the object.
        /// </summary>
        [DefaultValue(typeof(Color), c_DefBackColorStr)]
        [C1Category(typeof(AttrStrings), "Appearance")]
        [C1Description(typeof(AttrStrings), "VisualReportObject.BackColor", "Specifies the background color of the object.")]
        public Color BackColor
        {
            get
            {
                // Only a solid brush has a single color. With a gradient background the getter
                // reports the default Transparent even though the background is visible.
                C1SolidBrush brush = Background as C1SolidBrush;
                if (brush != null)
                    return brush.Color;

                return c_DefBackColor;
            }
            set
            {
                // On a non-solid background this replaces the brush with a solid one through the
                // setter. On a solid brush it changes the color of the existing brush without
                // calling the Background setter.
                C1SolidBrush brush = Background as C1SolidBrush;
                if (brush == null)
                    Background = new C1SolidBrush(value);
                else
                    brush.Color = value;
            }
        }

        /// <summary>
        /// Text or expression yielding the label associated with the object in the outline tree.
        /// </summary>
        [C1Category(typeof(AttrStrings), "Navigation")]
        [C1Description(typeof(AttrStrings), "VisualReportObject.OutlineLabel", "Text or expression yielding the label associated with the object in the outline tree.")]
        public ScriptStringValue OutlineLabel
        {
            get { return _outlineLabel; }
            set
            {
                // Raises a change only when SetProp returns true.
                if (_outlineLabel.SetProp(value))
                    OnPropertyChanged();
            }
        }

        /// <summary>
        /// The name of the object to use as the parent of the current object in the outline tree. Clear to use the report hierarchy to determine the parent.
        /// </summary>
        [C1Category(typeof(AttrStrings), "Navigation")]
        [C1Description(typeof(AttrStrings), "VisualReportObject.OutlineParent", "The name of the object to use as the parent of the current object in the outline tree. Clear to use the report hierarchy to determine the parent.")]
        public string OutlineParent
        {
            get { return _outlineParent; }
            set
            {
                // Uses plain string equality, so null and empty count as different values here,
                // although the writer skips both.
                if (_outlineParent == value)
                    return;

                _outlineParent = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Text or expression yielding the bookmark associated with the current object.
        /// </summary>
        [C1Category(typeof(AttrStrings), "Navigation")]
        [C1Description(typeof(AttrStrings), "VisualReportObject.Bookmark", "Text or expression yielding the bookmark associated with the current object.")]
        public ScriptStringValue Bookmark
        {
            get { return _bookmark; }
            set
            {
                if (_bookmark.SetProp(value))
                    OnPropertyChanged();
            }
        }
        #endregion

        /// <summary>
        /// Registers, for each property name, a writer delegate and a reader delegate on top of
        /// those the base ReportObject table registers. Readers assign private fields directly and
        /// bypass the setters, so loading raises no change events or style resets. The border,
        /// outline label and bookmark are read into their existing instances, which keeps their
        /// subscriptions.
        /// </summary>
        internal class PropsTable<T> : ReportObject.PropsTable<T>
            where T : VisualReportObject
        {
            const string c_BordersSplitVertMode = "BordersSplitVertMode";
            const string c_BordersSplitHorzMode = "BordersSplitHorzMode";
            const string c_Border = "Border";
            const string c_Background = "Background";
            const string c_OutlineLabel = "OutlineLabel";
            const string c_OutlineParent = "OutlineParent";
            const string c_Bookmark = "Bookmark";
            public PropsTable()
                : base()
            {
                base.RegisterProp(c_BordersSplitVertMode, delegate(C1WriterBase w, T o)
                {
                    // Passes the default together with the value, matching the DefaultValue
                    // attribute on the property.
                    w.WriteEnum(c_BordersSplitVertMode, o._bordersSplitVertMode, c_DefBordersSplitVertMode);
                },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._bordersSplitVertMode = r.ReadEnum<BordersSplitMode>();
                    });

                base.RegisterProp(c_BordersSplitHorzMode, delegate(C1WriterBase w, T o)
                {
                    w.WriteEnum(c_BordersSplitHorzMode, o._bordersSplitHorzMode, c_DefBordersSplitHorzMode);
                },
                    delegate(C1ReaderBase r, T o)
                    {
                        o._bordersSplitHorzMode = r.ReadEnum<BordersSplitMode>();
                    });

                base.RegisterProp(c_Border, delegate(C1WriterBase w, T o)
                {
                    // Writes the border only when its own ShouldSerialize reports a non-default
                    // state.
                    if (o._border.ShouldSerialize())
                        w.WriteObject(c_Border, o._border);
                },
                    delegate(C1ReaderBase r, T o)
                    {
                        r.ReadObject(o._border);
                    });

                base.RegisterProp(c_Background, delegate(C1WriterBase w, T o)
                {
                    // Passes the default transparent color alongside the brush, the same default
                    // that ShouldSerializeBackground tests against.
                    w.WriteBrush(c_Background, o._background, c_DefBackColor);
                },
                    delegate(C1ReaderBase r, T o)
                    {
                        // The field is passed by reference together with
                        // BackgroundPropertyChanged, so the reader may replace the brush instance
                        // and receives the handler for it.
                        r.ReadBrush(ref o._background, o.BackgroundPropertyChanged);
                    });

                base.RegisterProp(c_OutlineLabel, delegate(C1WriterBase w, T o)
                {
                    // Unlike Bookmark, the outline label is written with the WriteObject overload
                    // that takes extra flags.
                    if (o._outlineLabel.ShouldSerialize(null))
                        w.WriteObject(c_OutlineLabel, o._outlineLabel, false, false, true);
                },
                    delegate(C1ReaderBase r, T o)
                    {
                        r.ReadObject(o._outlineLabel);
                    });

                base.RegisterProp(c_OutlineParent, delegate(C1WriterBase w, T o)
                {
                    // A null or empty outline parent is not written.
                    w.WriteIfNotNullOrEmpty(c_OutlineParent, o._outlineParent);
                },
                    delegate(C1ReaderBase r, T o)
                    {
                        // Assigns the field directly, so the setter's equality check and change
                        // event are skipped.
                        o._outlineParent = r.ReadString();
                    });

                base.RegisterProp(c_Bookmark, delegate(C1WriterBase w, T o)
                {
                    // Uses the same check that property-grid serialization uses.
                    if (o.ShouldSerializeBookmark())
                        w.WriteObject(c_Bookmark, o._bookmark);
                },
                   delegate(C1ReaderBase r, T o)
                   {
                       r.ReadObject(o._bookmark);
                   });
            }
        }

        #region IScriptContextProvider interface
        ScriptEngine.ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            // The script context belongs to the parent report, so this member needs ParentReport
            // to be set.
            get { return ParentReport.ScriptContext; }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            // A change reported through this interface becomes a property change on this object,
            // and the sender is ignored.
            OnPropertyChanged();
        }
        #endregion
    }
}
