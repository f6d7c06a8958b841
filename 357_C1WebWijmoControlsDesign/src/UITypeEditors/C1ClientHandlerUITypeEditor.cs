using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Web.UI;
using System.ComponentModel.Design;
using System.Web.UI.Design;
using C1.Web.Wijmo.Controls.Design.Localization;
using EnvDTE;
using Microsoft.Win32;
using C1.Web.Wijmo.Controls.Design.Utils;
using C1.Web.Wijmo.Controls;

namespace C1.Web.Wijmo.Controls.Design.UITypeEditors
{
	/// <summary>
	/// This editor is used by the extenders.
	/// </summary>
	public class C1ClientHandlerUITypeEditor : UITypeEditor
	{
		#region Visual Studio version detection

		/// <summary>
		/// Only a positive answer is cached. Once the devenv.exe file version starts with "9",
		/// later calls skip the check, but a false result is checked again on every call.
		/// </summary>
		public static bool IsVS2008
		{
			get
			{
				if (!isVs2008)
				{
					// Any failure reading the version (missing file, no version) is swallowed and
					// counts as false.
					string name = AppDomain.CurrentDomain.BaseDirectory + "devenv.exe";
					try
					{
						if (System.Diagnostics.FileVersionInfo.GetVersionInfo(name).FileVersion.StartsWith("9"))
						{
							isVs2008 = true;
						}
					}
					catch
					{
					}
				}
				return isVs2008;
			}
		}

		/// <summary>
		/// Same caching rule as IsVS2008, with the prefix "10".
		/// </summary>
		public static bool IsVS2010
		{
			get
			{
				if (!isVs2010)
				{
					string name = AppDomain.CurrentDomain.BaseDirectory + "devenv.exe";
					try
					{
						if (System.Diagnostics.FileVersionInfo.GetVersionInfo(name).FileVersion.StartsWith("10"))
						{
							isVs2010 = true;
						}
					}
					catch
					{
					}
				}
				return isVs2010;
			}
		}
		#endregion

		#region fields

		private IWindowsFormsEditorService _editorService;
		private string _selectedJsFunctionName;
		private ListBox _listBoxJsFunctionsNames;
		private ToolTip _toolTip;
		/// <summary>
		/// -1 means no item has had a tooltip yet.
		/// </summary>
		private int _prevFunctionNameIndex = -1;

		/// <summary>
		/// Control which this UiTypeEditor works for
		/// </summary>
		protected System.Web.UI.Control _inspectedControl;

		protected ITypeDescriptorContext _context;
		protected IServiceProvider _provider;

        private IComponentChangeService _componentChangeService = null;
        private ComponentChangedEventHandler _componentChangedEventHandler = null;
        private System.Web.UI.Control _changedControl = null;

		#endregion

		/// <summary>
		/// init
		/// </summary>
		public C1ClientHandlerUITypeEditor()
		{
			_listBoxJsFunctionsNames = new ListBox();
			_listBoxJsFunctionsNames.BorderStyle = BorderStyle.None;
			_toolTip = new ToolTip();
		}

		#region override

