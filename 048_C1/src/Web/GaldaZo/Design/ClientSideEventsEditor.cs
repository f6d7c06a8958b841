/*
 * Supplies a drop-down editor for client-side event properties at design time. EditValue collects
 * function names from the page's inline JavaScript through DesignerWorker.GetScriptNodes and lists
 * them under an "Add New Client Side Handler" entry. It returns the chosen name, or writes a
 * uniquely named stub function into the page with AddScriptBlockToDocument. For a new stub it
 * creates a DesignerHostListener, which calls SwitchToHtmlView on the next component change so the
 * IDE shows the source with the stub selected. ScriptNodeCollection and ScriptNode carry the text,
 * type, language and source of the page's ClientScriptItem objects.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Web.GaldaZo.Common;

namespace C1.Web.GaldaZo.Design
{
	internal class ClientEventPropertyEditor : UITypeEditor
	{
		/// <summary>
		/// Placeholder body for new handlers; SwitchToHtmlView also searches for this exact text to
		/// select it in the source view.
		/// </summary>
		private string comment;
		private ITypeDescriptorContext context;		
		private DesignerHostListener designerHostListener;
		private IWindowsFormsEditorService edSvc; 
		private string slectedFunctionName;
		private ListBox lbFunctionNames;
        private IServiceProvider provider;
		private ToolTip tt;
		private string _ControlID;

		/// <summary>
		/// Constructor
		/// </summary>
		public ClientEventPropertyEditor()
		{
			comment =  "// Put you code here. Quick Examples:";
			comment += " aC1Edit.set_Text(\"12345\");";
            comment += " aC1Edit.get_Text(); aC1Edit.get_TextWithLiterals();";
			comment += "// --see documentation for more examples";

			lbFunctionNames = new ListBox();
			lbFunctionNames.BorderStyle = System.Windows.Forms.BorderStyle.None;
			tt = new ToolTip();
		}

		/// <summary>
		/// Returns value unchanged when there is no worker, script collection or editor service, or
		/// when the drop-down closes with nothing selected.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider  provider, object value)
		{
			this.provider = provider;
			this.context = context;
			
            DesignerWorker designerWorker = null;									
            IDesignerHost host = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;
			C1WebInputDesigner designer = (C1WebInputDesigner) host.GetDesigner((IComponent)context.Instance);

			designerWorker = DesignerWorker.GetDesignerWorker( designer, null);
			if (designerWorker == null)
			{
				return value;
			}

			_ControlID = designer.ID;	
			
			IC1GetClientSideEvents iGetClientSideEvents = null;
			
			lbFunctionNames.Items.Clear();
			lbFunctionNames.Sorted = false;
			ScriptNodeCollection nodes = designerWorker.GetScriptNodes();
            ScriptNode docScript = null;
			if (nodes == null)
			{
				return value;
			}
			else
			{
				int i;
				ScriptNode node;
				string scriptText;
				string functionName;
				int functionStart;
				int functionEnd;
				for ( i = 0; i < nodes.Count; i++ )
				{
					node = nodes[i];
					// Only inline scripts are scanned: items with a source are skipped, and either
					// the type or the language must name JavaScript, compared without regard to
					// case.
					if ( !node.IsImportNode )
					{
						if( string.Compare(node.Type, "text/javascript", true)==0 || string.Compare(node.Language, "javascript", true)==0 )
						{
							if (docScript == null)
							{
								docScript = node;
							}
							
							scriptText = node.Text;
							functionName = "";
							functionStart = 0;
							functionEnd = 0;			
							while( true )
							{
								functionStart = scriptText.IndexOf( "function", functionStart );
								if ( functionStart<0 )
								{
									break;
								}
								// A hit judged to lie in a block comment, a line comment, quotes
								// or a "new" expression is skipped by advancing one character.
								if( FindInCComment(scriptText, functionStart) || FindInSlashComment(scriptText, functionStart) || FindInQuotes(scriptText, functionStart) || FindInNestedFunction(scriptText, functionStart) )
								{
									functionStart++;									
									continue;
								}
								functionEnd = scriptText.IndexOf("(", functionStart);										
								if ( functionEnd<0 )
								{
									break;
								}
								// 8 is the length of "function", so "function  onKey (e)" gives
								// "onKey". An anonymous "function(" gives an empty name, which is
								// not listed, and the search resumes at the "(".
								functionName = scriptText.Substring( functionStart+8,functionEnd-functionStart-8 ).Trim();
								if ( functionName!=null && functionName.Length>0)
								{
									lbFunctionNames.Items.Add(functionName);
								}
								functionStart = functionEnd;							
							}
						}
					}
				}
			}
			// Setting Sorted to true sorts the names found; switching it off again keeps that
			// order but lets Insert put the new-handler entry at index 0 instead of its sorted
			// place.
			lbFunctionNames.Sorted = true;
			lbFunctionNames.Sorted = false;
			lbFunctionNames.Items.Insert(0, "Add New Client Side Handler");
			lbFunctionNames.Click += new System.EventHandler(ListBox_Click);
			lbFunctionNames.MouseMove += new MouseEventHandler(ListBox_MouseMove);
            edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

			if (edSvc == null)
			{
				return value;
			}
			// Blocks until the drop-down closes; ListBox_Click closes it on any click.
			edSvc.DropDownControl(lbFunctionNames);

			if (lbFunctionNames.SelectedIndex == -1)
			{
				return value;
			}

			// Index 0 is the new-handler entry; any other index returns that existing function
			// name.
			if( lbFunctionNames.SelectedIndex > 0 )
			{
				return lbFunctionNames.SelectedItem;
			}

			int i2 = 0;
			slectedFunctionName = "";
			// Tries ControlID_Property, then appends 1, 2, and so on until the name is not in the
			// list. With ID "E1" and property "P", and "E1_P" already defined, the result is
			// "E1_P1".
			while( true )
			{
				slectedFunctionName = _ControlID + "_" + context.PropertyDescriptor.Name;
				if( i2 > 0 ) 
					slectedFunctionName = _ControlID + "_" + context.PropertyDescriptor.Name + i2;
				if( slectedFunctionName.Length == 0 ) 
					return "";

				if( !lbFunctionNames.Items.Contains(slectedFunctionName))
				{
					break;
				}
				else
				{
					i2++;
				}
			}

			string arguments = "";
			// The first ClientSideEventArgumentsAttribute on the property supplies the parameter
			// list; without one, the stub takes no parameters.
			foreach(Attribute attribute in context.PropertyDescriptor.Attributes)
			{
				ClientSideEventArgumentsAttribute argumentAttribute = attribute as ClientSideEventArgumentsAttribute;
				if( argumentAttribute != null )
				{
					arguments = argumentAttribute.Arguments;
					break;
				}
			}
			
			string scriptCode =
				"function " + slectedFunctionName + "(" + arguments + "){\n" + comment + "\n};\n";
			if (designerWorker != null)
			{
				designerWorker.AddScriptBlockToDocument(scriptCode);
			}
			// The listener keeps this editor, and on the next ComponentChanged event it calls
			// SwitchToHtmlView to show the new stub.
			designerHostListener = new DesignerHostListener(host, iGetClientSideEvents, this);
			return slectedFunctionName;
		}

		private bool FindInCComment(string text, int index)
		{
			return ( text.LastIndexOf("*/", index) < text.LastIndexOf("/*", index) );
		}

		#region Nested Functions
		/// <summary>
		/// True when "new" occurs after the last newline or semicolon before the keyword, so "x =
		/// new function()" on one line is skipped.
		/// </summary>
		private bool FindInNestedFunction(string text, int index)
		{
			int leftBrace=text.LastIndexOf("\n", index);
			int nextliner=text.LastIndexOf(";", index);
			return ( Math.Max(leftBrace,nextliner)<text.LastIndexOf("new", index));
		}
		#endregion

		/// <summary>
		/// True when any quote character lies between the last newline or semicolon and the
		/// keyword; a string already closed earlier in the same statement counts too.
		/// </summary>
		private bool FindInQuotes(string text, int index)
		{
			int quote1 = text.LastIndexOf('"', index);
			int quote2 = text.LastIndexOf("'", index);
			int leftBrace=text.LastIndexOf("\n", index);
			int nextliner=text.LastIndexOf(";", index);
			return ( Math.Max(leftBrace,nextliner)<Math.Max(quote1, quote2) );
		}

		/// <summary>
		/// True when "//" appears after the last newline before the keyword, that is, on the same
		/// line.
		/// </summary>
		private bool FindInSlashComment(string text, int index)
		{
			return ( text.LastIndexOf("\n", index) < text.LastIndexOf("//", index) ); 
		}

		/// <summary>
		/// Finds the component whose GetClientSideEvents() result equals the edited instance,
		/// searching the context's container first and otherwise the host's. Returns that
		/// component's designer, or null when the context, the components or a match is missing.
		/// </summary>
		private C1WebInputDesigner GetDesigner(ITypeDescriptorContext context, IDesignerHost host)
		{	
			ComponentCollection components = null;
			if (context != null 
				&& context.Instance != null 
				&& context.PropertyDescriptor != null)
			{
				if (context.Container != null && context.Container.Components != null)
				{
					components = context.Container.Components;
				}
				else if (host != null && host != null && host.Container != null && host.Container.Components != null)
				{
					components = host.Container.Components;
				}
				if (components != null)
				{
					object instance = context.Instance;
					foreach(object c in components)
					{
						IC1GetClientSideEvents component = c as IC1GetClientSideEvents;
						if( component != null && component.GetClientSideEvents() != null && component.GetClientSideEvents().Equals(instance) && host != null)
						{
							return host.GetDesigner(component as IComponent) as C1WebInputDesigner;
						}								
					}
				}
			}
			return null;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if( context != null && context.PropertyDescriptor != null )
			{
				return UITypeEditorEditStyle.DropDown;
			}
			return UITypeEditorEditStyle.None;
		}

		private void ListBox_Click(object sender, EventArgs e)
		{
			edSvc.CloseDropDown();
		}
		/// <summary>
		/// Shows the full text of the item under the pointer, for names wider than the list.
		/// </summary>
		private void ListBox_MouseMove(object sender, MouseEventArgs e)
		{
			int index = lbFunctionNames.IndexFromPoint(new Point(e.X, e.Y));
			if( index >= 0 )
			{
				tt.SetToolTip(lbFunctionNames, lbFunctionNames.Items[index].ToString());
			}
		}

		internal void SwitchToHtmlView()
		{
			C1.Web.GaldaZo.Common.DesignerWorker.SwitchToHtmlViewAndSelectFunction(provider, slectedFunctionName, comment);
			designerHostListener = null;
		}
	}

	/// <summary>
	/// Listens for one ComponentChanged event from the host's change service, then unsubscribes,
	/// tells the editor to switch to the HTML view and drops all its references.
	/// </summary>
	internal class DesignerHostListener
	{
		private IC1GetClientSideEvents component;
		private ComponentChangedEventHandler componentChangedEventHandler;
		private ClientEventPropertyEditor editor;
		private IComponentChangeService m_changeService;
		private IDesignerHost m_host;
		
		public DesignerHostListener(IDesignerHost host, IC1GetClientSideEvents component, ClientEventPropertyEditor editor)
		{
			this.editor = editor;
			this.component = component;
			this.m_host = host;
			m_changeService = host.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
			if(m_changeService != null)
			{
				componentChangedEventHandler = new ComponentChangedEventHandler(OnComponentChanged);
				m_changeService.ComponentChanged += componentChangedEventHandler;
			}						
		}

		private void OnComponentChanged(object sender, ComponentChangedEventArgs e)
		{
			OnUserChange();
		}

		private void OnDesignerTransactionClosed(object sender, DesignerTransactionCloseEventArgs e)
		{
			OnUserChange();
		}

		private void OnUserChange()
		{
			// Unsubscribing first keeps later changes from reaching the editor, whose reference is
			// cleared below.
			m_changeService.ComponentChanged -= componentChangedEventHandler;			
			editor.SwitchToHtmlView();
			editor = null;
			component = null;
			componentChangedEventHandler = null;
			m_changeService = null;
			m_host = null;
		}
	}

	/// <summary>
	/// Holds ScriptNode wrappers built from a page's ClientScriptItemCollection; the indexer
	/// returns null for an out-of-range index instead of throwing.
	/// </summary>
	internal class ScriptNodeCollection : System.Collections.CollectionBase
	{
		private System.Web.UI.Design.ClientScriptItemCollection clientScriptItemCollection;
		private System.Web.UI.Design.WebFormsRootDesigner root;

		private	ScriptNodeCollection(System.Web.UI.Design.ClientScriptItemCollection clientScriptItemCollection, System.Web.UI.Design.WebFormsRootDesigner root)
		{
			this.clientScriptItemCollection = clientScriptItemCollection;
			this.root = root;
		}

		internal ScriptNode Add( ScriptNode node )
		{
			this.InnerList.Add(node);
			node.ParentCollection = this;
			return node;
		}

		internal static ScriptNodeCollection CreateScriptNodeCollectionFromClientScriptItemCollection(System.Web.UI.Design.ClientScriptItemCollection nodeCollection, System.Web.UI.Design.WebFormsRootDesigner root)
		{
			// Null when either argument is null; otherwise one node per item, in item order, each
			// linked back to this collection by Add.
			if (nodeCollection == null || root == null)
			{
				return null;
			}

			ScriptNodeCollection collection = new ScriptNodeCollection( nodeCollection, root );
			foreach (System.Web.UI.Design.ClientScriptItem node in nodeCollection)
			{
				collection.Add(ScriptNode.CreateScriptNodeFromClientScriptItem(node));
			}
			return collection;
		}

		internal System.Web.UI.Design.ClientScriptItemCollection ClientScriptItemCollection
		{
			get
			{
				return clientScriptItemCollection;
			}
			set
			{
				clientScriptItemCollection = value;
			}
		}

		internal ScriptNode this[int index]
		{
			get
			{
				if ( index >= 0 && index < this.Count )
				{
					return this.InnerList[index] as ScriptNode ;
				}
				else
				{
					return null;
				}
			}
		}

		internal System.Web.UI.Design.WebFormsRootDesigner RootDesigner
		{
			get
			{
				return this.root;
			}
		}

	}

	internal class ScriptNode
	{
		private string language;
		private ScriptNodeCollection parentCollection;
		private System.Web.UI.Design.ClientScriptItem scriptNode;
		private string src;
		private string text;
		private string type;

		protected internal ScriptNode( System.Web.UI.Design.ClientScriptItem node, string text )
		{
			// Default type, replaced by item.Type in CreateScriptNodeFromClientScriptItem.
			type = "text/javascript";
			this.scriptNode = node;
			this.text = text;
		}

		internal static ScriptNode CreateScriptNodeFromClientScriptItem(System.Web.UI.Design.ClientScriptItem item)
		{
			ScriptNode node= new ScriptNode( item, item.Text );
			node.src = item.Source;
			node.type = item.Type;
			node.language = item.Language;
			
			return node;
		}

		/// <summary>
		/// A non-empty Source marks an item that refers to a separate script file; EditValue skips
		/// such items.
		/// </summary>
		internal bool IsImportNode
		{
			get
			{
				return ( src!=null && src.Length>0 );
			}
		}

		internal string Language
		{
			get
			{
				return this.language;
			}
			set
			{
				this.language = value;
			}
		}

		internal System.Web.UI.Design.ClientScriptItem Node
		{
			get
			{
				return this.scriptNode;
			}
		}

		internal ScriptNodeCollection ParentCollection
		{
			get
			{
				return this.parentCollection;
			}
			set
			{
				this.parentCollection = value;
			}
		}

		internal string Source
		{
			get
			{
				return this.src;
			}
			set
			{
				this.src = value;
			}
		}
		protected internal string Text
		{
			get
			{
				return this.text;
			}
			set
			{
				text = value;
			}
		}

		internal string Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
			}
		}
	}
}
