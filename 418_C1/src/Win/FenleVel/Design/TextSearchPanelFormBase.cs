using System.Windows.Forms;
using System.ComponentModel.Design;

using C1.Win.FenleVel;

namespace C1.Win.FenleVel.Design
{
    using SmartAssembly.Attributes;
    [DoNotObfuscateTypeAttribute]
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]

	internal class TextSearchPanelFormBase : DropDownFormBase
    {
        /// <summary>
        /// Returns the designer's control only if it is a FenleVelTextSearchPanel; any other type,
        /// or an exception while reading it, gives null.
        /// </summary>
        public override Control Control
        {
            get
            {
                try
                {
                    return Designer.Control as FenleVelTextSearchPanel;
                }
                catch
                {
                    return null;
                }
            }
        }
    }
}