		/// <summary>
		/// Gets the comment placed inside a newly generated client-side handler.
		/// </summary>
		public virtual string ClientSideHandlerDefaultInnerComment
		{
			get
			{
				// This text is also passed on to locate the new function after switching views, so
				// an override changes both the stub and that lookup.
				return "" + 
					"  //\r\n" + 
					"  // Put your code here.\r\n" +
					"  //";
			}
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
            // get the current object and cast it to the appropriate type
            // locate all javascript functions and display them in the drop down list
            System.Web.UI.Control inspectedControl = _inspectedControl ?? context.Instance as System.Web.UI.Control;
            _inspectedControl = null;
            if (inspectedControl == null)
            {
                return value;
            }
            string controlId = inspectedControl.ID;

			_provider = provider;
			_context = context;

			IDesignerHost host = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;

			// locate the control designer and get the list of client scripts
            System.Web.UI.Design.ControlDesigner designer = (System.Web.UI.Design.ControlDesigner)host.GetDesigner(inspectedControl);

			this._listBoxJsFunctionsNames.Items.Clear();
			this._listBoxJsFunctionsNames.Sorted = false;

			// A null collection means the document has no scripts, and the value is returned
			// unchanged.
			ClientScriptItemCollection clientScripts = Utils.VSDesignerHelperMethods.GetClientScriptsInDocument(designer);

			// if there is nothing (i.e. we are editing a C1Clock which does not have scripts at all)
			if (clientScripts == null)
			{
				return value;
			}

			// examine client scripts and add function names to the drop-down list
			IEnumerator clientScriptsEnumerator = clientScripts.GetEnumerator();
			while (clientScriptsEnumerator.MoveNext())
			{
				ClientScriptItem clientScript = (ClientScriptItem)clientScriptsEnumerator.Current;
				// Scripts with a src are external and skipped. Only inline blocks marked as
				// JavaScript by type or language are scanned.
				if (clientScript.Source != null && clientScript.Source.Length > 0)
				{
					continue;
				}

				if (string.Compare(clientScript.Type, "text/javascript", true) != 0 &&
						string.Compare(clientScript.Language, "javascript", true) != 0)
				{
					continue;
				}

                string scriptText = clientScript.Text;
                
                string functionName = "";
                int index = 0;
				int parenIndex = 0;
				// Example: in "function foo (a)", index + 8 skips the keyword, and the text up to
				// "(" trims to "foo". An anonymous "function(" gives an empty name and is not
				// listed.
				while (index >= 0 && parenIndex >= 0)
				{
					index = scriptText.IndexOf("function", index);
					if (index < 0)
					{
						break;
					}

					// to skip ones in comments and quoted strings just increase the index and continue
					if (FindInCComment(scriptText, index) || FindInSlashComment(scriptText, index) ||
							FindInQuotes(scriptText, index) || FindInNestedFunction(scriptText, index))
					{
						// Stepping one character past the match lets the next IndexOf find a later
						// occurrence.
						index++;
						continue;
					}

					// search for the next parenthesis
					parenIndex = scriptText.IndexOf("(", index);
					if (parenIndex < 0)
					{
						break;
					}

					functionName = scriptText.Substring(index + 8, parenIndex - index - 8).Trim();
					if (functionName != null && functionName.Length > 0)
					{
						this._listBoxJsFunctionsNames.Items.Add(functionName);
					}
					// Resuming at the parenthesis keeps the same keyword from matching again.
					index = parenIndex;
				}
			}

			// Toggling Sorted on sorts the names once. Turning it off again lets the following
			// Insert put the add-new entry at index 0.
			this._listBoxJsFunctionsNames.Sorted = true;
			this._listBoxJsFunctionsNames.Sorted = false;
			// add the option to create new function
			this._listBoxJsFunctionsNames.Items.Insert(0, C1Localizer.GetString("Base.ClientHandlerUITypeEditor.AddNewHandler"));
            // make sure there is an event handler to handle clicking an item in the drop-down.

            #region ** drop Event
            if (!_dropDownEventAdded)
            {
                _dropDownEventAdded = true;
                this._listBoxJsFunctionsNames.Click += new EventHandler(ListBox_Click);
                this._listBoxJsFunctionsNames.MouseMove += new MouseEventHandler(ListBox_MouseMove);
            }

            #endregion


			// use an IWindowsFormsEditorService to display a
			// drop-down UI in the Properties window.
			_editorService = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

			if (_editorService == null)
			{
				return value;
			}

			this._editorService.DropDownControl(this._listBoxJsFunctionsNames);

			// -1 means the drop-down closed without a choice, and the value stays as it was.
			if (this._listBoxJsFunctionsNames.SelectedIndex == -1)
			{
				return value;
			}

			// the first element in the drop-down is the option to create new function
			// hence the value of 1
			// user selects a client-side function from the drop-down list
			// return the selected function name.
			if (this._listBoxJsFunctionsNames.SelectedIndex > 0)
			{
				return this._listBoxJsFunctionsNames.SelectedItem;
			}

			// otherwise the index is 0, 
			// meaning that the use selected the first option: add new client function
			// if the user selected to add a starting point for the function,
			// we need to insert a default function into the page in the document and display
			// an indicator in the Properties window.

			// the default function name is controlname_eventname
			int functionIndex = 1;
			// Example: control "Input1" with property "OnClientClick" gives
			// "Input1_OnClientClick". If that name is listed, it tries "Input1_OnClientClick1",
			// then "...2", until the name is unused.
			this._selectedJsFunctionName = controlId + "_" + context.PropertyDescriptor.Name;
			while (this._selectedJsFunctionName.Length > 0
				&& this._listBoxJsFunctionsNames.Items.Contains(this._selectedJsFunctionName))
			{
				this._selectedJsFunctionName = controlId + "_" + context.PropertyDescriptor.Name + functionIndex;
				functionIndex++;
			}

			if (this._selectedJsFunctionName.Length == 0)
			{
				return String.Empty;
			}
			//
			// add the client function to the page and display its name
			//
			string widgetArgs = "";
			// The attribute's Arguments become the stub's parameter list. Without the attribute
			// the stub takes no parameters.
			WidgetEventAttribute widgetEvent = context.PropertyDescriptor.Attributes[typeof(WidgetEventAttribute)] as WidgetEventAttribute;
			if (widgetEvent != null)
			{
				widgetArgs = widgetEvent.Arguments;
			}

			// Example: "function Input1_OnClientClick(e){\n" + the inner comment + "\n};\n".
			string astrScriptToAdd = "function " + this._selectedJsFunctionName + "(" + widgetArgs + "){\n" +
					this.ClientSideHandlerDefaultInnerComment +
					"\n};\n";

			C1.Web.Wijmo.Controls.Design.Utils.VSDesignerHelperMethods.AddScriptBlockToDocument(designer, astrScriptToAdd);

            // ensure that designer catches our change so it could generate the wijmo widget initialization
            _componentChangeService = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
            _componentChangedEventHandler = new ComponentChangedEventHandler(_componentChangeService_ComponentChanged);
            // Keeps the edited control for the change handler.
            _changedControl = inspectedControl;
            _componentChangeService.ComponentChanged += _componentChangedEventHandler;

            return _selectedJsFunctionName;
		}

