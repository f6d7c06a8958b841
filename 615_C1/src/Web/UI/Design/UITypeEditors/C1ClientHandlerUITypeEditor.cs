/*
 * Supplies the drop-down editor for client-side event handler properties. It scans the page's
 * inline JavaScript blocks for declared function names, offers them in a list headed by a
 * localized "add new handler" entry, and returns the chosen name as the property value. Choosing
 * the first entry generates an unused name from the control ID and property name, writes an empty
 * handler function into the page, and subscribes to component changes. The first change event
 * after that unsubscribes, raises a change for the control unless Common.IsVS2008 is set, and
 * outside modal editing switches to the HTML view on the new function.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.Web.UI;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;
using Microsoft.CSharp;
using System.CodeDom.Compiler;
using C1.Web.UI.Design.Localization;
using System.Web.UI.Design;
using System.Collections;

namespace C1.Web.UI.Design.UITypeEditors
{
    public class C1ClientHandlerUITypeEditor : UITypeEditor
    {
        IWindowsFormsEditorService _editorService;
        ToolTip _toolTip;
        /// <summary>
        /// Index of the item whose text the tooltip currently shows, so mouse moves within the same
        /// item do not reset it.
        /// </summary>
        int _prevFunctionNameIndex = -1;

        string _selectedJsFunctionName;
        /// <summary>
        /// Created once in the constructor and reused for every drop-down, which is why its event
        /// handlers are attached only once.
        /// </summary>
        ListBox _listBoxJsFunctionsNames = null;

        /// <summary>
        /// Cleared before EditValue returns on most paths, so the next call falls back to
        /// context.Instance unless a subclass has set it first.
        /// </summary>
        protected System.Web.UI.Control _inspectedControl = null;
        protected ITypeDescriptorContext _context = null;
        protected IServiceProvider _provider = null;

        IComponentChangeService _componentChangeService;
        ComponentChangedEventHandler _componentChangedEventHandler;
        // the control the new handler was added for, raised as changed once the property is set
        System.Web.UI.Control _changedControl;

        public C1ClientHandlerUITypeEditor()
			: base()
		{
            _listBoxJsFunctionsNames = new ListBox();
            _listBoxJsFunctionsNames.BorderStyle = BorderStyle.None;
            _toolTip = new ToolTip();
		}

        /// <summary>
        /// Default body placed inside a generated handler; it is also passed on when the new
        /// function is selected in HTML view, so an override changes both.
        /// </summary>
        public virtual string ClientSideHandlerDefaultInnerComment
        {
            get
            {
                string ret = "";
                
                ret +="  //\r\n";
                ret += "  // Put your code here.\r\n";
                ret += "  //"; 

                return ret;
            }
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // When no control was supplied beforehand, the edited instance must itself be a Web
            // control, otherwise the value is returned unchanged.
            if (_inspectedControl == null)
            {
                _inspectedControl = context.Instance as System.Web.UI.Control;
                if (_inspectedControl == null)
                {
                    return value;
                }
            }

            string controlID = _inspectedControl.ID;

            _provider = provider;
            _context = context;

            IDesignerHost host = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
            // The control's designer is needed both to read the document's client scripts and
            // later to add the new script block.
            System.Web.UI.Design.ControlDesigner designer = (System.Web.UI.Design.ControlDesigner)host.GetDesigner(_inspectedControl);

            //add js function
            _listBoxJsFunctionsNames.Items.Clear();
            _listBoxJsFunctionsNames.Sorted = false;
            ClientScriptItemCollection scripts = VSDesignerHelperMethods.GetClientScriptsInDocument(designer);

            if (scripts == null)
                { _inspectedControl = null; return value; }

            IEnumerator enumerator = scripts.GetEnumerator();
            ClientScriptItem csi;
            string temp;
            string functionName;
            int index = 0;
            int itemBorder;
            while (enumerator.MoveNext())
            {
                csi = (ClientScriptItem)enumerator.Current;
                if (csi.Source != null && csi.Source.Length > 0)
                {// if Source is empty string, its content is embedded in page
                    continue;
                }

                // Only blocks whose type is text/javascript or whose language is javascript,
                // compared ignoring case, are scanned.
                if (!(String.Compare(csi.Type, "text/javascript", true) == 0 ||
                   String.Compare(csi.Language, "javascript", true) == 0))
                    continue;

                temp = csi.Text;

                functionName = "";
                index = 0;
                itemBorder = 0;

                // Scans for each "function" keyword; the loop stops when no further keyword is
                // found or when a keyword has no "(" after it.
                while(index >= 0 && itemBorder >= 0)
                {
                    index = temp.IndexOf("function", index);
                    if (index >= 0)
                    {
                        // A keyword inside a block or line comment, after a quote on the same
                        // statement, or after "new" on the same statement is skipped, and the
                        // search resumes one character further on.
                        if (FindInCComment(temp, index) ||
                            FindInSlashComment(temp, index) ||
                            FindInQuotes(temp, index) ||
                            FindInNestedFunction(temp, index))
                        {
                            index++;
                            continue;
                        }

                        itemBorder = temp.IndexOf("(", index);
                        if (itemBorder >= 0)
                        {
                            // The name is the trimmed text between the keyword's 8 characters and
                            // the "(": "function onResize (s)" gives "onResize", while
                            // "function(s)" gives an empty name that is not listed.
                            functionName = temp.Substring(index + 8, itemBorder - index - 8).Trim();
                            if (functionName != null && functionName.Length > 0)
                                _listBoxJsFunctionsNames.Items.Add(functionName);
                            // The next search resumes at the "(" so the same keyword is not
                            // matched again.
                            index = itemBorder;
                        }
                    }
                }
            }
            // Sorting is turned on to order the names and then off, so the localized entry
            // inserted at index 0 stays first.
            _listBoxJsFunctionsNames.Sorted = true;
            _listBoxJsFunctionsNames.Sorted = false;
            _listBoxJsFunctionsNames.Items.Insert(0, C1Localizer.GetString("Base.ClientHandlerUITypeEditor.AddNewHandler"));

            // The list box outlives each call, so attaching the handlers again on each call would
            // make them run several times per event.
            if (!_dropDownEventAdded)
            {
                _dropDownEventAdded = true;
                _listBoxJsFunctionsNames.Click += new EventHandler(ListBox_Click);
                _listBoxJsFunctionsNames.MouseMove += new MouseEventHandler(ListBox_MouseMove);
            }
            _editorService = provider.GetService(typeof(IWindowsFormsEditorService))
                as IWindowsFormsEditorService;
            if (_editorService == null)
                { _inspectedControl = null; return value; }
            
            // Blocks until the drop-down closes; ListBox_Click closes it as soon as an item is
            // clicked.
            _editorService.DropDownControl(_listBoxJsFunctionsNames);
            // Index -1 means nothing was chosen and the value is kept; an index above 0 is an
            // existing function whose name becomes the value.
            if (_listBoxJsFunctionsNames.SelectedIndex == -1)
                { _inspectedControl = null; return value; }

            if (_listBoxJsFunctionsNames.SelectedIndex > 0)
                { _inspectedControl = null; return _listBoxJsFunctionsNames.SelectedItem; }


            // Candidate names are tried in order: for ID "Button1" and property "OnClick",
            // "Button1_OnClick", then "Button1_OnClick1", "Button1_OnClick2" and so on, until one
            // is not already in the list.
            int index2 = 1;
            _selectedJsFunctionName = controlID+"_"+context.PropertyDescriptor.Name;
            while (_selectedJsFunctionName.Length > 0 && _listBoxJsFunctionsNames.Items.Contains(_selectedJsFunctionName))
            {
                _selectedJsFunctionName = controlID + "_" + context.PropertyDescriptor.Name+ index2;
                index2++;
            }

            if (_selectedJsFunctionName.Length == 0)
                return "";

            string functionArgsValue = "";
            // Arguments come from the property's ClientSideHandlerArgsAttribute; without it the
            // generated function has an empty parameter list.
            ClientSideHandlerArgsAttribute attrArgs = (ClientSideHandlerArgsAttribute)context.PropertyDescriptor.Attributes[typeof(ClientSideHandlerArgsAttribute)];
            if (attrArgs != null)
            {
                functionArgsValue = attrArgs.Arguments;
            }
            string body = "function "+this._selectedJsFunctionName+ "("+functionArgsValue+"){\n" + this.ClientSideHandlerDefaultInnerComment + "\n};\n";
            VSDesignerHelperMethods.AddScriptBlockToDocument(designer, body);

            // The handler is attached after the script block is added, so the first component
            // change after this call runs the follow-up in
            // _componentChangeService_ComponentChanged.
            _componentChangeService = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            _componentChangedEventHandler = new ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
            _changedControl = _inspectedControl;
            _componentChangeService.ComponentChanged += _componentChangedEventHandler;

            _inspectedControl = null;
            return _selectedJsFunctionName;
        }

        void _componentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {
            // The null check makes the follow-up run once, since both fields are cleared at its
            // end.
            if (_componentChangedEventHandler != null)
            {
                _componentChangeService.ComponentChanged -= _componentChangedEventHandler;

                if (!C1.Web.Wijmo.Controls.Design.Utils.Common.IsVS2008)
                {
                    _componentChangeService.OnComponentChanged(_changedControl, (System.ComponentModel.MemberDescriptor)null, null, null);
                }
                if (!C1BaseItemEditorForm.isInModalMode)
                {
                    VSDesignerHelperMethods.SwitchToHtmlViewAndSelectFunction(_provider, _selectedJsFunctionName, ClientSideHandlerDefaultInnerComment);
                }
                _componentChangeService = null;
                _componentChangedEventHandler = null;
            }
        }

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // A drop-down is offered only when a property descriptor is available, because
            // EditValue uses its name and attributes.
            if (context != null && context.PropertyDescriptor != null)
            {
                return UITypeEditorEditStyle.DropDown;
            }
            return UITypeEditorEditStyle.None;
        }

        private bool FindInCComment(string text, int index)
        {
            return text.LastIndexOf("*/", index) < text.LastIndexOf("/*", index);
        }

        private bool FindInNestedFunction(string text, int index)
        {
            int staticBorder = text.LastIndexOf("\n", index);
            int staticBorder2 = text.LastIndexOf(";", index);
            // The keyword counts as non-declaring when "new" occurs after the last newline or
            // semicolon before it, as in "x = new function() {...}".
            return Math.Max(staticBorder, staticBorder2) < text.LastIndexOf("new", index);
        }

        private bool FindInQuotes(string text, int index)
        {
            int index1 = text.LastIndexOf('"', index);
            int index2 = text.LastIndexOf("'", index);
            int staticBorder = text.LastIndexOf("\n", index);
            int staticBorder2 = text.LastIndexOf(";", index);
            // Any double or single quote after the last newline or semicolon before the keyword
            // counts as being inside a string, without checking whether the quote was closed.
            return Math.Max(staticBorder, staticBorder2) < Math.Max(index1, index2);
        }

        private bool FindInSlashComment(string text, int index)
        {
            // The keyword is inside a line comment when a "//" follows the last newline before it.
            return text.LastIndexOf("\n", index) < text.LastIndexOf("//", index);
        }

        private bool _dropDownEventAdded = false;

        private void ListBox_Click(object sender, EventArgs e)
        {
            _editorService.CloseDropDown();
        }
        private void ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            // The tooltip is set to the full text of the item under the pointer, and only when the
            // pointer moves onto a different item.
            int index = _listBoxJsFunctionsNames.IndexFromPoint(new System.Drawing.Point(e.X, e.Y));
            if (index >= 0)
            {
                if (index == _prevFunctionNameIndex)
                    return;
                _prevFunctionNameIndex = index;
                _toolTip.SetToolTip(_listBoxJsFunctionsNames, _listBoxJsFunctionsNames.Items[index].ToString());
            }
        }

    }
}
