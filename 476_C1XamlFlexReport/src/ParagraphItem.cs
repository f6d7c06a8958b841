using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
#if WINFORMS
using Color = System.Drawing.Color;
using Colors = System.Drawing.Color;
using C1.Win.BeldaTor;
using C1.Win.BeldaTor.Serialization;
using C1.Win.BeldaTor.Util;
using C1.Win.FlexReport.Rendering;
using C1.Win.FlexReport.ScriptEngine;
using C1.Win.FlexReport.Serialization;
// the library's paragraph runs
using RenderParagraphObject = C1.Win.BeldaTor.ParagraphObject;
#else
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Xaml.Media;
using C1.Xaml.Document;
using C1.Xaml.Document.Serialization;
using C1.Xaml.Document.Util;
using C1.Xaml.FlexReport.Rendering;
using C1.Xaml.FlexReport.ScriptEngine;
using C1.Xaml.FlexReport.Serialization;
#endif

#if WINFORMS
namespace C1.Win.FlexReport
#else
namespace C1.Xaml.FlexReport
#endif
{
    /// <summary>
    /// Defines the base class that may be used in paragraph fields.
    /// </summary>
    public abstract class ParagraphItem :
        ReportObject, IScriptContextProvider
    {
        private ParagraphField _owner;

        /// <summary>
        /// This must name the same color as c_DefBackColor, because the DefaultValue attribute on
        /// BackColor is built from it.
        /// </summary>
        internal const string c_DefBackColorStr = "Transparent";
        internal static readonly Color c_DefBackColor = C1Colors.Transparent;

        private C1Brush _background;
        ReportHyperlink _hyperlink;

        internal StyleCache m_StyleCache;

        /// <summary>
        /// Initializes a new instance of the <see cref="ParagraphItem" /> class.
        /// </summary>
        public ParagraphItem()
        {
            // Every item starts with its own solid transparent brush, so Background is never null.
            _background = new C1SolidBrush(c_DefBackColor);
            _background.PropertyChanged += BackgroundPropertyChanged;

            _hyperlink = new ReportHyperlink() { Owner = this };
        }

        bool ShouldSerializeHyperlink()
        {
            return _hyperlink.ShouldSerialize();
        }

        void ResetHyperlink()
        {
            _hyperlink.Reset();
        }

        /// <summary>
        /// Define <see cref="_background"/> "PropertyChanged" event handler.
        /// </summary>
        void BackgroundPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Edits made to the brush itself, not only its replacement, invalidate the cached
            // style.
            ResetStyle();
            OnPropertyChanged();
        }

        internal virtual void OnDataPropertyChanged()
        {
        }

        internal virtual void BeforeRender()
        {
            // m_StyleCache exists only between BeforeRender and AfterRender. It requires Owner and
            // its report to be set.
            m_StyleCache = new StyleCache(ParentReport.RenderDocument.Style.Children);
        }

        internal virtual void AfterRender()
        {
            m_StyleCache = null;

            _hyperlink.AfterRender();
        }

        internal virtual void ResetStyle()
        {
            // Outside rendering there is no cache, so property changes then have nothing to reset.
            if (m_StyleCache != null)
            {
                m_StyleCache.ResetStyle();
            }
        }

        internal virtual void ResetState()
        {
            _hyperlink.ResetValue();
        }

        internal virtual void BuildStyleKey(ParagraphItem.StyleKey sk)
        {
            sk.Background = Background;
        }

        internal RenderParagraphObject BuildParagraphObject(RenderParagraphFragment rpf)
        {
            var ro = InternalBuildParagraphObject(rpf);

            ro.Hyperlink = _hyperlink.Build();

            return ro;
        }

        /// <summary>
        /// Writes only the props returned by GetDataPropsTable, under an element named "PI".
        /// ReadFromString expects that element as the first child of the root.
        /// </summary>
        internal string WriteDataToString()
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter wr = XmlWriter.Create(sb, null))
            {
                TalleRenSerializer srl = new TalleRenSerializer() { BasePath = BraneLia.GetActualBasePath(ParentReport) };
                srl.Serialize(wr, new DataSerializer() { Item = this }, "PI");
            }
            return sb.ToString();
        }

        internal void ReadFromString(String data)
        {
            XDocumentWrapper doc = XDocumentWrapper.FromString(data);
            TalleRenSerializer srl = new TalleRenSerializer() { BasePath = BraneLia.GetActualBasePath(ParentReport) };
            srl.Deserialize(doc.Root.GetFirstChild(), new DataSerializer() { Item = this });
        }

        /// <summary>
        /// Assigns this object from another object.
        /// </summary>
        /// <param name="source">The source object to assign from.</param>
        /// <param name="assignName">Whether to do or not to do the name.</param>
        public override void AssignFrom(ReportObject source, bool assignName)
        {
            base.AssignFrom(source, assignName);

            ParagraphItem item = source as ParagraphItem;
            if (item != null)
            {
                _hyperlink.AssignFrom(item._hyperlink);
                // The brush is cloned so that the two items do not share one brush and its change
                // handler. Going through the setter moves the subscription.
                Background = (C1Brush)item._background.Clone();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="ParagraphField"/> that owns this item.
        /// </summary>
        public virtual ParagraphField Owner
        {
            get
            {
                return _owner;
            }
            set
            {
                _owner = value;
            }
        }

        /// <summary>
        /// Gets reference to the parent report.
        /// </summary>
        public override BraneLia ParentReport
        {
            get
            {
                if (_owner != null)
                {
                    return _owner.ParentReport;
                }

                return null;
            }

            // The report always comes from the owning ParagraphField and cannot be set directly.
            internal set
            {
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Gets or sets the background brush.
        /// </summary>
        public C1Brush Background
        {
            get { return _background; }
            set
            {
                // Null throws ArgumentException; BackColor and BuildStyleKey rely on a brush
                // always being present.
                if (value == null)
                    throw new ArgumentException();

                if (_background == value)
                    return;

                // The handler moves from the old brush to the new one. Edits to the old brush then
                // no longer reset this item's style, and the new brush is not subscribed twice.
                _background.PropertyChanged -= BackgroundPropertyChanged;
                _background = value;
                _background.PropertyChanged += BackgroundPropertyChanged;

                ResetStyle();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Gets or sets the background color.
        /// Writes or reads the Color value of the "Background" property.
        /// </summary>
        [DefaultValue(typeof(Color), c_DefBackColorStr)]
        public Color BackColor
        {
            get
            {
                // Any non-solid brush reports the transparent default color, whatever it paints.
                C1SolidBrush sb = Background as C1SolidBrush;

                if (sb != null)
                    return sb.Color;

                return c_DefBackColor;
            }

            set
            {
                C1SolidBrush sb = Background as C1SolidBrush;

                // A non-solid brush is replaced by a new solid brush. A solid brush is changed in
                // place, and the change is reported through BackgroundPropertyChanged.
                if (sb == null)
                    Background = new C1SolidBrush(value);

                else
                    sb.Color = value;
            }
        }

        /// <summary>
        /// Gets the object that defines hyperlink attributes.
        /// </summary>
        public ReportHyperlink Hyperlink
        {
            get { return _hyperlink; }
        }

        internal abstract IC1PropsTable GetDataPropsTable();

        internal abstract string GetText();

        internal abstract Nullable<C1TextFormat> GetTextFormat();

        internal abstract RenderParagraphObject InternalBuildParagraphObject(RenderParagraphFragment rpf);
        internal abstract void RefreshParagraphObject(RenderParagraphObject po);

        ReportScriptContextBase IScriptContextProvider.ScriptContext
        {
            get
            {
                // Throws if the item has no owner or the owner has no report.
                return ParentReport.ScriptContext;
            }
        }

        void IScriptContextProvider.OnChanged(object sender)
        {
            // Script changes are reported both as a plain property change and as a data change.
            OnPropertyChanged();
            OnDataPropertyChanged();
        }

        internal class DataPropsTable<T> : ReportObject.PropsTable<T> where T : ParagraphItem
        {
            const string c_Hyperlink = "Hyperlink";

            /// <summary>
            /// Holds only the hyperlink. PropsTable adds Background on top of it.
            /// </summary>
            public DataPropsTable()
            {
                RegisterProp(
                    c_Hyperlink,
                    (w, o) => 
                    {
                        if (o.ShouldSerializeHyperlink())
                        {
                            w.WriteObject(c_Hyperlink, o._hyperlink);
                        }
                    },
                    (r, o) => { r.ReadObject(o._hyperlink); });
            }
        }

        internal class PropsTable<T> : DataPropsTable<T> where T : ParagraphItem
        {
            const string c_Background = "Background";

            public PropsTable()
            {
                RegisterProp(
                    c_Background,
                    (w, o) => { w.WriteBrush(c_Background, o._background, c_DefBackColor); },
                    (r, o) => { r.ReadBrush(ref o._background, o.BackgroundPropertyChanged); });
            }
        }

        class DataSerializer : IC1Serializable
        {
            public ParagraphItem Item;

            public void Serialize(C1WriterBase writer)
            {
                Item.GetDataPropsTable().Serialize(writer, Item);
            }

            public void Deserialize(C1ReaderBase reader)
            {
                Item.GetDataPropsTable().Deserialize(reader, Item);
            }

            public void ReadProp(C1ReaderBase reader)
            {
            }
        }

        internal class StyleKey : StyleKeyBase
        {
            public C1Brush Background;

            public override int GetHashCode()
            {
                return Background.GetHashCodeInt();
            }

            public override bool Equals(object obj)
            {
                StyleKey sk = obj as StyleKey;

                if (sk == null)
                {
                    return false;
                }

                return VisualPrimitive.Compare(Background, sk.Background);
            }

            public override void BuildStyle(Style style)
            {
                // The style keeps its own copy of the brush, so later edits to the item's brush do
                // not alter a cached style. A solid brush becomes a plain BackColor; any other
                // brush is set as Brush.
                Background = (C1Brush)Background.Clone();
                C1SolidBrush csb = Background as C1SolidBrush;
                if (csb != null)
                {
                    style.BackColor = csb.Color;
                }
                else
                {
                    style.Brush = Background;
                }
            }
        }
    }
}
