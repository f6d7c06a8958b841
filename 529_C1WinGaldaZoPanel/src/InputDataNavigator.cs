using System;
using System.Xml;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using C1.Framework;
using C1.Win.GaldaZoPanel.Design;
using C1.Util.Win;
using C1.Win.GaldaZoPanel.Localization;

namespace C1.Win.GaldaZoPanel
{
	/// <summary>
	/// Represents a data navigator.
	/// </summary>
    [DefaultEvent("ButtonClick")]
	public class InputDataNavigator : InputComponent
	{
        #region ** fields

        private string _countLabelFormat;
		private CurrencyManager _cm;

        #endregion

        #region ** ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputDataNavigator"/> control.
        /// </summary>
        public InputDataNavigator()
		{
		}

		#endregion

		#region ** API

        #region initialization

		internal override void CreateElement()
        {
            // Set before the element is created, so the count label has a valid format containing
            // "{0}" before any update call.
            _countLabelFormat = DefaultCountLabelFormat;
            XInputElement = new XInputDataNavigator(this);
        }

        /// <summary>
        /// Runs for a newly added item, not on Load. The defaults set here are the ones Save omits
        /// and Load reapplies only where noted.
        /// </summary>
        internal override void InitializeNewItem(InputComponentCollection collection)
        {
            // initialize default resource images
            Image images = InputUtil.GetImageFromResource("NavigatorImages.png");
            // NavigatorImages.png holds eleven frames, one per button, in the order used here (0 =
            // Move First through 10 = Reload). Reordering the strip or the indexes swaps the
            // button images.
            MoveFirstImage = InputUtil.ExtractImageH(images, 0, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MoveFirst, DesignStrings.Misc.MoveFirst);
            MovePreviousImage = InputUtil.ExtractImageH(images, 1, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MovePrevious, DesignStrings.Misc.MovePrevious);
            MoveNextImage = InputUtil.ExtractImageH(images, 2, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MoveNext, DesignStrings.Misc.MoveNext);
            MoveLastImage = InputUtil.ExtractImageH(images, 3, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MoveLast, DesignStrings.Misc.MoveLast);
            AddNewImage = InputUtil.ExtractImageH(images, 4, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.AddNew, DesignStrings.Misc.AddNew);
            DeleteImage = InputUtil.ExtractImageH(images, 5, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Delete, DesignStrings.Misc.Delete);
            EditImage = InputUtil.ExtractImageH(images, 6, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Edit, DesignStrings.Misc.Edit);
            ApplyImage = InputUtil.ExtractImageH(images, 7, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Apply, DesignStrings.Misc.ApplyChanges);
            CancelImage = InputUtil.ExtractImageH(images, 8, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Cancel, DesignStrings.Misc.CancelChanges);
            SaveImage = InputUtil.ExtractImageH(images, 9, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Save, DesignStrings.Misc.SaveData);
            ReloadImage = InputUtil.ExtractImageH(images, 10, 11);
            XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Reload, DesignStrings.Misc.ReloadData);
            // set default move button delay and repeat interval
            MoveButtonPressDelay = 500;
            MoveButtonPressInterval = 150;
        }