        private void _componentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
        {

            // The null check makes the handler one-shot: both fields are cleared at the end.
            if (_componentChangedEventHandler != null)
            {
                _componentChangeService.ComponentChanged -= _componentChangedEventHandler;
                //It isn't good idea doing it for VS2008, because, it is solved through that it is necessary to duplicate some name
                //need for calculate selected procedure (in the `SwitchToHtmlViewAndSelectFunction` method)
                if (!IsVS2008)
                {
                    _componentChangeService.OnComponentChanged(_changedControl, null, null, null);
                }

				// to supress the action in the method C1BaseItemEditorForm.ComponentChanged(..) in the cases when invoke via wijInputDateBaseItemEditorForm
				// with dialog
				if (!C1BaseItemEditorForm.isInModalMode)
                C1.Web.Wijmo.Controls.Design.Utils.VSDesignerHelperMethods.SwitchToHtmlViewAndSelectFunction(_provider, _selectedJsFunctionName, ClientSideHandlerDefaultInnerComment);

                _componentChangeService = null;
                _componentChangedEventHandler = null;
            }
        }// change event handler

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// The drop-down is offered only when a property descriptor exists, because EditValue
			// uses its name to build the handler name.
			return (context != null && context.PropertyDescriptor != null) ?
					UITypeEditorEditStyle.DropDown : UITypeEditorEditStyle.None;
		}
		#endregion

		#region script searching helper functions

		private bool FindInCComment(string text, int index)
		{
			return text.LastIndexOf("*/", index) < text.LastIndexOf("/*", index);
		}

		/// <summary>
		/// Treated as nested when "new" appears after the last line break or semicolon, for example
		/// "x = new function(".
		/// </summary>
		private bool FindInNestedFunction(string text, int index)
		{
			int lastNewLine = text.LastIndexOf("\n", index);
			int lastSemicolon = text.LastIndexOf(";", index);
			int lastEnd = (lastNewLine > lastSemicolon) ? lastNewLine : lastSemicolon;
			return lastEnd < text.LastIndexOf("new", index);
		}

		/// <summary>
		/// Treated as quoted whenever a quote character appears after the last line break or
		/// semicolon. Whether the quotes are paired is not checked.
		/// </summary>
		private bool FindInQuotes(string text, int index)
		{
			int lastQuote1 = text.LastIndexOf('\"', index);
			int lastQuote2 = text.LastIndexOf("'", index);
			int lastNewLine = text.LastIndexOf("\n", index);
			int lastSemicolon = text.LastIndexOf(";", index);
			int lastEnd = (lastNewLine > lastSemicolon) ? lastNewLine : lastSemicolon;
			return lastEnd < ((lastQuote1 > lastQuote2) ? lastQuote1 : lastQuote2);
		}

		/// <summary>
		/// Treated as commented when "//" appears after the last line break.
		/// </summary>
		private bool FindInSlashComment(string text, int index)
		{
			return text.LastIndexOf("\n", index) < text.LastIndexOf("//", index);
		}
		#endregion

		#region event handling

		private void ListBox_Click(object sender, EventArgs e)
		{
			// user clicked on an item in the drop down list - close it.
			this._editorService.CloseDropDown();
		}

		private void ListBox_MouseMove(object sender, MouseEventArgs e)
		{
			// when the user hovers over an item in the drop-down, display a tooltip with its name
			Point point = new Point(e.X, e.Y);
			int i = this._listBoxJsFunctionsNames.IndexFromPoint(point);
			if (i < 0)
			{
				return;
			}

			// The tooltip is reset only when the hovered item changes, not on every mouse move.
			if (i == this._prevFunctionNameIndex)
			{
				return;
			}

			this._prevFunctionNameIndex = i;
			this._toolTip.SetToolTip(this._listBoxJsFunctionsNames, this._listBoxJsFunctionsNames.Items[i].ToString());
		}

		#endregion

		private bool _dropDownEventAdded;
        private static bool isVs2008;
        private static bool isVs2010;
	}
}
