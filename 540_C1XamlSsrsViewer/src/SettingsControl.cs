/*
 * Builds one labeled input row per page setting inside a page settings flyout: a prompt, a hidden
 * error line and an input control, each styled from the flyout's resources. Derived classes supply
 * the input control, load it from PageSettings in InitValue, and validate it and write it back in
 * CheckValue whenever the selection changes. The Initializing flag stops InitValue's own selection
 * change from writing the value straight back. Validation failures show a message and set this
 * row's bit in the PageSettings error mask, and success hides the message and clears the bit.
 */
using System;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.Xaml.SsrsViewer
{
    /// <summary>
    /// Represents the base class for user controls which display page settings.
    /// </summary>
    abstract class BaseSetting
    {
        /// <summary>
        /// Fixed width of every input control, in XAML layout units.
        /// </summary>
        private const int InputFieldWidth = 300;

        /// <summary>
        /// Called from the base constructor, so overrides run before the derived constructor body
        /// and can rely only on base fields already assigned.
        /// </summary>
        protected abstract Control CreateInputElement();
        /// <summary>
        /// Loads the control from ps without writing back to PageSettings, and resets any error
        /// shown.
        /// </summary>
        internal abstract void InitValue(PageSettings ps);
        /// <summary>
        /// Validates the current input and writes it to PageSettings. It returns false and sets the
        /// error when the input is invalid.
        /// </summary>
        protected abstract bool CheckValue();

        private PageSettingsFlyout _flyout;
        private StackPanel _container;
        private Control _inputElement;
        private TextBlock _errTextBlock;
        /// <summary>
        /// The mask bit set in PageSettings' error mask while this row's input is invalid.
        /// </summary>
        private Int32 _errFlag;
        /// <summary>
        /// True while InitValue changes the control. The SelectionChanged handlers skip CheckValue
        /// during that time.
        /// </summary>
        private bool _initializing;

        internal BaseSetting(PageSettingsFlyout flyout, Int32 errFlag, String prompt)
        {
            // _flyout must be assigned before CreateInputElement runs, because PaperSizeSetting's
            // override reads PageSettings through it.
            _flyout = flyout;
            _errFlag = errFlag;

            // Children are added in the order prompt, error text, input, which fixes their
            // vertical layout.
            _container = new StackPanel();
            _container.Style = (Style)flyout.Resources["rpContainer"];

            // prompt text
            TextBlock textBlock = new TextBlock();
            textBlock.Style = (Style)flyout.Resources["rpPromptText"];
            textBlock.Text = prompt;
            _container.Children.Add(textBlock);

            // error text
            textBlock = new TextBlock();
            textBlock.Style = (Style)flyout.Resources["rpErrText"];
            textBlock.Visibility = Visibility.Collapsed;
            _errTextBlock = textBlock;
            _container.Children.Add(_errTextBlock);

            // input
            _inputElement = CreateInputElement();
            _inputElement.Width = InputFieldWidth;
            _inputElement.Style = (Style)flyout.Resources["rpTextCombo"];
            _container.Children.Add(_inputElement);
        }

        /// <summary>
        /// Read through the flyout on each access rather than cached.
        /// </summary>
        internal PageSettings PageSettings
        {
            get { return _flyout.PageSettings; }
        }

        internal Int32 ErrFlag
        {
            get { return _errFlag; }
        }

        internal bool Initializing
        {
            get { return _initializing; }
            set { _initializing = value; }
        }

        internal StackPanel Container
        {
            get { return _container; }
        }

        internal Control InputElement
        {
            get { return _inputElement; }
        }

        /// <summary>
        /// Shows the message and sets this row's error bit, so the flyout's PageSettings records
        /// the failure.
        /// </summary>
        protected void SetError(String errMessage)
        {
            TextBlock textBlock = _errTextBlock;
            textBlock.Visibility = Visibility.Visible;
            textBlock.Text = errMessage;
            PageSettings.SetError(_errFlag);
        }

        /// <summary>
        /// Hides the message and clears only this row's bit, leaving the errors of other rows in
        /// place.
        /// </summary>
        protected void ClearError()
        {
            TextBlock textBlock = _errTextBlock;
            textBlock.Visibility = Visibility.Collapsed;
            textBlock.Text = String.Empty;
            PageSettings.ClearError(_errFlag);
        }
    }

    /// <summary>
    /// Represents a user control which displays orientation setting.
    /// </summary>
    class OrientationSetting : BaseSetting
    {
        internal OrientationSetting(PageSettingsFlyout flyout, Int32 errFlag, String prompt)
            : base(flyout, errFlag, prompt)
        {
        }

        protected override Control CreateInputElement()
        {
            ComboBox input = new ComboBox();
            ComboBoxItem item;

            // Item order fixes the mapping of index 0 to portrait and index 1 to landscape, which
            // InitValue and CheckValue both depend on.
            item = new ComboBoxItem();
            item.Content = C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.Portrait;
            input.Items.Add(item);

            item = new ComboBoxItem();
            item.Content = C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.Landscape;
            input.Items.Add(item);

            // The initial selection is made before the handler is attached, so it runs no
            // CheckValue.
            input.SelectedIndex = 0;
            input.SelectionChanged += delegate(object sender, SelectionChangedEventArgs e)
            {
                if (!Initializing)
                {
                    CheckValue();
                }
            };

            return input;
        }

        internal override void InitValue(PageSettings ps)
        {
            // Suppresses the SelectionChanged handler, so loading the value does not trigger
            // validation or write it back.
            Initializing = true;

            ((ComboBox)InputElement).SelectedIndex = ps.IsLandscape ? 1 : 0;

            Initializing = false;
            // Clears any error left from earlier input, since the value now comes from
            // PageSettings.
            ClearError();
        }

        protected override bool CheckValue()
        {
            Int32 index = ((ComboBox)InputElement).SelectedIndex;
            // SelectedIndex is -1 when nothing is selected.
            if (index < 0)
            {
                SetError(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ValueIsNotSelected);
                return false;
            }

            PageSettings.IsLandscape = index == 1;
            ClearError();
            return true;
        }
    }

    /// <summary>
    /// Represents a user control which displays paper size setting.
    /// </summary>
    class PaperSizeSetting : BaseSetting
    {
        internal PaperSizeSetting(PageSettingsFlyout flyout, Int32 errFlag, String prompt)
            : base(flyout, errFlag, prompt)
        {
        }

        protected override Control CreateInputElement()
        {
            ComboBox input = new ComboBox();
            // Items are added in Sizes order, so a combo index is the list index that
            // PaperSizeIndex expects.
            foreach (PaperSize ps in PageSettings.Sizes)
            {
                ComboBoxItem item = new ComboBoxItem();
                item.Content = ps.Caption;
                input.Items.Add(item);
            }
            input.SelectedIndex = 0;
            input.SelectionChanged += delegate(object sender, SelectionChangedEventArgs e)
            {
                if (!Initializing)
                {
                    CheckValue();
                }
            };

            return input;
        }

        internal override void InitValue(PageSettings ps)
        {
            Initializing = true;

            ((ComboBox)InputElement).SelectedIndex = ps.PaperSizeIndex;

            Initializing = false;
            ClearError();
        }

        protected override bool CheckValue()
        {
            ComboBox input = (ComboBox)InputElement;
            Int32 index = input.SelectedIndex;
            if (index < 0)
            {
                SetError(C1.Silverlight.SsrsViewer.Resources.C1_SsrsViewer.ValueIsNotSelected);
                return false;
            }

            // Set through PaperSizeIndex, so MediaSize follows the newly chosen paper.
            PageSettings.PaperSizeIndex = index;
            ClearError();
            return true;
        }
    }
}
