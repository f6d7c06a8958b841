// The member of BaseParamSection that the built version lacks (the first version's, under #if SSRS_VIEWER_A in
// BaseParamSection.cs, asks its document source for the dependent sections): OnValueChanged, which the combo and
// boolean sections call when the user has changed a value. Written from those callers and .9's UpdateParameters, which
// does the refresh for one changed section, after the UWP FlexViewer's (422).
using System.Threading.Tasks;

namespace C1.Xaml.SsrsViewer
{
    internal abstract partial class BaseParamSection
    {
        /// <summary>
        /// A value was changed in the section: when it passes the section's check it goes to the parameter, and the
        /// viewer sends the parameters to the server, which recomputes those that depend on it (their defaults and
        /// valid values), and shows them in their sections.
        /// </summary>
        internal async Task OnValueChanged()
        {
            if (_viewer != null && CheckValue())
                await _viewer.UpdateParameters(this);
        }
    }
}
