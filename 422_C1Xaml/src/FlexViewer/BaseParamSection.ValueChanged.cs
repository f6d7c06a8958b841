// The member of BaseParamSection (a partial class in BaseParamSection.cs) that the part lacks: OnValueChanged, which
// the boolean and combo sections call when the user has changed a value. Written from those callers and the
// parameters view's UpdateParameters, after the Windows Forms viewer's BaseParamSection.OnValueChanged (268).
namespace C1.Xaml.FlexViewer
{
    internal abstract partial class BaseParamSection
    {
        /// <summary>
        /// A value was changed in the section: when it passes the section's check, the other sections of the view are
        /// checked again against it (a section's allowed values or errors may depend on another's).
        /// </summary>
        internal void OnValueChanged()
        {
            if (_pView != null && CheckValue())
            {
                _pView.UpdateParameters(this);
            }
        }
    }
}
