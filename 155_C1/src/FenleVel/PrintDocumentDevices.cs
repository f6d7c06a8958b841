// C1PrintDocument's choice of devices (the process-wide measurement device and a document's creation device)
// and its state checks, in none of its halves: what 018's properties (MeasurementDevice, MeasurementPrinterName,
// MeasurementDpi, CreationDpi, CreationGraphics, ActualCreationDevice ...), its deserialization, StartDoc/EndDoc
// methods and the report script's wrapper (155's TalleRen.cs: CreationGraphicsHolder; 018's report: SetCreationDevice) call. Written from them, as
// their documentation says: the default printer first, then any installed printer that gives a device context,
// then the screen.
using System;
using System.Drawing.Printing;
using Strings = C1.FenleVel.Localization.Strings;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>The Graphics the document is created (measured) with; setting it disposes the one before.</summary>
        internal GraphicsHolder CreationGraphicsHolder
        {
            get
            {
                InitCreationGraphics();
                return _creationGraphicsHolder;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                CheckCreationPropertyChange();
                if (_creationGraphicsHolder != null && !ReferenceEquals(_creationGraphicsHolder, value))
                    _creationGraphicsHolder.Dispose();
                _creationGraphicsHolder = value;
            }
        }

        /// <summary>Chooses the measurement device of the process once, on first use.</summary>
        private static void EnsureMeasurementDeviceCreated()
        {
            lock (typeof(C1PrintDocument))
            {
                if (s_MeasurementGraphicsHolder == null)
                    SelectBestMeasurementDevice(true, out s_MeasurementDevice, out s_MeasurementPrinterName, out s_MeasurementGraphicsHolder);
            }
        }

        /// <summary>Makes the measurement Graphics for the device and printer set (the screen where the printer
        /// gives no device context).</summary>
        private static void InitMeasurementDevice()
        {
            lock (typeof(C1PrintDocument))
            {
                GraphicsHolder holder = null;
                if (s_MeasurementDevice == MeasurementDeviceEnum.Printer)
                {
                    string printerName = string.IsNullOrEmpty(s_MeasurementPrinterName) ? GetDefaultPrinterName() : s_MeasurementPrinterName;
                    holder = FromPrinter(printerName);
                    if (holder != null)
                        s_MeasurementPrinterName = printerName;
                }
                if (holder == null)
                {
                    holder = GraphicsHolder.FromScreen();
                    s_MeasurementDevice = MeasurementDeviceEnum.Screen;
                    s_MeasurementPrinterName = null;
                }
                if (s_MeasurementGraphicsHolder != null)
                    s_MeasurementGraphicsHolder.Dispose();
                s_MeasurementGraphicsHolder = holder;
            }
        }

        /// <summary>The best measurement device: the default printer, else any printer giving a device context,
        /// else the screen. On the <paramref name="initial"/> choice printers are tried only where
        /// UsePrinterForDefaultPageSettings says so.</summary>
        private static void SelectBestMeasurementDevice(bool initial, out MeasurementDeviceEnum device, out string printerName, out GraphicsHolder holder)
        {
            if (!initial || s_UsePrinterForDefaultPageSettings)
            {
                printerName = GetDefaultPrinterName();
                holder = FromPrinter(printerName);
                if (holder == null)
                {
                    float dpi;
                    IntPtr dc;
                    PrinterUtil.FindBestPrinter(0f, out dpi, out dc, out printerName);
                    if (dc != IntPtr.Zero)
                        holder = GraphicsHolder.FromDC(dc);
                }
                if (holder != null)
                {
                    device = MeasurementDeviceEnum.Printer;
                    return;
                }
            }
            device = MeasurementDeviceEnum.Screen;
            printerName = null;
            holder = GraphicsHolder.FromScreen();
        }

        /// <summary>A holder on a printer's information context, or null where there is none.</summary>
        private static GraphicsHolder FromPrinter(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
                return null;
            IntPtr ic = PrinterUtil.CreatePrinterIC(printerName);
            return ic == IntPtr.Zero ? null : GraphicsHolder.FromDC(ic);
        }

        /// <summary>The current user's default printer, or null.</summary>
        private static string GetDefaultPrinterName()
        {
            try
            {
                PrinterSettings settings = new PrinterSettings();
                return settings.IsDefaultPrinter && !string.IsNullOrEmpty(settings.PrinterName) ? settings.PrinterName : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Makes the document's creation Graphics on first use: on the measurement device.</summary>
        private void InitCreationGraphics()
        {
            if (_creationGraphicsHolder != null)
                return;
            EnsureMeasurementDeviceCreated();
            GraphicsHolder holder = null;
            if (s_MeasurementDevice == MeasurementDeviceEnum.Printer)
                holder = FromPrinter(s_MeasurementPrinterName);
            if (holder != null)
            {
                _creationDevice = MeasurementDeviceEnum.Printer;
                _creationPrinterName = s_MeasurementPrinterName;
                _actualCreationDevice = MeasurementDeviceEnum.Printer;
                _actualCreationPrinterName = s_MeasurementPrinterName;
            }
            else
            {
                holder = GraphicsHolder.FromScreen();
                _creationDevice = MeasurementDeviceEnum.Screen;
                _actualCreationDevice = MeasurementDeviceEnum.Screen;
                _actualCreationPrinterName = null;
            }
            _creationGraphicsHolder = holder;
        }

        /// <summary>After a load: the creation Graphics for the resolution the document was made at (where a
        /// device gives it), else the default one.</summary>
        private void InitCreationGraphicsAfterDeserialization()
        {
            float dpi = _deserializedCreationDpi;
            _deserializedCreationDpi = 0;
            if (dpi > 0)
            {
                try
                {
                    CreationDpi = dpi;
                    return;
                }
                catch (Exception)
                {
                    // no device gives that resolution: the default device below
                }
            }
            InitCreationGraphics();
        }

        /// <summary>The creation device cannot change while the document generates.</summary>
        private void CheckCreationPropertyChange()
        {
            if (IsGenerating)
                throw new InvalidOperationException(Strings.C1PrintDocument.Errors.CreationPropertyCanNotBeChanged);
        }

        /// <summary>Refuses to start a generation while one runs.</summary>
        private void CheckNotGenerating()
        {
            if (IsGenerating)
                throw new InvalidOperationException(Strings.C1PrintDocument.Errors.GenerationAlreadyStarted);
        }

        /// <summary>Refuses what only a StartDoc/EndDoc generation may do.</summary>
        private void CheckStartEndDocMode()
        {
            if (!IsGenerating || !IsStartEndDocMode)
                throw new InvalidOperationException(Strings.C1PrintDocument.Errors.StartEndDocMode);
        }
    }
}

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>The device the document is created (measured) on; setting it (while the document does not
        /// generate) makes the creation Graphics anew on that device.</summary>
        public MeasurementDeviceEnum CreationDevice
        {
            get
            {
                InitCreationGraphics();
                return _creationDevice;
            }
            set
            {
                CheckCreationPropertyChange();
                _creationDevice = value;
                _creationDeviceSet = true;
                RecreateCreationGraphics();
            }
        }

        /// <summary>The printer the document is created on where CreationDevice is a printer (the default
        /// printer where it is empty).</summary>
        public string CreationPrinterName
        {
            get
            {
                InitCreationGraphics();
                return _creationPrinterName ?? string.Empty;
            }
            set
            {
                CheckCreationPropertyChange();
                _creationPrinterName = string.IsNullOrEmpty(value) ? null : value;
                _creationDeviceSet = true;
                if (_creationDevice == MeasurementDeviceEnum.Printer)
                    RecreateCreationGraphics();
            }
        }

        /// <summary>Sets the device and the printer the document is created on together (the creation Graphics
        /// made once; the printer's paper size read anew): 018's report sets them so.</summary>
        public void SetCreationDevice(MeasurementDeviceEnum creationDevice, string creationPrinterName)
        {
            CheckCreationPropertyChange();
            _creationDevice = creationDevice;
            _creationPrinterName = string.IsNullOrEmpty(creationPrinterName) ? null : creationPrinterName;
            _creationDeviceSet = true;
            _printerPaperWidth = _printerPaperHeight = 0;
            RecreateCreationGraphics();
        }

        private static bool s_warningsEnabled = true;

        /// <summary>Whether the process runs with a user to show dialogs to (019's field, read once).</summary>
        internal static bool IsUserInteractive
        {
            get { return s_userInteractive; }
        }

        /// <summary>Whether the engine's warning dialogs are shown (on by default).</summary>
        public static bool WarningsEnabled
        {
            get { return s_warningsEnabled; }
            set { s_warningsEnabled = value; }
        }

        /// <summary>The script engine of the document's script language (018's CreateScriptEngine makes it).</summary>
        internal Scripting.ScriptEngineBase ScriptEngine
        {
            get { return _scriptEngine; }
        }

        /// <summary>The creation Graphics on the chosen device (the screen where the printer gives no device
        /// context).</summary>
        private void RecreateCreationGraphics()
        {
            GraphicsHolder holder = null;
            string printerName = null;
            if (_creationDevice == MeasurementDeviceEnum.Printer)
            {
                printerName = _creationPrinterName ?? GetDefaultPrinterName();
                holder = FromPrinter(printerName);
            }
            if (holder != null)
            {
                _actualCreationDevice = MeasurementDeviceEnum.Printer;
                _actualCreationPrinterName = printerName;
            }
            else
            {
                holder = GraphicsHolder.FromScreen();
                _actualCreationDevice = MeasurementDeviceEnum.Screen;
                _actualCreationPrinterName = null;
            }
            if (_creationGraphicsHolder != null)
                _creationGraphicsHolder.Dispose();
            _creationGraphicsHolder = holder;
        }
    }
}
