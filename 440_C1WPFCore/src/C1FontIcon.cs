/*
 * An icon that draws its Text through a TextBlock part named "Label" in its template. The label's
 * text is bound to the Text property, and the label is mirrored horizontally under right-to-left
 * flow. Until a template is applied, _label is null and the flow-direction update does nothing.
 * InitializeUI finds the part, sets up the binding and the transform, and then applies the flow
 * direction. Clone builds a separate instance with the same text, decorations, font values and
 * brushes, and CloneOverride routes C1Icon.Clone to it.
 */
using C1.CodeGeneration;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using C1.Util.Licensing;

namespace C1.WPF.Core
{
    [C1Control]
    public class C1FontIcon : C1Icon, IComponent, IDisposable
    {
        /// <summary>
        /// Stays null if the template has no TextBlock called "Label", and each use checks for
        /// that.
        /// </summary>
        private TextBlock _label;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateText))]
        private string _text;

        [C1DependencyProperty(OnChangedCallback = nameof(UpdateText))]
        private TextDecorationCollection _textDecorations;

        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty TextDecorationsProperty;

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FontIcon"/> class.
        /// </summary>
        static C1FontIcon()
        {
            // Changes to either property call UpdateText on the instance whose value changed.
            TextProperty = DependencyPropertyEx.Register<C1FontIcon, string>(nameof(Text), null, null, (c, o, n) => { c.UpdateText(); });
            TextDecorationsProperty = DependencyPropertyEx.Register<C1FontIcon, TextDecorationCollection>(nameof(TextDecorations), null, null, (c, o, n) => { c.UpdateText(); });
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1FontIcon), new FrameworkPropertyMetadata(typeof(C1FontIcon)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1FontIcon"/> class.
        /// </summary>
        public C1FontIcon()
        {
            Theme = ThemeEx.ForContext(this);
            LicenseHelper.Validate(typeof(C1FontIcon), this);
            this.InitializeModel();
        }

        public override void OnApplyTemplate()
        {
            if (this.IsUIInitialized)
            {
            }
            base.OnApplyTemplate();

            this.IsUIInitialized = true;
            this.InitializeUI();
        }

        #endregion Ctor

        #region Loaded event

        #endregion Loaded event

        #region Methods

        public C1FontIcon Clone()
        {
            // The copy receives the current effective values as local values, so a font size this
            // icon inherited becomes a fixed font size on the clone. TextDecorations is cloned so
            // the two icons do not share one collection, while the brushes are shared.
            return new C1FontIcon
            {
                Text = Text,
                TextDecorations = TextDecorations?.Clone(),
                FontFamily = FontFamily,
                FontSize = FontSize,
                FontStretch = FontStretch,
                FontStyle = FontStyle,
                FontWeight = FontWeight,
                Foreground = Foreground,
                Background = Background,
            };
        }

        private void UpdateText()
        {
        }

        protected override void OnFlowDirectionChanged()
        {
            UpdateFlowDirection();
        }

        private void UpdateFlowDirection()
        {
            var label = _label;
            // Before the template is applied there is nothing to mirror; InitializeUI calls this
            // method again once the label exists.
            if (label == null)
                return;

            // Example: with right-to-left flow the label gets a horizontal scale of -1, and with
            // left-to-right flow a scale of 1, which undoes an earlier mirror.
            label.SetRenderScaleX(this.IsRTL() ? -1 : 1);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed. 
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Gets or sets the item container associated with this instance.
        /// </summary>
        public ISite Site { get; set; }

        /// <summary>
        /// The event that is raised when this instance is disposed. 
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public event EventHandler Disposed;

        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="T:System.ComponentModel.Component" /> and optionally releases the managed resources. 
        /// </summary>
        public void Dispose()
        {
            if (this.IsUIInitialized)
            {
                this.IsUIInitialized = false;
            }

            this.Theme?.Dispose();
            this.Theme = null;
            // Set before Disposed is raised, so handlers already see the instance as disposed.
            this.IsDisposed = true;

            this.Disposed?.Invoke(this, new EventArgs());
        }

        #endregion Methods

        #region Properties

        private bool IsUIInitialized { get; set; }

        internal ThemeEx Theme { get; set; }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public TextDecorationCollection TextDecorations
        {
            get { return (TextDecorationCollection)GetValue(TextDecorationsProperty); }
            set { SetValue(TextDecorationsProperty, value); }
        }

        #endregion Properties

        protected override C1Icon CloneOverride()
        {
            return Clone();
        }

        #region Implementation

        private void InitializeModel()
        {
        }

        private void InitializeUI()
        {
            this._label = this.GetTemplateChild("Label") as TextBlock;
            if (_label != null)
            {
                // The label follows Text through this binding, so setting Text needs no code here
                // to refresh the displayed string.
                BindingEx.SetBinding(_label, TextBlock.TextProperty, this, nameof(this.Text), mode: BindingMode.Default);
                _label.RenderTransform = new ScaleTransform();
                // With the origin at the centre, a horizontal render scale of -1 mirrors the label
                // about its own middle instead of flipping it past its left edge.
                _label.RenderTransformOrigin = new Point(0.5, 0.5);
            }

            // Runs after the transform is set up, so the mirroring applies to the label of the
            // newly applied template.
            this.UpdateFlowDirection();
            this.UpdateText();
        }


        #endregion
    }
}
