/*
 * Base for dialog controls whose markup is an embedded resource. CreateChildControls reads the
 * resource named by UserControlFileName, decodes it as UTF-8 and parses it into child controls.
 * FindControlRecursive forces that parsing first, so subclasses can look up parsed controls during
 * OnInit.
 */
using System;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.IO;
using System.Reflection;

namespace C1.Web.UI.Controls.NormeRel.DialogControls
{
    [ToolboxItem(false)]
    public abstract class UserControlBase : WebControl
    {
        public virtual string UserControlFileName
        {
            get
            {
                return "";
            }
        }

        protected override void CreateChildControls()
        {
            base.CreateChildControls();

            Control  control = Page.ParseControl(GetEditorDialogsContent(UserControlFileName));

            Controls.Add(control);
        }

        private string GetEditorDialogsContent(string userControlFileName)
        {
            Assembly assembly = Assembly.GetExecutingAssembly();
            Encoding encoding = Encoding.UTF8;
            // The resource name is the fixed namespace prefix plus the file name, so the .ascx
            // must be embedded under that exact name.
            using (Stream resStream = assembly.GetManifestResourceStream("C1.Web.UI.Controls.NormeRel.Resources.EditorDialogs." + userControlFileName))
            {
                byte[] buffer = new byte[resStream.Length];
                resStream.Read(buffer, 0, (int)resStream.Length);
                return encoding.GetString(buffer);
            }
        }

        private Control FindControlRecursiveInt(Control parent, string id)
        {
            // Searches the parent's naming scope first, then each child depth-first in order, and
            // returns the first match or null.
            Control result = parent.FindControl(id);
            int childIndex = 0;
            while ((result == null) && (childIndex < parent.Controls.Count))
            {
                result = FindControlRecursiveInt(parent.Controls[childIndex++], id);
            }

            return result;
        }

        public Control FindControlRecursive(string id)
        {
            EnsureChildControls();
            return FindControlRecursiveInt(this, id);
        }
    }
}
