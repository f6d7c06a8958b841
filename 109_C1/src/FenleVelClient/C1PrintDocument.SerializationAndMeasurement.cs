/*
 * Holds a print document's settings and content collections, saves and loads them through the
 * serializer, and manages the Graphics objects used to measure layout. Loading clears the document
 * with bg, deserializes, and on any failure clears it again before ThrowLoadError throws a wrapped
 * message. Saving attaches a progress counter only when LongOperation has a subscriber. A static
 * measurement device is chosen by auto-detection or by the MeasurementDevice and
 * MeasurementPrinterName setters; it is created lazily and shared by all instances, while each
 * document has its own creation Graphics. FontCollector gathers the Font objects reachable from
 * styles, page layouts and body objects, grouped by name.
 */
namespace C1.FenleVelClient
{
    using C1.FenleVelClient.Serialization;
    using C1.Util;
    using C1.Util.Win;
    using Microsoft.Win32;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Drawing.Printing;
    using System.IO;
    using System.Windows.Forms;
    using System.Xml.Serialization;

    internal class C1PrintDocument : IStyleOwner, ICollectionOwner, IDocumentLocation, C1.FenleVelClient.Serialization.IC1FormatVersionProvider
    {
        /// <summary>
        /// Style is written only when it is present and either style.fh() is false or it has child
        /// styles; a childless style for which fh() is true is left out.
        /// </summary>
        protected bool ShouldSerializeStyle()
        {
            return ((this.style != null) && (!this.style.fh() || (this.style.ChildCount > 0)));
        }

        /// <summary>
        /// Only a non-default opening delimiter is written; "[" matches DefaultTagOpenParen and the
        /// value ResetDefaults assigns, and TagCloseParen below follows the same rule with "]".
        /// </summary>
        protected bool ShouldSerializeTagOpenParen()
        {
            return (this.tagOpenParen != "[");
        }

        protected bool ShouldSerializeTagCloseParen()
        {
            return (this.tagCloseParen != "]");
        }

        /// <summary>
        /// Swaps the document's creation Graphics. The previous one is disposed only when this
        /// document created it, so a Graphics supplied through CreationGraphics stays the caller's
        /// to dispose. creationDpi is read from the new Graphics' DpiX, so graphics must not be
        /// null; CreationGraphics rejects null before calling here.
        /// </summary>
        private void SetCreationGraphics(Graphics graphics, bool ownsGraphics)
        {
            if (this.ownsCreationGraphics && (this.creationGraphics != null))
            {
                this.creationGraphics.Dispose();
            }
            this.creationGraphics = graphics;
            this.creationDpi = this.creationGraphics.DpiX;
            this.ownsCreationGraphics = ownsGraphics;
        }

        /// <summary>
        /// Sets the field without raising ResolvedUnitChanged; the public setter raises the event
        /// itself, and ResetDefaults uses this path so a reset stays silent.
        /// </summary>
        private void SetResolvedUnit(UnitTypeEnum unit)
        {
            this.resolvedUnit = unit;
        }

        /// <summary>
        /// Restores the scalar options to their Default* constants. flags 0x24 is FlagClipPage
        /// (0x20) plus FlagReserved (0x04), so afterwards ClipPage reads true and every other flag
        /// property reads false. It leaves the creation Graphics and the content collections alone;
        /// bg clears those.
        /// </summary>
        private void ResetDefaults()
        {
            this.stacking = StackingRulesEnum.BlockTopToBottom;
            this.defaultUnit = UnitTypeEnum.Inch;
            this.SetResolvedUnit(UnitTypeEnum.Document);
            this.flags = 0x24;
            this.tagOpenParen = "[";
            this.tagCloseParen = "]";
            this.emfType = EmfType.EmfPlusOnly;
            this.creationMode = DocumentCreationMode.Unknown;
            this.serializedCreationDpi = 0f;
            this.maxPages = -1;
        }

        /// <summary>
        /// Always throws. When serializer.ag() returns null the message carries only the inner
        /// error text; otherwise it also quotes ag().c() and ag().ayt(). Only the inner message
        /// text is copied into the new exception.
        /// </summary>
        private static void ThrowLoadError(C1.FenleVelClient.Serialization.b serializer, Exception error)
        {
            if (serializer.ag() == null)
            {
                throw new Exception(string.Format("Could not load document:\r{0}", error.Message));
            }
            throw new Exception(string.Format("Could not load document:\r{0}\r(c1d version: {1}). A newer version of C1.FenleVel.2 assembly is required ({2} or later). Please check Fabrikam site (http://www.fabrikam.example) for updates.",
                error.Message, serializer.ag().c().ToString(), serializer.ag().ayt().ToString()));
        }

        private bool GetFlag(int flag)
        {
            return C1.FenleVelClient.g.b(this.flags, flag);
        }

        private void SetFlag(int flag, bool value)
        {
            C1.FenleVelClient.g.d(ref this.flags, flag, value);
        }

        /// <summary>
        /// Bridges the serializer's progress callback to OnLongOperation, passing args.c() as the
        /// progress value and args.b() as the cancel flag; the bool that OnLongOperation returns is
        /// not used here.
        /// </summary>
        private void SerializerProgress(object sender, h args)
        {
            this.OnLongOperation(args.c(), args.b());
        }

