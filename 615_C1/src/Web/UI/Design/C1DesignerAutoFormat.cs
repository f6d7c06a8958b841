/*
 * Supplies auto-format entries that set a visual style on controls implementing IC1ThemeSupport.
 * FillVisualStyleAutoFormatCollection first adds one entry per embedded style name the control
 * reports. It then adds one entry per subfolder of the resolved visual style path that contains a
 * styles.css file under a folder named after the control's type. Apply copies the stored style
 * name and the embedded flag onto the target control.
 */
using System.Web.UI;
using C1.Web.UI.Interfaces;
using C1.Web.UI.Utils;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.IO;

namespace C1.Web.UI.Design
{
    public class C1DesignerAutoFormat : DesignerAutoFormat
    {
        /// <summary>
        /// displayName is what the designer lists, and aVisualStyleName is the value written on
        /// Apply. The two differ for external styles, which are displayed with a suffix.
        /// </summary>
        public C1DesignerAutoFormat(object control, string displayName, string aVisualStyleName, bool aUseEmbeddedVisualStyles)
            : base(displayName)
        {
            UseEmbeddedVisualStyles = aUseEmbeddedVisualStyles;
            visualStyleName = aVisualStyleName;
            _autoFormatControl = control;
        }

        private object _autoFormatControl;
        public string visualStyleName;
        public bool UseEmbeddedVisualStyles;

        /// <summary>
        /// Does nothing unless the control captured at construction implements IC1ThemeSupport.
        /// Otherwise it writes the style name and flag to the control passed in.
        /// </summary>
        public override void Apply(Control control)
        {
            if (_autoFormatControl is IC1ThemeSupport)
            {
                var icontrol = (IC1ThemeSupport)control;

                icontrol.VisualStyle = visualStyleName;
                icontrol.UseEmbeddedVisualStyles = UseEmbeddedVisualStyles;
            }
        }

        public static void FillVisualStyleAutoFormatCollection(DesignerAutoFormatCollection autoFormats, Control webControl)
        {
            string[] embeddedStyles = null;

            if (webControl is IC1ThemeSupport)
            {
                embeddedStyles = ((IC1ThemeSupport)webControl).EmbeddedVisualStyles;
            }

            // embedded styles, hardcoded in dlls ...
            if (embeddedStyles != null)
            {
                for (int i = 0; i < embeddedStyles.Length; i++)
                {
                    autoFormats.Add(new C1DesignerAutoFormat(webControl, embeddedStyles[i], embeddedStyles[i], true));
                }
            }

            // styles of folder ../VSStyles/
            string vsStylePath = Common.ResolvePhysicalPath(webControl, 
                ((IC1ThemeSupport)webControl).VisualStylePath);
            // Trailing forward slashes are removed before the folder is checked and scanned.
            vsStylePath = vsStylePath.TrimEnd("/".ToCharArray());
            if (Directory.Exists(vsStylePath))
            {
                foreach (string dir in Directory.GetDirectories(vsStylePath))
                {
                    string styleName = Path.GetFileName(dir); // getting name of folder
                    // Example: a style folder named Blue and a control of type C1Gauge lead to a
                    // check for Blue\C1Gauge\styles.css. If it exists, the entry is shown as "Blue
                    // (external)", uses style name Blue and has embedded styles turned off.
                    string cssFilePath = dir + "\\" + webControl.GetType().Name + "\\styles.css";
                    if (File.Exists(cssFilePath))
                    {
                        autoFormats.Add(new C1DesignerAutoFormat(webControl, styleName + " (external)", styleName, false));
                    }
                }
            }
        }
    }
}
