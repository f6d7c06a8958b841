/*
 * A drop-down tool that edits a four-sided Thickness of the selected text, with derived classes
 * choosing which range property to use through GetValue and SetValue. A nested ViewModel holds
 * Left, Top, Right and Bottom as separate doubles and is placed as the tool's Content. An edit to
 * any side calls back into OnThicknessChanged, which rebuilds the Thickness and writes it to every
 * exact edit range of the selection. Update goes the other way: it loads the selection's value
 * into the ViewModel and the Thickness property while the _ignore flag keeps those writes from
 * being applied back.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.WPF.RichTextBox.Documents;

namespace C1.WPF.RichTextBox.Ribbon
{
    /// <summary>
    /// Wraps and abstract class represents <see cref="C1ThicknessTool" /> instances within a ribbon.
    /// </summary>
    public abstract class C1ThicknessTool : C1.WPF.Ribbon.C1DropDownTool, IUpdateableTool
    {
        /// <summary>
        /// Identifies the <see cref="C1ThicknessTool.Thickness" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty ThicknessProperty = DependencyProperty.Register("Thickness", typeof(Thickness), typeof(C1ThicknessTool),
            new PropertyMetadata(new PropertyChangedCallback((d, args) =>
            {
                // Mirrors a new Thickness into the four ViewModel sides. Each side that actually
                // changes fires the ViewModel callback, so with an editor attached and _ignore
                // unset, the selection is rewritten once per changed side.
                var item = (C1ThicknessTool)d;
                try
                {
                    Thickness newValue = (Thickness)args.NewValue;
                    item._proxy.SetValue(ViewModel.LeftProperty, newValue.Left);
                    item._proxy.SetValue(ViewModel.TopProperty, newValue.Top);
                    item._proxy.SetValue(ViewModel.RightProperty, newValue.Right);
                    item._proxy.SetValue(ViewModel.BottomProperty, newValue.Bottom);
                }
                catch
                {
                    item._proxy.SetValue(ViewModel.LeftProperty, 0);
                    item._proxy.SetValue(ViewModel.TopProperty, 0);
                    item._proxy.SetValue(ViewModel.RightProperty, 0);
                    item._proxy.SetValue(ViewModel.BottomProperty, 0);
                }
            })));

        /// <summary>
        /// Per-side holder in which every side defaults to 0.0 and shares OnValueChanged, which
        /// forwards to the owning tool.
        /// </summary>
        internal class ViewModel : DependencyObject
        {
            private C1ThicknessTool _tool;

            internal static readonly DependencyProperty LeftProperty = DependencyProperty.Register("Left", typeof(double), typeof(ViewModel),
                new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));
            internal static readonly DependencyProperty TopProperty = DependencyProperty.Register("Top", typeof(double), typeof(ViewModel),
                new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));
            internal static readonly DependencyProperty RightProperty = DependencyProperty.Register("Right", typeof(double), typeof(ViewModel),
                new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));
            internal static readonly DependencyProperty BottomProperty = DependencyProperty.Register("Bottom", typeof(double), typeof(ViewModel),
                new PropertyMetadata(0.0, new PropertyChangedCallback(OnValueChanged)));

            internal ViewModel(C1ThicknessTool tool)
            {
                _tool = tool;
            }

            private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                ((ViewModel)d)._tool.OnThicknessChanged();
            }
        }

        /// <summary>
        /// Created in the constructor and shown as the tool's Content after the template is
        /// applied.
        /// </summary>
        private ViewModel _proxy;
        /// <summary>
        /// True only while Update copies the selection into the tool, so OnThicknessChanged does
        /// not write that same value back to the document.
        /// </summary>
        private bool _ignore;

        protected abstract void SetValue(C1TextRange range, Thickness value);

        protected abstract Thickness GetValue(C1TextRange range);

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThicknessTool" /> class.
        /// </summary>
        public C1ThicknessTool()
        {
            _proxy = new ViewModel(this);
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />.
        /// In simplest terms, this means the method is called just before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            Content = _proxy;
        }

        /// <summary>
        /// Example: if the selection's value is (2,4,2,4), the four sides and Thickness take those
        /// numbers and no range is modified.
        /// </summary>
        public void Update()
        {
            _ignore = true;
            Thickness val = GetValue(RichTextBox.Selection);
            _proxy.SetValue(ViewModel.LeftProperty, val.Left);
            _proxy.SetValue(ViewModel.TopProperty, val.Top);
            _proxy.SetValue(ViewModel.RightProperty, val.Right);
            _proxy.SetValue(ViewModel.BottomProperty, val.Bottom);
            Thickness = val;
            _ignore = false;
        }

        private void OnThicknessChanged()
        {
            if (RichTextBox != null && !_ignore)
            {
                // All per-range writes share one history group for the duration of the using
                // block.
                using (new DocumentHistoryGroup(RichTextBox.DocumentHistory))
                {
                    try
                    {
                        // Example: sides Left 1, Top 2, Right 3 and Bottom 4 give
                        // Thickness(1,2,3,4), which is stored and then set on each range. Any
                        // exception here is swallowed, so ranges already written keep the new
                        // value.
                        Thickness val = new Thickness((double)_proxy.GetValue(ViewModel.LeftProperty), (double)_proxy.GetValue(ViewModel.TopProperty), (double)_proxy.GetValue(ViewModel.RightProperty), (double)_proxy.GetValue(ViewModel.BottomProperty));
                        Thickness = val;
                        foreach (C1TextRange one in RichTextBox.Selection.ExactEditRanges)
                        {
                            SetValue(one, val);
                        }
                    }
                    catch { }
                }
            }
        }

        /// <summary>
        /// Gets the associated <see cref="C1RichTextBox" />.
        /// </summary>
        public C1RichTextBox RichTextBox
        {
            // Reads the editor from the RichTextBoxTool attached property on this tool, and it is
            // null until that property is assigned.
            get { return (C1RichTextBox)GetValue(RichTextBoxTool.RichTextBoxProperty); }
        }

        /// <summary>
        /// Gets or sets the thickness value of this tool.
        /// </summary>
        public Thickness Thickness
        {
            get { return (Thickness)GetValue(ThicknessProperty); }
            set { SetValue(ThicknessProperty, value); }
        }
    }
}