        /// <summary>
        /// Raised only from the DefaultUnit setter after a real change; ResetDefaults changes
        /// defaultUnit without notifying.
        /// </summary>
        protected virtual void OnDefaultUnitChanged()
        {
            if (this.defaultUnitChanged != null)
            {
                this.defaultUnitChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnResolvedUnitChanged()
        {
            if (this.resolvedUnitChanged != null)
            {
                this.resolvedUnitChanged(this, EventArgs.Empty);
            }
        }

        protected virtual void OnBusyStateChanged()
        {
            if (this.busyStateChanged != null)
            {
                this.busyStateChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Reports progress and returns whether work may go on. With DoEvents set, pending window
        /// messages are pumped first. With no handler the result is true. A handler that throws
        /// also yields true. Otherwise the result is the negation of args.d() after the handler has
        /// run.
        /// </summary>
        protected virtual bool OnLongOperation(double progress, bool canCancel)
        {
            if (this.DoEvents)
            {
                Application.DoEvents();
            }
            if (this.longOperation != null)
            {
                try
                {
                    h args = new h(progress, canCancel);
                    this.longOperation(this, args);
                    return !args.d();
                }
                catch
                {
                    return true;
                }
            }
            return true;
        }

        /// <summary>
        /// Runs from the constructor, so an override runs before a derived class's constructor
        /// body. The creation Graphics is created first and owned by the document. ResetDefaults
        /// runs last and assigns scalar fields only.
        /// </summary>
        protected virtual void Initialize()
        {
            this.SetCreationGraphics(CreateMeasurementGraphics(), true);
            this.style = Style.cm(this);
            this.pageLayouts = new DocumentPageLayouts(this);
            this.body = new DocumentBody(this);
            this.documentInfo = new DocumentInfo();
            this.tags = new TagCollection();
            this.embeddedFonts = new EmbeddedFontCollection();
            this.outlines = new OutlineNodeCollection(this);
            this.dictionary = new C1.FenleVelClient.Dictionary(this);
            this.ResetDefaults();
        }

        /// <summary>
        /// Raises BusyStateChanged only on an actual transition, so assigning the current state
        /// again is silent.
        /// </summary>
        internal void SetBusyState(BusyStateEnum state)
        {
            if (this.busyState != state)
            {
                this.busyState = state;
                this.OnBusyStateChanged();
            }
        }

        /// <summary>
        /// Builds a serializer and, only when LongOperation has a subscriber, primes it with an
        /// expected item count and hooks SerializerProgress. The count is pageLayouts.f() plus, for
        /// each top-level body child, one for the child and child.bw() more; for example f() of 2
        /// and two children whose bw() returns 3 and 0 give 2 + 4 + 1 = 7. progressCountedTypes,
        /// which holds RenderObject, is passed through o.
        /// </summary>
        internal C1.FenleVelClient.Serialization.b CreateSaveSerializer()
        {
            int count;
            C1.FenleVelClient.Serialization.b serializer = CreateSerializer();
            if (this.longOperation != null)
            {
                count = this.pageLayouts.f();
                if (this.body.HasChildren)
                {
                    foreach (RenderObject child in this.body.Children)
                    {
                        count += 1 + child.bw();
                    }
                }
                serializer.ak(count);
                serializer.o(progressCountedTypes);
                serializer.an(new b(this.SerializerProgress));
            }
            return serializer;
        }

        /// <summary>
        /// Flattens a fresh CollectFonts pass; see FontCollector.g for the ordering of the result.
        /// </summary>
        internal Font[] GetUsedFonts()
        {
            FontCollector collector = this.CollectFonts();
            return collector.g();
        }

        /// <summary>
        /// Walks each font source in turn: the document style's a0(30) value when it is a Font, the
        /// whole style tree, each of the four page layouts that is set, and the top-level body
        /// children. A value that is not a Font becomes null and is dropped silently, because
        /// FontCollector.c swallows exceptions.
        /// </summary>
        internal FontCollector CollectFonts()
        {
            FontCollector collector = new FontCollector();
            collector.c(this.Style.a0(30) as Font);
            if (this.style != null)
            {
                collector.e(this.style);
            }
            if (this.pageLayouts.Default != null)
            {
                collector.b(this.pageLayouts.Default);
            }
            if (this.pageLayouts.FirstPage != null)
            {
                collector.b(this.pageLayouts.FirstPage);
            }
            if (this.pageLayouts.OddPages != null)
            {
                collector.b(this.pageLayouts.OddPages);
            }
            if (this.pageLayouts.EvenPages != null)
            {
                collector.b(this.pageLayouts.EvenPages);
            }
            if (this.body.HasChildren)
            {
                collector.a(this.body.Children);
            }
            return collector;
        }

        /// <summary>
        /// Registers all 49 entries of typeMappings with a new serializer, pairing each type with
        /// its stored name. Both the save path through CreateSaveSerializer and every load path
        /// start from this method.
        /// </summary>
        internal static C1.FenleVelClient.Serialization.b CreateSerializer()
        {
            int index;
            C1.FenleVelClient.Serialization.b serializer = new C1.FenleVelClient.Serialization.b();
            for (index = 0; index < typeMappings.Length; index++)
            {
                serializer.c(typeMappings[index].MappedType, typeMappings[index].Name);
            }
            return serializer;
        }

        /// <summary>
        /// Returns a new Graphics for the current measurement device on each call, so the caller
        /// owns and must dispose it; the shared MeasurementGraphics is only initialised here if it
        /// is still null. For Printer, a device context from PrinterUtil.i only tests the name and
        /// is passed to DeleteDC. If that context cannot be opened, the screen Graphics is returned
        /// instead.
        /// </summary>
        internal static Graphics CreateMeasurementGraphics()
        {
            if (measurementGraphics == null)
            {
                InitMeasurementDevice();
            }
            switch (measurementDevice)
            {
                case MeasurementDeviceEnum.Screen:
                    return Graphics.FromHwnd(IntPtr.Zero);

                case MeasurementDeviceEnum.Printer:
                    {
                        IntPtr hdc = PrinterUtil.i(measurementPrinterName);
                        if (hdc == IntPtr.Zero)
                        {
                            return Graphics.FromHwnd(IntPtr.Zero);
                        }
                        C1.Util.Win.a.DeleteDC(hdc);
                        PrinterSettings printerSettings = new PrinterSettings();
                        printerSettings.PrinterName = measurementPrinterName;
                        // Disposing this Graphics also releases its printer device context.
                        return printerSettings.CreateMeasurementGraphics();
                    }
            }
            // Reached only for an enum value that is neither Screen nor Printer.
            throw new InvalidOperationException("Unknown measurement device.");
        }

        /// <summary>
        /// The first call while auto-detection is on defers to am() and then turns auto-detection
        /// off, so later calls honour MeasurementDevice and MeasurementPrinterName. Otherwise the
        /// shared Graphics is disposed and rebuilt for the selected device.
        /// </summary>
        internal static void InitMeasurementDevice()
        {
            if (autoDetectMeasurementDevice)
            {
                am();
                autoDetectMeasurementDevice = false;
            }
            else
            {
                if (measurementGraphics != null)
                {
                    measurementGraphics.Dispose();
                    measurementGraphics = null;
                }
                switch (measurementDevice)
                {
                    case MeasurementDeviceEnum.Screen:
                        measurementGraphics = Graphics.FromHwnd(IntPtr.Zero);
                        measurementDpi = measurementGraphics.DpiX;
                        break;

                    case MeasurementDeviceEnum.Printer:
                        {
                            // A null or empty printer name falls back to auto-detection, which may
                            // switch measurementDevice to Screen.
                            if ((measurementPrinterName == null) || (measurementPrinterName == string.Empty))
                            {
                                am();
                                break;
                            }
                            IntPtr hdc = PrinterUtil.i(measurementPrinterName);
                            if (hdc == IntPtr.Zero)
                            {
                                throw new Exception(string.Format("The printer [{0}] can not be used.", measurementPrinterName));
                            }
                            PointF printerDpi = PrinterUtil.c(hdc);
                            // The printer must report equal horizontal and vertical resolution of
                            // at least 300 dpi: 600 by 600 is accepted, while 600 by 300 or 200 by
                            // 200 throws. After a throw measurementGraphics is left null, so the
                            // next access runs initialisation again.
                            if ((printerDpi.X != printerDpi.Y) || (printerDpi.X < 300f))
                            {
                                throw new Exception(string.Format("Printer [{0}] can not be used as measurement device.", measurementPrinterName));
                            }
                            measurementGraphics = Graphics.FromHdc(hdc);
                            measurementDpi = measurementGraphics.DpiX;
                            break;
                        }
                }
            }
        }

        public bool ay()
        {
            return true;
        }

        /// <summary>
        /// Returns the document to an empty state: defaults restored, a new DocumentInfo, and the
        /// collections, style, body and page layouts cleared through their own reset methods. Both
        /// instance load paths call it before reading and again after a failure, so a failed load
        /// leaves an empty document rather than a partial one. The creation Graphics is kept.
        /// </summary>
        public void bg()
        {
            this.ResetDefaults();
            this.documentInfo = new DocumentInfo();
            this.embeddedFonts.Clear();
            this.style.fa();
            this.body.d();
            this.outlines.Clear();
            this.dictionary.Clear();
            this.tags.Clear();
            this.pageLayouts.g();
        }

        /// <summary>
        /// Saves to a file. A SystemInfo is created and filled for this save only, held in the
        /// systemInfo field that carries the SystemInfo element, and discarded in finally whether
        /// or not writing succeeds. BusyState is Saving for the duration and always returns to
        /// Ready.
        /// </summary>
        public void ae(string fileName)
        {
            this.SetBusyState(BusyStateEnum.Saving);
            try
            {
                this.systemInfo = new SystemInfo();
                this.systemInfo.c();
                this.CreateSaveSerializer().h(fileName, this, null);
            }
            finally
            {
                this.systemInfo = null;
                this.SetBusyState(BusyStateEnum.Ready);
            }
        }

        /// <summary>
        /// Stream counterpart of ae, writing through serializer.t with the same SystemInfo and
        /// busy-state handling.
        /// </summary>
        public void g(Stream stream)
        {
            this.SetBusyState(BusyStateEnum.Saving);
            try
            {
                this.systemInfo = new SystemInfo();
                this.systemInfo.c();
                this.CreateSaveSerializer().t(stream, this, null);
            }
            finally
            {
                this.systemInfo = null;
                this.SetBusyState(BusyStateEnum.Ready);
            }
        }

        /// <summary>
        /// Loads into this instance from a stream. Existing content is cleared first so the
        /// serializer fills an empty document. On any failure the document is cleared again and
        /// ThrowLoadError replaces the exception. BusyState goes from Loading back to Ready in
        /// every case.
        /// </summary>
        public void f(Stream stream)
        {
            this.SetBusyState(BusyStateEnum.Loading);
            try
            {
                this.bg();
                C1.FenleVelClient.Serialization.b serializer = CreateSerializer();
                try
                {
                    serializer.az(stream, this);
                }
                catch (Exception exception)
                {
                    this.bg();
                    ThrowLoadError(serializer, exception);
                }
            }
            finally
            {
                this.SetBusyState(BusyStateEnum.Ready);
            }
        }

        /// <summary>
        /// File counterpart of f, reading through serializer.aq with the same clearing and error
        /// handling.
        /// </summary>
        public void ab(string fileName)
        {
            this.SetBusyState(BusyStateEnum.Loading);
            try
            {
                this.bg();
                C1.FenleVelClient.Serialization.b serializer = CreateSerializer();
                try
                {
                    serializer.aq(fileName, this);
                }
                catch (Exception exception)
                {
                    this.bg();
                    ThrowLoadError(serializer, exception);
                }
            }
            finally
            {
                this.SetBusyState(BusyStateEnum.Ready);
            }
        }

        /// <summary>
        /// Creates a new document from a file instead of filling an existing one. The serializer's
        /// result is cast to C1PrintDocument inside the try, so a file whose root is another type
        /// fails the cast and is reported through ThrowLoadError.
        /// </summary>
        public static C1PrintDocument aa(string fileName)
        {
            C1.FenleVelClient.Serialization.b serializer = CreateSerializer();
            try
            {
                return (C1PrintDocument) serializer.l(fileName, null);
            }
            catch (Exception exception)
            {
                ThrowLoadError(serializer, exception);
                // ThrowLoadError always throws, so this return is never reached.
                return null;
            }
        }

        /// <summary>
        /// Stream counterpart of aa, with the same cast and error reporting.
        /// </summary>
        public static C1PrintDocument e(Stream stream)
        {
            C1.FenleVelClient.Serialization.b serializer = CreateSerializer();
            try
            {
                return (C1PrintDocument) serializer.e(stream, null);
            }
            catch (Exception exception)
            {
                ThrowLoadError(serializer, exception);
                return null;
            }
        }

        /// <summary>
        /// Auto-detects the measurement device. PrinterUtil.f is asked, with 300, for a printer
        /// name. If no name comes back, or no device context can be opened for it, the name is
        /// cleared and the screen is used. Otherwise that printer's device context backs the shared
        /// measurementGraphics. measurementDpi is refreshed in every branch.
        /// </summary>
        public static void am()
        {
            if (measurementGraphics != null)
            {
                measurementGraphics.Dispose();
                measurementGraphics = null;
            }
            measurementPrinterName = PrinterUtil.f(300f);
            if (measurementPrinterName == null)
            {
                measurementDevice = MeasurementDeviceEnum.Screen;
                measurementGraphics = Graphics.FromHwnd(IntPtr.Zero);
            }
            else
            {
                IntPtr hdc = PrinterUtil.i(measurementPrinterName);
                if (hdc == IntPtr.Zero)
                {
                    measurementPrinterName = null;
                    measurementDevice = MeasurementDeviceEnum.Screen;
                    measurementGraphics = Graphics.FromHwnd(IntPtr.Zero);
                }
                else
                {
                    measurementDevice = MeasurementDeviceEnum.Printer;
                    measurementGraphics = Graphics.FromHdc(hdc);
                }
            }
            measurementDpi = measurementGraphics.DpiX;
        }

        /// <summary>
        /// Finds a Graphics whose resolution matches dpi, comparing truncated integers, so 600.7
        /// counts as 600; zero or negative gives null. A match with MeasurementDpi reuses
        /// CreateMeasurementGraphics, and a match with c.aig() returns the screen Graphics.
        /// Otherwise installed printers are scanned, and the first with square resolution equal to
        /// dpi has its device context wrapped. null means nothing matched; the caller owns any
        /// returned Graphics.
        /// </summary>
        public static Graphics cd(float dpi)
        {
            if ((int)dpi <= 0)
            {
                return null;
            }
            if ((int)dpi == (int)MeasurementDpi)
            {
                return CreateMeasurementGraphics();
            }
            if ((int)dpi == (int)c.aig())
            {
                return Graphics.FromHwnd(IntPtr.Zero);
            }
            foreach (string printerName in PrinterSettings.InstalledPrinters)
            {
                IntPtr hdc = PrinterUtil.i(printerName);
                if (!(hdc == IntPtr.Zero))
                {
                    PointF printerDpi = PrinterUtil.c(hdc);
                    if (((int)printerDpi.X == (int)printerDpi.Y) && ((int)printerDpi.X == (int)dpi))
                    {
                        return Graphics.FromHdc(hdc);
                    }
                    // The device context of a printer that does not match is released before the
                    // next printer is tried.
                    C1.Util.Win.a.DeleteDC(hdc);
                }
            }
            return null;
        }

        /// <summary>
        /// Each event accessor stores subscribers in a private delegate field, and the matching On*
        /// method raises it only when that field is non-null.
        /// </summary>
        public event EventHandler BusyStateChanged
        {
            add
            {
                this.busyStateChanged += value;
            }
            remove
            {
                this.busyStateChanged -= value;
            }
        }

        public event EventHandler DefaultUnitChanged
        {
            add
            {
                this.defaultUnitChanged += value;
            }
            remove
            {
                this.defaultUnitChanged -= value;
            }
        }

        public event EventHandler ResolvedUnitChanged
        {
            add
            {
                this.resolvedUnitChanged += value;
            }
            remove
            {
                this.resolvedUnitChanged -= value;
            }
        }

        /// <summary>
        /// Subscribing here is what makes CreateSaveSerializer count items and wire up save
        /// progress.
        /// </summary>
        public event b LongOperation
        {
            add
            {
                this.longOperation += value;
            }
            remove
            {
                this.longOperation -= value;
            }
        }

        object IStyleOwner.eq(int id) => null;

        object IStyleOwner.eo(int id) => null;

        object IStyleOwner.ep(int id) => null;

        void ICollectionOwner.bq(object collection)
        {
        }

        void ICollectionOwner.br(object collection)
        {
        }

        void ICollectionOwner.bq(object collection, int index, object value)
        {
        }

        void ICollectionOwner.br(object collection, int index, object value)
        {
        }

        void ICollectionOwner.bs(object collection, int index, object value)
        {
        }

        void ICollectionOwner.bt(object collection, int index, object value)
        {
        }

        void ICollectionOwner.bq(object collection, int index, object oldValue, object newValue)
        {
        }

        void ICollectionOwner.br(object collection, int index, object oldValue, object newValue)
        {
        }

        /// <summary>
        /// Every instance reports the same shared static format version.
        /// </summary>
        Serialization.a Serialization.IC1FormatVersionProvider.bv() => FormatVersion;

        IStyleOwner IStyleOwner.AmbientParent => null;

        Style IStyleOwner.Style => (style);

        /// <summary>
        /// MaxPages is stored without a range check; ResetDefaults restores -1, the DefaultMaxPages
        /// value.
        /// </summary>
        [DefaultValue(-1)]
        public int MaxPages
        {
            get
            {
                return this.maxPages;
            }
            set
            {
                this.maxPages = value;
            }
        }

        [XmlIgnore, Browsable(false)]
        public DocumentCreationMode CreationMode => creationMode;


        /// <summary>
        /// The setter compares truncated values, so going from 96 to 96.5 does nothing. Otherwise
        /// cd finds a device for the new resolution, a null result throws, and the new Graphics
        /// becomes owned by the document and is disposed on the next swap. The stored value is then
        /// the new Graphics' DpiX, whose fraction may differ from the value assigned.
        /// </summary>
        [Browsable(false), XmlIgnore, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float CreationDpi
        {
            get
            {
                return creationDpi;
            }
            set
            {
                if ((int)creationDpi != (int)value)
                {
                    Graphics graphics = cd(value);
                    if (graphics == null)
                    {
                        throw new Exception(string.Format("Unable to create the Graphics for dpi - [{0}].", value));
                    }
                    SetCreationGraphics(graphics, true);
                }
            }
        }

        /// <summary>
        /// Replaces the creation Graphics with a caller-owned one. null throws ArgumentException,
        /// and the document never disposes the supplied object.
        /// </summary>
        [Browsable(false), XmlIgnore, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Graphics CreationGraphics
        {
            get
            {
                return this.creationGraphics;
            }
            set
            {
                if (value == null)
                {
                    throw new ArgumentException();
                }
                this.SetCreationGraphics(value, false);
            }
        }

        [XmlIgnore, Browsable(false)]
        public BusyStateEnum BusyState => this.busyState;

        [DefaultValue(EmfType.EmfPlusOnly), Browsable(true), XmlAttribute("EmfType")]
        public EmfType EmfType
        {
            get
            {
                return this.emfType;
            }
            set
            {
                this.emfType = value;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), C1SerializeContent]
        public DocumentInfo DocumentInfo
        {
            get
            {
                return this.documentInfo;
            }
            set
            {
                this.documentInfo = value;
            }
        }

        /// <summary>
        /// Unlike DefaultUnit, any enum value is accepted here; ResolvedUnitChanged fires only on a
        /// real change.
        /// </summary>
        [XmlAttribute("ResolvedUnit"), DefaultValue(UnitTypeEnum.Document)]
        public UnitTypeEnum ResolvedUnit
        {
            get
            {
                return this.resolvedUnit;
            }
            set
            {
                if (this.resolvedUnit != value)
                {
                    this.SetResolvedUnit(value);
                    this.OnResolvedUnitChanged();
                }
            }
        }

        /// <summary>
        /// Alias for pageLayouts.Default. XmlIgnore keeps it out of XML output, and the same layout
        /// is also reachable through PageLayouts.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), XmlIgnore, TypeConverter(typeof(ExpandableObjectConverter))]
        public PageLayout PageLayout
        {
            get
            {
                return this.pageLayouts.Default;
            }
            set
            {
                this.pageLayouts.Default = value;
            }
        }

        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ExpandableObjectConverter)), C1SerializeContent]
        public DocumentPageLayouts PageLayouts => this.pageLayouts;

        [XmlAttribute("Stacking"), DefaultValue(StackingRulesEnum.BlockTopToBottom)]
        public StackingRulesEnum Stacking
        {
            get
            {
                return this.stacking;
            }
            set
            {
                this.stacking = value;
            }
        }

        /// <summary>
        /// Setting UnitTypeEnum.Default throws, but only when it differs from the current value.
        /// defaultUnit starts as Inch and this setter never stores Default, so assigning Default
        /// here always throws. DefaultUnitChanged fires after a real change.
        /// </summary>
        [DefaultValue(UnitTypeEnum.Inch), XmlAttribute("DefaultUnit")]
        public UnitTypeEnum DefaultUnit
        {
            get
            {
                return this.defaultUnit;
            }
            set
            {
                if (this.defaultUnit != value)
                {
                    if (value == UnitTypeEnum.Default)
                    {
                        throw new ArgumentException("UnitTypeEnum.Default can't be specified as DefaultUnit for C1PrintDocument");
                    }
                    this.defaultUnit = value;
                    this.OnDefaultUnitChanged();
                }
            }
        }

        [Browsable(false), C1SerializeContent, XmlElement("Body")]
        public DocumentBody Body => this.body;

        [C1SerializeContent, DesignerSerializationVisibility(DesignerSerializationVisibility.Content), XmlElement("Tags"), Browsable(true)]
        public TagCollection Tags => this.tags;

        [C1SerializeContent, Browsable(false)]
        public EmbeddedFontCollection EmbeddedFonts => this.embeddedFonts;

        EmbeddedFontCollection IStyleOwner.er() => EmbeddedFonts;

        /// <summary>
        /// Each flag property reads or writes one bit of flags, using the masks declared as the
        /// Flag* constants; AutoEmbedFonts, for example, is the 8 bit.
        /// </summary>
        [DefaultValue(false), Browsable(true), XmlAttribute("AutoEmbedFonts")]
        public bool AutoEmbedFonts
        {
            get
            {
                return this.GetFlag(8);
            }
            set
            {
                this.SetFlag(8, value);
            }
        }

        /// <summary>
        /// Both delimiters must be non-empty: null or an empty string throws. Any other string,
        /// including a multi-character one, is stored as given.
        /// </summary>
        [XmlAttribute("TagOpenParen"), Browsable(true)]
        public string TagOpenParen
        {
            get
            {
                return this.tagOpenParen;
            }
            set
            {
                if ((value == null) || (value.Length == 0))
                {
                    throw new Exception("String identifying the start or end of tag can't be null or empty.");
                }
                this.tagOpenParen = value;
            }
        }

        [XmlAttribute("TagCloseParen"), Browsable(true)]
        public string TagCloseParen
        {
            get
            {
                return this.tagCloseParen;
            }
            set
            {
                if ((value == null) || (value.Length == 0))
                {
                    throw new Exception("String identifying the start or end of tag can't be null or empty.");
                }
                this.tagCloseParen = value;
            }
        }

        [ DefaultValue(false), XmlAttribute("ThrowExceptionOnError")]
        public bool ThrowExceptionOnError
        {
            get
            {
                return this.GetFlag(1);
            }
            set
            {
                this.SetFlag(1, value);
            }
        }

        [DefaultValue(false), XmlAttribute("AllowNonReflowableDocs")]
        public bool AllowNonReflowableDocs
        {
            get
            {
                return this.GetFlag(2);
            }
            set
            {
                this.SetFlag(2, value);
            }
        }

        /// <summary>
        /// ClipPage defaults to true because ResetDefaults includes the 0x20 bit in flags.
        /// </summary>
        [XmlAttribute("ClipPage"), DefaultValue(true)]
        public bool ClipPage
        {
            get
            {
                return this.GetFlag(0x20);
            }
            set
            {
                this.SetFlag(0x20, value);
            }
        }

        [XmlAttribute("DisableUserReflow"), DefaultValue(false)]
        public bool DisableUserReflow
        {
            get
            {
                return this.GetFlag(0x10);
            }
            set
            {
                this.SetFlag(0x10, value);
            }
        }

        /// <summary>
        /// When set, OnLongOperation pumps window messages through Application.DoEvents on every
        /// progress report.
        /// </summary>
        [XmlAttribute("DoEvents"), DefaultValue(false)]
        public bool DoEvents
        {
            get
            {
                return this.GetFlag(0x40);
            }
            set
            {
                this.SetFlag(0x40, value);
            }
        }

        [XmlElement("Style"), Browsable(false), C1SerializeContent, C1ReferenceDest]
        public Style Style => style;


        [Browsable(false), C1SerializeContent, XmlElement("Outlines")]
        public OutlineNodeCollection Outlines => outlines;

        [Browsable(false), XmlElement("Dictionary"), C1SerializeContent]
        public C1.FenleVelClient.Dictionary Dictionary => dictionary;

        C1.FenleVelClient.Dictionary IStyleOwner.eq() => Dictionary;

        /// <summary>
        /// Static and process-wide, so changing it affects every document.
        /// </summary>
        public static bool UsePrinterForDefaultPageSettings
        {
            get
            {
                return usePrinterForDefaultPageSettings;
            }
            set
            {
                usePrinterForDefaultPageSettings = value;
            }
        }

        public static string DocumentFormatVersion => FormatVersion.c().ToString();

        public static C1.FenleVelClient.Serialization.a FormatVersion => formatVersion;

        public static float MeasurementDpi => measurementDpi;

        /// <summary>
        /// The getter initialises the device lazily and maps a null name to an empty string. The
        /// setter turns auto-detection off even if the name is unchanged. It rebuilds the shared
        /// Graphics only when measurementDevice holds the enum's zero value, although
        /// CreateMeasurementGraphics reads the new name at once.
        /// </summary>
        public static string MeasurementPrinterName
        {
            get
            {
                if (measurementGraphics == null)
                {
                    InitMeasurementDevice();
                }
                if (measurementPrinterName != null)
                {
                    return measurementPrinterName;
                }
                return string.Empty;
            }
            set
            {
                autoDetectMeasurementDevice = false;
                if (value != measurementPrinterName)
                {
                    measurementPrinterName = value;
                    if (measurementDevice == default(MeasurementDeviceEnum))
                    {
                        InitMeasurementDevice();
                    }
                }
            }
        }

        /// <summary>
        /// Getting initialises lazily. Setting turns auto-detection off and rebuilds the shared
        /// Graphics only when the value changes. Choosing Printer with no printer name falls
        /// through to am(), which may end on Screen.
        /// </summary>
        public static MeasurementDeviceEnum MeasurementDevice
        {
            get
            {
                if (measurementGraphics == null)
                {
                    InitMeasurementDevice();
                }
                return measurementDevice;
            }
            set
            {
                autoDetectMeasurementDevice = false;
                if (value != measurementDevice)
                {
                    measurementDevice = value;
                    InitMeasurementDevice();
                }
            }
        }

        /// <summary>
        /// The same object is returned to every caller and is disposed whenever the device is
        /// reinitialised, so callers must not dispose it or keep it across a device change.
        /// </summary>
        public static Graphics MeasurementGraphics
        {
            get
            {
                if (measurementGraphics == null)
                {
                    InitMeasurementDevice();
                }
                return measurementGraphics;
            }
        }

        private int maxPages = -1;
        private static int[] stepValues;
        internal const string FormatVersionNumber = "2.3";
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public const string acp = "2.0.20073.42100";
        internal const int FlagThrowExceptionOnError = 1;
        internal const int FlagAllowNonReflowableDocs = 2;
        internal const int FlagReserved = 4;
        internal const int FlagAutoEmbedFonts = 8;
        internal const int FlagDisableUserReflow = 0x10;
        internal const int FlagClipPage = 0x20;
        internal const int FlagDoEvents = 0x40;
        internal const string DefaultTagOpenParen = "[";
        internal const string DefaultTagCloseParen = "]";
        internal const EmfType DefaultEmfType = EmfType.EmfPlusOnly;
        internal const StackingRulesEnum DefaultStacking = StackingRulesEnum.BlockTopToBottom;
        internal const UnitTypeEnum DefaultDefaultUnit = UnitTypeEnum.Inch;
        internal const UnitTypeEnum DefaultResolvedUnit = UnitTypeEnum.Document;
        internal const int DefaultMaxPages = -1;
        internal const double Tolerance = 0.009;
        /// <summary>
        /// Non-null only while ae or g is saving.
        /// </summary>
        [XmlElement("SystemInfo"), C1SerializeContent]
        private SystemInfo systemInfo;
        private DocumentBody body;
        private OutlineNodeCollection outlines;
        private Dictionary dictionary;
        private DocumentInfo documentInfo;
        private DocumentPageLayouts pageLayouts;
        private StackingRulesEnum stacking;
        private UnitTypeEnum defaultUnit;
        private UnitTypeEnum resolvedUnit;
        private static System.Type[] progressCountedTypes;
        private TagCollection tags;
        private EmbeddedFontCollection embeddedFonts;
        private Style style;
        private string tagOpenParen;
        private string tagCloseParen;
        private EmfType emfType;
        private int flags;
        private BusyStateEnum busyState;
        private static C1PrintDocument.TypeMapping[] typeMappings;
        [XmlAttribute("CreationMode"), DefaultValue(DocumentCreationMode.Unknown)]
        private DocumentCreationMode creationMode;
        /// <summary>
        /// Receives the CreationDpi value read back through SerializeCreationDpi and is reset to 0
        /// by ResetDefaults; setting it does not replace creationGraphics.
        /// </summary>
        private float serializedCreationDpi;
        private Graphics creationGraphics;
        private float creationDpi;
        /// <summary>
        /// True when creationGraphics was created by the document and so must be disposed when it
        /// is replaced.
        /// </summary>
        private bool ownsCreationGraphics;
        private b longOperation;
        private EventHandler busyStateChanged;
        private EventHandler resolvedUnitChanged;
        private EventHandler defaultUnitChanged;
        /// <summary>
        /// Measurement state is static: one device and one Graphics for the whole process, shared
        /// by all documents.
        /// </summary>
        private static string measurementPrinterName;
        private static MeasurementDeviceEnum measurementDevice;
        private static Graphics measurementGraphics;
        private static float measurementDpi;
        /// <summary>
        /// Stays true until the first InitMeasurementDevice call or either measurement setter;
        /// while it is true, initialisation goes through am().
        /// </summary>
        private static bool autoDetectMeasurementDevice;
        private static bool usePrinterForDefaultPageSettings;
        private static C1.FenleVelClient.Serialization.a formatVersion;

        /// <summary>
        /// Fills the type table with 49 mappings, each index from 0 to 48 used once; these names
        /// are what CreateSerializer registers. Measurement starts as Printer with auto-detection
        /// on, so the first measurement access runs am(). formatVersion is built from the same two
        /// strings as FormatVersionNumber and acp.
        /// </summary>
        static C1PrintDocument()
        {
            int[] steps = new int[] { 10, 100, 300, 500, 0x3e8, 0x7d0, 0x1388, 0x2710 };
            stepValues = steps;
            Type[] types = new Type[1];
            types[0] = typeof(RenderObject);
            progressCountedTypes = types;
            TypeMapping[] mappings = new TypeMapping[0x31];
            mappings[0] = new TypeMapping(typeof(C1PrintDocument), "C1PrintDocument");
            mappings[1] = new TypeMapping(typeof(PageLayout), "PageLayout");
            mappings[2] = new TypeMapping(typeof(C1PageSettings), "PageSettings");
            mappings[3] = new TypeMapping(typeof(PageColumnDef), "ColDef");
            mappings[4] = new TypeMapping(typeof(Style), "Style");
            mappings[5] = new TypeMapping(typeof(Tag), "Tag");
            mappings[6] = new TypeMapping(typeof(UnitPoint), "UnitPoint");
            mappings[7] = new TypeMapping(typeof(TabPosition), "TabPosition");
            mappings[8] = new TypeMapping(typeof(RenderEmpty), "RenderEmpty");
            mappings[9] = new TypeMapping(typeof(RenderImage), "RenderImage");
            mappings[10] = new TypeMapping(typeof(RenderArea), "RenderArea");
            mappings[11] = new TypeMapping(typeof(RenderText), "RenderText");
            mappings[12] = new TypeMapping(typeof(RenderParagraph), "RenderParagraph");
            mappings[13] = new TypeMapping(typeof(RenderTable), "RenderTable");
            mappings[14] = new TypeMapping(typeof(RenderRichText), "RenderRichText");
            mappings[15] = new TypeMapping(typeof(RenderLine), "RenderLine");
            mappings[0x10] = new TypeMapping(typeof(RenderPolygon), "RenderPolygon");
            mappings[0x11] = new TypeMapping(typeof(RenderRectangle), "RenderRectangle");
            mappings[0x12] = new TypeMapping(typeof(RenderEllipse), "RenderEllipse");
            mappings[0x13] = new TypeMapping(typeof(RenderArc), "RenderArc");
            mappings[20] = new TypeMapping(typeof(RenderPie), "RenderPie");
            mappings[0x15] = new TypeMapping(typeof(RenderRoundRectangle), "RenderRoundRectangle");
            mappings[0x16] = new TypeMapping(typeof(ParagraphText), "ParagraphText");
            mappings[0x17] = new TypeMapping(typeof(ParagraphImage), "ParagraphImage");
            mappings[0x18] = new TypeMapping(typeof(TableCol), "TableCol");
            mappings[0x19] = new TypeMapping(typeof(TableRow), "TableRow");
            mappings[0x1a] = new TypeMapping(typeof(TableVectorGroup), "TableVectorGroup");
            mappings[0x1b] = new TypeMapping(typeof(TableCell), "TableCell");
            mappings[0x1c] = new TypeMapping(typeof(UserCellGroup), "UserCellGroup");
            mappings[0x1d] = new TypeMapping(typeof(LayoutChangeNewPage), "LayoutChangeNewPage");
            mappings[30] = new TypeMapping(typeof(LayoutChangeNewColumn), "LayoutChangeNewColumn");
            mappings[0x1f] = new TypeMapping(typeof(LayoutChangeNewLine), "LayoutChangeNewLine");
            mappings[0x20] = new TypeMapping(typeof(LayoutChangeNoBreak), "LayoutChangeNoBreak");
            mappings[0x21] = new TypeMapping(typeof(OutlineNode), "OutlineNode");
            mappings[0x22] = new TypeMapping(typeof(DictionaryIcon), "DictionaryIcon");
            mappings[0x23] = new TypeMapping(typeof(DictionaryImage), "DictionaryImage");
            mappings[0x24] = new TypeMapping(typeof(C1Anchor), "C1Anchor");
            mappings[0x25] = new TypeMapping(typeof(C1AnchorText), "C1AnchorText");
            mappings[0x26] = new TypeMapping(typeof(C1Hyperlink), "C1Hyperlink");
            mappings[0x27] = new TypeMapping(typeof(C1HyperlinkTextAttrs), "C1HyperlinkTextAttrs");
            mappings[40] = new TypeMapping(typeof(C1LinkTargetUser), "C1LinkTargetUser");
            mappings[0x29] = new TypeMapping(typeof(C1LinkTargetAnchor), "C1LinkTargetAnchor");
            mappings[0x2a] = new TypeMapping(typeof(C1LinkTargetExternalAnchor), "C1LinkTargetExternalAnchor");
            mappings[0x2b] = new TypeMapping(typeof(C1LinkTargetFile), "C1LinkTargetFile");
            mappings[0x2c] = new TypeMapping(typeof(C1LinkTargetPage), "C1LinkTargetPage");
            mappings[0x2d] = new TypeMapping(typeof(C1LinkTargetDocumentLocation), "C1LinkTargetDocumentLocation");
            mappings[0x2e] = new TypeMapping(typeof(EmbeddedFont), "EmbeddedFont");
            mappings[0x2f] = new TypeMapping(typeof(EmbeddedFontCollection), "EmbeddedFontCollection");
            mappings[0x30] = new TypeMapping(typeof(d.gx), "Range");
            typeMappings = mappings;
            measurementDevice = MeasurementDeviceEnum.Printer;
            autoDetectMeasurementDevice = true;
            usePrinterForDefaultPageSettings = true;
            formatVersion = new C1.FenleVelClient.Serialization.a("2.3", "2.0.20073.42100");
        }

        public C1PrintDocument()
        {
            this.Initialize();
        }

        /// <summary>
        /// Serialization-only view of CreationDpi. Writing emits the current creationDpi, while
        /// reading stores the value in serializedCreationDpi without touching the Graphics.
        /// </summary>
        [XmlAttribute("CreationDpi")]
        private float SerializeCreationDpi
        {
            get
            {
                return this.creationDpi;
            }
            set
            {
                this.serializedCreationDpi = value;
            }
        }

        /// <summary>
        /// Pairs a type with the name the serializer registers for it.
        /// </summary>
        private struct TypeMapping
        {
            public Type MappedType;
            public string Name;
            public TypeMapping(Type mappedType, string name)
            {
                this.MappedType = mappedType;
                this.Name = name;
            }
        }

        /// <summary>
        /// Collects fonts grouped by name in fontsByName, each name mapping to an ArrayList of
        /// distinct Font objects.
        /// </summary>
        internal class FontCollector
        {
            /// <summary>
            /// Looks up a font with neither underline nor strikeout, so candidates that have either
            /// get the 0.3 penalty in h.
            /// </summary>
            public Font d(string name, float size, bool bold, bool italic)
            {
                return this.h(name, size, bold, italic, false, false);
            }

            /// <summary>
            /// Finds the closest stored font of the given name. Bold and italic must match exactly.
            /// The distance is the absolute size difference plus 0.3 when underline or strikeout
            /// differ, and only distances under 0.6 qualify. For a 10pt request, 10.4 plain scores
            /// 0.4 and 10.2 underlined scores 0.5, so 10.4 wins, while 10.4 underlined scores 0.7
            /// and is rejected. Ties keep the earlier candidate, and an unknown name or no
            /// qualifying font gives null.
            /// </summary>
            public Font h(string name, float size, bool bold, bool italic, bool underline, bool strikeout)
            {
                float distance;
                if (!this.fontsByName.Contains(name))
                {
                    return null;
                }
                ArrayList list = (ArrayList) this.fontsByName[name];
                float bestDistance = float.MaxValue;
                Font font = null;
                foreach (Font candidate in list)
                {
                    distance = Math.Abs((float) (candidate.Size - size));
                    if ((bold == candidate.Bold) && (italic == candidate.Italic))
                    {
                        if ((underline != candidate.Underline) || (strikeout != candidate.Strikeout))
                        {
                            distance += 0.3f;
                        }
                        if ((bestDistance > distance) && (distance < 0.6f))
                        {
                            font = candidate;
                            bestDistance = distance;
                        }
                    }
                }
                return font;
            }

            /// <summary>
            /// Adds a font under its Name, skipping one equal to an entry already stored. Any
            /// exception, including the one a null font causes, is swallowed, so callers may pass
            /// unchecked values.
            /// </summary>
            public void c(Font font)
            {
                try
                {
                    if (this.fontsByName.Contains(font.Name))
                    {
                        ArrayList list = (ArrayList) this.fontsByName[font.Name];
                        if (!list.Contains(font))
                        {
                            list.Add(font);
                        }
                    }
                    else
                    {
                        ArrayList newList = new ArrayList();
                        newList.Add(font);
                        this.fontsByName.Add(font.Name, newList);
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Adds the style's a3(30) value when it is a Font, then recurses depth-first through
            /// the child styles.
            /// </summary>
            public void e(Style style)
            {
                Font font = style.a3(30) as Font;
                if (font != null)
                {
                    this.c(font);
                }
                if (style.HasChildren)
                {
                    foreach (Style child in style.Children)
                    {
                        this.e(child);
                    }
                }
            }

            /// <summary>
            /// Passes this collector to the render object's dh method.
            /// </summary>
            public void f(RenderObject renderObject)
            {
                renderObject.dh(this);
            }

            public void a(RenderObjectCollection renderObjects)
            {
                foreach (RenderObject renderObject in renderObjects)
                {
                    this.f(renderObject);
                }
            }

            /// <summary>
            /// Visits the page header, overlay, footer and watermark in that order, skipping any
            /// that are null.
            /// </summary>
            public void b(PageLayout layout)
            {
                if (layout.PageHeader != null)
                {
                    this.f(layout.PageHeader);
                }
                if (layout.Overlay != null)
                {
                    this.f(layout.Overlay);
                }
                if (layout.PageFooter != null)
                {
                    this.f(layout.PageFooter);
                }
                if (layout.Watermark != null)
                {
                    this.f(layout.Watermark);
                }
            }

            /// <summary>
            /// Flattens all groups into one array. The order follows Hashtable enumeration, which
            /// is not defined, so callers should not rely on it.
            /// </summary>
            public Font[] g()
            {
                ArrayList result = new ArrayList();
                foreach (ArrayList list in this.fontsByName.Values)
                {
                    result.AddRange(list);
                }
                return (Font[]) result.ToArray(typeof(Font));
            }

            private Hashtable fontsByName = new Hashtable();
        }
    }
}