        /// <summary>
        /// Currency managers belong to a BindingContext. A new context yields a different manager
        /// for the same source, so it must be resolved again after the base handling.
        /// </summary>
        internal override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateCurrencyManager();
        }

        internal override void UpdateDataSource(object dataSource, object prevDataSource)
        {
            // Rebinds only when this navigator was following the previous source. One given its
            // own different DataSource keeps it when the panel's source changes.
            if (_dataSource == prevDataSource)
            {
                SetDataBinding(dataSource, _dataMember);
            }
            base.UpdateDataSource(dataSource, prevDataSource);
        }

        /// <summary>
        /// Resolves the CurrencyManager for the current source and member. It stays null with no
        /// source, no panel, in design mode, or while the panel is initializing. In those cases
        /// Position reads -1 and no list events are followed.
        /// </summary>
        private void UpdateCurrencyManager()
        {
            GaldaZoPanel panel = InputPanel;
            CurrencyManager cm = null;
            if (_dataSource != null && panel != null && !panel.InDesignMode && !panel.Initializing)
            {
                BindingContext bm = ((Control)panel).BindingContext;
                if (bm != null)
                {
                    // A BindingContext can return a PropertyManager for a source that is not a
                    // list. The "as" cast then leaves cm null, and the navigator behaves as
                    // unbound.
                    cm = bm[_dataSource, _dataMember] as CurrencyManager;
                }
            }
            // The handlers are moved only when the manager actually changes, so they are never
            // attached twice to the same manager. The old manager is unhooked before the swap, so
            // its events stop reaching this navigator.
            if (cm != _cm)
            {
                if (_cm != null)
                {
                    _cm.PositionChanged -= new EventHandler(CurrencyManager_PositionChanged);
                    _cm.ListChanged -= new ListChangedEventHandler(CurrencyManager_ListChanged);
                }
                _cm = cm;
                if (cm != null)
                {
                    _cm.PositionChanged += new EventHandler(CurrencyManager_PositionChanged);
                    _cm.ListChanged += new ListChangedEventHandler(CurrencyManager_ListChanged);
                }
                // Buttons, position text and count are refreshed together because all three depend
                // on which manager, if any, is current.
                XInputDataNavigator.UpdateButtons();
                XInputDataNavigator.UpdatePositionText();
                XInputDataNavigator.UpdateCountLabel();
            }
        }

        /// <summary>
        /// The buttons and position text are updated before PositionChanged is raised, so handlers
        /// already see the refreshed UI.
        /// </summary>
        private void CurrencyManager_PositionChanged(object sender, EventArgs e)
        {
            XInputDataNavigator.UpdateButtons();
            XInputDataNavigator.UpdatePositionText();
            RaisePositionChanged();
        }

        private void CurrencyManager_ListChanged(object sender, ListChangedEventArgs e)
        {
            // Only a Reset can move the current position without a PositionChanged notification.
            // Other list changes update just the buttons and the count.
            if (e.ListChangedType == ListChangedType.Reset)
            {
                XInputDataNavigator.UpdatePositionText();
            }
            XInputDataNavigator.UpdateButtons();
            XInputDataNavigator.UpdateCountLabel();
        }
        
        #endregion

        #region persistence

        /// <summary>
        /// Text and data settings are excluded: Text ignores assignments here, and the binding is
        /// set through DataSource and DataMember, not restored from XML.
        /// </summary>
        internal override void Load(XmlNode node)
        {
            // Every attribute Save omits because it equals its default is restored to that same
            // default here. A default changed on one side must be changed on the other.
            LoadCommonProperties(node, ExcludedProperties.Text | ExcludedProperties.Data);
            TypeConverter converter;
            string value = XmlUtil.Read(node, "navigatorItems", string.Empty);
            if (value.Length > 0)
            {
                converter = TypeDescriptor.GetConverter(typeof(InputNavigatorItems));
                // The invariant culture is used on both sides, so a file written under one UI
                // culture reads back the same under another. A flags value is written and read as
                // a comma-separated list of names.
                NavigatorItems = (InputNavigatorItems)converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
            }
            else
            {
                // An absent attribute means All, mirroring Save, which omits the attribute for
                // All.
                NavigatorItems = InputNavigatorItems.All;
            }
            ShowEditButton = XmlUtil.Read(node, "showEditButton", false);
            ShowSaveButton = XmlUtil.Read(node, "showSaveButton", false);
            ShowReloadButton = XmlUtil.Read(node, "showReloadButton", false);
            converter = TypeDescriptor.GetConverter(typeof(Size));
            value = XmlUtil.Read(node, "imageSize", "-1, -1");
            // "-1, -1" is also the DefaultValue of ImageSize, so an absent attribute restores the
            // same size the designer treats as default.
            ImageSize = (Size)converter.ConvertFromString(null, CultureInfo.InvariantCulture, value);
            value = XmlUtil.Read(node, "imageAlign", string.Empty);
            if (value.Length > 0)
                ImageAlign = (InputImageAlignment)Enum.Parse(typeof(InputImageAlignment), value);
            else
                ImageAlign = InputImageAlignment.MiddleCenter;
            value = XmlUtil.Read(node, "imageScaling", string.Empty);
            if (value.Length > 0)
                ImageScaling = (InputImageScaling)Enum.Parse(typeof(InputImageScaling), value);
            else
                ImageScaling = InputImageScaling.Scale;
            // 50 matches the DefaultValue of PositionWidth and the default used by Save.
            PositionWidth = XmlUtil.Read(node, "positionWidth", 50);
            value = XmlUtil.Read(node, "textAlign", string.Empty);
            if (value.Length > 0)
                TextAlign = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), value);
            else
                TextAlign = HorizontalAlignment.Left;
            value = XmlUtil.Read(node, "countLabelFormat", string.Empty);
            if (value.Length > 0)
                CountLabelFormat = value;
            else
                ResetCountLabelFormat();
            value = XmlUtil.Read(node, "wrongPositionErrorText", string.Empty);
            if (value.Length > 0)
                WrongPositionErrorText = value;
            else
                ResetWrongPositionErrorText();
            MoveButtonPressDelay = XmlUtil.Read(node, "moveButtonPressDelay", 500);
            MoveButtonPressInterval = XmlUtil.Read(node, "moveButtonPressInterval", 150);
            // A missing tooltip attribute reads as empty, and Save writes only non-empty ones.
            // After Load, a tooltip never saved is empty, not the resource text set by
            // InitializeNewItem.
            MoveFirstToolTip = XmlUtil.Read(node, "moveFirstToolTip", string.Empty);
            MovePreviousToolTip = XmlUtil.Read(node, "movePreviousToolTip", string.Empty);
            MoveNextToolTip = XmlUtil.Read(node, "moveNextToolTip", string.Empty);
            MoveLastToolTip = XmlUtil.Read(node, "moveLastToolTip", string.Empty);
            AddNewToolTip = XmlUtil.Read(node, "addNewToolTip", string.Empty);
            DeleteToolTip = XmlUtil.Read(node, "deleteToolTip", string.Empty);
            EditToolTip = XmlUtil.Read(node, "editToolTip", string.Empty);
            ApplyToolTip = XmlUtil.Read(node, "applyToolTip", string.Empty);
            CancelToolTip = XmlUtil.Read(node, "cancelToolTip", string.Empty);
            SaveToolTip = XmlUtil.Read(node, "saveToolTip", string.Empty);
            ReloadToolTip = XmlUtil.Read(node, "reloadToolTip", string.Empty);
            MoveFirstImage = XmlUtil.ReadImage(node, "moveFirstImage");
            MovePreviousImage = XmlUtil.ReadImage(node, "movePreviousImage");
            MoveNextImage = XmlUtil.ReadImage(node, "moveNextImage");
            MoveLastImage = XmlUtil.ReadImage(node, "moveLastImage");
            AddNewImage = XmlUtil.ReadImage(node, "addNewImage");
            DeleteImage = XmlUtil.ReadImage(node, "deleteImage");
            EditImage = XmlUtil.ReadImage(node, "editImage");
            ApplyImage = XmlUtil.ReadImage(node, "applyImage");
            CancelImage = XmlUtil.ReadImage(node, "cancelImage");
            SaveImage = XmlUtil.ReadImage(node, "saveImage");
            ReloadImage = XmlUtil.ReadImage(node, "reloadImage");
        }

        internal override void Save(XmlWriter writer)
        {
            // The element name is fixed; every property below is an attribute or child of this
            // element.
            writer.WriteStartElement("dataNavigator");
            SaveCommonProperties(writer, ExcludedProperties.Text | ExcludedProperties.Data);
            TypeConverter converter;
            // All is the default and is not written. Load maps a missing attribute back to All.
            if (NavigatorItems != InputNavigatorItems.All)
            {
                converter = TypeDescriptor.GetConverter(typeof(InputNavigatorItems));
                writer.WriteAttributeString("navigatorItems", converter.ConvertToString(null, CultureInfo.InvariantCulture, NavigatorItems));
            }
            XmlUtil.Write(writer, "showEditButton", ShowEditButton, false);
            XmlUtil.Write(writer, "showSaveButton", ShowSaveButton, false);
            XmlUtil.Write(writer, "showReloadButton", ShowReloadButton, false);
            converter = TypeDescriptor.GetConverter(typeof(Size));
            // Size is converted with the invariant culture, so the separator is always a comma,
            // matching the default string compared next.
            string imageSize = converter.ConvertToString(null, CultureInfo.InvariantCulture, ImageSize);
            XmlUtil.Write(writer, "imageSize", imageSize, "-1, -1");
            if (ImageAlign != InputImageAlignment.MiddleCenter)
                writer.WriteAttributeString("imageAlign", ImageAlign.ToString());
            if (ImageScaling != InputImageScaling.Scale)
                writer.WriteAttributeString("imageScaling", ImageScaling.ToString());
            XmlUtil.Write(writer, "positionWidth", PositionWidth, 50);
            if (TextAlign != HorizontalAlignment.Left)
                writer.WriteAttributeString("textAlign", TextAlign.ToString());
            // The two text properties are written only when they differ from their defaults. Load
            // resets them when the attribute is absent or empty.
            if (ShouldSerializeCountLabelFormat())
                writer.WriteAttributeString("countLabelFormat", CountLabelFormat);
            if (ShouldSerializeWrongPositionErrorText())
                writer.WriteAttributeString("wrongPositionErrorText", WrongPositionErrorText);
            XmlUtil.Write(writer, "moveButtonPressDelay", MoveButtonPressDelay, 500);
            XmlUtil.Write(writer, "moveButtonPressInterval", MoveButtonPressInterval, 150);
            XmlUtil.Write(writer, "moveFirstToolTip", MoveFirstToolTip, string.Empty);
            XmlUtil.Write(writer, "movePreviousToolTip", MovePreviousToolTip, string.Empty);
            XmlUtil.Write(writer, "moveNextToolTip", MoveNextToolTip, string.Empty);
            XmlUtil.Write(writer, "moveLastToolTip", MoveLastToolTip, string.Empty);
            XmlUtil.Write(writer, "addNewToolTip", AddNewToolTip, string.Empty);
            XmlUtil.Write(writer, "deleteToolTip", DeleteToolTip, string.Empty);
            XmlUtil.Write(writer, "editToolTip", EditToolTip, string.Empty);
            XmlUtil.Write(writer, "applyToolTip", ApplyToolTip, string.Empty);
            XmlUtil.Write(writer, "cancelToolTip", CancelToolTip, string.Empty);
            XmlUtil.Write(writer, "saveToolTip", SaveToolTip, string.Empty);
            XmlUtil.Write(writer, "reloadToolTip", ReloadToolTip, string.Empty);
            XmlUtil.WriteImage(writer, "moveFirstImage", MoveFirstImage);
            XmlUtil.WriteImage(writer, "movePreviousImage", MovePreviousImage);
            XmlUtil.WriteImage(writer, "moveNextImage", MoveNextImage);
            XmlUtil.WriteImage(writer, "moveLastImage", MoveLastImage);
            XmlUtil.WriteImage(writer, "addNewImage", AddNewImage);
            XmlUtil.WriteImage(writer, "deleteImage", DeleteImage);
            XmlUtil.WriteImage(writer, "editImage", EditImage);
            XmlUtil.WriteImage(writer, "applyImage", ApplyImage);
            XmlUtil.WriteImage(writer, "cancelImage", CancelImage);
            XmlUtil.WriteImage(writer, "saveImage", SaveImage);
            XmlUtil.WriteImage(writer, "reloadImage", ReloadImage);
            writer.WriteEndElement();
        }

        #endregion
          
        #region public

		/// <summary>
		/// Determines whether the component is enabled.
		/// </summary>
        public override bool Enabled
        {
            // The enabled state is kept on the element. The theme is reapplied only on a real
            // change, so repeated assignments cost nothing.
            get { return XInputDataNavigator.WasEnabled; }
            set
            {
                var xel = XInputDataNavigator;
                if (xel.WasEnabled != value)
                {
                    xel.WasEnabled = value;
                    xel.ReapplyTheme();
                }
            }
        }

		/// <summary>
		/// Gets the value of the current item in a data-bound component.
		/// </summary>
		[C1Description("InputDataNavigator.DataSource", @"The data source object for this InputDataNavigator."), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public override object DataSource
        {
            get { return _dataSource; }
            // Switching away from a non-null source drops the old DataMember, since it named a
            // list in that source. While the panel is initializing, the member is kept, so a
            // DataMember set earlier in the same initialization sequence survives.
            set
            {
                if (_dataSource != value)
                {
                    if (InputPanel != null)
                    {
                        if (_dataSource != null && !InputPanel.Initializing)
                            _dataMember = string.Empty;
                    }
                    else
                    {
                        if (_dataSource != null)
                            _dataMember = string.Empty;
                    }
                    SetDataBinding(value, _dataMember);
                }
            }
        }

		/// <summary>
		/// Gets the property or list to bind to.
		/// </summary>
		[C1Category("Data"), C1Description("InputDataNavigator.DataMember", @"The specific list in a DataSource object that the InputDataNavigator navigates."), DefaultValue(""), Editor("System.Windows.Forms.Design.DataMemberListEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
        public string DataMember
        {
            get { return _dataMember; }
            set
            {
                // Null is treated as empty, matching SetDataBinding, so null and "" never count as
                // a change.
                if (value == null) value = string.Empty;
                if (_dataMember != value)
                {
                    // Without a source the member is only stored. It takes effect when DataSource
                    // is set later.
                    if (_dataSource != null)
                    {
                        SetDataBinding(_dataSource, value);
                    }
                    else
                    {
                        _dataMember = value;
                    }
                }
            }
        }

		/// <summary>
		/// Gets or sets the position in the underlying list that is pointed to by the
		/// data-bound item.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Bindable(true)]
		public int Position
        {
            // -1 means unbound or not yet resolved, the same value a manager reports for an empty
            // list.
            get { return _cm == null ? -1 : _cm.Position; }
            // Assignments are ignored while there is no currency manager.
            set { if (_cm != null) _cm.Position = value; }
        }

		/// <summary>
		/// Gets the CurrencyManager for the component.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public CurrencyManager CurrencyManager
		{
			get { return _cm; }
		}

		/// <summary>
		/// Gets or sets which items should appear on the InputDataNavigator.
		/// </summary>
		[C1Category("Appearance"), C1Description("InputDataNavigator.NavigatorItems", @"Indicates which items should appear on the InputDataNavigator."), DefaultValue(InputNavigatorItems.All), Editor(typeof(FlagsUITypeEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public InputNavigatorItems NavigatorItems
		{
            get { return XInputDataNavigator.NavigatorItems; }
			set { XInputDataNavigator.NavigatorItems = value; }
		}

		/// <summary>
		/// Gets or sets whether the 'Edit' button should appear on the InputDataNavigator.
		/// </summary>
		[C1Category("Appearance"), C1Description("InputDataNavigator.ShowEditButton", @"Indicates whether the 'Edit' button should appear on the InputDataNavigator."), DefaultValue(false)]
		public bool ShowEditButton
		{
            get { return XInputDataNavigator.ShowEditButton; }
			set { XInputDataNavigator.ShowEditButton = value; }
		}

		/// <summary>
		/// Gets or sets whether the 'Save Data' button should appear on the InputDataNavigator.
		/// </summary>
		[C1Category("Appearance"), C1Description("InputDataNavigator.ShowSaveButton", @"Indicates whether the 'Save Data' button should appear on the InputDataNavigator."), DefaultValue(false)]
		public bool ShowSaveButton
		{
            get { return XInputDataNavigator.ShowSaveButton; }
			set { XInputDataNavigator.ShowSaveButton = value; }
		}

		/// <summary>
		/// Gets or sets whether the 'Reload Data' button should appear on the InputDataNavigator.
		/// </summary>
		[C1Category("Appearance"), C1Description("InputDataNavigator.ShowReloadButton", @"Indicates whether the 'Reload Data' button should appear on the InputDataNavigator."), DefaultValue(false)]
		public bool ShowReloadButton
		{
            get { return XInputDataNavigator.ShowReloadButton; }
			set { XInputDataNavigator.ShowReloadButton = value; }
		}

		/// <summary>
		/// Gets or sets the size of the images that will be displayed on the buttons.
		/// </summary>
		[C1Category("Appearance"), C1Description("InputDataNavigator.ImageSize", @"The size of the images that will be displayed on the buttons."), DefaultValue(typeof(Size), "-1, -1"), Localizable(true)]
		public Size ImageSize
		{
            get { return XInputDataNavigator.ImageSize; }
            set { XInputDataNavigator.ImageSize = value; }
		}

		/// <summary>
		/// Gets or sets the alignment of the image within the bounds specified by the 
		/// 'ImageSize' property.
		/// </summary>
		[C1Category("Appearance"), C1Description("InputDataNavigator.ImageAlign", @"The alignment of the image within the bounds specified by the ImageSize property."), DefaultValue(InputImageAlignment.MiddleCenter), Localizable(true)]
		public InputImageAlignment ImageAlign
		{
            get { return XInputDataNavigator.ImageAlign; }
            set { XInputDataNavigator.ImageAlign = value; }
		}

		/// <summary>
		/// Gets or sets how the image will be scaled to fit within 'ImageSize'.
		/// </summary>
		[C1Category("Appearance"), C1Description("InputDataNavigator.ImageScaling", @"Specifies how the image will be scaled to fit within 'ImageSize'."), DefaultValue(InputImageScaling.Scale), Localizable(true)]
        public InputImageScaling ImageScaling
		{
            get { return XInputDataNavigator.ImageScaling; }
            set { XInputDataNavigator.ImageScaling = value; }
		}

		/// <summary>
		/// Gets or sets the width of the text box that displays the current position.
		/// </summary>
		[C1Category("Appearance"), C1Description("InputDataNavigator.PositionWidth", @"The width of the text box that displays the current position."), DefaultValue(50), Localizable(true)]
        public int PositionWidth
		{
            get { return XInputDataNavigator.PositionWidth; }
            set { XInputDataNavigator.PositionWidth = value; }
		}

		/// <summary>
		/// Gets or sets how text is aligned in the text box that displays the current position.
		/// </summary>
		[C1Category("Appearance"), C1Description("InputDataNavigator.TextAlign", @"Gets or sets how text is aligned in the text box that displays the current position."), DefaultValue(HorizontalAlignment.Left), Localizable(true)]
        public HorizontalAlignment TextAlign
		{
            get { return XInputDataNavigator.TextAlign; }
            set { XInputDataNavigator.TextAlign = value; }
		}

		/// <summary>
		/// Gets or sets the value displayed as the count label.
		/// </summary>
		[C1Category("Appearance"), C1Description("InputDataNavigator.CountLabelFormat", @"A string displayed as the count label."), Localizable(true)]
		public string CountLabelFormat
		{
			get { return _countLabelFormat; }
			set
			{
				if (_countLabelFormat != value)
				{
					// A format must contain "{0}". Null or a format without it throws
					// ApplicationException and leaves the old value unchanged. Assigning the
					// current value returns before the check.
					if (value == null || value.IndexOf("{0}") < 0)
					{
						throw new ApplicationException(DesignStrings.Misc.NoArgumentInCountLabel);
					}
					_countLabelFormat = value;
					XInputDataNavigator.UpdateCountLabel();
				}
			}
		}

		/// <summary>
		/// Determines whether the CountLabelFormat property should be serialized.
		/// </summary>
        protected bool ShouldSerializeCountLabelFormat()
        {
            // Compares against the virtual default, so a derived class that overrides
            // DefaultCountLabelFormat changes what counts as "not default" for both the designer
            // and Save.
            return !CountLabelFormat.Equals(DefaultCountLabelFormat);
        }

		/// <summary>
		/// Resets the CountLabelFormat property to its default value.
		/// </summary>
        protected void ResetCountLabelFormat()
        {
            CountLabelFormat = DefaultCountLabelFormat;
        }

		/// <summary>
		/// Gets the default value for the CountLabelFormat property.
		/// </summary>
        protected virtual string DefaultCountLabelFormat
        {
            get { return DesignStrings.Misc.OfX; }
        }

		/// <summary>
		/// Gets or sets error message that appears if the specified position number is incorrect.
		/// </summary>
		[C1Category("Localization"), C1Description("InputDataNavigator.WrongPositionErrorText", @"Error message that appears if the specified position number is incorrect."), Localizable(true)]
		public string WrongPositionErrorText
		{
            get { return XInputDataNavigator.WrongPositionErrorText; }
			set
			{
				// Unlike CountLabelFormat, a null value or one without "{0}" is ignored silently
				// rather than rejected. Load therefore cannot throw here, but it can leave the
				// previous text in place.
				if (value != null && value.IndexOf("{0}") >= 0)
                    XInputDataNavigator.WrongPositionErrorText = value;
			}
		}

		/// <summary>
		/// Determines whether the 'WrongPositionErrorText' property should be serialized.
		/// </summary>
        protected bool ShouldSerializeWrongPositionErrorText()
        {
            return WrongPositionErrorText != InputConst.DataNavigator_WrongPositionText;
        }

		/// <summary>
		/// Resets the 'WrongPositionErrorText' property to its default value.
		/// </summary>
        protected void ResetWrongPositionErrorText()
        {
            WrongPositionErrorText = InputConst.DataNavigator_WrongPositionText;
        }

		/// <summary>
		/// Gets or sets the shortcut menu associated with the editing box. 
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Advanced)]
		public ContextMenuStrip ContextMenuStrip
		{
            // The menu is attached to the inner position text box, not to the navigator's buttons.
            get { return XInputDataNavigator.TextBoxControl.ContextMenuStrip; }
			set { XInputDataNavigator.TextBoxControl.ContextMenuStrip = value; }
		}

		/// <summary>
		/// Gets the inner text box control.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
		public TextBox TextBox
		{
            get { return XInputDataNavigator.TextBoxControl; }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Move First' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.MoveFirstToolTip", @"The ToolTip associated with the 'Move First' button."), DefaultValue(""), Localizable(true)]
		public string MoveFirstToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.MoveFirst); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MoveFirst, value); }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Move Previous' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.MovePreviousToolTip", @"The ToolTip associated with the 'Move Previous' button."), DefaultValue(""), Localizable(true)]
		public string MovePreviousToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.MovePrevious); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MovePrevious, value); }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Move Next' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.MoveNextToolTip", @"The ToolTip associated with the 'Move Next' button."), DefaultValue(""), Localizable(true)]
		public string MoveNextToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.MoveNext); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MoveNext, value); }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Move Last' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.MoveLastToolTip", @"The ToolTip associated with the 'Move Last' button."), DefaultValue(""), Localizable(true)]
		public string MoveLastToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.MoveLast); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.MoveLast, value); }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Add New' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.AddNewToolTip", @"The ToolTip associated with the 'Add New' button."), DefaultValue(""), Localizable(true)]
		public string AddNewToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.AddNew); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.AddNew, value); }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Delete' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.DeleteToolTip", @"The ToolTip associated with the 'Delete' button."), DefaultValue(""), Localizable(true)]
		public string DeleteToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Delete); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Delete, value); }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Edit' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.EditToolTip", @"The ToolTip associated with the 'Edit' button."), DefaultValue(""), Localizable(true)]
		public string EditToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Edit); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Edit, value); }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Apply' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.ApplyToolTip", @"The ToolTip associated with the 'Apply' button."), DefaultValue(""), Localizable(true)]
		public string ApplyToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Apply); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Apply, value); }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Cancel' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.CancelToolTip", @"The ToolTip associated with the 'Cancel' button."), DefaultValue(""), Localizable(true)]
		public string CancelToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Cancel); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Cancel, value); }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Save Data' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.SaveToolTip", @"The ToolTip associated with the 'Save Data' button."), DefaultValue(""), Localizable(true)]
		public string SaveToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Save); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Save, value); }
		}

		/// <summary>
		/// Gets or sets the ToolTip associated with the 'Reload Data' button.
		/// </summary>
		[C1Category("ToolTips"), C1Description("InputDataNavigator.ReloadToolTip", @"The ToolTip associated with the 'Reload Data' button."), DefaultValue(""), Localizable(true)]
		public string ReloadToolTip
		{
            get { return XInputDataNavigator.GetButtonToolTip(InputNavigatorButton.Reload); }
			set { XInputDataNavigator.SetButtonToolTip(InputNavigatorButton.Reload, value); }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Move First' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.MoveFirstImage", @"The image associated with the 'Move First' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image MoveFirstImage
		{
            get { return XInputDataNavigator.MoveFirstImage; }
            set { XInputDataNavigator.MoveFirstImage = value; }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Move Previous' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.MovePreviousImage", @"The image associated with the 'Move Previous' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image MovePreviousImage
		{
            get { return XInputDataNavigator.MovePreviousImage; }
            set { XInputDataNavigator.MovePreviousImage = value; }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Move Next' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.MoveNextImage", @"The image associated with the 'Move Next' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image MoveNextImage
		{
            get { return XInputDataNavigator.MoveNextImage; }
            set { XInputDataNavigator.MoveNextImage = value; }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Move Last' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.MoveLastImage", @"The image associated with the 'Move Last' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image MoveLastImage
		{
            get { return XInputDataNavigator.MoveLastImage; }
            set { XInputDataNavigator.MoveLastImage = value; }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Add New' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.AddNewImage", @"The image associated with the 'Add New' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image AddNewImage
		{
            get { return XInputDataNavigator.AddNewImage; }
            set { XInputDataNavigator.AddNewImage = value; }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Delete' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.DeleteImage", @"The image associated with the 'Delete' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image DeleteImage
		{
            get { return XInputDataNavigator.DeleteImage; }
            set { XInputDataNavigator.DeleteImage = value; }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Edit' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.EditImage", @"The image associated with the 'Edit' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image EditImage
		{
            get { return XInputDataNavigator.EditImage; }
            set { XInputDataNavigator.EditImage = value; }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Apply' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.ApplyImage", @"The image associated with the 'Apply' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image ApplyImage
		{
            get { return XInputDataNavigator.ApplyImage; }
            set { XInputDataNavigator.ApplyImage = value; }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Cancel' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.CancelImage", @"The image associated with the 'Cancel' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image CancelImage
		{
            get { return XInputDataNavigator.CancelImage; }
            set { XInputDataNavigator.CancelImage = value; }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Save Data' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.SaveImage", @"The image associated with the 'Save Data' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image SaveImage
		{
            get { return XInputDataNavigator.SaveImage; }
            set { XInputDataNavigator.SaveImage = value; }
		}

		/// <summary>
		/// Gets or sets the image associated with the 'Reload Data' button.
		/// </summary>
		[C1Category("Images"), C1Description("InputDataNavigator.ReloadImage", @"The image associated with the 'Reload Data' button."), DefaultValue(null), Bindable(true), Localizable(true)]
		public Image ReloadImage
		{
            get { return XInputDataNavigator.ReloadImage; }
            set { XInputDataNavigator.ReloadImage = value; }
		}

		/// <summary>
		/// Gets or sets the interval before the 'Move Previous' and 'Move Next' buttons
		/// start firing click events, in milliseconds.
		/// </summary>
		[C1Category("Behavior"), C1Description("InputDataNavigator.MoveButtonPressDelay", @"The interval before the 'Move Previous' and 'Move Next' buttons start firing click events, in milliseconds."), DefaultValue(500)]
		public int MoveButtonPressDelay
		{
            get { return XInputDataNavigator.MoveButtonPressDelay; }
			set { XInputDataNavigator.MoveButtonPressDelay = value; }
		}

		/// <summary>
		/// Gets or sets the interval between clicks when the 'Move Previous' and 'Move Next'
		/// buttons are kept pressed, in milliseconds.
		/// </summary>
		[C1Category("Behavior"), C1Description("InputDataNavigator.MoveButtonPressInterval", @"The interval between clicks when the 'Move Previous' and 'Move Next' buttons are kept pressed, in milliseconds."), DefaultValue(150)]
		public int MoveButtonPressInterval
		{
            get { return XInputDataNavigator.MoveButtonPressInterval; }
			set { XInputDataNavigator.MoveButtonPressInterval = value; }
		}

		/// <summary>
		/// Gets or sets the text associated with the control.
		/// </summary>
		[Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Localizable(false)]
		public override string Text
		{
            // Text and the binding members below ignore assignments. The navigator binds a whole
            // list through DataSource and DataMember, not a single field or value.
            get { return base.Text; }
            set { }
		}

		/// <summary>
		/// Gets the bound value. This property is not relevant for data navigators.
		/// </summary>
		[Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public override object BoundValue
		{
            get { return base.BoundValue; }
            set { }
		}

		/// <summary>
		/// Gets the property or list to bind to. This property is not relevant for data navigators.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public override string DataField
		{
            get { return base.DataField; }
            set { }
		}

		/// <summary>
		/// Gets a value indicating whether the input element automatically disables itself
		///  when there is no data (i.e. 'Position' is equal to '-1') in the underlying data set. This property is not relevant for data navigators.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public override bool DisableOnNoData
		{
            // Also ignores assignments; the navigator has to stay usable to add the first record
            // when the list is empty.
            get { return base.DisableOnNoData; }
            set { }
		}

        /// <summary>
        /// Occurs before deleting a row. Allows to ask the user and cancel deleting if necessary.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputDataNavigator.ConfirmDelete", "Occurs before deleting a row. Allows to ask the user and cancel deleting if necessary.")]
        public event System.ComponentModel.CancelEventHandler ConfirmDelete;
        /// <summary>
        /// Raises the <see cref="ConfirmDelete"/> event.
        /// </summary>
        /// <param name="e">A <see cref="System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        /// 
        protected virtual void OnConfirmDelete(System.ComponentModel.CancelEventArgs e)
        {
        
            if (ConfirmDelete != null)
            {
                ConfirmDelete(this, e);
            }
        }
        internal void RaiseConfirmDelete(System.ComponentModel.CancelEventArgs e)
        {
            // Each Raise method skips the event once the component is disposed. This guards
            // callers from the element layer that may still fire after disposal.
            if (!IsDisposed) OnConfirmDelete(e);
        }

        /// <summary>
        /// Occurs when the 'Edit' button has been clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description("InputDataNavigator.Editing", "Occurs when the 'Edit' button has been clicked.")]
        public event InputNavigatorEditingEventHandler Editing;
        /// <summary>
        /// Raises the <see cref="Editing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="InputNavigatorEditingEventArgs"/> that contains the event data.</param>
        /// 
        protected virtual void OnEditing(InputNavigatorEditingEventArgs e)
        {
        
            if (Editing != null)
            {
                Editing(this, e);
            }
        }
        /// <summary>
        /// The row index is passed on unchanged in the event arguments; this class does not check
        /// it against the list.
        /// </summary>
        internal void RaiseEditing(int rowIndex)
        {
            if (!IsDisposed) OnEditing(new InputNavigatorEditingEventArgs(rowIndex));
        }

        /// <summary>
        /// Occurs when the 'Save Data' button has been clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description("InputDataNavigator.SaveData", "Occurs when the 'Save Data' button has been clicked.")]
        public event EventHandler SaveData;
        /// <summary>
        /// Raises the <see cref="SaveData"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        /// 
        protected virtual void OnSaveData(EventArgs e)
        {
        
            if (SaveData != null)
            {
                SaveData(this, e);
            }
        }
        internal void RaiseSaveData()
        {
            if (!IsDisposed) OnSaveData(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the 'Reload Data' button has been clicked.
        /// </summary>
        [C1Category("Action")]
        [C1Description("InputDataNavigator.ReloadData", "Occurs when the 'Reload Data' button has been clicked.")]
        public event EventHandler ReloadData;
        /// <summary>
        /// Raises the <see cref="ReloadData"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        /// 
        protected virtual void OnReloadData(EventArgs e)
        {
        
            if (ReloadData != null)
            {
                ReloadData(this, e);
            }
        }
        internal void RaiseReloadData()
        {
            if (!IsDisposed) OnReloadData(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when the current position has been changed.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputDataNavigator.PositionChanged", "Occurs when the current position has been changed.")]
        public event EventHandler PositionChanged;
        /// <summary>
        /// Raises the <see cref="PositionChanged"/> event.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs"/> that contains the event data.</param>
        /// 
        protected virtual void OnPositionChanged(EventArgs e)
        {
        
            if (PositionChanged != null)
            {
                PositionChanged(this, e);
            }
        }
        internal void RaisePositionChanged()
        {
            if (!IsDisposed) OnPositionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Occurs when an exception is thrown performing an action on button click.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputDataNavigator.Error", "Occurs when an exception is thrown performing an action on button click.")]
        public event InputNavigatorErrorEventHandler Error;
        /// <summary>
        /// Raises the <see cref="Error"/> event.
        /// </summary>
        /// <param name="e">A <see cref="InputNavigatorErrorEventArgs"/> that contains the event data.</param>
        /// 
        protected virtual void OnError(InputNavigatorErrorEventArgs e)
        {
        
            if (Error != null)
            {
                Error(this, e);
            }
        }
        internal void RaiseError(InputNavigatorErrorEventArgs e)
        {
            if (!IsDisposed) OnError(e);
        }

        /// <summary>
        /// Occurs when a navigator button is clicked, before its built-in processing.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputDataNavigator.BeforeButtonClick", "Occurs when a navigator button is clicked, before its built-in processing.")]
		public event InputNavigatorClickEventHandler BeforeButtonClick;
        /// <summary>
        /// Raises the <see cref="BeforeButtonClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="InputNavigatorClickEventArgs"/> that contains the event data.</param>
        /// 
        protected virtual void OnBeforeButtonClick(InputNavigatorClickEventArgs e)
        {
        
            if (BeforeButtonClick != null)
            {
                BeforeButtonClick(this, e);
            }
        }
        
        /// <summary>
        /// Occurs when a navigator button is clicked.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("InputDataNavigator.ButtonClick", "Occurs when a navigator button is clicked.")]
		public event InputNavigatorClickEventHandler ButtonClick;
        /// <summary>
        /// Raises the <see cref="ButtonClick"/> event.
        /// </summary>
        /// <param name="e">A <see cref="InputNavigatorClickEventArgs"/> that contains the event data.</param>
        /// 
        protected virtual void OnButtonClick(InputNavigatorClickEventArgs e)
        {
            // BeforeButtonClick runs first so a handler can set Handled and suppress the built-in
            // action below. IsDisposed is checked again after each step because a handler may
            // dispose the navigator.
            if (!IsDisposed) OnBeforeButtonClick(e);

            if (!IsDisposed && !e.Handled)
            {
                switch (e.Button)
                {
                    case InputNavigatorButton.MoveFirst:
                        XInputDataNavigator.OnMoveFirst();
                        break;
                    case InputNavigatorButton.MovePrevious:
                        XInputDataNavigator.OnMovePrevious(false);
                        break;
                    case InputNavigatorButton.MoveNext:
                        XInputDataNavigator.OnMoveNext(false);
                        break;
                    case InputNavigatorButton.MoveLast:
                        XInputDataNavigator.OnMoveLast();
                        break;
                    case InputNavigatorButton.AddNew:
                        XInputDataNavigator.OnAddNew();
                        break;
                    case InputNavigatorButton.Delete:
                        XInputDataNavigator.OnDelete();
                        break;
                    case InputNavigatorButton.Edit:
                        XInputDataNavigator.OnEdit();
                        break;
                    case InputNavigatorButton.Apply:
                        XInputDataNavigator.OnApply();
                        break;
                    case InputNavigatorButton.Cancel:
                        XInputDataNavigator.OnCancel();
                        break;
                    case InputNavigatorButton.Save:
                        XInputDataNavigator.OnSave();
                        break;
                    case InputNavigatorButton.Reload:
                        XInputDataNavigator.OnReload();
                        break;
                }
            }

            // ButtonClick is raised even when Handled was set, so it fires after every click that
            // passed validation, whether or not the built-in action ran.
            if (!IsDisposed && ButtonClick != null)
            {
                ButtonClick(this, e);
            }
        }
        internal void RaiseButtonClick(InputNavigatorButton button)
        {
            if (!IsDisposed)
            {
                // Move Previous and Move Next keep the mouse capture, because these two buttons
                // repeat while held (see MoveButtonPressDelay and MoveButtonPressInterval). Every
                // other button releases it before any validation or click handling runs.
                if (button != InputNavigatorButton.MovePrevious && button != InputNavigatorButton.MoveNext)
                {
                    Win32.ReleaseCapture();
                }
                
                // The top-level container is validated first. If the control being edited fails
                // validation, the click is dropped and neither BeforeButtonClick, the built-in
                // action nor ButtonClick runs.
                if (Validate())
                {
                    OnButtonClick(new InputNavigatorClickEventArgs(button));
                }
            }
        }

        /// <summary>
        /// Occurs when the element is validating.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event CancelEventHandler Validating;
        /// <summary>
        /// Occurs when the element is validated.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler Validated;
        /// <summary>
        /// Occurs when the control is clicked.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler Click;
        /// <summary>
        /// Occurs when the control is double-clicked.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler DoubleClick;
        /// <summary>
        /// Occurs when the 'Text' property value changed.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler TextChanged;
        /// <summary>
        /// Occurs when the 'BoundValue' property value has changed.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public new event EventHandler BoundValueChanged;

		/// <summary>
		/// Sets the data source and the data member.
		/// These two values generally come from a <see cref="BindingSource"/> object.
		/// </summary>
		/// <param name="dataSource">The new data source.</param>
		/// <param name="dataMember">The new data member.</param>
		public void SetDataBinding(object dataSource, string dataMember)
        {
            // Null is normalized to empty before comparing, so rebinding with null or "" over an
            // empty member is a no-op. Nothing is refreshed unless the source or the member
            // differs.
            if (dataMember == null) dataMember = string.Empty;
            if (dataSource != _dataSource || dataMember != _dataMember)
            {
                _dataSource = dataSource;
                _dataMember = dataMember;
                UpdateCurrencyManager();
            }
        }

		/// <summary>
		/// Programmatically invokes a click to a specified button of the navigator.
		/// </summary>
		/// <param name="button">A <see cref="InputNavigatorButton"/> constant specifying which button to click.</param>
        public void ClickButton(InputNavigatorButton button)
        {
            // Goes through the same path as a mouse click, including mouse capture release and
            // validation. Nothing happens if the element cannot be clicked or the button is
            // currently disabled.
            if (InputUtil.CanClick(this) && XInputDataNavigator.IsButtonEnabled(button))
            {
                RaiseButtonClick(button);
            }
        }
        #endregion

        #region internal

        internal override NewItemType GetItemType()
        {
            return NewItemType.InputDataNavigator;
        }

        /// <summary>
        /// Content with no explicit vertical alignment is placed at the near edge.
        /// </summary>
        protected override InputContentAlignment NotSetVerticalAlign
        {
            get
            {
                return InputContentAlignment.Near;
            }
        }
        
        /// <summary>
        /// The position text box is the hosted Windows Forms control; focus and the context menu go
        /// through it.
        /// </summary>
        internal override System.Windows.Forms.Control ContainedControl
        {
            get { return TextBox; }
        }

        /// <summary>
        /// The element does not attach the per-field binding events; list tracking goes through the
        /// CurrencyManager handlers instead.
        /// </summary>
        internal override bool ShouldAttachBindingEvents
        {
            get { return false; }
        }

        internal override bool SupportDoubleClick
        {
            get { return false; }
        }

        /// <summary>
        /// A change in read-only state is reflected only by refreshing the buttons.
        /// </summary>
        internal override void UpdateReadOnly()
        {
            XInputDataNavigator.UpdateButtons();
        }

        /// <summary>
        /// Typed view of XInputElement; CreateElement stores an XInputDataNavigator there, so the
        /// cast holds for every instance created through it.
        /// </summary>
        XInputDataNavigator XInputDataNavigator
        {
            get { return (XInputDataNavigator)XInputElement; }
        }

        /// <summary>
        /// Climbs from the panel to the topmost parent and validates from there, so the whole
        /// form's focused control is checked, not only controls inside the panel. A topmost parent
        /// that is not a ContainerControl counts as valid.
        /// </summary>
        private bool Validate()
        {
            Control cc = InputPanel;
            while (cc.Parent != null) cc = cc.Parent;
            ContainerControl cont = cc as ContainerControl;
            return cont == null || cont.Validate();
        }
        #endregion

        #endregion
    }
}
