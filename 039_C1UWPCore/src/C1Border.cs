/*
 * A control that hosts one FrameworkElement inside the Border named "Root" in its template.
 * Content can be set before or after the template is applied. OnApplyTemplate attaches any content
 * already held, and the setter moves content in and out of the border once it exists.
 */
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;

namespace C1.UWP.Core
{
    public class C1Border : Control
    {
        FrameworkElement _content;
        Border _border;

        public C1Border()
        {
            Initialize();
        }

        private void Initialize()
        {
            DefaultStyleKey = typeof(C1Border);
            IsTabStop = false;
        }

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            InitializeUI();
        }

        private void InitializeUI()
        {
            // If the template has no Border named Root, the content is only kept in the field.
            _border = GetTemplateChild("Root") as Border;
            if (_border != null && _content != null)
            {
                _border.Child = _content;
            }
        }

        #region public

        public FrameworkElement Content
        {
            get
            {
                return _content;
            }
            internal set
            {
                // Setting the same instance does nothing. Setting null clears the border's child.
                if (_content != value)
                {
                    if (_border != null && _content != null)
                    {
                        _border.Child = null;
                    }
                    _content = value;
                    if (_border != null && _content != null)
                    {
                        _border.Child = _content;
                    }
                }
            }
        }
        #endregion
    }
}
