using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Globalization;
using C1.Win.C1Gauge.Localization;

namespace C1.Win.C1Gauge
{
    /// <summary>
    /// Represents abstract base class for all Gauge objects in the C1Gauge library.
    /// </summary>
    /// <remarks>
    /// <para>The <see cref="C1GaugeBase"/> class is an abstract base class for all Gauge objects in the
    /// <see cref="C1Gauge"/> Control. Please refer to the <see cref="C1GaugeBase"/> class' inheritors for
    /// ready-to-use Gauge classes.</para>
    /// <para>Among the most important properties and methods you can list:
    /// <see cref="Minimum"/>, <see cref="Maximum"/>, <see cref="Value"/>, <see cref="Pointer"/>,
    /// <see cref="MorePointers"/>, <see cref="Viewport"/>, <see cref="Decorators"/> methods
    /// <see cref="Load(string)"/>, and <see cref="LoadView(string)"/>.</para>
    /// </remarks>
    [ToolboxItem(false)]
    [DefaultEvent("MouseClick")]
    [DefaultProperty("Decorators")]
    public abstract class C1GaugeBase :
        System.ComponentModel.Component,
        System.ICloneable,
        System.Windows.Forms.IBindableComponent,
        IShapeRenderer
    {
        #region Constructor, Destructor, Private Utilities

        /// <summary>
        /// Initializes a new instance of the <see cref="C1GaugeBase"/> class.
        /// </summary>
        internal C1GaugeBase()
        {
            // Each gauge gets its own tag, which LoadView uses to reject views saved for a
            // different gauge.
            _viewTag = GaugeUtils.NextUniqueId();    //get unique identifier for each gauge
            // This calls an abstract factory from the constructor, so a derived CreatePaintInfo
            // must not rely on its own fields being initialised yet.
            _paintInfo = CreatePaintInfo();

            _commonBorders = new CommonBorderCollection(this);
            _commonFillings = new CommonFillingCollection(this);
            _commonFonts = new CommonFontCollection(this);
            _commonGradients = new CommonGradientCollection(this);
            _commonImages = new CommonImageCollection(this);
            _commonShadows = new CommonShadowCollection(this);
            _commonShapes = new CommonShapeCollection(this);
            _commonColorMaps = new CommonColorMapCollection(this);
            _commonImageMaps = new CommonImageMapCollection(this);

            _decorators = new DecoratorCollection(this);
            _faceShapes = new ShapeCollection(this);
            _coverShapes = new ShapeCollection(this);
            _morePointers = new PointerCollection(this);
            _pointer = new C1GaugePointer(this);
            _viewport = new C1GaugeViewport(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the gauge and optionally releases the
        /// managed resources.
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; <b>false</b> to release
        /// only unmanaged resources</param>
        protected override void Dispose(bool disposing)
        {
            // The _disposed flag makes a second Dispose skip the cleanup. The Raise methods check
            // it so that no events fire after disposal.
            if (disposing && !_disposed)
            {
                //delete all collections
                _decorators.ClearAndDispose();
                _faceShapes.ClearAndDispose();
                _coverShapes.ClearAndDispose();
                _commonBorders.ClearAndDispose();
                _commonFillings.ClearAndDispose();
                _commonFonts.ClearAndDispose();
                _commonGradients.ClearAndDispose();
                _commonImages.ClearAndDispose();
                _commonShadows.ClearAndDispose();
                _commonShapes.ClearAndDispose();
                _commonColorMaps.ClearAndDispose();
                _commonImageMaps.ClearAndDispose();
                _morePointers.ClearAndDispose();
                _pointer.GetHost();
                // The gauge removes itself from its container before the container reference is
                // cleared, so the container no longer holds a disposed gauge.
                if (_gaugeContainer != null)
                {
                    GaugeCollection gauges = _gaugeContainer.Gauges();
                    if (gauges != null && gauges.Count > 0)
                    {
                        gauges.Remove(this);
                    }
                    GaugeContainer = null;
                }
            }  

            base.Dispose(disposing);
            if (disposing)
            {
                _disposed = true;
            }
        }

        #endregion

        #region Serialization

        //-------------------------------------------------------------------------
        /// <overload>Loads Gauge appearance from a file or stream.</overload>
        /// <summary>
        /// Loads Gauge appearance from specified file.
        /// </summary>
        /// <param name="fileName">The name of the file to load the appearance definition from.</param>
        /// <remarks>
        /// <para>This method sets appearance properties by using an XML-document stored in <i>XmlDocument</i> file.</para>
        /// <para>XML-document must contain one node named accordingly to appropriate Gauge class.
        /// 	This node can contain description of elements and attributes used for calling the appropriate load methods in Gauge elements.</para>
        /// </remarks>
        /// <seealso cref="Load(System.Xml.XmlDocument)"/>
        /// <seealso cref="Load(System.IO.Stream)"/>
        public void Load(string fileName)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.Load(fileName);
            this.Load(document);
        }

        /// <summary>
        /// Loads Gauge appearance from specified stream.
        /// </summary>
        /// <param name="stream">Stream object that points to file to load appearance definition.</param>
        /// <remarks>
        /// <para>This method sets appearance properties by using an XML-document stored in <i>XmlDocument</i> file.</para>
        /// <para>XML-document must contain one node named accordingly to appropriate Gauge class.
        /// 	This node can contain description of elements and attributes used for calling the appropriate load methods in Gauge elements.</para>
        /// </remarks>
        /// <seealso cref="Load(System.Xml.XmlDocument)"/>
        /// <seealso cref="Load(string)"/>
        public void Load(System.IO.Stream stream)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.Load(stream);
            this.Load(document);
        }

        /// <summary>
        /// Saves Gauge appearance to specified file.
        /// </summary>
        /// <param name="fileName">The name of the file where appearance definition be saved. Will rewrite file if it exists.</param>
        /// <remarks>
        /// <para>This method saves appearance properties of the Gauge to XML document and saves it to the specified file.</para>
        /// </remarks>
        /// <seealso cref="Save(string,Encoding)"/>
        /// <seealso cref="Save(System.IO.Stream)"/>
        public void Save(string fileName)
        {
            this.Save(fileName, Encoding.UTF8);
        }

        /// <summary>
        /// Saves Gauge appearance to specified file.
        /// </summary>
        /// <param name="fileName">The name of the file where appearance definition be saved. Will rewrite file if it exists.</param>
        /// <param name="encoding">The encoding used to save appearance definition (if it does not contain unicode characters).</param>
        /// <remarks>
        /// <para>This method saves appearance properties of the Gauge to XML document and saves it to the specified file.</para>
        /// </remarks>
        /// <seealso cref="Save(string)"/>
        /// <seealso cref="Save(System.IO.Stream)"/>
        public void Save(string fileName, Encoding encoding)
        {
            System.Xml.XmlWriter writer = null;
            try
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                writer = XmlWriter.Create(fileName, settings);

                // Write out the text
                this.Save(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Saves Gauge appearance to specified stream.
        /// </summary>
        /// <param name="stream">The stream where appearance definition will be saved.</param>
        /// <remarks>
        /// <para>This method saves appearance properties of the Gauge to XML document and saves it to the specified stream.</para>
        /// </remarks>
        /// <seealso cref="Save(String)"/>
        /// <seealso cref="Save(String,Encoding)"/>
        /// <seealso cref="Save(System.IO.Stream,Encoding)"/>
        public void Save(System.IO.Stream stream)
        {
            this.Save(stream, Encoding.UTF8);
        }

        /// <summary>
        /// Saves Gauge appearance to specified stream.
        /// </summary>
        /// <param name="stream">The stream where appearance definition will be saved.</param>
        /// <param name="encoding">The encoding used to save appearance definition (if it does not contain unicode characters).</param>
        /// <remarks>
        /// <para>This method saves appearance properties of the Gauge to XML document and saves it to the specified stream.</para>
        /// </remarks>
        /// <seealso cref="Save(String)"/>
        /// <seealso cref="Save(String,Encoding)"/>
        /// <seealso cref="Save(System.IO.Stream)"/>
        public void Save(System.IO.Stream stream, Encoding encoding)
        {
            System.Xml.XmlWriter writer = null;
            try
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                writer = XmlWriter.Create(stream, settings);

                // Write out the text
                this.Save(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        //-------------------------------------------------------------------------
        /// <overload>Loads Gauge appearance from XML-document.</overload>
        /// <summary>
        /// Loads Gauge appearance from specified XML-document.
        /// </summary>
        /// <param name="doc"><b>XmlDocument</b> object that contains appearance definition.</param>
        /// <remarks>
        /// <para>This method sets appearance properties by using an XML-document stored in <i>XmlDocument</i> file.</para>
        /// <para>XML-document must contain one node named accordingly to appropriate Gauge class.
        /// 	This node can contain description of elements and attributes used for calling the appropriate load methods in Gauge elements.</para>
        /// </remarks>
        public void Load(System.Xml.XmlDocument doc)
        {
            // The root element must be named for the concrete gauge type. A file saved from
            // another kind of gauge is rejected.
            System.Xml.XmlNode root = doc.SelectSingleNode(GetXmlNodeName());
            if (root == null)
            {
                throw new System.Xml.XmlException(String.Format(Strings.Common.DefinitionOfGaugeNotFound, GaugeTypeName));
            }
            this.LoadXmlNode(root);
        }

        //-------------------------------------------------------------------------
        private void LoadXmlNode(System.Xml.XmlNode rootNode)
        {
            // Same batching as LoadView. The update is always ended, even when the XML is invalid
            // partway through.
            if (_gaugeContainer != null)
            {
                _gaugeContainer.BeginUpdate();
            }
            try
            {
                this.LoadAttributes(rootNode);
                this.LoadElements(rootNode);
            }
            finally
            {
                if (_gaugeContainer != null)
                {
                    _gaugeContainer.EndUpdate();
                }
            }
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// Saves Gauge appearance to specified XML-document.
        /// </summary>
        /// <param name="writer">The <b>XmlWriter</b> object to which the current object is saved.</param>
        /// <remarks>
        /// This method saves gauge appearance as <i>XmlDocument</i> object.
        /// </remarks>
        public void Save(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement(GetXmlNodeName());

            this.SaveAttributes(writer);
            this.SaveElements(writer);

            writer.WriteEndElement();
        }

        //-------------------------------------------------------------------------
        internal virtual void LoadAttributes(System.Xml.XmlNode node)
        {
            // A name that is already assigned, such as a designer site name, is not replaced by
            // the name in the file.
            if (this.Name.Length == 0)
            {
                this.Name = GaugeXmlHelper.ReadStringAttribute(node, "name", string.Empty);
            }
            // The view tag is loaded with the appearance, so views saved for the gauge in that
            // file can be loaded afterwards.
            this.ViewTag = GaugeXmlHelper.ReadViewTag(node);
            this.Visible = GaugeXmlHelper.ReadBoolAttribute(node, "visible", true);
            this.Enabled = GaugeXmlHelper.ReadBoolAttribute(node, "enabled", true);
            this.FaceAhead = GaugeXmlHelper.ReadBoolAttribute(node, "faceAhead", false);
            // Minimum is assigned before Maximum, and both before the logarithmic settings. Each
            // setter recomputes using the values set so far, and IsLogarithmic only takes effect
            // once both bounds are positive.
            this.Minimum = GaugeXmlHelper.ReadDoubleAttribute(node, "minimum", 0.0d);
            this.Maximum = GaugeXmlHelper.ReadDoubleAttribute(node, "maximum", 100.0d);
            this.SlidingScale = GaugeXmlHelper.ReadBoolAttribute(node, "slidingScale", false);
            this.IsLogarithmic = GaugeXmlHelper.ReadBoolAttribute(node, "isLogarithmic", false);
            this.LogarithmicBase = GaugeXmlHelper.ReadDoubleAttribute(node, "logarithmicBase", 10.0d);
            this.IsReversed = GaugeXmlHelper.ReadBoolAttribute(node, "isReversed", false);
        }

        //-------------------------------------------------------------------------
        internal virtual void LoadElements(System.Xml.XmlNode node)
        {
            this.Viewport.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "viewport"));
            this.Pointer.ReadPointer(GaugeXmlHelper.SelectNodeOrDummy(node, "pointer"));
            // Each collection is cleared and its items disposed before loading. Items are added to
            // the collection before Load is called, so they already have their owner while they
            // read their settings.
            this.MorePointers.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"morePointers/pointer"))
            {
                C1GaugePointer p = new C1GaugePointer();
                this.MorePointers.Add(p);
                p.ReadPointer(subnode);
            }
            this.CommonBorders.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonBorders/commonBorder"))
            {
                CommonBorder commonBorder = new CommonBorder();
                this.CommonBorders.Add(commonBorder);
                commonBorder.Load(subnode);
            }

            this.CommonFillings.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonFillings/commonFilling"))
            {
                CommonFilling commonFilling = new CommonFilling();
                this.CommonFillings.Add(commonFilling);
                commonFilling.Load(subnode);
            }

            this.CommonFonts.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonFonts/commonFont"))
            {
                CommonFont commonFont = new CommonFont();
                this.CommonFonts.Add(commonFont);
                commonFont.Load(subnode);
            }

            this.CommonGradients.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonGradients/commonGradient"))
            {
                CommonGradient commonGradient = new CommonGradient();
                this.CommonGradients.Add(commonGradient);
                commonGradient.Load(subnode);
            }

            this.CommonImages.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonImages/commonImage"))
            {
                CommonImage commonImage = new CommonImage();
                this.CommonImages.Add(commonImage);
                commonImage.Load(subnode);
            }

            this.CommonShadows.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonShadows/commonShadow"))
            {
                CommonShadow commonShadow = new CommonShadow();
                this.CommonShadows.Add(commonShadow);
                commonShadow.Load(subnode);
            }

            this.CommonShapes.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonShapes/commonShape"))
            {
                CommonShape commonShape = new CommonShape();
                this.CommonShapes.Add(commonShape);
                commonShape.Load(subnode);
            }

            this.Decorators.ClearAndDispose();
            // Decorators and shapes are loaded after the templates, so their references to
            // template names can be resolved.
            GaugeUtils.LoadDecorators(node, this.Decorators, "decorators");
            this.FaceShapes.ClearAndDispose();
            GaugeUtils.LoadShapes(node, this.FaceShapes, "faceShapes");
            this.CoverShapes.ClearAndDispose();
            GaugeUtils.LoadShapes(node, this.CoverShapes, "coverShapes");

            this.ColorMaps.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"colorMaps/colorMap"))
            {
                CommonColorMap colorMap = new CommonColorMap();
                this.ColorMaps.Add(colorMap);
                colorMap.Load(subnode);
            }
            this.ImageMaps.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"imageMaps/imageMap"))
            {
                CommonImageMap imageMap = new CommonImageMap();
                this.ImageMaps.Add(imageMap);
                imageMap.Load(subnode);
            }
        }

        //-------------------------------------------------------------------------
        internal virtual void SaveAttributes(System.Xml.XmlWriter writer)
        {
            // Each attribute is written only when it differs from the default given here. These
            // defaults must match the ones in LoadAttributes, or a round trip would change the
            // value.
            GaugeXmlHelper.WriteStringAttribute(writer, "name", this.Name, string.Empty);
            GaugeXmlHelper.WriteViewTag(writer, this.ViewTag);
            GaugeXmlHelper.WriteBoolAttribute(writer, "visible", this.Visible, true);
            GaugeXmlHelper.WriteBoolAttribute(writer, "enabled", this.Enabled, true);
            GaugeXmlHelper.WriteBoolAttribute(writer, "faceAhead", this.FaceAhead, false);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "minimum", this.Minimum, 0.0d);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "maximum", this.Maximum, 100.0d);
            GaugeXmlHelper.WriteBoolAttribute(writer, "slidingScale", this.SlidingScale, false);
            GaugeXmlHelper.WriteBoolAttribute(writer, "isLogarithmic", this.IsLogarithmic, false);
            GaugeXmlHelper.WriteDoubleAttribute(writer, "logarithmicBase", this.LogarithmicBase, 10.0d);
            GaugeXmlHelper.WriteBoolAttribute(writer, "isReversed", this.IsReversed, false);
        }

        //-------------------------------------------------------------------------
        internal virtual void SaveElements(System.Xml.XmlWriter writer)
        {
            // Empty collections and unchanged objects are omitted. On load a missing element gives
            // an empty collection or default settings, so nothing is lost.
            if (this.ShouldSerializeViewport())
            {
                this.Viewport.WriteXml(writer, "viewport");
            }
            if (this.ShouldSerializePointer())
            {
                this.Pointer.Save(writer);
            }
            if (this.ShouldSerializeMorePointers())
            {
                writer.WriteStartElement("morePointers");
                foreach (C1GaugePointer pointer in this.MorePointers)
                {
                    pointer.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeCommonBorders())
            {
                writer.WriteStartElement("commonBorders");
                foreach (CommonBorder commonBorder in this.CommonBorders)
                {
                    commonBorder.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeCommonFillings())
            {
                writer.WriteStartElement("commonFillings");
                foreach (CommonFilling commonFilling in this.CommonFillings)
                {
                    commonFilling.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeCommonFonts())
            {
                writer.WriteStartElement("commonFonts");
                foreach (CommonFont commonFont in this.CommonFonts)
                {
                    commonFont.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeCommonGradients())
            {
                writer.WriteStartElement("commonGradients");
                foreach (CommonGradient commonGradient in this.CommonGradients)
                {
                    commonGradient.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeCommonImages())
            {
                writer.WriteStartElement("commonImages");
                foreach (CommonImage commonImage in this.CommonImages)
                {
                    commonImage.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeCommonShadows())
            {
                writer.WriteStartElement("commonShadows");
                foreach (CommonShadow commonShadow in this.CommonShadows)
                {
                    commonShadow.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeCommonShapes())
            {
                writer.WriteStartElement("commonShapes");
                foreach (CommonShape commonShape in this.CommonShapes)
                {
                    commonShape.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeDecorators())
            {
                writer.WriteStartElement("decorators");
                foreach (C1GaugeDecorator decorator in this.Decorators)
                {
                    decorator.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeFaceShapes())
            {
                writer.WriteStartElement(@"faceShapes");
                foreach (C1GaugeBaseShape shape in this.FaceShapes)
                {
                    shape.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeCoverShapes())
            {
                writer.WriteStartElement(@"coverShapes");
                foreach (C1GaugeBaseShape shape in this.CoverShapes)
                {
                    shape.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeColorMaps())
            {
                writer.WriteStartElement(@"colorMaps");
                foreach (CommonColorMap map in this.ColorMaps)
                {
                    map.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeImageMaps())
            {
                writer.WriteStartElement(@"imageMaps");
                foreach (CommonImageMap map in this.ImageMaps)
                {
                    map.Save(writer);
                }
                writer.WriteEndElement();
            }
        }

        //-------------------------------------------------------------------------
        /// <overload>Loads Gauge view from a file or stream.</overload>
        /// <summary>
        /// Loads Gauge view from specified file.
        /// </summary>
        /// <param name="fileName">The name of the file to load the view definition from.</param>
        /// <remarks>
        /// <para>This method sets view properties by using an XML-document stored in <i>XmlDocument</i> file.</para>
        /// <para>XML-document must contain one node named "gaugeView".
        /// 	This node can contain description of elements and attributes used for calling the appropriate load methods in Gauge elements.</para>
        /// </remarks>
        /// <seealso cref="LoadView(System.Xml.XmlDocument)"/>
        /// <seealso cref="LoadView(System.IO.Stream)"/>
        public void LoadView(string fileName)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.Load(fileName);
            this.LoadView(document);
        }

        /// <summary>
        /// Loads Gauge view from specified stream.
        /// </summary>
        /// <param name="stream">Stream object that points to file to load view definition.</param>
        /// <remarks>
        /// <para>This method sets view properties by using an XML-document stored in <i>XmlDocument</i> file.</para>
        /// <para>XML-document must contain one node named "gaugeView".
        /// 	This node can contain description of elements and attributes used for calling the appropriate load methods in Gauge elements.</para>
        /// </remarks>
        /// <seealso cref="LoadView(System.Xml.XmlDocument)"/>
        /// <seealso cref="LoadView(string)"/>
        public void LoadView(System.IO.Stream stream)
        {
            System.Xml.XmlDocument document = new System.Xml.XmlDocument();
            document.Load(stream);
            this.LoadView(document);
        }

        /// <summary>
        /// Saves Gauge view to specified file.
        /// </summary>
        /// <param name="fileName">The name of the file where view definition be saved. Will rewrite file if it exists.</param>
        /// <remarks>
        /// <para>This method saves view properties of the Gauge to XML document and saves it to the specified file.</para>
        /// </remarks>
        /// <seealso cref="SaveView(string,Encoding)"/>
        /// <seealso cref="SaveView(System.IO.Stream)"/>
        public void SaveView(string fileName)
        {
            this.SaveView(fileName, Encoding.UTF8);
        }

        /// <summary>
        /// Saves Gauge view to specified file.
        /// </summary>
        /// <param name="fileName">The name of the file where view definition be saved. Will rewrite file if it exists.</param>
        /// <param name="encoding">The encoding used to save view definition (if it does not contain unicode characters).</param>
        /// <remarks>
        /// <para>This method saves view properties of the Gauge to XML document and saves it to the specified file.</para>
        /// </remarks>
        /// <seealso cref="SaveView(string)"/>
        /// <seealso cref="SaveView(System.IO.Stream)"/>
        public void SaveView(string fileName, Encoding encoding)
        {
            System.Xml.XmlWriter writer = null;
            try
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                writer = XmlWriter.Create(fileName, settings);

                // Write out the text
                this.SaveView(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// Saves Gauge view to specified stream.
        /// </summary>
        /// <param name="stream">The stream where view definition will be saved.</param>
        /// <remarks>
        /// <para>This method saves view properties of the Gauge to XML document and saves it to the specified stream.</para>
        /// </remarks>
        /// <seealso cref="SaveView(String)"/>
        /// <seealso cref="SaveView(String,Encoding)"/>
        /// <seealso cref="SaveView(System.IO.Stream,Encoding)"/>
        public void SaveView(System.IO.Stream stream)
        {
            this.SaveView(stream, Encoding.UTF8);
        }

        /// <summary>
        /// Saves Gauge view to specified stream.
        /// </summary>
        /// <param name="stream">The stream where view definition will be saved.</param>
        /// <param name="encoding">The encoding used to save view definition (if it does not contain unicode characters).</param>
        /// <remarks>
        /// <para>This method saves view properties of the Gauge to XML document and saves it to the specified stream.</para>
        /// </remarks>
        /// <seealso cref="SaveView(String)"/>
        /// <seealso cref="SaveView(String,Encoding)"/>
        /// <seealso cref="SaveView(System.IO.Stream)"/>
        public void SaveView(System.IO.Stream stream, Encoding encoding)
        {
            System.Xml.XmlWriter writer = null;
            try
            {
                System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = encoding;
                settings.Indent = true;

                writer = XmlWriter.Create(stream, settings);

                // Write out the text
                this.SaveView(writer);
                writer.Flush();
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }

        //-------------------------------------------------------------------------
        /// <overload>Loads Gauge view from XML-document.</overload>
        /// <summary>
        /// Loads Gauge view from specified XML-document.
        /// </summary>
        /// <param name="doc"><b>XmlDocument</b> object that contains view definition.</param>
        /// <remarks>
        /// <para>This method sets view properties by using an XML-document stored in <i>XmlDocument</i> file.</para>
        /// <para>XML-document must contain one node named "gaugeView" created for the current Gauge.
        /// 	This node can contain description of elements and attributes used for calling the appropriate load methods in Gauge elements.</para>
        /// </remarks>
        public void LoadView(System.Xml.XmlDocument doc)
        {
            // A view file only applies to the gauge it was saved from. The view tag written by
            // SaveView must match this gauge's ViewTag.
            System.Xml.XmlNode root = doc.SelectSingleNode("gaugeView");
            if (root == null)
            {
                throw new System.Xml.XmlException(String.Format(Strings.Common.DefinitionOfViewNotFound, GaugeTypeName));
            }
            if (GaugeXmlHelper.ReadViewTag(root) != this.ViewTag)
            {
                throw new System.Xml.XmlException(String.Format(Strings.Common.ViewCreatedForOtherGauge, GaugeTypeName));
            }
            // Loading is wrapped in BeginUpdate and EndUpdate so the container repaints once, not
            // after every property. The finally block ends the update even when a load step throws
            // an exception.
            if (_gaugeContainer != null)
            {
                _gaugeContainer.BeginUpdate();
            }
            try
            {
                this.LoadViewAttributes(root);
                this.LoadViewElements(root);
            }
            finally
            {
                if (_gaugeContainer != null)
                {
                    _gaugeContainer.EndUpdate();
                }
            }
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// Saves Gauge view to specified XML-document.
        /// </summary>
        /// <param name="writer">The <b>XmlWriter</b> object to which the current object is saved.</param>
        /// <remarks>
        /// This method saves gauge view as <i>XmlDocument</i> object.
        /// </remarks>
        public void SaveView(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("gaugeView");
            
            this.SaveViewAttributes(writer);
            this.SaveViewElements(writer);

            writer.WriteEndElement();
        }

        //-------------------------------------------------------------------------
        internal virtual void LoadViewAttributes(System.Xml.XmlNode node)
        {
            this.Visible = GaugeXmlHelper.ReadBoolAttribute(node, "visible", true);
            this.FaceAhead = GaugeXmlHelper.ReadBoolAttribute(node, "faceAhead", false);
            this.IsReversed = GaugeXmlHelper.ReadBoolAttribute(node, "isReversed", false);
        }

        //-------------------------------------------------------------------------
        internal virtual void LoadViewElements(System.Xml.XmlNode node)
        {
            this.Viewport.ReadXml(GaugeXmlHelper.SelectNodeOrDummy(node, "viewport"));
            this.Pointer.ReadPointerView(GaugeXmlHelper.SelectNodeOrDummy(node, "pointerView"));
            // Pointers, decorators and maps are matched by view tag and only updated. Entries for
            // items this gauge does not have are ignored, and items missing from the file keep
            // their current state.
            foreach (XmlNode subnode in node.SelectNodes(@"morePointers/pointerView"))
            {
                long viewTag = GaugeXmlHelper.ReadViewTag(subnode);
                C1GaugePointer p = this.MorePointers.FindByViewTag(viewTag);
                if (p != null)
                {
                    p.ReadPointerView(subnode);
                }
            }

            // Template collections, face shapes and cover shapes are replaced completely, just as
            // in a full Load.
            this.CommonBorders.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonBorders/commonBorder"))
            {
                CommonBorder p = new CommonBorder();
                this.CommonBorders.Add(p);
                p.Load(subnode);
            }

            this.CommonFillings.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonFillings/commonFilling"))
            {
                CommonFilling p = new CommonFilling();
                this.CommonFillings.Add(p);
                p.Load(subnode);
            }

            this.CommonFonts.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonFonts/commonFont"))
            {
                CommonFont p = new CommonFont();
                this.CommonFonts.Add(p);
                p.Load(subnode);
            }

            this.CommonGradients.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonGradients/commonGradient"))
            {
                CommonGradient p = new CommonGradient();
                this.CommonGradients.Add(p);
                p.Load(subnode);
            }

            this.CommonImages.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonImages/commonImage"))
            {
                CommonImage p = new CommonImage();
                this.CommonImages.Add(p);
                p.Load(subnode);
            }

            this.CommonShadows.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonShadows/commonShadow"))
            {
                CommonShadow p = new CommonShadow();
                this.CommonShadows.Add(p);
                p.Load(subnode);
            }

            this.CommonShapes.ClearAndDispose();
            foreach (XmlNode subnode in node.SelectNodes(@"commonShapes/commonShape"))
            {
                CommonShape p = new CommonShape();
                this.CommonShapes.Add(p);
                p.Load(subnode);
            }

            foreach (XmlNode subnode in node.SelectNodes(@"decorators/decoratorView"))
            {
                long viewTag = GaugeXmlHelper.ReadViewTag(subnode);
                C1GaugeDecorator decorator = this.Decorators.FindByViewTag(viewTag);
                if (decorator != null)
                {
                    decorator.LoadView(subnode);
                }
            }
            this.FaceShapes.ClearAndDispose();
            GaugeUtils.LoadShapes(node, this.FaceShapes, "faceShapes");
            this.CoverShapes.ClearAndDispose();
            GaugeUtils.LoadShapes(node, this.CoverShapes, "coverShapes");

            foreach (XmlNode subnode in node.SelectNodes(@"colorMaps/colorMapView"))
            {
                long viewTag = GaugeXmlHelper.ReadViewTag(subnode);
                CommonColorMap map = this.ColorMaps.FindByViewTag(viewTag);
                if (map != null)
                {
                    map.LoadView(subnode);
                }
            }
            foreach (XmlNode subnode in node.SelectNodes(@"imageMaps/imageMapView"))
            {
                long viewTag = GaugeXmlHelper.ReadViewTag(subnode);
                CommonImageMap map = this.ImageMaps.FindByViewTag(viewTag);
                if (map != null)
                {
                    map.LoadViewImages(subnode);
                }
            }
        }

        //-------------------------------------------------------------------------
        internal virtual void SaveViewAttributes(System.Xml.XmlWriter writer)
        {
            GaugeXmlHelper.WriteViewTag(writer, this.ViewTag);
            GaugeXmlHelper.WriteBoolAttribute(writer, "visible", this.Visible, true);
            GaugeXmlHelper.WriteBoolAttribute(writer, "faceAhead", this.FaceAhead, false);
            GaugeXmlHelper.WriteBoolAttribute(writer, "isReversed", this.IsReversed, false);
        }

        //-------------------------------------------------------------------------
        internal virtual void SaveViewElements(System.Xml.XmlWriter writer)
        {
            if (this.ShouldSerializeViewport())
            {
                this.Viewport.WriteXml(writer, "viewport");
            }
            if (this.ShouldSerializePointer())
            {
                this.Pointer.WritePointerView(writer);
            }
            if (this.ShouldSerializeMorePointers())
            {
                writer.WriteStartElement("morePointers");
                foreach (C1GaugePointer pointer in this.MorePointers)
                {
                    pointer.WritePointerView(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeCommonBorders())
            {
                writer.WriteStartElement("commonBorders");
                foreach (CommonBorder commonBorder in this.CommonBorders)
                {
                    commonBorder.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeCommonFillings())
            {
                writer.WriteStartElement("commonFillings");
                foreach (CommonFilling commonFilling in this.CommonFillings)
                {
                    commonFilling.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeCommonFonts())
            {
                writer.WriteStartElement("commonFonts");
                foreach (CommonFont commonFont in this.CommonFonts)
                {
                    commonFont.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeCommonGradients())
            {
                writer.WriteStartElement("commonGradients");
                foreach (CommonGradient commonGradient in this.CommonGradients)
                {
                    commonGradient.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeCommonImages())
            {
                writer.WriteStartElement("commonImages");
                foreach (CommonImage commonImage in this.CommonImages)
                {
                    commonImage.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeCommonShadows())
            {
                writer.WriteStartElement("commonShadows");
                foreach (CommonShadow commonShadow in this.CommonShadows)
                {
                    commonShadow.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeCommonShapes())
            {
                writer.WriteStartElement("commonShapes");
                foreach (CommonShape commonShape in this.CommonShapes)
                {
                    commonShape.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeDecorators())
            {
                writer.WriteStartElement("decorators");
                foreach (C1GaugeDecorator decorator in this.Decorators)
                {
                    decorator.SaveView(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeFaceShapes())
            {
                writer.WriteStartElement(@"faceShapes");
                foreach (C1GaugeBaseShape shape in this.FaceShapes)
                {
                    shape.Save(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeCoverShapes())
            {
                writer.WriteStartElement(@"coverShapes");
                foreach (C1GaugeBaseShape shape in this.CoverShapes)
                {
                    shape.Save(writer);
                }
                writer.WriteEndElement();
            }

            if (this.ShouldSerializeColorMaps())
            {
                writer.WriteStartElement(@"colorMaps");
                foreach (CommonColorMap map in this.ColorMaps)
                {
                    map.SaveView(writer);
                }
                writer.WriteEndElement();
            }
            if (this.ShouldSerializeImageMaps())
            {
                writer.WriteStartElement(@"imageMaps");
                foreach (CommonImageMap map in this.ImageMaps)
                {
                    map.SaveViewImages(writer);
                }
                writer.WriteEndElement();
            }
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// Clone the current Gauge
        /// </summary>
        /// <returns>The new gauge with all settings of the current one.</returns>
        object System.ICloneable.Clone()
        {
            // The copy gets a new ViewTag from the constructor, because CopySettingsFrom does not
            // copy the tag. Views saved from the source gauge therefore do not load into the copy.
            C1GaugeBase result = this.CreateInstance();
            result.CopySettingsFrom(this);
            return result;
        }

        /// <summary>
        /// Copies the fields directly, so no setter runs and no redraw or event happens. Collection
        /// items are cloned one by one, so the copy shares no items with the source gauge.
        /// </summary>
        internal virtual void CopySettingsFrom(C1GaugeBase gauge)
        {
            _visible = gauge._visible;
            _enabled = gauge._enabled;
            _faceAhead = gauge._faceAhead;
            _minimum = gauge._minimum;
            _maximum = gauge._maximum;
            _slidingScale = gauge._slidingScale;
            _isLogarithmic = gauge._isLogarithmic;
            _logarithmicBase = gauge._logarithmicBase;
            _isReversed = gauge._isReversed;

            this.Viewport.CopyFrom(gauge.Viewport);

            this.Pointer.CopyFrom(gauge.Pointer);
            foreach (C1GaugePointer pointer in gauge._morePointers)
            {
                this._morePointers.Add((C1GaugePointer)(((ICloneable)pointer).Clone()));
            }

            foreach (C1GaugeDecorator decor in gauge._decorators)
            {
                _decorators.Add((C1GaugeDecorator)(((ICloneable)decor).Clone()));
            }

            foreach (C1GaugeBaseShape shape in gauge._faceShapes)
            {
                this._faceShapes.Add((C1GaugeBaseShape)(((ICloneable)shape).Clone()));
            }

            foreach (C1GaugeBaseShape shape in gauge._coverShapes)
            {
                this._coverShapes.Add((C1GaugeBaseShape)(((ICloneable)shape).Clone()));
            }

            foreach (CommonBorder instance in gauge._commonBorders)
            {
                this._commonBorders.Add((CommonBorder)(((ICloneable)instance).Clone()));
            }

            foreach (CommonFilling instance in gauge._commonFillings)
            {
                this._commonFillings.Add((CommonFilling)(((ICloneable)instance).Clone()));
            }

            foreach (CommonFont instance in gauge._commonFonts)
            {
                this._commonFonts.Add((CommonFont)(((ICloneable)instance).Clone()));
            }

            foreach (CommonGradient instance in gauge._commonGradients)
            {
                this._commonGradients.Add((CommonGradient)(((ICloneable)instance).Clone()));
            }

            foreach (CommonImage instance in gauge._commonImages)
            {
                this._commonImages.Add((CommonImage)(((ICloneable)instance).Clone()));
            }

            foreach (CommonShadow instance in gauge._commonShadows)
            {
                this._commonShadows.Add((CommonShadow)(((ICloneable)instance).Clone()));
            }

            foreach (CommonShape instance in gauge._commonShapes)
            {
                this._commonShapes.Add((CommonShape)(((ICloneable)instance).Clone()));
            }

            foreach (CommonColorMap instance in gauge._commonColorMaps)
            {
                this._commonColorMaps.Add((CommonColorMap)(((ICloneable)instance).Clone()));
            }

            foreach (CommonImageMap instance in gauge._commonImageMaps)
            {
                this._commonImageMaps.Add((CommonImageMap)(((ICloneable)instance).Clone()));
            }
        }

        #endregion

        #region Gauge data binding members

        #region IBindableComponent Members

        System.Windows.Forms.BindingContext System.Windows.Forms.IBindableComponent.BindingContext
        {
            get { return BindingContext; }
            set
            {
                // Bindings are refreshed only when the context actually changes, because each
                // refresh reattaches every binding.
                if (_bindingContext != value)
                {
                    _bindingContext = value;
                    UpdateBindings();
                }
            }
        }

        /// <summary>
        /// Gets a collection of <see cref="T:System.Windows.Forms.Binding"></see> objects for this <see cref="T:System.Windows.Forms.ControlBindingsCollection"></see>.
        /// </summary>
        /// <returns>A <see cref="T:System.Windows.Forms.ControlBindingsCollection"></see> for the <see cref="T:System.Windows.Forms.ControlBindingsCollection"></see>.</returns>
        System.Windows.Forms.ControlBindingsCollection System.Windows.Forms.IBindableComponent.DataBindings
        {
            get { return DataBindings; }
        }

        #endregion

        #region IGaugeNode Members

        C1GaugeBase IGaugeNode.NotifyOwner()
        {
            return this;
        }

        GaugeContainer2 IGaugeNode.GetHost()
        {
            return _gaugeContainer;
        }

        void IGaugeNode.SetVisible(bool invalidateCache)
        {
            this.InvalidateGauge(invalidateCache);
        }

        #endregion

        #region Gauge properties, methods, and events

        /// <summary>
        /// A BindingContext set on the gauge takes priority. Otherwise the container's
        /// BindingContext is used, and with no container it is null.
        /// </summary>
        private BindingContext BindingContext
        {
            get
            {
                if (_bindingContext != null)
                    return _bindingContext;
                else if (_gaugeContainer != null)
                    return _gaugeContainer.BindingContext();
                else
                    return null;
            }
        }

        internal BindingContext BindingContextInner
        {
            get
            {
                return _bindingContext;
            }
        }

        /// <summary>
        /// Reinitializes all bindings.
        /// </summary>
        internal void UpdateBindings()
        {
            if (_dataBindings != null)
            {
                for (int i = 0; i < _dataBindings.Count; i++)
                {
                    Binding currentBinding = _dataBindings[i];
                    BindingSource bindingSource = currentBinding.DataSource as BindingSource;
                    // A binding through a BindingSource that does not have a data source yet is
                    // skipped. Updating it at this point would bind to nothing.
                    if (bindingSource == null || bindingSource.DataSource != null)
                    {
                        System.Windows.Forms.BindingContext.UpdateBinding(BindingContext, currentBinding);
                    }
                }
            }
        }

        #region DataBindings, DataMember, DataSource, BoundValue

        /// <summary>
        /// Gets a reference to the collection of data bindings for the Gauge.
        /// </summary>
        /// <returns>A <see cref="T:System.Windows.Forms.ControlBindingsCollection"></see> for the Gauge.</returns>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        ParenthesizePropertyName(true),
        C1Category("Data"),
        C1Description("C1GaugeBase.DataBindings", "Gets a reference to the collection of data bindings for the Gauge.")
        ]
        public ControlBindingsCollection DataBindings
        {
            get
            {
                if (_dataBindings == null)
                {
                    _dataBindings = new ControlBindingsCollection(this);
                    _dataBindings.CollectionChanged += this.OnDataBindingsCollectionChanged;
                }
                return _dataBindings;
            }
        }

        private void OnDataBindingsCollectionChanged(object sender, CollectionChangeEventArgs e)
        {
            // Only the binding on BoundValue sets DataSource and DataField. If that binding is
            // removed, both are reset. A change to any other binding leaves them as they are.
            Binding binding = _dataBindings["BoundValue"];
            if (binding == null)
            {
                _dataSource = null;
                _dataField = "";
                return;
            }
            Binding changedBinding = e.Element as System.Windows.Forms.Binding;
            // A null element means a bulk change, such as a Refresh or Clear, so the values are
            // read again from the current binding.
            if (changedBinding == null || (object)binding == (object)changedBinding)
            {
                _dataSource = binding.DataSource;
                _dataField = binding.BindingMemberInfo.BindingMember;
            }
        }

        /// <summary>
        /// Gets or sets the current value of the gauge.
        /// </summary>
        /// <returns>The value of the gauge.</returns>
        [
        Browsable(false),
        Bindable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object BoundValue
        {
            get
            {
                if (double.IsNaN(this.Value))
                    return System.DBNull.Value;
                else
                    return this.Value;
            }
            set
            {
                if (value is double)
                    this.Value = (double)value;
                else if ((value == null) || (value is System.DBNull))
                    this.Value = double.NaN;
                else
                    if (value is System.IConvertible)
                    this.Value = ((System.IConvertible)value).ToDouble(System.Globalization.CultureInfo.CurrentCulture);
                else
                    this.Value = double.NaN;
            }
        }

        /// <summary>
        /// Gets or sets the current value of the first additional pointer.
        /// </summary>
        /// <returns>The value of the pointer.</returns>
        [
        Browsable(false),
        Bindable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object MorePointerValue0
        {
            get { return GetRepeaterDataValue(0); }
            set { SetRepeaterDataValue(0, value); }
        }
        /// <summary>
        /// Gets or sets the current value of the second additional pointer.
        /// </summary>
        /// <returns>The value of the pointer.</returns>
        [
        Browsable(false),
        Bindable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object MorePointerValue1
        {
            get { return GetRepeaterDataValue(1); }
            set { SetRepeaterDataValue(1, value); }
        }
        /// <summary>
        /// Gets or sets the current value of the third additional pointer.
        /// </summary>
        /// <returns>The value of the pointer.</returns>
        [
        Browsable(false),
        Bindable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object MorePointerValue2
        {
            get { return GetRepeaterDataValue(2); }
            set { SetRepeaterDataValue(2, value); }
        }
        /// <summary>
        /// Gets or sets the current value of the fourth additional pointer.
        /// </summary>
        /// <returns>The value of the pointer.</returns>
        [
        Browsable(false),
        Bindable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object MorePointerValue3
        {
            get { return GetRepeaterDataValue(3); }
            set { SetRepeaterDataValue(3, value); }
        }

        /// <summary>
        /// Pointers that do not exist read as DBNull, so the fixed MorePointerValue properties can
        /// be bound even when there are fewer than four pointers.
        /// </summary>
        private object GetRepeaterDataValue(int index)
        {
            double val = index < _morePointers.Count ? _morePointers[index].Value : double.NaN;
            if (double.IsNaN(val))
                return System.DBNull.Value;
            else
                return val;
        }

        /// <summary>
        /// A value for a pointer index that does not exist is ignored. The conversion rules match
        /// BoundValue.
        /// </summary>
        private void SetRepeaterDataValue(int index, object value)
        {
            if (_morePointers.Count > index)
            {
                C1GaugePointer p = _morePointers[index];
                if (value is double)
                    p.Value = (double)value;
                else if ((value == null) || (value is System.DBNull))
                    p.Value = double.NaN;
                else
                    if (value is System.IConvertible)
                    p.Value = ((System.IConvertible)value).ToDouble(System.Globalization.CultureInfo.CurrentCulture);
                else
                    p.Value = double.NaN;
            }
        }

        /// <summary>
        /// Gets the source to which the gauge is bound.
        /// </summary>
        /// <returns>An object that represents the data source. The default is a null reference (Nothing in Visual Basic).</returns>
        [
        DefaultValue(null),
        C1Description("C1GaugeBase.DataSource", "The data source object for the main pointer."),
        AttributeProvider(typeof(IListSource)),
        RefreshProperties(RefreshProperties.Repaint),
        C1Category("Data"),
        MergableProperty(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                if (_dataSource != value)
                {
                    try
                    {
                        // If binding to the current field fails for the new source, the source is
                        // kept with an empty field instead.
                        SetDataConnection(value, _dataField);
                    }
                    catch
                    {
                        SetDataConnection(value, "");
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the field of the data source to which the main pointer is bound.
        /// </summary>
        /// <returns>The property or list to bind the data source to.</returns>
        [
        C1Description("C1GaugeBase.DataField", "The field of the data source to which the main pointer is bound."),
        Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor)),
        DefaultValue(""),
        C1Category("Data"),
        MergableProperty(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public string DataField
        {
            get { return _dataField; }
            set
            {
                // A null field is stored as an empty string, so Length checks elsewhere can rely
                // on it not being null.
                if (value == null)
                    value = "";
                if (_dataField != value)
                {
                    // Without a source there is nothing to bind, so the field is only remembered.
                    // It is applied later when a DataSource is assigned.
                    if (_dataSource != null)
                    {
                        try
                        {
                            SetDataConnection(_dataSource, value);
                        }
                        catch
                        {
                            SetDataConnection(_dataSource, "");
                        }
                    }
                    else
                    {
                        _dataField = value;
                    }
                }
            }
        }

        /// <summary>
        /// The BoundValue binding is always removed first, so there is never more than one. A new
        /// binding is added only when there is both a source and a member. Otherwise the source and
        /// member are stored without binding.
        /// </summary>
        private void SetDataConnection(object newDataSource, string newDataMember)
        {
            if (_dataBindings != null)
            {
                Binding binding = _dataBindings["BoundValue"];
                if (binding != null)
                    _dataBindings.Remove(binding);
            }
            // Adding the binding triggers OnDataBindingsCollectionChanged, and that handler stores
            // _dataSource and _dataField in this branch.
            if (newDataSource != null && newDataMember.Length > 0)
            {
                this.DataBindings.Add(new Binding("BoundValue", newDataSource, newDataMember));
            }
            else
            {
                this._dataSource = newDataSource;
                this._dataField = newDataMember;
            }
        }

        #endregion

        /// <summary>
        /// Occurs when the <see cref="C1GaugeBase.Owner"/> property is about to change, before the change occurs.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public event System.EventHandler BeforeOwnerChanged;

        /// <summary>
        /// Occurs when the <see cref="C1GaugeBase.Owner"/> property changes, but after the change occurs.
        /// </summary>
        [
        Browsable(false),
        EditorBrowsable(EditorBrowsableState.Never),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public event System.EventHandler AfterOwnerChanged;

        /// <summary>
        /// Gets or sets the owner of the current gauge.
        /// </summary>
        internal GaugeContainer2 GaugeContainer
        {
            get { return _gaugeContainer; }
            set
            {
                // Handlers see the old container during BeforeOwnerChanged and the new one during
                // AfterOwnerChanged.
                if (_gaugeContainer != value)
                {
                    System.EventHandler beforeHandler = BeforeOwnerChanged;
                    if (beforeHandler != null)
                    {
                        beforeHandler(this, System.EventArgs.Empty);
                    }
                    _gaugeContainer = value;
                    System.EventHandler afterHandler = AfterOwnerChanged;
                    if (afterHandler != null)
                    {
                        afterHandler(this, System.EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Returns an owner of the current gauge.
        /// </summary>
        /// <seealso cref="GaugeContainer"/>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public object Owner
        {
            get
            {
                if (_gaugeContainer == null)
                {
                    return null;
                }
                else
                {
                    return _gaugeContainer.OwnerObject();
                }
            }
        }

        /// <summary>
        /// Indicates if the gauge has been disposed.
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public bool IsDisposed
        {
            get
            {
                return _disposed;
            }
        }

        /// <summary>
        /// Determines the name of the component for serialization purposes.
        /// </summary>
        [
        Browsable(false)
        ]
        public string Name
        {
            // When the gauge is sited in a designer, the site's name is the one shown. The stored
            // _name is used only when there is no site.
            get
            {
                if (this.Site == null)
                    return _name;
                else
                    return this.Site.Name;
            }
            set
            {
                _name = (value != null) ? value : string.Empty;
            }
        }

        /// <summary>
        /// Gets an internal identifier of the current Gauge
        /// </summary>
        [
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public long ViewTag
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

        /// <summary>
        /// Specifies bounds of the current gauge.
        /// </summary>
        [
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        Browsable(false)
        ]
        public Rectangle Bounds
        {
            get
            {
                return this._paintInfo.bounds;
            }
        }

        /// <summary>
        /// A collection of decorators that are used to paint additional information on the current gauge.
        /// </summary>
        /// <seealso cref="C1GaugeDecorator"/>
        [
        C1Category("Appearance"),
        C1Description("C1GaugeBase.Decorators", "Collection of the Gauge decorators."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public DecoratorCollection Decorators
        {
            get
            {
                return _decorators;
            }
        }
        protected bool ShouldSerializeDecorators()
        {
            return (_decorators.Count > 0);
        }

        /// <summary>
        /// A collection of shapes that are drawn at the background.
        /// </summary>
        /// <seealso cref="C1GaugeBaseShape"/>
        [
        C1Category("Appearance"),
        C1Description("C1GaugeBase.FaceShapes", "Collection of shapes in the bottom layer (between the background and the decorators)."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public ShapeCollection FaceShapes
        {
            get
            {
                return _faceShapes;
            }
        }
        protected bool ShouldSerializeFaceShapes()
        {
            return (_faceShapes.Count > 0);
        }

        /// <summary>
        /// Indicates whether <see cref="FaceShapes"/> should be drawn in front of decorators.
        /// </summary>
        [
        DefaultValue(false),
        C1Category("Appearance"),
        C1Description("C1GaugeBase.FaceAhead", "Indicates whether the FaceShapes should appear in front the other Gauges.")
        ]
        public bool FaceAhead
        {
            get
            {
                return _faceAhead;
            }
            set
            {
                if (_faceAhead != value)
                {
                    _faceAhead = value;
                    // A cache rebuild is needed only when some face shape is visible. Otherwise
                    // changing the layer order draws nothing different.
                    bool visibleShapes = false;
                    for (int i = 0; i < _faceShapes.Count; i++)
                    {
                        if (_faceShapes[i].Visible)
                        {
                            visibleShapes = true;
                            break;
                        }
                    }
                    if (visibleShapes)
                    {
                        this.InvalidateGauge(true);
                    }
                }
            }
        }

        /// <summary>
        /// A collection of shapes that are drawn at the top.
        /// </summary>
        /// <seealso cref="C1GaugeBaseShape"/>
        [
        C1Category("Appearance"),
        C1Description("C1GaugeBase.CoverShapes", "Collection of shapes in the top layer (over everything)."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public ShapeCollection CoverShapes
        {
            get
            {
                return _coverShapes;
            }
        }
        protected bool ShouldSerializeCoverShapes()
        {
            return (_coverShapes.Count > 0);
        }

#region Collections with templates

        /// <summary>
        /// A collection of border templates for the gauge elements.
        /// </summary>
        /// <seealso cref="CommonBorder"/>
        [
        C1Category("Common"),
        C1Description("C1GaugeBase.CommonBorders", "Gets the collection of templates for the C1GaugeBorder object."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CommonBorderCollection CommonBorders
        {
            get
            {
                return _commonBorders;
            }
        }
        protected bool ShouldSerializeCommonBorders()
        {
            return (_commonBorders.Count > 0);
        }
        /// <summary>
        /// A collection of filling templates for the gauge elements.
        /// </summary>
        /// <seealso cref="CommonFilling"/>
        [
        C1Category("Common"),
        C1Description("C1GaugeBase.CommonFillings", "Gets the collection of templates for the C1GaugeFilling object."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CommonFillingCollection CommonFillings
        {
            get
            {
                return _commonFillings;
            }
        }
        protected bool ShouldSerializeCommonFillings()
        {
            return (_commonFillings.Count > 0);
        }
        /// <summary>
        /// A collection of text font and color templates.
        /// </summary>
        /// <seealso cref="CommonFont"/>
        [
        C1Category("Common"),
        C1Description("C1GaugeBase.CommonFonts", "Gets the collection of templates for text font and color."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CommonFontCollection CommonFonts
        {
            get
            {
                return _commonFonts;
            }
        }
        protected bool ShouldSerializeCommonFonts()
        {
            return (_commonFonts.Count > 0);
        }

        /// <summary>
        /// A collection of gradient templates for the gauge elements.
        /// </summary>
        /// <seealso cref="CommonGradient"/>
        [
        C1Category("Common"),
        C1Description("C1GaugeBase.CommonGradients", "Gets the collection of templates for the C1GaugeGradient object."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CommonGradientCollection CommonGradients
        {
            get
            {
                return _commonGradients;
            }
        }
        protected bool ShouldSerializeCommonGradients()
        {
            return (_commonGradients.Count > 0);
        }

        /// <summary>
        /// A collection of image templates for the gauge elements.
        /// </summary>
        /// <seealso cref="CommonImage"/>
        [
        C1Category("Common"),
        C1Description("C1GaugeBase.CommonImages", "Gets the collection of templates for the C1GaugeCustomImage object."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CommonImageCollection CommonImages
        {
            get
            {
                return _commonImages;
            }
        }
        protected bool ShouldSerializeCommonImages()
        {
            return (_commonImages.Count > 0);
        }
        /// <summary>
        /// A collection of shadow templates for the gauge elements.
        /// </summary>
        /// <seealso cref="CommonShadow"/>
        [
        C1Category("Common"),
        C1Description("C1GaugeBase.CommonShadows", "Gets the collection of templates for the C1GaugeShadow object."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CommonShadowCollection CommonShadows
        {
            get
            {
                return _commonShadows;
            }
        }
        protected bool ShouldSerializeCommonShadows()
        {
            return (_commonShadows.Count > 0);
        }

        /// <summary>
        /// A collection of shape templates for the gauge elements.
        /// </summary>
        /// <seealso cref="CommonShape"/>
        [
        C1Category("Common"),
        C1Description("C1GaugeBase.CommonShapes", "Gets the collection of templates for the C1GaugeCustomShape object."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CommonShapeCollection CommonShapes
        {
            get
            {
                return _commonShapes;
            }
        }
        protected bool ShouldSerializeCommonShapes()
        {
            return (_commonShapes.Count > 0);
        }

        /// <summary>
        /// A collection of value color templates.
        /// </summary>
        /// <seealso cref="CommonColorMap"/>
        [
        C1Category("Common"),
        C1Description("C1GaugeBase.ColorMaps", "Gets the collection of templates for value colors."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CommonColorMapCollection ColorMaps
        {
            get
            {
                return _commonColorMaps;
            }
        }
        protected bool ShouldSerializeColorMaps()
        {
            return (_commonColorMaps.Count > 0);
        }

        /// <summary>
        /// A collection of value image templates.
        /// </summary>
        /// <seealso cref="CommonImageMap"/>
        [
        C1Category("Common"),
        C1Description("C1GaugeBase.ImageMaps", "Gets the collection of templates for value images."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public CommonImageMapCollection ImageMaps
        {
            get
            {
                return _commonImageMaps;
            }
        }
        protected bool ShouldSerializeImageMaps()
        {
            return (_commonImageMaps.Count > 0);
        }
#endregion

        /// <summary>
        /// Specifies an area of the gauge where the gauge is draw.
        /// </summary>
        [
        C1Category("Appearance"),
        C1Description("C1GaugeBase.Viewport", "Specifies the bounds of the Gauge working area."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(GenericExpandableConverter))
        ]
        public C1GaugeViewport Viewport
        {
            get
            {
                return _viewport;
            }
        }
        protected bool ShouldSerializeViewport()
        {
            return GaugeUtils.HasSerializableProperties(_viewport);
        }

        /// <summary>
        /// A collection of shape pointers except the main pointer.
        /// </summary>
        /// <seealso cref="C1GaugePointer"/>
        /// <seealso cref="Pointer"/>
        [
        C1Category("Appearance"),
        C1Description("C1GaugeBase.MorePointers", "Collection of the other pointers, except the main pointer."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
        ]
        public PointerCollection MorePointers
        {
            get
            {
                return _morePointers;
            }
        }
        protected bool ShouldSerializeMorePointers()
        {
            return _morePointers.Count > 0;
        }

        /// <summary>
        /// The main shape pointer.
        /// </summary>
        /// <seealso cref="MorePointers"/>
        /// <seealso cref="C1GaugePointer"/>
        [
        C1Category("Appearance"),
        C1Description("C1GaugeBase.Pointer", "The main Gauge pointer."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        TypeConverter(typeof(GenericExpandableConverter))
        ]
        public C1GaugePointer Pointer
        {
            get
            {
                return _pointer;
            }
        }
        protected bool ShouldSerializePointer()
        {
            return GaugeUtils.HasSerializableProperties(_pointer);
        }

        /// <summary>
        /// The current value of the main pointer.
        /// </summary>
        /// <value>Real value.</value>
        /// <seealso cref="C1GaugePointer.Value"/>
        [
        C1Category("Data"),
        C1Description("C1GaugeBase.Value", "Current value of the Gauge."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
        DefaultValue(0.0d),
        RefreshProperties(RefreshProperties.Repaint),
        Bindable(true)
        ]
        public double Value
        {
            get { return _pointer.Value; }
            set
            {
                _pointer.Value = value;
            }
        }

        /// <summary>
        /// Specifies the minimum value for the gauge.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeBase.Minimum", "Minimum value for the Gauge."),
        DefaultValue(0.0d),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public double Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                if (_minimum != value)
                {
                    // A NaN bound is ignored, so Minimum always stays a number.
                    if (!double.IsNaN(value))
                    {
                        _minimum = value;
                        // This must run after _minimum is assigned, because the resolution and the
                        // pointer update read the new bound.
                        this.ValueChanged_inner();    //_minimum is used in it
                        // With a sliding scale, the cached image is kept, so a change of range
                        // does not rebuild the static layers.
                        this.InvalidateGauge(!this.SlidingScale);
                    }
                }
            }
        }

        /// <summary>
        /// Specifies the maximum value for the gauge.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeBase.Maximum", "Maximum value for the Gauge."),
        DefaultValue(100.0d),
        RefreshProperties(RefreshProperties.Repaint)
        ]
        public double Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                if (_maximum != value)
                {
                    // A NaN bound is ignored, just as in Minimum.
                    if (!double.IsNaN(value))
                    {
                        _maximum = value;
                        this.ValueChanged_inner();    //_maximum is used in it
                        this.InvalidateGauge(!this.SlidingScale);
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether the gauge draws values using sliding scale.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeBase.SlidingScale", "Optimizes painting for the case if the Minimum and Maximum properties are variable."),
        DefaultValue(false)
        ]
        public bool SlidingScale
        {
            get
            {
                return _slidingScale;
            }
            set
            {
                if (_slidingScale != value)
                {
                    _slidingScale = value;
                    this.InvalidateGauge(true);
                }
            }
        }

        /// <summary>
        /// Indicates whether the gauge uses a logarithmic scale.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeBase.IsLogarithmic", "Indicates whether it uses a logarithmic scale."),
        DefaultValue(false)
        ]
        public bool IsLogarithmic
        {
            get
            {
                // The logarithmic setting only takes effect while both bounds are positive.
                // Otherwise the scale behaves linearly, whatever was stored in _isLogarithmic.
                return _isLogarithmic && (_minimum > 0) && (_maximum > 0);
            }
            set
            {
                if (_isLogarithmic != value)
                {
                    _isLogarithmic = value;
                    // The stored flag always changes, but a redraw happens only when the bounds
                    // allow a logarithmic scale. Otherwise the visible scale does not change.
                    if ((_minimum > 0) && (_maximum > 0))
                    {
                        this.ValueChanged_inner();    //_minimum, _maximum and _isLogarithmic are used in it
                        this.InvalidateGauge(!this.SlidingScale);
                    }
                }
            }
        }

        /// <summary>
        /// Specifies a numeric value to use as the log base when the IsLogarithmic property is set to true.
        /// </summary>
        /// <value>A numeric value.</value>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeBase.LogarithmicBase", "Specifies the log base used when the IsLogarithmic is set to True."),
        DefaultValue(10.0d)
        ]
        public double LogarithmicBase
        {
            get
            {
                return _logarithmicBase;
            }
            set
            {
                if (_logarithmicBase != value)
                {
                    // A base of 1 or less is ignored. Log(1) is 0, and snapping divides by
                    // Math.Log of the base.
                    if (value > 1) // 1 is invalid value for logarithmic base
                    {
                        _logarithmicBase = value;
                        // The base only affects drawing while the scale is actually logarithmic.
                        if (IsLogarithmic)
                        {
                            this.InvalidateGauge(!this.SlidingScale);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Indicates whether the gauge's scale should begin at the Maximum instead of the Minimum.
        /// </summary>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeBase.IsReversed", "Indicates whether scale values should appear in reversed order (from Maximum to Minimum)."),
        DefaultValue(false)
        ]
        public bool IsReversed
        {
            get { return _isReversed; }
            set
            {
                if (_isReversed != value)
                {
                    _isReversed = value;
                    this.InvalidateGauge(true);
                }
            }
        }

        /// <summary>
        /// if <b>True</b> then the gauge is drawn by owner's component otherwise the gauge isn't visible.
        /// </summary>
        /// <remarks>
        /// If the <b>Visible</b> is <b>False</b> then the gauge cannot receive the focus event
        /// and cannot be interact by mouse or keyboard.
        /// </remarks>
        /// <seealso cref="Enabled"/>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeBase.Visible", "Indicates whether the Gauge is visible."),
        DefaultValue(true)
        ]
        public bool Visible
        {
            get { return _visible; }
            set
            {
                if (_visible != value)
                {
                    _visible = value;
                    if (_gaugeContainer != null)
                    {
                        // When the gauge becomes visible while it is enabled and its host is
                        // enabled, it is marked dirty so it is repainted.
                        if (value && _gaugeContainer != null && _enabled && _gaugeContainer.HostEnabled())
                            _gaugeContainer.AddDirtyGauge(this);
                        _gaugeContainer.Invalidate(true);
                    }
                }
            }
        }

        /// <summary>
        /// if <b>True</b> then the gauge reacts to users input otherwise the gauge may appear in disabled style.
        /// </summary>
        /// <remarks>
        /// If <b>Enabled</b> is <b>False</b> then the gauge cannot receive the focus event
        /// and the current gauge value cannot be modified by mouse or keyboard.
        /// </remarks>
        [
        C1Category("Behavior"),
        C1Description("C1GaugeBase.Enabled", "Indicates whether the Gauge is enabled."),
        DefaultValue(true)
        ]
        public bool Enabled
        {
            get
            {
                return _enabled;
            }
            set
            {
                if (_enabled != value)
                {
                    _enabled = value;
                    if (_gaugeContainer != null)
                    {
                        // Dirty tracking applies only to gauges that are visible on an enabled
                        // host. A gauge being disabled is removed from the painter, so no stale
                        // image of it is kept.
                        if (_visible && _gaugeContainer.HostEnabled())
                        {
                            if (value)
                            {
                                _gaugeContainer.AddDirtyGauge(this);
                            }
                            else
                            {
                                _gaugeContainer.RemoveDirtyGauge(this);
                                _gaugeContainer.Painter().RaiseItemsFor(this);
                            }
                        }
                    }
                    InvalidateGauge(true);
                }
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Value"/> property has changed for a Gauge pointer.
        /// </summary>
        /// <seealso cref="ValueChanged"/>
        [
        C1Category("Data"),
        C1Description("C1GaugeBase.PointerValueChanged", "Occurs when the Value property changes for some Gauge pointer.")
        ]
        public event PointerValueChangedEventHandler PointerValueChanged;

        protected virtual void OnPointerValueChanged(PointerValueChangedEventArgs e)
        {
            PointerValueChangedEventHandler handler = PointerValueChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        internal void RaisePointerValueChanged(C1GaugePointer gaugePointer)
        {
            if (!IsDisposed)
            {
                this.OnPointerValueChanged(new PointerValueChangedEventArgs(gaugePointer));
            }
        }

        /// <summary>
        /// Occurs when the <see cref="Value"/> property has changed for the main pointer.
        /// </summary>
        /// <seealso cref="PointerValueChanged"/>
        [
        C1Category("Data"),
        C1Description("C1GaugeBase.ValueChanged", "Occurs when the Value property changes for the main pointer.")
        ]
        public event System.EventHandler ValueChanged;

        protected virtual void OnValueChanged(System.EventArgs e)
        {
            EventHandler handler = ValueChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        internal void GetHost()
        {
            if (!IsDisposed)
            {
                this.OnValueChanged(System.EventArgs.Empty);
            }            
        }

        /// <summary>
        /// Occurs when the format of the label value is needed before or after painting.
        /// </summary>
        [
        C1Category("Format"),
        C1Description("C1GaugeBase.FormatLabel", "Occurs when C1GaugeLabels or C1GaugeSingleLabel convert a value to the string representation.")
        ]
        public event FormatLabelEventHandler FormatLabel;

        protected virtual void OnFormatLabel(FormatLabelEventArgs e)
        {
            FormatLabelEventHandler handler = FormatLabel;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        internal void RaiseFormatLabel(FormatLabelEventArgs e)
        {
            if (!IsDisposed)
            {
                this.OnFormatLabel(e);
            }
        }

        /// <summary>
        /// Occurs when the gauge is clicked.
        /// </summary>
        [
        C1Category("Action"),
        C1Description("C1GaugeBase.MouseClick", "Occurs when the Gauge is clicked by the mouse.")
        ]
        public event System.Windows.Forms.MouseEventHandler MouseClick;

        protected virtual void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
        {
            MouseEventHandler handler = MouseClick;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        internal void RaiseMouseClick(System.Windows.Forms.MouseEventArgs e)
        {
            if (!IsDisposed)
            {
                this.OnMouseClick(e);
            }
        }

        /// <summary>
        /// Occurs when the gauge is double-clicked.
        /// </summary>
        [
        C1Category("Action"),
        C1Description("C1GaugeBase.MouseDoubleClick", "Occurs when the Gauge is double clicked by the mouse.")
        ]
        public event System.Windows.Forms.MouseEventHandler MouseDoubleClick;

        protected virtual void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
        {
            MouseEventHandler handler = MouseDoubleClick;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        internal void RaiseMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
        {
            if (!IsDisposed)
            {
                this.OnMouseDoubleClick(e);
            }
        }

        /// <summary>
        /// Occurs when some gauge item is clicked.
        /// </summary>
        [
        C1Category("Item"),
        C1Description("C1GaugeBase.ItemClick", "Occurs when a Gauge item is clicked.")
        ]
        public event ItemEventHandler ItemClick;

        protected virtual void OnItemClick(ItemEventArgs e)
        {
            ItemEventHandler handler = ItemClick;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when some gauge item is double-clicked.
        /// </summary>
        [
        C1Category("Item"),
        C1Description("C1GaugeBase.ItemDoubleClick", "Occurs when a Gauge item is double-clicked.")
        ]
        public event ItemEventHandler ItemDoubleClick;

        protected virtual void OnItemDoubleClick(ItemEventArgs e)
        {
            ItemEventHandler handler = ItemDoubleClick;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer enters some gauge item.
        /// </summary>
        [
        C1Category("Item"),
        C1Description("C1GaugeBase.ItemMouseEnter", "Occurs when the mouse pointer enters a Gauge item.")
        ]
        public event ItemEventHandler ItemMouseEnter;

        protected virtual void OnItemMouseEnter(ItemEventArgs e)
        {
            ItemEventHandler handler = ItemMouseEnter;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer leaves some gauge item.
        /// </summary>
        [
        C1Category("Item"),
        C1Description("C1GaugeBase.ItemMouseLeave", "Occurs when the mouse pointer leaves a Gauge item.")
        ]
        public event ItemEventHandler ItemMouseLeave;

        protected virtual void OnItemMouseLeave(ItemEventArgs e)
        {
            ItemEventHandler handler = ItemMouseLeave;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is moved over some gauge item.
        /// </summary>
        [
        C1Category("Item"),
        C1Description("C1GaugeBase.ItemMouseMove", "Occurs when the mouse pointer is moved over a Gauge item.")
        ]
        public event ItemMouseEventHandler ItemMouseMove;

        protected virtual void OnItemMouseMove(ItemMouseEventArgs e)
        {
            ItemMouseEventHandler handler = ItemMouseMove;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over some gauge item and a mouse button is pressed.
        /// </summary>
        [
        C1Category("Item"),
        C1Description("C1GaugeBase.ItemMouseDown", "Occurs when the mouse pointer is over a Gauge item and a mouse button is pressed.")
        ]
        public event ItemMouseEventHandler ItemMouseDown;

        protected virtual void OnItemMouseDown(ItemMouseEventArgs e)
        {
            ItemMouseEventHandler handler = ItemMouseDown;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the mouse pointer is over some gauge item and a mouse button is released.
        /// </summary>
        [
        C1Category("Item"),
        C1Description("C1GaugeBase.ItemMouseUp", "Occurs when the mouse pointer is over a Gauge item and a mouse button is released.")
        ]
        public event ItemMouseEventHandler ItemMouseUp;

        protected virtual void OnItemMouseUp(ItemMouseEventArgs e)
        {
            ItemMouseEventHandler handler = ItemMouseUp;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the state of some gauge item is changed.
        /// </summary>
        [
        C1Category("Item"),
        C1Description("C1GaugeBase.ItemStateChanged", "Occurs when the state of a Gauge item is changed.")
        ]
        public event ItemEventHandler ItemStateChanged;

        protected virtual void OnItemStateChanged(ItemEventArgs e)
        {
            ItemEventHandler handler = ItemStateChanged;

            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Occurs when the user starts dragging a Gauge pointer.
        /// </summary>
        [
        C1Category("Pointer"),
        C1Description("C1GaugeBase.PointerDragBegin", "Occurs when the user starts dragging a Gauge pointer.")
        ]
        public event PointerDragEventHandler PointerDragBegin;

        protected virtual void OnPointerDragBegin(PointerDragEventArgs e)
        {
            PointerDragEventHandler handler = PointerDragBegin;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        internal void RaisePointerDragBegin(C1GaugePointer pintr, MouseEventArgs e, double dragValue)
        {
            if (!IsDisposed)
            {
                this.OnPointerDragBegin(new PointerDragEventArgs(pintr, e, dragValue));
            }
        }

        /// <summary>
        /// Occurs when the user ends dragging a Gauge pointer.
        /// </summary>
        [
        C1Category("Pointer"),
        C1Description("C1GaugeBase.PointerDragEnd", "Occurs when the user ends dragging a Gauge pointer.")
        ]
        public event PointerDragEventHandler PointerDragEnd;

        protected virtual void OnPointerDragEnd(PointerDragEventArgs e)
        {
            PointerDragEventHandler handler = PointerDragEnd;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        internal void RaisePointerDragEnd(C1GaugePointer pintr, MouseEventArgs e, double dragValue)
        {
            if (!IsDisposed)
            {
                this.OnPointerDragEnd(new PointerDragEventArgs(pintr, e, dragValue));
            }
        }

        /// <summary>
        /// Occurs when a Gauge pointer is dragged with the mouse.
        /// </summary>
        [
        C1Category("Pointer"),
        C1Description("C1GaugeBase.PointerDragMove", "Occurs when a Gauge pointer is dragged with the mouse.")
        ]
        public event PointerDragEventHandler PointerDragMove;

        protected virtual void OnPointerDragMove(PointerDragEventArgs e)
        {
            PointerDragEventHandler handler = PointerDragMove;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        internal void RaisePointerDragMove(C1GaugePointer pintr, MouseEventArgs e, double dragValue)
        {
            if (!IsDisposed)
            {
                this.OnPointerDragMove(new PointerDragEventArgs(pintr, e, dragValue));
            }
        }

        /// <summary>
        /// Occurs if the user cancels dragging a pointer by pressing the Escape key (if <b>C1Gauge.Selectable</b> is <b>True</b>).
        /// </summary>
        [
        C1Category("Pointer"),
        C1Description("C1GaugeBase.PointerDragCancel", "Occurs if the user cancels dragging a pointer by pressing the Escape key (if C1Gauge.Selectable is True).")
        ]
        public event PointerDragEventHandler PointerDragCancel;

        protected virtual void OnPointerDragCancel(PointerDragEventArgs e)
        {
            PointerDragEventHandler handler = PointerDragCancel;

            if (handler != null)
            {
                handler(this, e);
            }
        }
        internal void RaisePointerDragCancel(C1GaugePointer pintr, MouseEventArgs e, double dragValue)
        {
            if (!IsDisposed)
            {
                this.OnPointerDragCancel(new PointerDragEventArgs(pintr, e, dragValue));
            }
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// Sets appearance properties of the current Gauge to their default values.
        /// </summary>
        public void Reset()
        {
            // A dummy element has no attributes or children, so every read falls back to its
            // default value and every collection ends up empty.
            this.LoadXmlNode(GaugeXmlHelper.GetDummyElement);
        }

        /// <summary>
        /// Returns the value in the specified point.
        /// </summary>
        /// <param name="x">X-coordinate of specified point.</param>
        /// <param name="y">Y-coordinate of specified point.</param>
        /// <returns>Value in the specified point.</returns>
        public double GetValueAt(int x, int y)
        {
            // GetAlphaAt can return NaN for a point that is off the scale. NaN is passed through
            // instead of being converted to a value.
            double alpha = GetAlphaAt(x, y);
            if (!double.IsNaN(alpha))
            {
                alpha = this.FromFraction(alpha);
            }
            return alpha;
        }

        /// <summary>
        /// Specifies a rounded value to the snaps interval.
        /// </summary>
        /// <param name="value">Value is rounded to the nearest multiple of another (SnapInterval).</param>
        /// <param name="snapInterval">Specifies a snap interval that used when a user drags pointers.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double RoundValueToSnaps(double value, double snapInterval)
        {
            return this.RoundValueToSnaps(value, snapInterval, 0d);
        }

        /// <summary>
        /// Specifies a rounded value to the snaps interval using the snaps origin.
        /// </summary>
        /// <param name="value">Value is rounded to the nearest multiple of another (SnapInterval).</param>
        /// <param name="snapInterval">Specifies a snap interval that used when a user drags pointers.</param>
        /// <param name="snapOrigin">Specifies an origin for SnapInterval.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double RoundValueToSnaps(double value, double snapInterval, double snapOrigin)
        {
            // Rounds a value to the nearest snap point and then clamps it to the scale range. A
            // NaN value is returned as it is. On a logarithmic scale, snapping is done in log
            // units of LogarithmicBase. Example: with base 10 and interval 1, the value 300
            // becomes log10 300, which is about 2.48. That rounds to 2, which gives back 100.
            if (!double.IsNaN(value))
            {
                //rounding value to snaps intervals
                if ((snapInterval > 0) && (!double.IsNaN(snapOrigin)))
                {
                    if (!this.IsLogarithmic)
                    {
                        value = C1GaugePointer.SnapToGrid(value, snapInterval, snapOrigin);
                    }
                    else if (value > 0)
                    {
                        double logBase = Math.Log(LogarithmicBase);
                        value = Math.Log(value) / logBase;
                        value = C1GaugePointer.SnapToGrid(value, snapInterval, snapOrigin);
                        value = Math.Exp(value * logBase);
                    }
                }

                //normalizing to minimum/maximum boundaries
                double min = this.Minimum;
                double max = this.Maximum;
                // The bounds are ordered here, so clamping works even when Minimum is greater than
                // Maximum.
                if (min > max)
                {
                    double val = min;
                    min = max;
                    max = val;
                }
                if (value < min)
                {
                    value = min;
                }
                else if (value > max)
                {
                    value = max;
                }
            }
            return value;
        }

        /// <summary>
        /// Specifies an incremented value to the snaps interval.
        /// </summary>
        /// <param name="value">Value that increment an interval count.</param>
        /// <param name="intervalsCount">Specifies a count of intervals to increment.</param>
        /// <param name="snapInterval">Specifies a snap interval that used when a user drags pointers.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double IncValueToSnaps(double value, int intervalsCount, double snapInterval)
        {
            return IncValueToSnaps(value, intervalsCount, snapInterval, 0);
        }

        /// <summary>
        /// Specifies an incremented value to the snaps interval using the snaps origin.
        /// </summary>
        /// <param name="value">Value that increment an interval count.</param>
        /// <param name="intervalsCount">Specifies a count of intervals to increment.</param>
        /// <param name="snapInterval">Specifies a snap interval that used when a user drags pointers.</param>
        /// <param name="snapOrigin">Specifies an origin for SnapInterval.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public double IncValueToSnaps(double value, int intervalsCount, double snapInterval, double snapOrigin)
        {
            // Moves a value by intervalsCount snap steps and then clamps it to the scale range. A
            // count of 0 only clamps. A negative count steps downward. The logarithmic case steps
            // in log units, the same way as RoundValueToSnaps.
            if (!double.IsNaN(value))
            {
                //rounding value to snaps intervals
                if ((intervalsCount != 0) && (snapInterval > 0) && (!double.IsNaN(snapOrigin)))
                {
                    if (!this.IsLogarithmic)
                    {
                        value = C1GaugePointer.StepSnap(value, intervalsCount, snapInterval, snapOrigin);
                    }
                    else if (value > 0)
                    {
                        double logBase = Math.Log(LogarithmicBase);
                        value = Math.Log(value) / logBase;
                        value = C1GaugePointer.StepSnap(value, intervalsCount, snapInterval, snapOrigin);
                        value = Math.Exp(value * logBase);
                    }
                }

                //normalizing to minimum/maximum boundaries
                double min = this.Minimum;
                double max = this.Maximum;
                if (min > max)
                {
                    double val = min;
                    min = max;
                    max = val;
                }
                if (value < min)
                {
                    value = min;
                }
                else if (value > max)
                {
                    value = max;
                }
            }
            return value;
        }

        //-------------------------------------------------------------------------
        /// <summary>
        /// Returns the runtime type of the component (including name of component and name of owner).
        /// </summary>
        public override string ToString()
        {
            // Keeps only the short type name. When the owner has a site, the gauge's position in
            // the container's Gauges list is added. Example: "C1RadialGauge [g1,
            // c1Gauge1.Gauges(0)]".
            string result = this.GetType().ToString();

            result = result.Substring(result.LastIndexOf('.') + 1);

            string name = this.Name;

            IComponent owner = this.Owner as IComponent;
            string ownerName = String.Empty;
            if (owner != null && owner.Site != null)
            {
                ownerName = owner.Site.Name;
            }

            if (ownerName.Length > 0)
            {
                int index = _gaugeContainer.Gauges().IndexOf(this);
                if (name.Length > 0)
                {
                    result = string.Format("{0} [{1}, {2}.Gauges({3})]", result, name, ownerName, index);
                }
                else
                {
                    result = string.Format("{0} [{1}.Gauges({2})]", result, ownerName, index);
                }
            }
            else if (name.Length > 0)
            {
                result = string.Format("{0} [{1}]", result, name);
            }

            return result;
        }

        #endregion

        #endregion

        #region Internals

        internal string GaugeTypeName
        {
            get
            {
                string result = this.GetType().ToString();

                return result.Substring(result.LastIndexOf('.') + 1);
            }
        }

        internal string StoredName
        {
            get
            {
                return _name;
            }
        }
        internal LayoutBase PaintInfo
        {
            get
            {
                return _paintInfo;
            }
        }
        /// <summary>
        /// Stores the current layout values, one pair for the back end and one for the front.
        /// SetVisible restores the same pair later.
        /// </summary>
        internal void SaveState(bool backEnd)
        {
            if (backEnd)
            {
                _bcSizesCached = this._paintInfo.outerValues;
                _bcSizesTemp = this._paintInfo.innerValues;
            }
            else
            {
                _cSizesCached = this._paintInfo.outerValues;
                _cSizesTemp = this._paintInfo.innerValues;
                this._paintInfo.CopyValues(this._cSizesCached, _cSizesTemp);
            }
        }
        internal void SetVisible(bool backEnd)
        {
            if (backEnd)
            {
                this._paintInfo.CopyValues(_bcSizesCached, _bcSizesTemp);
            }
            else
            {
                this._paintInfo.outerValues = _cSizesCached;
                this._paintInfo.innerValues = _cSizesTemp;
            }
        }
        internal bool HasMutable
        {
            get
            {
                return _hasMutable;
            }
            set
            {
                _hasMutable = value;
            }
        }
        internal bool ScaleInterim
        {
            get
            {
                return _scaleInterim;
            }
            set
            {
                _scaleInterim = value;
            }
        }
        internal bool InnerEnabled
        {
            get
            {
                return _innerEnabled;
            }
            set
            {
                _innerEnabled = value;
            }
        }
        internal CommonImage FindShape(string imageName)
        {
            CommonImage result = null;
            // An empty name finds no image. A name is looked up first in the gauge's own templates
            // and then in the container's templates.
            if (imageName.Length > 0)
            {
                result = _commonImages[imageName];
                if (result == null)
                {
                    result = this._gaugeContainer.CommonImages()[imageName];
                }
            }
            return result;
        }
        internal void InvalidateGauge(bool invalidateCache)
        {
            if (_gaugeContainer != null && _visible)
            {
                _gaugeContainer.Invalidate(invalidateCache);
            }
        }
        internal double GetPointerValue(int index, bool scaled)
        {
            // An index past the end of MorePointers selects the main pointer.
            C1GaugePointer pointer = index < _morePointers.Count ? _morePointers[index] : _pointer;
            if (!scaled)
                return pointer.TempValue;
            else
                return pointer.ScaledValue;
        }

        internal double ValueResolution
        {
            get { return _valueResolution; }
        }

        /// <summary>
        /// Maps a scale value to a fraction of the scale, where Minimum gives 0 and Maximum gives
        /// 1. The value is first clamped to the range, so the result stays between 0 and 1.
        /// Example: with Minimum 0 and Maximum 200, a value of 50 gives 0.25 and a value of 300
        /// gives 1.
        /// </summary>
        internal double ToFraction(double value)  //returns float value from 0.0 to 1.0
        {
            double gaugeMin = _minimum;
            double gaugeMax = _maximum;
            // Minimum may be set greater than Maximum, so the bounds are put in order here. The
            // fraction then always grows from the smaller bound to the larger one.
            if (gaugeMin > gaugeMax)
            {
                double val = gaugeMin;
                gaugeMin = gaugeMax;
                gaugeMax = val;
            }
            if (value < gaugeMin)
            {
                value = gaugeMin;
            }
            else if (value > gaugeMax)
            {
                value = gaugeMax;
            }

            // IsLogarithmic is only true when both bounds are positive, and the clamped value lies
            // between them, so all three logarithms here are finite. Example: with bounds 1 and
            // 100, a value of 10 gives (ln 10 - ln 1) / (ln 100 - ln 1), which is 0.5.
            if (IsLogarithmic)
            {
                gaugeMin = Math.Log(gaugeMin);
                gaugeMax = Math.Log(gaugeMax);
                value = Math.Log(value);
            }
            gaugeMax -= gaugeMin;
            // When the range is empty, the method returns the zero difference itself, so the
            // result is 0 and there is no division by zero.
            if (gaugeMax != 0)
            {
                gaugeMax = (value - gaugeMin) / gaugeMax;
            }

            return gaugeMax;
        }
        /// <summary>
        /// Same mapping as ToFraction, but the value is not clamped, so the result can fall below 0
        /// or above 1 for values outside the range. On a logarithmic scale, a non-positive value
        /// has no logarithm. It returns a very large negative number instead, which places it far
        /// below the start of the scale.
        /// </summary>
        internal double ToFractionSafe(double value)
        {
            double gaugeMin = _minimum;
            double gaugeMax = _maximum;
            if (gaugeMin > gaugeMax)
            {
                double val = gaugeMin;
                gaugeMin = gaugeMax;
                gaugeMax = val;
            }
            if (IsLogarithmic)
            {
                if (value <= 0)
                    return -1e+33;

                gaugeMin = Math.Log(gaugeMin);
                gaugeMax = Math.Log(gaugeMax);
                value = Math.Log(value);
            }
            gaugeMax -= gaugeMin;
            if (gaugeMax != 0)
            {
                gaugeMax = (value - gaugeMin) / gaugeMax;
            }

            return gaugeMax;
        }
        /// <summary>
        /// The bounds are used in the order given, so the fraction runs from the minimum argument
        /// to the maximum argument even when minimum is the larger one. Example: on a linear scale
        /// with value 25, minimum 100 and maximum 0, the result is 0.75. On a logarithmic scale the
        /// caller must pass positive arguments, or Math.Log returns NaN or negative infinity.
        /// </summary>
        internal double GetFraction(double value, double minimum, double maximum)
        {   //don't order min/max
            if (IsLogarithmic)
            {
                minimum = Math.Log(minimum);
                maximum = Math.Log(maximum);
                value = Math.Log(value);
            }
            maximum -= minimum;
            if (maximum != 0)
            {
                maximum = (value - minimum) / maximum;
            }

            return maximum;
        }
        /// <summary>
        /// Ignores IsLogarithmic and maps the value linearly between the given bounds, without
        /// clamping. An empty range returns 0.
        /// </summary>
        internal double GetLinearFraction(double value, double minimum, double maximum)
        {
            maximum -= minimum;
            if (maximum != 0)
            {
                maximum = (value - minimum) / maximum;
            }

            return maximum;
        }
        /// <summary>
        /// This is the inverse of ToFraction, using the ordered bounds. The alpha value is not
        /// clamped, so values outside 0 to 1 give values beyond the scale. Example: with bounds 1
        /// and 100 on a logarithmic scale, alpha 0.5 gives exp(ln 100 * 0.5), which is 10.
        /// </summary>
        internal double FromFraction(double alpha)
        {
            double gaugeMin = _minimum;
            double gaugeMax = _maximum;
            if (gaugeMin > gaugeMax)
            {
                double val = gaugeMin;
                gaugeMin = gaugeMax;
                gaugeMax = val;
            }
            if (IsLogarithmic)
            {
                gaugeMin = Math.Log(gaugeMin);
                gaugeMax = Math.Log(gaugeMax);
                return Math.Exp((gaugeMax - gaugeMin) * alpha + gaugeMin);
            }
            else
            {
                return (gaugeMax - gaugeMin) * alpha + gaugeMin;
            }
        }

        #endregion

        #region Private members

        internal abstract C1GaugeBase CreateInstance();

        internal abstract LayoutBase CreatePaintInfo();

        internal abstract bool OffBeyond();

        internal abstract double GetAlphaAt(int x, int y);

        internal abstract double GetAlphaAt(int x, int y, double prevAlpha, bool hasBackEnd);

        internal abstract void DrawPointer(System.Drawing.Graphics g, C1GaugePointer pointer, bool shadow);

        internal abstract string GetXmlNodeName();

        /// <summary>
        /// Recomputes the value resolution as one ten-thousandth of the scale span, measured in log
        /// units when the scale is logarithmic. Example: for Minimum 0 and Maximum 200, the
        /// resolution is 0.02. Abs keeps the resolution positive when Minimum is greater than
        /// Maximum. It then asks every pointer to update, because its position depends on the new
        /// range.
        /// </summary>
        private void ValueChanged_inner()
        {
            if (IsLogarithmic)
            {
                _valueResolution = Math.Abs((Math.Log(Maximum) - Math.Log(Minimum)) / 10000d);
            }
            else
            {
                _valueResolution = Math.Abs((Maximum - Minimum) / 10000d);
            }
            
            for (int i = 0; i < _morePointers.Count; i++)
                _morePointers[i].SetVisible(true);

            _pointer.SetVisible(true);
        }

        #endregion

        #region Private fields

        private bool _disposed;
        private GaugeContainer2 _gaugeContainer;
        private long _viewTag;
        private string _name = string.Empty;

        private LayoutBase _paintInfo;
        private LayoutBox _clippedBoundsScaled = new LayoutBox();
        private LayoutBox _clippedBounds = new LayoutBox();

        private DecoratorCollection _decorators;
        private ShapeCollection _faceShapes;
        private ShapeCollection _coverShapes;
        private CommonBorderCollection _commonBorders;
        private CommonFillingCollection _commonFillings;
        private CommonFontCollection _commonFonts;
        private CommonGradientCollection _commonGradients;
        private CommonImageCollection _commonImages;
        private CommonShadowCollection _commonShadows;
        private CommonShapeCollection _commonShapes;
        private CommonColorMapCollection _commonColorMaps;
        private CommonImageMapCollection _commonImageMaps;
        private PointerCollection _morePointers;
        private C1GaugePointer _pointer;
        private C1GaugeViewport _viewport;

        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<double>> _bcSizesCached;  //back end cached
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<double>> _bcSizesTemp;     //back end temp
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<double>> _cSizesCached;    //saved cached
        private System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<double>> _cSizesTemp;       //saved temp

        //Data Binding Support
        /// <summary>
        /// Stores the relationship between this component and other components.
        /// </summary>
        private ControlBindingsCollection _dataBindings;

        /// <summary>
        /// This stores the BindingContext of this gauge.
        /// </summary>
        private BindingContext _bindingContext;

        // Data Connection properties
        private object _dataSource = null;
        private string _dataField = string.Empty;

        private double _minimum = 0;
        private double _maximum = 100;
        private double _valueResolution;

        private bool _slidingScale = false;
        private bool _faceAhead = false;
        private bool _isLogarithmic = false;
        private double _logarithmicBase = 10.0d;
        private bool _isReversed = false;

        private bool _visible = true, _enabled = true;
        private bool _hasMutable;
        private bool _scaleInterim;
        private bool _innerEnabled;

        #endregion

        #region IShapeRenderer Members

        void IShapeRenderer.OnClick(object item)
        {
            if (!this.IsDisposed)
                this.OnItemMouseEnter(new ItemEventArgs(item));
        }

        void IShapeRenderer.OnMouseLeave(object item)
        {
            if (!this.IsDisposed)
                this.OnItemMouseLeave(new ItemEventArgs(item));
        }

        void IShapeRenderer.OnEnter(object item)
        {
            if (!this.IsDisposed)
                this.OnItemClick(new ItemEventArgs(item));
        }

        void IShapeRenderer.OnLeave(object item)
        {
            if (!this.IsDisposed)
                this.OnItemDoubleClick(new ItemEventArgs(item));
        }

        void IShapeRenderer.OnMouseDown(object item, System.Windows.Forms.MouseEventArgs args)
        {
            if (!this.IsDisposed)
                this.OnItemMouseMove(new ItemMouseEventArgs(item, args));
        }

        void IShapeRenderer.OnMouseMove(object item, System.Windows.Forms.MouseEventArgs args)
        {
            if (!this.IsDisposed)
                this.OnItemMouseDown(new ItemMouseEventArgs(item, args));
        }

        void IShapeRenderer.OnMouseUp(object item, System.Windows.Forms.MouseEventArgs args)
        {
            if (!this.IsDisposed)
                this.OnItemMouseUp(new ItemMouseEventArgs(item, args));
        }

        void IShapeRenderer.OnFocus(object item)
        {
            if (!this.IsDisposed)
                this.OnItemStateChanged(new ItemEventArgs(item));
        }

        bool IShapeRenderer.IsVisible()
        {
            return _innerEnabled;
        }

        void IShapeRenderer.Paint(Graphics graphics, ShapeCollection shapes)
        {
            // Shapes are laid out with the absolute scale, so a negative layout scale does not
            // flip their bounds. Shapes whose computed bounds are empty are skipped.
            this._clippedBoundsScaled.scale = Math.Abs(((LayoutBox)this._paintInfo).scale);
            foreach (C1GaugeBaseShape shape in shapes)
            {
                if (shape.Visible)
                {
                    shape.Viewport.ComputeLayout((LayoutBox)this._paintInfo, this._clippedBoundsScaled, shape.CenterPointX, shape.CenterPointY);
                    if (!this._clippedBoundsScaled.IsEmpty())
                    {
                        shape.DrawShape(graphics, this._clippedBoundsScaled);
                    }
                }
            }
        }

        Region IShapeRenderer.GetClipRegion(C1GaugeFilledShape shape, double scaleFactor)
        {
            this._clippedBounds.scale = Math.Abs(((LayoutBox)this._paintInfo).scale);
            shape.Viewport.ComputeLayout((LayoutBox)this._paintInfo, this._clippedBounds, shape.CenterPointX, shape.CenterPointY);
            Region result = null;
            // A shape with empty bounds gives no clip region, and the result is null.
            if (!this._clippedBounds.IsEmpty())
            {
                result = shape.GetRegion(this._clippedBounds, scaleFactor);
            }
            return result;
        }

        C1GaugeFilledShape IShapeRenderer.FindShape(string shapeName)
        {
            return GaugeUtils.FindShapeByName(shapeName, this._faceShapes, this._coverShapes);
        }

        #endregion
        //-------------------------------------------------------------------------
    }
}
