/*
 * Lets the host plug callbacks into the editor through internal delegate fields, and gives the
 * editor wrapper methods that call them. Each wrapper checks its field for null first and falls
 * back when nothing is attached. Title, UTF-8 conversion, XHTML type and paragraph element list
 * return the caller's default. The three path getters return the executable's directory, the file
 * name is null, the message box answers Cancel and SetDirty does nothing. Each call reads the
 * field's current value, so callbacks can be assigned or cleared at any time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.Xhtml
{
    internal class EditorSink
    {
        internal delegate string GetStringDelegate();

        public string GetDocumentTitle(string defaultValue)
        {
            if (GetDocumentTitleCB == null)
                return defaultValue;
            return GetDocumentTitleCB();
        }

        /// <summary>
        /// With no callback the executable's folder is returned; for C:\App\Editor.exe that is
        /// C:\App. GetProjectPath and GetMediaPath use the same fallback.
        /// </summary>
        public string GetDocPath()
        {
            if (GetDocPathCB == null)
                return System.IO.Path.GetDirectoryName(
                   System.Windows.Forms.Application.ExecutablePath);
            return GetDocPathCB();
        }

        public string GetProjectPath()
        {
            if (GetProjectPathCB == null)
                return System.IO.Path.GetDirectoryName(
                   System.Windows.Forms.Application.ExecutablePath);
            return GetProjectPathCB();
        }

        public string GetMediaPath()
        {
            if (GetMediaPathCB == null)
                return System.IO.Path.GetDirectoryName(
                   System.Windows.Forms.Application.ExecutablePath);
            return GetMediaPathCB();
        }

        /// <summary>
        /// Unlike the path getters, no default is derived here: callers get null when no host
        /// callback is attached.
        /// </summary>
        public string GetFileName()
        {
            if (GetFileNameCB == null)
                return null;
            return GetFileNameCB();
        }

        internal delegate bool GetBoolDelegate();

        public bool GetConvertToUTF8(bool defaultValue)
        {
            if (GetConvertToUTF8CB == null)
                return defaultValue;
            return GetConvertToUTF8CB();
        }

        internal delegate C1.Win.Xhtml.XhtmlType XhtmlTypeDelegate();

        public C1.Win.Xhtml.XhtmlType GetXhtmlType(C1.Win.Xhtml.XhtmlType defaultValue)
        {
            if (GetXhtmlTypeCB == null)
                return defaultValue;
            return GetXhtmlTypeCB();
        }

        internal delegate DialogResult ShowMessageBoxDelegate(string text,
			MessageBoxButtons buttons, 
			MessageBoxIcon icon);

        /// <summary>
        /// Without a callback no box is shown and Cancel comes back, so callers see the question as
        /// declined.
        /// </summary>
        public DialogResult ShowMessageBox(string text, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            if (ShowMessageBoxCB == null)
                return DialogResult.Cancel;
            return ShowMessageBoxCB(text, buttons, icon);
        }

        internal delegate void SetDirtyDelegate(bool dirty);

        public void SetDirty(bool dirty)
        {
            if (SetDirtyCB != null)
                SetDirtyCB(dirty);
        }

        internal delegate List<String> GetStringListDelegate();
        public List<String> GetParagraphElements(List<String> defaultValue)
        {
            if (GetParagraphElementsCB == null)
                return defaultValue;
            return GetParagraphElementsCB();
        }

        internal GetStringDelegate GetDocumentTitleCB;
        internal GetStringDelegate GetDocPathCB;
        internal GetStringDelegate GetProjectPathCB;
        internal GetStringDelegate GetMediaPathCB;
        internal GetStringDelegate GetFileNameCB;
        internal GetBoolDelegate GetConvertToUTF8CB;
        internal XhtmlTypeDelegate GetXhtmlTypeCB;
        internal ShowMessageBoxDelegate ShowMessageBoxCB;
        internal SetDirtyDelegate SetDirtyCB;
        internal GetStringListDelegate GetParagraphElementsCB;
    }
}
