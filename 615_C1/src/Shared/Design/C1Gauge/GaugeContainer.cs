/*
 * Holds a gauge host's gauges, face and cover shapes, shared style collections and container-wide
 * settings, saves and restores them as XML, and renders them onto a Graphics. Full definitions use
 * a gaugeContainer element; view files use gaugeContainerView, are accepted only when their tag
 * equals ViewTag, and match gauges by each gauge's own tag. Setters call Redraw, which drops the
 * bitmap caches and, when a timer exists, sets a flag that the timer turns into one host
 * Invalidate per tick. BeginUpdate/EndUpdate nest a counter that holds redraws back. DrawGauges
 * splits items into cached background and foreground layers and records hit-test spots per layer.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;
using System.Text;
using System.Timers;
using System.Windows.Forms;
using System.Xml;

#endregion
namespace C1.Shared.Design.C1Gauge
{
    /// <summary>
    /// Represents the Gauge Container. This data item contains
    /// visual elements (gauges and shapes) which are visualized
    /// by the control.
    /// </summary> 
    internal class GaugeContainer : IFaceCoverOwner, IGaugeElementOwner
    {
        //*******************************************************************
        // Private fields
        //*******************************************************************

        // Host object (the control)
        private IGaugeHost _host;

        // View Tag. This is the current Tag value assinged to
        // the View and the Container. When applying a Container
        // or View file, its Tag value identifies the right source
        // of data because View file can be associated with only
        // corresponding Container data.
        private long _viewTag;

        // Gauges
        private GaugeCollection _gauges;

        // Shapes drawn on the face
        private ShapeCollection _faceShapes;

        // Shapes drawn on the cover
        private ShapeCollection _coverShapes;

        // Collections of common elements
        private CommonBorderCollection _commonBorders;
        /// <summary>
        /// The shared style collections are each created with this container as owner. Dispose
        /// empties them with ClearAndDispose, and so does every load before it reads new items, so
        /// a collection never keeps items from an earlier definition.
        /// </summary>
        private CommonFillingCollection _commonFillings;
        private CommonFontCollection _commonFonts;
        private CommonGradientCollection _commonGradients;
        private CommonImageCollection _commonImages;
        private CommonShadowCollection _commonShadows;
        private CommonShapeCollection _commonShapes;

        // Shadow properties
        private C1GaugeShadow _shadow;

        // Viewport properties
        private C1GaugeViewport _viewport;

        // Hot Brush properties
        private C1GaugeHotBrush _hotBrush;

        // Timer is used for blinking and animation effects
        private System.Timers.Timer _timer;

        // Cache images
        private Image _backCache;
        /// <summary>
        /// These are bitmaps of the last rendered background and foreground layers, and null means
        /// the layer is rebuilt on the next DrawGauges. Every place that discards one also clears
        /// the matching BackSpots or ForeSpots list, because those hit-test spots were recorded
        /// while drawing that bitmap and would point at stale content otherwise.
        /// </summary>
        private Image _foreCache;

        // Hot Item (for selection marking)
        private IGaugeHitTestableItem _hotItem;

        // Paint info
        private ContainerPaintInfo _cpi;
        /// <summary>
        /// This scratch paint info is reused for every face or cover shape drawn through
        /// DrawFaceCover. Its K is refreshed from the container paint info at the start of each
        /// batch.
        /// </summary>
        private BasePaintInfo _spi1 = new BasePaintInfo();
        /// <summary>
        /// This is a separate scratch paint info for GetRegion, so computing a clipping region in
        /// the middle of a DrawFaceCover batch leaves _spi1 untouched.
        /// </summary>
        private BasePaintInfo _spi2 = new BasePaintInfo();

        // Binding context
        private BindingContext _bc;

        // Stored redgion
        private Region _storedRegion;

        // Hot Spot List
        private HotSpotList _hotSpotList = new HotSpotList();

        // Props
        private int _updating;
        /// <summary>
        /// These rendering options are applied to the target Graphics in DrawGauges and restored
        /// afterwards. Their setters call Redraw(true) on a real change, so both caches are rebuilt
        /// with the new setting.
        /// </summary>
        private bool _usePixelOffset;
        /// <summary>
        /// The default of 30 gives a timer interval of 1000/30, about 33.3 ms. The setter only
        /// accepts values strictly between 0 and 1000.
        /// </summary>
        private double _framesPerSecond = 30;
        /// <summary>
        /// AntiAlias is the default, and the XML code treats it as the value of an absent
        /// textRenderingHint attribute, writing the attribute only for other values.
        /// </summary>
        private TextRenderingHint _textRenderingHint = TextRenderingHint.AntiAlias;
        private bool _useAntiAliasing = true;
        /// <summary>
        /// Both caches are on by default. DrawGauges may still skip a cache for a single frame when
        /// suppressCaching is passed or when no items qualify for it.
        /// </summary>
        private bool _cacheBackground = true;
        private bool _cacheForeground = true;
        /// <summary>
        /// _waiting marks a repaint pending for the next timer tick. During drawing it is also
        /// OR-ed with each pointer's UpdateTempValue result, so a true result keeps the timer
        /// invalidating on later ticks.
        /// </summary>
        private bool _waiting;
        /// <summary>
        /// This starts true, so Redraw and timer ticks do nothing until the owner sets Initializing
        /// to false.
        /// </summary>
        private bool _initializing = true;

        //*******************************************************************
        // Constructor
        //*******************************************************************
        internal GaugeContainer(IGaugeHost host)
        {
            _host = host;
            // Each instance gets a fresh tag. View files saved from this container carry it, and
            // LoadView rejects files whose tag differs, unless a later Load replaces the tag with
            // the one stored in a definition file.
            _viewTag = GaugeUtil.GenerateViewTag();

            // Create timer (only if the host is a Control)
            if (host is Control)
            {
                // The timer is created only for Control hosts. Without it, Redraw invalidates the
                // host directly instead of waiting for a tick, and DrawGauges passes NaN ticks to
                // the pointers.
                _timer = new System.Timers.Timer();
                // SynchronizingObject makes Elapsed run on the control's UI thread, so
                // timer_Elapsed can read _waiting and call Invalidate on the same thread that
                // paints.
                _timer.SynchronizingObject = (Control)host;
                _timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
                // With the default of 30 frames per second this is 1000 / 30, about 33.3 ms
                // between ticks.
                _timer.Interval = 1000 / _framesPerSecond;
                // The timer runs for the container's whole life. A tick only leads to a repaint
                // when _waiting has been set since the last one.
                _timer.Enabled = true;
            }

            // Create the internal paint info
            _cpi = new ContainerPaintInfo();

            // Create effects
            _hotBrush = new C1GaugeHotBrush(this);

            // Create common elements
            _viewport = new C1GaugeViewport(this);
            // The cast passes the container as the shadow's IGaugeElementOwner. Element
            // notifications from the shadow therefore come back through the explicit
            // IGaugeElementOwner.Redraw below.
            _shadow = new C1GaugeShadow((IGaugeElementOwner)this, true);
            _commonBorders = new CommonBorderCollection(this);
            _commonFillings = new CommonFillingCollection(this);
            _commonFonts = new CommonFontCollection(this);
            _commonGradients = new CommonGradientCollection(this);
            _commonImages = new CommonImageCollection(this);
            _commonShadows = new CommonShadowCollection(this);
            _commonShapes = new CommonShapeCollection(this);

            // Create shapes
            _faceShapes = new ShapeCollection(this);
            _coverShapes = new ShapeCollection(this);

            // Create the gauges collection
            _gauges = new GaugeCollection(this);
        }

        //*******************************************************************
        // Methods
        //*******************************************************************

        internal void Dispose()
        {
            // Suppress redrawing (that helps to avoid the exception
            // that may  otherwise occur when disposing the timer)
            _updating = 100000000;

            // Release the timer
            if (_timer != null)
            {
                // Once the timer is disposed and null, Redraw would fall back to a direct host
                // Invalidate. The very large _updating value set just before keeps Redraw from
                // doing anything at all during teardown.
                _timer.Dispose();
                _timer = null;
            }

            // Release gauges and shapes
            // (otherwise some form of events may be raised
            // when clearing the collections
            // and that is undesirable)
            _gauges.ClearAndDispose();
            // Face and cover shapes are released right after the gauges, while _updating still
            // blocks any redraw their removal could request.
            _faceShapes.ClearAndDispose();
            _coverShapes.ClearAndDispose();

            // The shared style collections are emptied after the gauges and shapes that were drawn
            // with them.
            _commonBorders.ClearAndDispose();
            _commonFillings.ClearAndDispose();
            _commonFonts.ClearAndDispose();
            _commonGradients.ClearAndDispose();
            _commonImages.ClearAndDispose();
            _commonShadows.ClearAndDispose();
            _commonShapes.ClearAndDispose();

            // Each bitmap cache is released together with the hit-test spots that were recorded
            // while drawing it.
            if (_backCache != null)
            {
                _hotSpotList.ClearSpots(HotSpotListType.BackSpots);
                _backCache.Dispose();
                _backCache = null;
            }

            if (_foreCache != null)
            {
                _hotSpotList.ClearSpots(HotSpotListType.ForeSpots);
                _foreCache.Dispose();
                _foreCache = null;
            }

            // The per-frame Spots list is cleared regardless of whether either cache existed.
            _hotSpotList.ClearSpots(HotSpotListType.Spots);
        }

        #region Load and Save methods
        
        //*******************************************************************
        // Loading and saving from/to XML
        //*******************************************************************
        internal void Load(XmlDocument doc)
        {
            // The document root must be a gaugeContainer element. A relative path from the
            // document node only looks at the top level, so a container nested inside another
            // element is not found.
            XmlNode node = doc.SelectSingleNode("gaugeContainer");
            if (node == null)
            {
                // A missing root raises an XmlException with a localized message before any
                // container state is touched.
                throw new XmlException(C1.Util.Localization.C1Localizer.GetString("Definition of a Gauge Container is not found."));
            }
            // Everything after the root check runs inside one update bracket in LoadDirect.
            LoadDirect(node);
        }

        /// <summary>
        /// Creates an indented XmlWriter for the file in the given encoding. The finally block
        /// closes the writer even when Save throws.
        /// </summary>
        internal void Save(string fileName, Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                writer = XmlWriter.Create(fileName, settings);
                Save(writer);
                // Flush pushes buffered output before Close runs in the finally block.
                writer.Flush();
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// This works like the file overload but writes to the caller's stream. With default
        /// XmlWriterSettings, CloseOutput is false, so closing the writer leaves the stream open
        /// for the caller.
        /// </summary>
        internal void Save(Stream stream, Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                writer = XmlWriter.Create(stream, settings);
                Save(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Writes one gaugeContainer element holding attributes first and then child elements,
        /// which is the shape Load expects.
        /// </summary>
        internal void Save(XmlWriter writer)
        {
            writer.WriteStartElement("gaugeContainer");
            SaveAttributes(writer);
            SaveElements(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// The whole load is wrapped in BeginUpdate/EndUpdate, so the many setter-triggered Redraw
        /// calls are held back and a single Redraw(true) follows when the outermost bracket closes.
        /// The finally keeps the counter balanced when loading throws.
        /// </summary>
        private void LoadDirect(XmlNode node)
        {
            BeginUpdate();
            try
            {
                LoadAttributes(node);
                LoadElements(node);
            }
            finally
            {
                EndUpdate();
            }
        }

        private void LoadAttributes(XmlNode node)
        {
            // The view tag is taken from the file, so view files saved alongside that definition
            // match this container after loading.
            ViewTag = XmlUtil.ReadViewTag(node);
            CacheBackground = XmlUtil.Read(node, "cacheBackground", true);
            CacheForeground = XmlUtil.Read(node, "cacheForeground", true);
            // FramesPerSecond ignores out-of-range values, so a value like 0 or 5000 in the file
            // leaves the previous rate in place.
            FramesPerSecond = XmlUtil.Read(node, "framesPerSecond", 30.0);
            // An absent or empty attribute means AntiAlias, matching SaveAttributes, which omits
            // it for that value. A name that is not a TextRenderingHint member makes Enum.Parse
            // throw ArgumentException, and part of the state has been loaded by then.
            string s = XmlUtil.Read(node, "textRenderingHint", string.Empty);
            if (s.Length > 0)
            {
                TextRenderingHint = (TextRenderingHint)Enum.Parse(typeof(TextRenderingHint), s);
            }
            else
            {
                TextRenderingHint = TextRenderingHint.AntiAlias;
            }
            // The constants passed here match the ones SaveAttributes writes with, keeping load
            // and save paired.
            UseAntiAliasing = XmlUtil.Read(node, "useAntiAliasing", true);
            UsePixelOffset = XmlUtil.Read(node, "usePixelOffset", false);
        }

        /// <summary>
        /// Each collection is emptied with ClearAndDispose before its items are read, so loading
        /// replaces content rather than appending, and a section absent from the file leaves that
        /// collection empty.
        /// </summary>
        private void LoadElements(XmlNode node)
        {
            // HotBrush, Viewport and Shadow are loaded in place rather than recreated, so
            // references to these objects held elsewhere stay valid.
            HotBrush.Load(XmlUtil.GetSubNode(node, "hotBrush"));
            Viewport.Load(XmlUtil.GetSubNode(node, "viewport"));
            Shadow.Load(XmlUtil.GetSubNode(node, "shadow"));

            CommonBorders.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonBorders/commonBorder"))
            {
                // Each item is added to its collection before Load reads its attributes. The same
                // add-then-load order is used for every common collection, in both LoadElements
                // and LoadViewElements.
                CommonBorder item = new CommonBorder();
                CommonBorders.Add(item);
                item.Load(itemNode);
            }

            CommonFillings.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonFillings/commonFilling"))
            {
                CommonFilling item = new CommonFilling();
                CommonFillings.Add(item);
                item.Load(itemNode);
            }

            CommonFonts.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonFonts/commonFont"))
            {
                CommonFont item = new CommonFont();
                CommonFonts.Add(item);
                item.Load(itemNode);
            }

            CommonGradients.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonGradients/commonGradient"))
            {
                CommonGradient item = new CommonGradient();
                CommonGradients.Add(item);
                item.Load(itemNode);
            }

            CommonImages.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonImages/commonImage"))
            {
                CommonImage item = new CommonImage();
                CommonImages.Add(item);
                item.Load(itemNode);
            }

            CommonShadows.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonShadows/commonShadow"))
            {
                CommonShadow item = new CommonShadow();
                CommonShadows.Add(item);
                item.Load(itemNode);
            }

            CommonShapes.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonShapes/commonShape"))
            {
                CommonShape item = new CommonShape();
                CommonShapes.Add(item);
                item.Load(itemNode);
            }

            // Face shapes, cover shapes and gauges are read after all common collections are
            // filled.
            FaceShapes.ClearAndDispose();
            GaugeUtil.LoadShapes(node, FaceShapes, "faceShapes");
            CoverShapes.ClearAndDispose();
            GaugeUtil.LoadShapes(node, CoverShapes, "coverShapes");

            // Gauges are recreated from the file here. LoadViewElements instead updates existing
            // gauges matched by tag and never adds or removes any.
            Gauges.ClearAndDispose();
            GaugeUtil.LoadGauges(node, Gauges, "gauges");
        }

        /// <summary>
        /// Each XmlUtil.Write gets the same constant that LoadAttributes reads with.
        /// textRenderingHint is written by hand and only when it differs from AntiAlias.
        /// </summary>
        private void SaveAttributes(XmlWriter writer)
        {
            XmlUtil.WriteViewTag(writer, ViewTag);
            XmlUtil.Write(writer, "cacheBackground", CacheBackground, true);
            XmlUtil.Write(writer, "cacheForeground", CacheForeground, true);
            XmlUtil.Write(writer, "framesPerSecond", FramesPerSecond, 30.0);
            if (TextRenderingHint != TextRenderingHint.AntiAlias)
            {
                writer.WriteAttributeString("textRenderingHint", TextRenderingHint.ToString());
            }
            XmlUtil.Write(writer, "useAntiAliasing", UseAntiAliasing, true);
            XmlUtil.Write(writer, "usePixelOffset", UsePixelOffset, false);
        }

        /// <summary>
        /// Sections are written only when their ShouldSerialize method says so. For collections
        /// that means a non-empty collection, so an empty one produces no wrapper element and
        /// reloads as empty.
        /// </summary>
        private void SaveElements(XmlWriter writer)
        {
            // These three objects are written only when GaugeUtil.ShouldSerializeObject returns
            // true for them. When skipped, their sub-node is absent on reload.
            if (ShouldSerializeHotBrush()) HotBrush.Save(writer, "hotBrush");
            if (ShouldSerializeViewport()) Viewport.Save(writer, "viewport");
            if (ShouldSerializeShadow()) Shadow.Save(writer, "shadow");

            if (ShouldSerializeCommonBorders())
            {
                writer.WriteStartElement("commonBorders");
                foreach (CommonBorder item in CommonBorders)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonFillings())
            {
                writer.WriteStartElement("commonFillings");
                foreach (CommonFilling item in CommonFillings)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonFonts())
            {
                writer.WriteStartElement("commonFonts");
                foreach (CommonFont item in CommonFonts)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonGradients())
            {
                writer.WriteStartElement("commonGradients");
                foreach (CommonGradient item in CommonGradients)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonImages())
            {
                writer.WriteStartElement("commonImages");
                foreach (CommonImage item in CommonImages)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonShadows())
            {
                writer.WriteStartElement("commonShadows");
                foreach (CommonShadow item in CommonShadows)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonShapes())
            {
                writer.WriteStartElement("commonShapes");
                foreach (CommonShape item in CommonShapes)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeFaceShapes())
            {
                writer.WriteStartElement("faceShapes");
                foreach (C1GaugeBaseShape item in FaceShapes)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCoverShapes())
            {
                writer.WriteStartElement("coverShapes");
                foreach (C1GaugeBaseShape item in CoverShapes)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            // Gauges write their full definition here. SaveViewElements calls SaveView on each
            // gauge instead.
            if (ShouldSerializeGauges())
            {
                writer.WriteStartElement("gauges");
                foreach (C1GaugeBase gauge in Gauges)
                {
                    gauge.Save(writer);
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Unlike Load, the view tag is checked, not replaced. A gaugeContainerView root whose tag
        /// differs from ViewTag is rejected before anything changes.
        /// </summary>
        internal void LoadView(XmlDocument doc)
        {
            XmlNode node = doc.SelectSingleNode("gaugeContainerView");
            if (node == null)
            {
                throw new XmlException(C1.Util.Localization.C1Localizer.GetString("Definition of a View for the Gauge Container is not found."));
            }
            // A view saved from another container instance, or before a Load replaced the tag,
            // fails here.
            if (XmlUtil.ReadViewTag(node) != ViewTag)
            {
                throw new XmlException(C1.Util.Localization.C1Localizer.GetString("This View was created for the other instance of the Gauge Container."));
            }

            // When the host is a sited control, the component change service is fetched so each
            // updated gauge raises changing and changed notifications. Outside a site, Site is
            // null, the service stays null and gauges update without notifications.
            IComponentChangeService changeService = null;
            if (Site != null)
            {
                changeService = (IComponentChangeService)Site.GetService(typeof(IComponentChangeService));
            }

            // This is the same update bracket as LoadDirect, so all view changes end in at most
            // one Redraw(true).
            BeginUpdate();
            try
            {
                LoadViewAttributes(node);
                LoadViewElements(node, changeService);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// This is the file overload of SaveView, with the same writer setup and close-in-finally
        /// pattern as Save.
        /// </summary>
        internal void SaveView(string fileName, Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                writer = XmlWriter.Create(fileName, settings);
                SaveView(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// This is the stream overload of SaveView. As with Save, the caller's stream is left open.
        /// </summary>
        internal void SaveView(Stream stream, Encoding encoding)
        {
            XmlWriter writer = null;
            try
            {
                XmlWriterSettings settings = new XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;
                writer = XmlWriter.Create(stream, settings);
                SaveView(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null) writer.Close();
            }
        }

        /// <summary>
        /// Writes the gaugeContainerView element that LoadView expects, including ViewTag so the
        /// view can be matched back to this container.
        /// </summary>
        internal void SaveView(XmlWriter writer)
        {
            writer.WriteStartElement("gaugeContainerView");
            SaveViewAttributes(writer);
            SaveViewElements(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// This reads the same attribute set as LoadAttributes except the view tag, which LoadView
        /// has already compared.
        /// </summary>
        private void LoadViewAttributes(XmlNode node)
        {
            CacheBackground = XmlUtil.Read(node, "cacheBackground", true);
            CacheForeground = XmlUtil.Read(node, "cacheForeground", true);
            FramesPerSecond = XmlUtil.Read(node, "framesPerSecond", 30.0);
            string s = XmlUtil.Read(node, "textRenderingHint", string.Empty);
            if (s.Length > 0)
            {
                TextRenderingHint = (TextRenderingHint)Enum.Parse(typeof(TextRenderingHint), s);
            }
            else
            {
                TextRenderingHint = TextRenderingHint.AntiAlias;
            }
            UseAntiAliasing = XmlUtil.Read(node, "useAntiAliasing", true);
            UsePixelOffset = XmlUtil.Read(node, "usePixelOffset", false);
        }

        /// <summary>
        /// Container-level elements are replaced exactly as in LoadElements; only the gauge part
        /// differs.
        /// </summary>
        private void LoadViewElements(XmlNode node, IComponentChangeService changeService)
        {
            HotBrush.Load(XmlUtil.GetSubNode(node, "hotBrush"));
            Viewport.Load(XmlUtil.GetSubNode(node, "viewport"));
            Shadow.Load(XmlUtil.GetSubNode(node, "shadow"));

            CommonBorders.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonBorders/commonBorder"))
            {
                CommonBorder item = new CommonBorder();
                CommonBorders.Add(item);
                item.Load(itemNode);
            }

            CommonFillings.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonFillings/commonFilling"))
            {
                CommonFilling item = new CommonFilling();
                CommonFillings.Add(item);
                item.Load(itemNode);
            }

            CommonFonts.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonFonts/commonFont"))
            {
                CommonFont item = new CommonFont();
                CommonFonts.Add(item);
                item.Load(itemNode);
            }

            CommonGradients.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonGradients/commonGradient"))
            {
                CommonGradient item = new CommonGradient();
                CommonGradients.Add(item);
                item.Load(itemNode);
            }

            CommonImages.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonImages/commonImage"))
            {
                CommonImage item = new CommonImage();
                CommonImages.Add(item);
                item.Load(itemNode);
            }

            CommonShadows.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonShadows/commonShadow"))
            {
                CommonShadow item = new CommonShadow();
                CommonShadows.Add(item);
                item.Load(itemNode);
            }

            CommonShapes.ClearAndDispose();
            foreach (XmlNode itemNode in node.SelectNodes("commonShapes/commonShape"))
            {
                CommonShape item = new CommonShape();
                CommonShapes.Add(item);
                item.Load(itemNode);
            }

            FaceShapes.ClearAndDispose();
            GaugeUtil.LoadShapes(node, FaceShapes, "faceShapes");
            CoverShapes.ClearAndDispose();
            GaugeUtil.LoadShapes(node, CoverShapes, "coverShapes");

            // Each gaugeView is matched to an existing gauge by its view tag. Unmatched tags are
            // skipped, and gauges with no entry in the file keep their current settings, so the
            // set of gauges never changes.
            foreach (XmlNode viewNode in node.SelectNodes("gauges/gaugeView"))
            {
                long tag = XmlUtil.ReadViewTag(viewNode);
                C1GaugeBase gauge = Gauges.SearchByViewTag(tag);
                if (gauge != null)
                {
                    // OnComponentChanging and OnComponentChanged bracket each gauge update with
                    // null member arguments, which reports the whole gauge as changed.
                    if (changeService != null)
                    {
                        changeService.OnComponentChanging(gauge, null);
                    }
                    gauge.LoadViewAttributes(viewNode);
                    gauge.LoadViewElements(viewNode);
                    if (changeService != null)
                    {
                        changeService.OnComponentChanged(gauge, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// This writes the same attributes as SaveAttributes. The tag written here is what LoadView
        /// later compares.
        /// </summary>
        private void SaveViewAttributes(XmlWriter writer)
        {
            XmlUtil.WriteViewTag(writer, ViewTag);
            XmlUtil.Write(writer, "cacheBackground", CacheBackground, true);
            XmlUtil.Write(writer, "cacheForeground", CacheForeground, true);
            XmlUtil.Write(writer, "framesPerSecond", FramesPerSecond, 30.0);
            if (TextRenderingHint != TextRenderingHint.AntiAlias)
            {
                writer.WriteAttributeString("textRenderingHint", TextRenderingHint.ToString());
            }
            XmlUtil.Write(writer, "useAntiAliasing", UseAntiAliasing, true);
            XmlUtil.Write(writer, "usePixelOffset", UsePixelOffset, false);
        }

        /// <summary>
        /// Container-level sections are written exactly as in SaveElements; only the gauges section
        /// differs.
        /// </summary>
        private void SaveViewElements(XmlWriter writer)
        {
            if (ShouldSerializeHotBrush()) HotBrush.Save(writer, "hotBrush");
            if (ShouldSerializeViewport()) Viewport.Save(writer, "viewport");
            if (ShouldSerializeShadow()) Shadow.Save(writer, "shadow");

            if (ShouldSerializeCommonBorders())
            {
                writer.WriteStartElement("commonBorders");
                foreach (CommonBorder item in CommonBorders)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonFillings())
            {
                writer.WriteStartElement("commonFillings");
                foreach (CommonFilling item in CommonFillings)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonFonts())
            {
                writer.WriteStartElement("commonFonts");
                foreach (CommonFont item in CommonFonts)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonGradients())
            {
                writer.WriteStartElement("commonGradients");
                foreach (CommonGradient item in CommonGradients)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonImages())
            {
                writer.WriteStartElement("commonImages");
                foreach (CommonImage item in CommonImages)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonShadows())
            {
                writer.WriteStartElement("commonShadows");
                foreach (CommonShadow item in CommonShadows)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCommonShapes())
            {
                writer.WriteStartElement("commonShapes");
                foreach (CommonShape item in CommonShapes)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeFaceShapes())
            {
                writer.WriteStartElement("faceShapes");
                foreach (C1GaugeBaseShape item in FaceShapes)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeCoverShapes())
            {
                writer.WriteStartElement("coverShapes");
                foreach (C1GaugeBaseShape item in CoverShapes)
                {
                    item.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (ShouldSerializeGauges())
            {
                writer.WriteStartElement("gauges");
                foreach (C1GaugeBase gauge in Gauges)
                {
                    // Each gauge writes its view form, which LoadViewElements matches back by tag.
                    gauge.SaveView(writer);
                }
                writer.WriteEndElement();
            }
        }
        #endregion

        #region IGaugeElementOwner Members

        /// <summary>
        /// The container is not itself a gauge, so elements owned directly by it see a null Gauge.
        /// </summary>
        C1GaugeBase IGaugeElementOwner.Gauge
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Elements owned by the container and those owned by gauges both reach the container
        /// through this property.
        /// </summary>
        GaugeContainer IGaugeElementOwner.GaugeContainer
        {
            get { return this; }
        }

        /// <summary>
        /// Element change notifications are routed into the container's Redraw, so they follow the
        /// same update suppression and cache rules.
        /// </summary>
        void IGaugeElementOwner.Redraw(bool invalidateCache)
        {
            Redraw(invalidateCache);
        }

        #endregion

        #region IFaceCoverOwner Members

        //*******************************************************************
        // Draws one of ShapeCollections that are subordinated to the owner.
        // It does not mean that the shape must be member of the collection,
        //  only assigns one of the collections and methods
        // Used from DrawElements methods
        //*******************************************************************
        void IFaceCoverOwner.DrawFaceCover(Graphics g, ShapeCollection shapes)
        {
            // The current scale factor is copied once per batch. Each visible shape then gets
            // position data from its own viewport and center point, and shapes whose paint info
            // comes out empty are skipped.
            _spi1.K = _cpi.K;
            foreach (C1GaugeBaseShape shape in shapes)
            {
                if (shape.Visible)
                {
                    shape.Viewport.UpdatePaintInfo(_cpi, _spi1, shape.CenterPointX, shape.CenterPointY);
                    if (!_spi1.IsEmpty())
                    {
                        shape.DrawShape(g, _spi1);
                    }
                }
            }
        }

        /// <summary>
        /// This exposes the container's GetRegion to UpdateClipping when the container itself is
        /// the clipping owner.
        /// </summary>
        Region IFaceCoverOwner.GetRegion(C1GaugeFilledShape shape, double scaleFactor)
        {
            return GetRegion(shape, scaleFactor);
        }

        /// <summary>
        /// Looks a name up across the container's face and cover shapes. Which one wins when both
        /// contain the name is decided inside GaugeUtil.GetShape.
        /// </summary>
        C1GaugeFilledShape IFaceCoverOwner.GetShape(string shapeName)
        {
            return GaugeUtil.GetShape(shapeName, _faceShapes, _coverShapes);
        }

        #endregion

        #region Public properties

        //*******************************************************************
        // Font of the host
        //*******************************************************************
        internal Font Font
        {
            get
            {
                return _host.Font;
            }
        }

        //*******************************************************************
        // ForeColor of the host
        //*******************************************************************
        internal Color ForeColor
        {
            get
            {
                return _host.ForeColor;
            }
        }

        //*******************************************************************
        // BackColor of the host
        //*******************************************************************
        internal Color BackColor
        {
            get
            {
                return _host.BackColor;
            }
        }

        //*******************************************************************
        // Site. If the host is not Control, always returns null
        //*******************************************************************
        internal System.ComponentModel.ISite Site
        {
            get
            {
                // Only Control hosts have a site. Other hosts yield null, which also turns off
                // change notifications in LoadView.
                Control c = _host as Control;
                return (c == null) ? null : c.Site;
            }
        }

        /// <summary>
        /// This uses the same Control check as Site, so other hosts yield null.
        /// </summary>
        internal System.ComponentModel.IContainer Container
        {
            get
            {
                Control c = _host as Control;
                return (c == null) ? null : c.Container;
            }
        }

        internal object Host
        {
            get
            {
                return _host;
            }
        }

        /// <summary>
        /// The owner clears this when setup ends. While it is true, Redraw and timer ticks do
        /// nothing.
        /// </summary>
        internal bool Initializing
        {
            get
            {
                return _initializing;
            }
            set
            {
                _initializing = value;
            }
        }

        /// <summary>
        /// True during initialization or while any BeginUpdate is unmatched, which are exactly the
        /// cases where Redraw does nothing.
        /// </summary>
        internal bool UpdatingSuppressed
        {
            get
            {
                return _initializing || (_updating > 0);
            }
        }

        //*******************************************************************
        // Binding Context. If the host was changed, notifies the gauges.
        //*******************************************************************
        internal BindingContext BindingContext
        {
            get
            {
                return _bc;
            }
            set
            {
                // After storing the new context, only gauges whose BindingContextInner is null are
                // notified. Gauges with their own context are left alone.
                _bc = value;
                foreach (C1GaugeBase g in _gauges)
                {
                    if (g.BindingContextInner == null)
                    {
                        g.OnBindingContextChanged();
                    }
                }
            }
        }

        //*******************************************************************
        // Informs about the size of the content area
        //*******************************************************************
        internal ContainerPaintInfo ContainerInfo
        {
            // The returned object is updated at the start of each DrawGauges call with the render
            // size and viewport, so its contents describe the last rendered frame.
            get
            {
                return _cpi;
            }
        }

        /// <summary>
        /// Setting ViewTag directly changes which view files LoadView accepts.
        /// </summary>
        internal long ViewTag
        {
            get
            {
                return _viewTag;
            }
            set
            {
                _viewTag = value;
            }
        }

        //*******************************************************************
        // Gauges
        //*******************************************************************
        internal GaugeCollection Gauges
        {
            get
            {
                return _gauges;
            }
        }

        /// <summary>
        /// The gauges section is written only when at least one gauge exists.
        /// </summary>
        internal bool ShouldSerializeGauges()
        {
            return _gauges.Count > 0;
        }

        //*******************************************************************
        // Shapes draws on the face
        //*******************************************************************
        internal ShapeCollection FaceShapes
        {
            get
            {
                return _faceShapes;
            }
        }

        internal bool ShouldSerializeFaceShapes()
        {
            return _faceShapes.Count > 0;
        }

        //*******************************************************************
        // Shapes draws on the cover
        //*******************************************************************
        internal ShapeCollection CoverShapes
        {
            get
            {
                return _coverShapes;
            }
        }

        internal bool ShouldSerializeCoverShapes()
        {
            return _coverShapes.Count > 0;
        }

        //*******************************************************************
        // Collection of Common Borders
        //*******************************************************************
        internal CommonBorderCollection CommonBorders
        {
            get
            {
                return _commonBorders;
            }
        }

        internal bool ShouldSerializeCommonBorders()
        {
            return _commonBorders.Count > 0;
        }

        //*******************************************************************
        // Collection of Common Fillings
        //*******************************************************************
        internal CommonFillingCollection CommonFillings
        {
            get
            {
                return _commonFillings;
            }
        }

        internal bool ShouldSerializeCommonFillings()
        {
            return _commonFillings.Count > 0;
        }

        //*******************************************************************
        // Collection of Common Fonts
        //*******************************************************************
        internal CommonFontCollection CommonFonts
        {
            get
            {
                return _commonFonts;
            }
        }

        internal bool ShouldSerializeCommonFonts()
        {
            return _commonFonts.Count > 0;
        }

        //*******************************************************************
        // Collection of Common Gradients
        //*******************************************************************
        internal CommonGradientCollection CommonGradients
        {
            get
            {
                return _commonGradients;
            }
        }

        internal bool ShouldSerializeCommonGradients()
        {
            return _commonGradients.Count > 0;
        }

        //*******************************************************************
        // Collection of Common Images
        //*******************************************************************
        internal CommonImageCollection CommonImages
        {
            get
            {
                return _commonImages;
            }
        }

        internal bool ShouldSerializeCommonImages()
        {
            return _commonImages.Count > 0;
        }

        //*******************************************************************
        // Collection of Common Shadows
        //*******************************************************************
        internal CommonShadowCollection CommonShadows
        {
            get
            {
                return _commonShadows;
            }
        }

        internal bool ShouldSerializeCommonShadows()
        {
            return _commonShadows.Count > 0;
        }

        //*******************************************************************
        // Collection of Common Shapes
        //*******************************************************************
        internal CommonShapeCollection CommonShapes
        {
            get
            {
                return _commonShapes;
            }
        }

        internal bool ShouldSerializeCommonShapes()
        {
            return _commonShapes.Count > 0;
        }

        //*******************************************************************
        // Properties of the shadow drawn under/over objects
        //*******************************************************************
        internal C1GaugeShadow Shadow
        {
            get
            {
                return _shadow;
            }
        }

        internal bool ShouldSerializeShadow()
        {
            // The decision is delegated to GaugeUtil.ShouldSerializeObject; the same applies to
            // Viewport and HotBrush below.
            return GaugeUtil.ShouldSerializeObject(_shadow);
        }

        //*******************************************************************
        // Properties of viewport
        //*******************************************************************
        internal C1GaugeViewport Viewport
        {
            get 
            { 
                return _viewport; 
            }
        }

        internal bool ShouldSerializeViewport()
        {
            return GaugeUtil.ShouldSerializeObject(_viewport);
        }

        internal C1GaugeHotBrush HotBrush
        {
            get 
            { 
                return _hotBrush; 
            }
        }

        internal bool ShouldSerializeHotBrush()
        {
            return GaugeUtil.ShouldSerializeObject(_hotBrush);
        }

        //*******************************************************************
        // Cache the background to draw faster
        //*******************************************************************
        internal bool CacheBackground
        {
            get
            {
                return _cacheBackground;
            }
            set
            {
                _cacheBackground = value;
                // Turning caching off frees the bitmap and its spots at once. Turning it on does
                // nothing until DrawGauges builds a new cache, and no Redraw is requested either
                // way.
                if (!value && _backCache != null)
                {
                    _hotSpotList.ClearSpots(HotSpotListType.BackSpots);
                    _backCache.Dispose();
                    _backCache = null;
                }
            }
        }

        //*******************************************************************
        // Cache the foreground to draw faster
        //*******************************************************************
        internal bool CacheForeground
        {
            get
            {
                return _cacheForeground;
            }
            set
            {
                _cacheForeground = value;
                // This follows the same rule as CacheBackground: off releases the foreground
                // bitmap and its ForeSpots immediately.
                if (!value && _foreCache != null)
                {
                    _hotSpotList.ClearSpots(HotSpotListType.ForeSpots);
                    _foreCache.Dispose();
                    _foreCache = null;
                }
            }
        }

        //*******************************************************************
        // Hot SpotList
        //*******************************************************************
        internal HotSpotList HotSpotList
        {
            get
            {
                return _hotSpotList;
            }
        }

        //*******************************************************************
        // Hot item to mark in the Container editor
        //*******************************************************************
        internal IGaugeHitTestableItem HotItem
        {
            get
            {
                return _hotItem;
            }
            set
            {
                // Invalidates only on an actual change and only for Control hosts. It bypasses
                // Redraw, so the caches stay and update suppression does not apply.
                if (!object.ReferenceEquals(_hotItem, value))
                {
                    _hotItem = value;
                    Control c = _host as Control;
                    if (c != null) c.Invalidate();
                }
            }
        }

        //*******************************************************************
        // TextRenderingHint
        //*******************************************************************
        internal TextRenderingHint TextRenderingHint
        {
            get
            {
                return _textRenderingHint;
            }
            set
            {
                // A change invalidates both caches, because the cached bitmaps were drawn with the
                // old hint.
                if (_textRenderingHint != value)
                {
                    _textRenderingHint = value;
                    Redraw(true);
                }
            }
        }

        internal bool UseAntiAliasing
        {
            get
            {
                return _useAntiAliasing;
            }
            set
            {
                // A change rebuilds both caches so anti-aliasing applies to all layers.
                if (_useAntiAliasing != value)
                {
                    _useAntiAliasing = value;
                    Redraw(true);
                }
            }
        }

        internal bool UsePixelOffset
        {
            get
            {
                return _usePixelOffset;
            }
            set
            {
                // A change rebuilds both caches with the new pixel offset mode.
                if (_usePixelOffset != value)
                {
                    _usePixelOffset = value;
                    Redraw(true);
                }
            }
        }

        //*******************************************************************
        // FPS for the blink effect
        //*******************************************************************
        internal double FramesPerSecond
        {
            get
            {
                return _framesPerSecond;
            }
            set
            {
                if (_framesPerSecond != value)
                {
                    // Values outside the open range 0 to 1000 are ignored silently, which keeps
                    // the interval above 1 ms. For example, 60 gives 1000/60, about 16.7 ms. The
                    // timer interval is updated only when a timer exists.
                    if (value > 0 && value < 1000)
                    {
                        _framesPerSecond = value;
                        if (_timer != null)
                        {
                            _timer.Interval = 1000 / value;
                        }
                    }
                }
            }
        }

        #endregion

        #region Internal methods

        //*******************************************************************
        // Suppress updating of the view until End Update
        //*******************************************************************
        internal void BeginUpdate()
        {
            // Calls nest, and each must be matched by EndUpdate or redraws stay blocked.
            _updating++;
        }

        //*******************************************************************
        // End of suppressing
        //*******************************************************************
        internal void EndUpdate()
        {
            // Example: two BeginUpdate calls give 2. The first EndUpdate drops it to 1 without
            // redrawing, and the second resets it to 0 and calls Redraw(true). EndUpdate at 0 does
            // nothing, so the counter never goes negative.
            if (_updating > 1)
            {
                _updating--;
            }
            else if (_updating != 0)
            {
                _updating = 0;
                Redraw(true);
            }
        }

        //*******************************************************************
        // Resets to initial values
        //*******************************************************************
        internal void Reset()
        {
            // This loads from XmlUtil.EmptyNode, so each attribute gets the constant passed to
            // XmlUtil.Read and every collection is emptied before reading. The view tag is read
            // from that node as well.
            LoadDirect(XmlUtil.EmptyNode);
        }

        //*******************************************************************
        // Clipping
        //*******************************************************************
        internal void UpdateClipping(Graphics g, IFaceCoverOwner owner, C1GaugeFilledShape item, ClippingCollection clippings)
        {
            // Pair this with ResetClipping. The first clipping applied in a call stores the
            // Graphics' current clip in _storedRegion so ResetClipping can put it back.
            _storedRegion = null;
            foreach (C1GaugeClipping clipping in clippings)
            {
                // Clippings whose operation is Ignore are skipped entirely.
                if (clipping.Operation != C1GaugeClipOperation.Ignore)
                {
                    C1GaugeFilledShape shape;
                    string name = clipping.ShapeName;
                    // A named clipping looks the shape up through the owner, while an empty name
                    // clips by the item itself.
                    if (name.Length > 0)
                    {
                        shape = owner.GetShape(name);
                    }
                    else
                    {
                        shape = item;
                    }
                    Region clippingRegion = null;
                    if (shape != null)
                    {
                        clippingRegion = owner.GetRegion(shape, clipping.ScaleFactor);
                    }
                    else if (!object.ReferenceEquals(this, owner) && name.Length > 0)
                    {
                        // When the owner is not the container and has no shape by that name, the
                        // container's own face and cover shapes are searched, and the region is
                        // computed through the container's GetRegion.
                        shape = GaugeUtil.GetShape(name, _faceShapes, _coverShapes);
                        if (shape != null)
                        {
                            clippingRegion = GetRegion(shape, clipping.ScaleFactor);
                        }
                    }
                    if (clippingRegion != null)
                    {
                        if (_storedRegion == null)
                        {
                            // Graphics.Clip returns a copy of the current clip. It is saved only
                            // once per call, so later operations combine on top of earlier ones
                            // while the original stays restorable.
                            _storedRegion = g.Clip;
                        }
                        // Intersect is used for Intersect itself and for any operation not listed
                        // in the switch.
                        CombineMode co = CombineMode.Intersect;
                        switch (clipping.Operation)
                        {
                            case C1GaugeClipOperation.Exclude:
                                co = CombineMode.Exclude;
                                break;
                            case C1GaugeClipOperation.Replace:
                                co = CombineMode.Replace;
                                break;
                            case C1GaugeClipOperation.Union:
                                co = CombineMode.Union;
                                break;
                            case C1GaugeClipOperation.Xor:
                                co = CombineMode.Xor;
                                break;
                            case C1GaugeClipOperation.Complement:
                                co = CombineMode.Complement;
                                break;
                        }
                        g.SetClip(clippingRegion, co);
                        // SetClip has already combined the region into the Graphics clip, so the
                        // temporary region is released right away.
                        clippingRegion.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Computes the shape's paint info in _spi2 from the container paint info and the shape's
        /// center point, then asks the shape for its region at scaleFactor. It returns null when
        /// the paint info is empty, and UpdateClipping then applies no clipping for that entry.
        /// </summary>
        private Region GetRegion(C1GaugeFilledShape shape, double scaleFactor)
        {
            _spi2.K = _cpi.K;
            shape.Viewport.UpdatePaintInfo(_cpi, _spi2, shape.CenterPointX, shape.CenterPointY);
            Region reg = null;
            if (!_spi2.IsEmpty())
            {
                reg = shape.GetRegion(_spi2, scaleFactor);
            }
            return reg;
        }

        internal void ResetClipping(Graphics g)
        {
            // There is nothing to restore when UpdateClipping applied no region.
            if (_storedRegion != null)
            {
                g.SetClip(_storedRegion, CombineMode.Replace);
                _storedRegion.Dispose();
                _storedRegion = null;
            }
        }

        //*******************************************************************
        // Requests to update the view immediatedly
        //*******************************************************************
        internal void RedrawImmediately()
        {
            // With a timer, Redraw(true) only sets _waiting, so the flag is consumed here and the
            // host is invalidated at once instead of on the next tick. If Redraw was suppressed,
            // _waiting stays false and nothing is invalidated.
            Redraw(true);
            if (_waiting)
            {
                _waiting = false;
                _host.Invalidate();
            }
        }

        //*******************************************************************
        // Requests to redraw the control as fast as possible
        //*******************************************************************
        internal void Redraw(bool invalidateCache)
        {
            // Clearing _waiting first means a suppressed call also cancels a repaint that was
            // pending for the next tick.
            _waiting = false;
            if (!_initializing && _updating == 0)
            {
                // invalidateCache drops both bitmaps with their spots and forces the next
                // DrawGauges to rebuild them. With false, the caches are reused.
                if (invalidateCache)
                {
                    if (_backCache != null)
                    {
                        _hotSpotList.ClearSpots(HotSpotListType.BackSpots);
                        _backCache.Dispose();
                        _backCache = null;
                    }
                    if (_foreCache != null)
                    {
                        _hotSpotList.ClearSpots(HotSpotListType.ForeSpots);
                        _foreCache.Dispose();
                        _foreCache = null;
                    }
                }
                // With a timer, repaints are coalesced. For example, at 30 frames per second, ten
                // changes within 20 ms lead to a single Invalidate from timer_Elapsed at the next
                // tick.
                if (_timer != null)
                {
                    _waiting = true;
                }
                else
                {
                    _host.Invalidate();
                }
            }
        }

        //*******************************************************************
        // Handles timeout
        //*******************************************************************
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Suppression is checked again because BeginUpdate may have been called after the
            // request. The pending repaint is then dropped, and the Redraw in the closing
            // EndUpdate issues a new one.
            if (_waiting)
            {
                _waiting = false;
                if ((_updating == 0) && !_initializing)
                {
                    _host.Invalidate();
                }
            }
        }

        /// <summary>
        /// Builds the draw order and paints one frame. Items go into backItems while background
        /// caching applies, until the first decorator on a sliding scale or with IsBound() true
        /// forces the rest into foreItems. Pointers, caps and per-gauge covers always go to
        /// foreItems. A trailing run of shape collections can be cached as a foreground bitmap.
        /// With a shadow, consecutive shadowed items are first drawn in shadow mode and then
        /// normally as a batch, so their shadows lie beneath them.
        /// </summary>
        private void DrawGauges(Graphics g, int width, int height, bool suppressCaching, bool paintBackground,
            Image backgroundImage, C1GaugeImageLayout imageLayout)
        {
            // Whether to cache
            bool cacheBack = !suppressCaching && CacheBackground;
            // suppressCaching disables both caches for this call without discarding existing
            // bitmaps.
            bool cacheFore = !suppressCaching && CacheForeground;
            // Update info
            _cpi.Update(width, height, _viewport);

            // Clear the old hit test data
            _hotSpotList.ClearSpots(HotSpotListType.Spots);

            // This list holds the visible gauges with non-empty paint info, and only these get
            // decorators, pointers, caps and cover shapes drawn.
            List<C1GaugeBase> mutableGauges = new List<C1GaugeBase>();

            // Collect items to draw
            List<IRenderableItem> backItems = new List<IRenderableItem>();
            List<IRenderableItem> foreItems = new List<IRenderableItem>();
            List<IRenderableItem> tempItems = new List<IRenderableItem>();
            // usedAdvanced records that collection switched from backItems to foreItems partway
            // through the decorators. The gauges marked HasMutable then get SaveLMs/LoadLMs calls
            // around the cached background.
            bool usedAdvanced = false;
            // Items start in foreItems and go to backItems only when background caching is on.
            List<IRenderableItem> currentItems = foreItems;
            bool collectingBack = false;
            // Collect back shapes
            if (cacheBack)
            {
                currentItems = backItems;
                collectingBack = true;
            }
            // The container's face shapes are added first, so they form the bottom layer.
            if (HasVisibleShapes(FaceShapes))
            {
                currentItems.Add(FaceShapes);
            }
            // Collect gauge faces
            foreach (C1GaugeBase gauge in Gauges)
            {
                if (gauge.Visible)
                {
                    // Paint info is refreshed for every visible gauge before its faces are
                    // collected. A gauge whose info is empty is left out of all later steps.
                    gauge.PaintInfo.Update();
                    if (!gauge.PaintInfo.IsEmpty())
                    {
                        mutableGauges.Add(gauge);
                        // HasMutable is reset each frame and set again below for gauges that have
                        // in-sequence decorators after the switch.
                        gauge.HasMutable = false;
                        // Faces not marked FaceAhead are collected here for all gauges first, so
                        // they lie beneath every gauge's decorators. FaceAhead faces come in the
                        // next loop, right before their own gauge's decorators.
                        if (!gauge.FaceAhead && HasVisibleShapes(gauge.FaceShapes))
                        {
                            currentItems.Add(gauge.FaceShapes);
                        }
                    }
                }
            }
            // Collect back decorators
            foreach (C1GaugeBase gauge in mutableGauges)
            {
                if (gauge.FaceAhead && HasVisibleShapes(gauge.FaceShapes))
                {
                    currentItems.Add(gauge.FaceShapes);
                }
                foreach (C1GaugeDecorator dec in gauge.Decorators)
                {
                    if (dec.Visible)
                    {
                        if (collectingBack)
                        {
                            // The first visible decorator on a sliding-scale gauge, or one with
                            // IsBound() true, ends background collection for good: it and every
                            // later item go to foreItems.
                            if (gauge.SlidingScale || dec.IsBound())
                            {
                                currentItems = foreItems;
                                usedAdvanced = true;
                                collectingBack = false;
                            }
                        }
                        // After the switch, each gauge with a visible decorator whose
                        // IsInSequence() is true is marked HasMutable.
                        if (usedAdvanced && dec.IsInSequence())
                        {
                            gauge.HasMutable = true;
                        }
                        currentItems.Add(dec);
                    }
                }
            }
            // When nothing was collected for the background, for example with caching on but only
            // hidden faces, the background cache is not used this frame.
            if (backItems.Count == 0)
            {
                cacheBack = false;
            }

            // Update animation properties
            double ticks = Double.NaN;
            // DateTime ticks are 100 ns units, so dividing by 10^7 gives seconds as a double.
            // Without a timer, NaN is passed to UpdateTempValue.
            if (_timer != null)
            {
                ticks = Convert.ToDouble(DateTime.UtcNow.Ticks) / 10000000.0;
            }

            // Collect remained items
            for (int i = mutableGauges.Count - 1; i >= 0; i--)
            {
                // Gauges are walked in reverse, so the first gauge's pointers, cap and covers are
                // drawn last and end up on top.
                C1GaugeBase gauge = mutableGauges[i];
                C1GaugeCap behindCap = null;
                // Get back cap
                if (gauge is C1RadialGauge)
                {
                    behindCap = ((C1RadialGauge)gauge).Cap;
                    // A radial gauge's cap is added before its pointers when BehindPointers is
                    // set, and after them otherwise.
                    if (behindCap.Visible && behindCap.BehindPointers)
                    {
                        foreItems.Add(behindCap);
                    }
                }
                // Get back pointers
                for (int j = 0; j < gauge.MorePointers.Count; j++)
                {
                    C1GaugePointer p = gauge.MorePointers[j];
                    // UpdateTempValue runs for every pointer, visible or not, and any true result
                    // keeps _waiting set so the timer schedules another frame.
                    _waiting |= p.UpdateTempValue(ticks);
                    if (p.Visible)
                    {
                        foreItems.Add(p);
                    }
                }
                // Get main pointer
                C1GaugePointer pt = gauge.Pointer;
                _waiting |= pt.UpdateTempValue(ticks);
                if (pt.Visible)
                {
                    foreItems.Add(pt);
                }
                // Get front cap
                if (behindCap != null && behindCap.Visible && !behindCap.BehindPointers)
                {
                    foreItems.Add(behindCap);
                }
                // Get cover shapes
                if (HasVisibleShapes(gauge.CoverShapes))
                {
                    foreItems.Add(gauge.CoverShapes);
                }
            }
            // Get cover shapes
            if (HasVisibleShapes(CoverShapes))
            {
                // The container's cover shapes are added last and form the topmost layer.
                foreItems.Add(CoverShapes);
            }

            // endCache marks where the cacheable tail of foreItems starts. Scanning back from the
            // end, it moves left over consecutive ShapeCollection items and stops at the first
            // other item. For [decorator, pointer, gauge covers, container covers] it ends at 2;
            // if the last item is a pointer, cacheFore becomes false and endCache stays at Count.
            int endCache = foreItems.Count;
            if (cacheFore)
            {
                cacheFore = false;
                for (int i = endCache - 1; i >= 0; i--)
                {
                    if (!(foreItems[i] is ShapeCollection)) break;
                    endCache = i;
                    cacheFore = true;
                }
            }

            // The caller's Graphics settings are saved here and restored in the finally block, so
            // the caller gets its Graphics back unchanged.
            TextRenderingHint trh = g.TextRenderingHint;
            SmoothingMode ss = g.SmoothingMode;
            PixelOffsetMode pom = g.PixelOffsetMode;
            Graphics bg;
            try
            {
                g.TextRenderingHint = TextRenderingHint;
                g.SmoothingMode = (UseAntiAliasing) ? SmoothingMode.AntiAlias : SmoothingMode.None;
                g.PixelOffsetMode = (UsePixelOffset) ? PixelOffsetMode.HighQuality : PixelOffsetMode.None;

                // Hit-test spots recorded from here go to the per-frame Spots list unless the list
                // is switched.
                _hotSpotList.SwitchTo(HotSpotListType.Spots);

                // Prepare background cache
                bg = g;
                // An existing background bitmap is reused: bg becomes null and only the blit
                // happens below. Otherwise a new 32bpp premultiplied bitmap of the target size is
                // created and drawn with the same rendering settings.
                if (cacheBack)
                {
                    if (_backCache != null)
                    {
                        bg = null;
                    }
                    else
                    {
                        _backCache = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                        bg = Graphics.FromImage(_backCache);
                        bg.TextRenderingHint = g.TextRenderingHint;
                        bg.SmoothingMode = g.SmoothingMode;
                        bg.PixelOffsetMode = g.PixelOffsetMode;
                    }
                }

                // Draw the scale and fill it with the backcolor
                if (bg != null)
                {
                    // The back color and image are painted only for the Render overload that asks
                    // for them. When the cache is being built they go into the bitmap, and when it
                    // is reused they come from it.
                    if (paintBackground)
                    {
                        bg.Clear(BackColor);
                        if (backgroundImage != null)
                        {
                            DrawBackImage(bg, width, height, backgroundImage, imageLayout);
                        }
                    }
                }

                // There are three paths: without a shadow, each item is drawn once; with a shadow
                // and no background cache; and with a shadow and a background cache.
                if (!Shadow.Visible)
                {
                    if (cacheBack)
                    {
                        if (bg != null)
                        {
                            // Spots from the background items go to BackSpots. AppendBackSpots
                            // copies them into Spots on every frame, because a reused cache does
                            // not redraw those items.
                            _hotSpotList.SwitchTo(HotSpotListType.BackSpots);
                            foreach (IRenderableItem i in backItems)
                            {
                                i.Render(bg, false);
                            }
                            _hotSpotList.SwitchTo(HotSpotListType.Spots);
                            // For gauges marked HasMutable, SaveLMs(true) runs once when the cache
                            // is built. LoadLMs(true) runs on every frame after the cached bitmap
                            // is drawn, including frames that reuse it.
                            if (usedAdvanced)
                            {
                                foreach (C1GaugeBase gauge in mutableGauges)
                                {
                                    if (gauge.HasMutable)
                                    {
                                        gauge.SaveLMs(true);
                                    }
                                }
                            }
                            // The cache's Graphics is disposed once drawing ends; the bitmap
                            // itself stays in _backCache.
                            bg.Dispose();
                        }
                        g.DrawImage(_backCache, 0, 0);
                        _hotSpotList.AppendBackSpots();
                        if (usedAdvanced)
                        {
                            foreach (C1GaugeBase gauge in mutableGauges)
                            {
                                if (gauge.HasMutable)
                                {
                                    gauge.LoadLMs(true);
                                }
                            }
                        }
                    }
                    // Only items before endCache are drawn directly; the tail is left for the
                    // foreground cache.
                    for (int i = 0; i < endCache; i++)
                    {
                        foreItems[i].Render(g, false);
                    }
                }
                else if (!cacheBack)
                {
                    // Without background caching
                    bool gtl = false;
                    // gtl records that a decorator with IsInSequence() put its owner into
                    // ScaleInterim and saved its state with SaveLMs(false). The three-argument
                    // RenderShaded restores that state with LoadLMs(false) before the normal pass.
                    for (int i = 0; i < endCache; i++)
                    {
                        IRenderableItem item = foreItems[i];
                        if (item.HasShadow())
                        {
                            C1GaugeDecorator d = item as C1GaugeDecorator;
                            if (d != null && !d.Owner.ScaleInterim && d.IsInSequence())
                            {
                                d.Owner.ScaleInterim = true;
                                d.Owner.SaveLMs(false);
                                gtl = true;
                            }
                            tempItems.Add(item);
                            // The item's shadow is drawn now, and the item itself is drawn later
                            // with the rest of its shadowed run.
                            item.Render(g, true);
                        }
                        else
                        {
                            // A non-shadowed item first flushes the pending shadowed run, so those
                            // items are drawn before it and the collected order is kept.
                            if (tempItems.Count > 0)
                            {
                                if (!gtl)
                                {
                                    RenderShaded(g, tempItems);
                                }
                                else
                                {
                                    RenderShaded(g, tempItems, mutableGauges);
                                    gtl = false;
                                }
                            }
                            item.Render(g, false);
                        }
                    }
                    // Any run still pending at the end is flushed, so no shadowed item is left
                    // drawn only as a shadow.
                    if (tempItems.Count > 0)
                    {
                        if (!gtl)
                        {
                            RenderShaded(g, tempItems);
                        }
                        else
                        {
                            RenderShaded(g, tempItems, mutableGauges);
                        }
                    }
                }
                else
                {
                    // With background caching
                    bool gtl = false;
                    // When the cache is being built, the same shadow batching runs into the bitmap
                    // for backItems. It then runs again on screen for the uncached foreground
                    // items.
                    if (bg != null)
                    {
                        _hotSpotList.SwitchTo(HotSpotListType.BackSpots);
                        foreach (IRenderableItem item in backItems)
                        {
                            if (item.HasShadow())
                            {
                                C1GaugeDecorator d = item as C1GaugeDecorator;
                                if (d != null && !d.Owner.ScaleInterim && d.IsInSequence())
                                {
                                    d.Owner.ScaleInterim = true;
                                    d.Owner.SaveLMs(false);
                                    gtl = true;
                                }
                                tempItems.Add(item);
                                item.Render(bg, true);
                            }
                            else
                            {
                                if (tempItems.Count > 0)
                                {
                                    if (!gtl)
                                    {
                                        RenderShaded(bg, tempItems);
                                    }
                                    else
                                    {
                                        RenderShaded(bg, tempItems, mutableGauges);
                                        gtl = false;
                                    }
                                }
                                item.Render(bg, false);
                            }
                        }
                        if (tempItems.Count > 0)
                        {
                            if (!gtl)
                            {
                                RenderShaded(bg, tempItems);
                            }
                            else
                            {
                                RenderShaded(bg, tempItems, mutableGauges);
                                gtl = false;
                            }
                        }
                        _hotSpotList.SwitchTo(HotSpotListType.Spots);
                        if (usedAdvanced)
                        {
                            foreach (C1GaugeBase gauge in mutableGauges)
                            {
                                if (gauge.HasMutable)
                                {
                                    gauge.SaveLMs(true);
                                }
                            }
                        }
                        bg.Dispose();
                    }
                    // The cached background is drawn on every frame, whether it was just built or
                    // reused.
                    g.DrawImage(_backCache, 0, 0);
                    _hotSpotList.AppendBackSpots();
                    if (usedAdvanced)
                    {
                        foreach (C1GaugeBase gauge in mutableGauges)
                        {
                            if (gauge.HasMutable)
                            {
                                gauge.LoadLMs(true);
                            }
                        }
                    }

                    // Foreground items follow the same shadow batching, drawn straight to the
                    // target Graphics up to endCache.
                    for (int i = 0; i < endCache; i++)
                    {
                        IRenderableItem item = foreItems[i];
                        if (item.HasShadow())
                        {
                            C1GaugeDecorator d = item as C1GaugeDecorator;
                            if (d != null && !d.Owner.ScaleInterim && d.IsInSequence())
                            {
                                d.Owner.ScaleInterim = true;
                                d.Owner.SaveLMs(false);
                                gtl = true;
                            }
                            tempItems.Add(item);
                            item.Render(g, true);
                        }
                        else
                        {
                            if (tempItems.Count > 0)
                            {
                                if (!gtl)
                                {
                                    RenderShaded(g, tempItems);
                                }
                                else
                                {
                                    RenderShaded(g, tempItems, mutableGauges);
                                    gtl = false;
                                }
                            }
                            item.Render(g, false);
                        }
                    }
                    if (tempItems.Count > 0)
                    {
                        if (!gtl)
                        {
                            RenderShaded(g, tempItems);
                        }
                        else
                        {
                            RenderShaded(g, tempItems, mutableGauges);
                        }
                    }
                }

                // The foreground cache is built only when missing. Later frames just blit it and
                // append its ForeSpots, and because it is drawn after the uncached items it stays
                // topmost.
                if (cacheFore)
                {
                    if (_foreCache == null)
                    {
                        _foreCache = new Bitmap(width, height, PixelFormat.Format32bppPArgb);
                        bg = Graphics.FromImage(_foreCache);
                        bg.TextRenderingHint = g.TextRenderingHint;
                        bg.SmoothingMode = g.SmoothingMode;
                        bg.PixelOffsetMode = g.PixelOffsetMode;
                        _hotSpotList.SwitchTo(HotSpotListType.ForeSpots);
                        for (int i = endCache; i < foreItems.Count; i++)
                        {
                            foreItems[i].Render(bg, false);
                        }
                        _hotSpotList.SwitchTo(HotSpotListType.Spots);
                        bg.Dispose();
                    }
                    g.DrawImage(_foreCache, 0, 0);
                    _hotSpotList.AppendForeSpots();
                }
            }
            finally
            {
                // Switching to None stops spot recording, and the settings are restored even when
                // a render throws.
                _hotSpotList.SwitchTo(HotSpotListType.None);
                g.TextRenderingHint = trh;
                g.SmoothingMode = ss;
                g.PixelOffsetMode = pom;
            }
        }

        /// <summary>
        /// Returns true if at least one shape is visible. An empty collection or one with only
        /// hidden shapes yields false and is not added to the draw lists.
        /// </summary>
        private static bool HasVisibleShapes(ShapeCollection shapes)
        {
            bool hasVisibleShapes = false;
            for (int i = 0; i < shapes.Count; i++)
            {
                if (shapes[i].Visible)
                {
                    hasVisibleShapes = true;
                    break;
                }
            }
            return hasVisibleShapes;
        }

        /// <summary>
        /// Every gauge left in ScaleInterim is restored with LoadLMs(false) and has the flag
        /// cleared before the pending items are drawn normally.
        /// </summary>
        private static void RenderShaded(Graphics g, List<IRenderableItem> shadedItems, List<C1GaugeBase> gauges)
        {
            foreach (C1GaugeBase gauge in gauges)
            {
                if (gauge.ScaleInterim)
                {
                    gauge.ScaleInterim = false;
                    gauge.LoadLMs(false);
                }
            }
            RenderShaded(g, shadedItems);
        }

        /// <summary>
        /// Draws each pending item in normal, non-shadow mode and empties the list for the next
        /// run.
        /// </summary>
        private static void RenderShaded(Graphics g, List<IRenderableItem> shadedItems)
        {
            foreach (IRenderableItem item in shadedItems)
            {
                item.Render(g, false);
            }
            shadedItems.Clear();
        }

        /// <summary>
        /// Fills the w by h area from the top-left according to the layout. In the None and Center
        /// cases, w and h are reused to hold the source size.
        /// </summary>
        private static void DrawBackImage(Graphics g, int w, int h, Image backgroundImage, C1GaugeImageLayout imageLayout)
        {
            Rectangle destRect = new Rectangle(0, 0, w, h);
            switch (imageLayout)
            {
                // Do not scale or tile the image.
                case C1GaugeImageLayout.None:
                    {
                        // The image is drawn from the top-left and cropped to the smaller size on
                        // each axis. For example, a 300x100 image in a 200x150 area draws source
                        // 200x100 into (0,0,200,100).
                        w = backgroundImage.Width;
                        h = backgroundImage.Height;
                        if (w < destRect.Width)
                        {
                            destRect.Width = w;
                        }
                        else
                        {
                            w = destRect.Width;
                        }
                        if (h < destRect.Height)
                        {
                            destRect.Height = h;
                        }
                        else
                        {
                            h = destRect.Height;
                        }
                        g.DrawImage(backgroundImage, destRect, 0, 0, w, h, GraphicsUnit.Pixel);
                        break;
                    }
                // Center the image. If it is smaller that the clientRectangle, it is not scaled.
                // If it is larger then it is cropped
                case C1GaugeImageLayout.Center:
                    {
                        // Example: a 100x300 image in 200x200 gives X = (200-100)/2 = 50 and width
                        // 100, and srcTop = (300-200)/2 = 50 with height 200, so the middle 200
                        // rows are shown at x 50.
                        int srcLeft = 0;
                        int srcTop = 0;
                        w = backgroundImage.Width;
                        h = backgroundImage.Height;
                        if (w < destRect.Width)
                        {
                            destRect.X = (destRect.Width - w) / 2;
                            destRect.Width = w;
                        }
                        else
                        {
                            srcLeft = (w - destRect.Width) / 2;
                            w = destRect.Width;
                        }
                        if (h < destRect.Height)
                        {
                            destRect.Y = (destRect.Height - h) / 2;
                            destRect.Height = h;
                        }
                        else
                        {
                            srcTop = (h - destRect.Height) / 2;
                            h = destRect.Height;
                        }
                        g.DrawImage(backgroundImage, destRect, srcLeft, srcTop, w, h, GraphicsUnit.Pixel);
                        break;
                    }
                // Stretch the image. If its size is not the same as the client rectangle, it is scaled
                case C1GaugeImageLayout.Stretch:
                    {
                        // The image is scaled to the full area, ignoring its aspect ratio.
                        g.DrawImage(backgroundImage, destRect);
                        break;
                    }
                // Tile the image to fille the clinet rectange
                case C1GaugeImageLayout.Tile:
                    {
                        // The texture starts at the Graphics origin, so the tiles align with the
                        // top-left corner of the area.
                        TextureBrush textureBrush = new TextureBrush(backgroundImage, WrapMode.Tile);
                        g.FillRectangle(textureBrush, 0, 0, w, h);
                        textureBrush.Dispose();
                        break;
                    }
                case C1GaugeImageLayout.Zoom:
                    {
                        double imageWidth = backgroundImage.Width;
                        double imageHeight = backgroundImage.Height;
                        // A zero-size image or a zero-width area draws nothing.
                        if (imageWidth > 0 && imageHeight > 0 && destRect.Width > 0)
                        {
                            // Aspect ratios are compared, and an image relatively wider than the
                            // area is fitted to the width. For example, 400x200 into 300x300: 0.5
                            // < 1, height = (int)(200*300/400 + 0.5) = 150, and Y = (300-150)/2 =
                            // 75.
                            if (imageHeight / imageWidth < (double)destRect.Height / (double)destRect.Width)
                            {
                                destRect.Height = (int)(imageHeight * destRect.Width / imageWidth + 0.5);
                                destRect.Y = (h - destRect.Height) / 2;
                            }
                            else
                            {
                                // Otherwise the image is fitted to the height. For example,
                                // 200x400 into 300x300 gives width 150 and X 75.
                                destRect.Width = (int)(imageWidth * destRect.Height / imageHeight + 0.5);
                                destRect.X = (w - destRect.Width) / 2;
                            }
                            g.DrawImage(backgroundImage, destRect);
                        }
                        break;
                    }
                // Any other layout value draws nothing.
                default:
                    return;
            }
        }

        //*******************************************************************
        // Rendering of the gauges into the area of the given size.
        //*******************************************************************
        internal void Render(Graphics g, int width, int height, bool suppressCaching)
        {
            // The main method that draws the gauge
            DrawGauges(g, width, height, suppressCaching, false, null, C1GaugeImageLayout.None);
        }
        /// <summary>
        /// Unlike the four-argument overload, this one first clears to BackColor and draws the
        /// optional background image. Both end up in the background cache when it is being built.
        /// </summary>
        internal void Render(Graphics g, int width, int height, bool suppressCaching, Image backgroundImage, C1GaugeImageLayout imageLayout)
        {
            // The main method that draws the gauge
            DrawGauges(g, width, height, suppressCaching, true, backgroundImage, imageLayout);
        }

        #endregion
    }
}
