namespace C1.Web.Mvc
{
    using System.ComponentModel;
    using C1.JsonNet;

    /// <summary>
    /// Provides a Razor syntax helper for configuring C1 UpcA Barcode
    /// of the <see cref="IC1ControlFactory.UpcA"/> method.
    /// </summary>
    public class UpcA : UpcBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpcA"/> class.
        /// </summary>
        public UpcA() : base()
        {
            // This is an empty hook, so UpcA uses the label defaults from UpcBase unchanged.
            Initialize();
        }

        private void Initialize()
        {
        }
    }

    /// <summary>
    /// Provides a Razor syntax helper for configuring C1 UpcBase.
    /// </summary>
    public abstract class UpcBase : BarcodeBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpcBase"/> class.
        /// </summary>
        protected UpcBase()
        {
            // The base runs first, so these label defaults apply to UpcA, UpcE0 and UpcE1 alike.
            Initialize();
        }

        private void Initialize()
        {
            // The main label goes at the bottom and the add-on label at the top. Each value must
            // match its DefaultValue attribute.
            ShowLabel = true;
            LabelPosition = Barcode.LabelPosition.Bottom;
            // AddOn, AddOnHeight and QuietZone stay null.
            AddOnLabelPosition = Barcode.LabelPosition.Top;
        }

        /// <summary>
        /// Gets or sets a value indicates whether to show label of the Barcode, default value is true.
        /// </summary>
        [Json(true), DefaultValue(true)]
        public virtual bool ShowLabel { get; set; }
        /// <summary>
        /// Gets or sets the position of the Barcode's label, default value is LabelPosition.Bottom.
        /// </summary>
        [Json(true), DefaultValue(Barcode.LabelPosition.Bottom)]
        public virtual Barcode.LabelPosition LabelPosition { get; set; }
        /// <summary>
        /// Gets or sets the text of the add-on content, default value is empty string.
        /// </summary>
        [Json(true)]
        public virtual string AddOn { get; set; }
        /// <summary>
        /// Gets or sets the height of the add-on content, default value is empty string.
        /// </summary>
        [Json(true)]
        public virtual string AddOnHeight { get; set; }
        /// <summary>
        /// Gets or sets the position of the add-on content's label, default value is LabelPosition.Top.
        /// </summary>
        [Json(true), DefaultValue(Barcode.LabelPosition.Top)]
        public virtual Barcode.LabelPosition AddOnLabelPosition { get; set; }
        /// <summary>
        /// Gets or sets the quiet zone of the barcode with add-on.
        /// </summary>
        [Json(true)]
        public virtual IQuietZoneWithAddOn QuietZone { get; set; }
    }

    /// <summary>
    /// Provides a Razor syntax helper for configuring C1 UpcE0 Barcode
    /// of the <see cref="IC1ControlFactory.UpcE0"/> method.
    /// </summary>
    public class UpcE0 : UpcBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpcE0"/> class.
        /// </summary>
        public UpcE0() : base()
        {
            // This is an empty hook, so UpcE0 takes every default from UpcBase.
            Initialize();
        }

        private void Initialize()
        {
        }
    }

    /// <summary>
    /// Provides a Razor syntax helper for configuring C1 UpcE1 Barcode
    /// of the <see cref="IC1ControlFactory.UpcE1"/> method.
    /// </summary>
    public class UpcE1 : UpcBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpcE1"/> class.
        /// </summary>
        public UpcE1() : base()
        {
            // This is an empty hook, so UpcE1 takes every default from UpcBase.
            Initialize();
        }

        private void Initialize()
        {
        }
    }
}
