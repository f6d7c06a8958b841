/*
 * Gives an input control's designer access to the Web Forms page at design time. Each instance
 * wraps one C1WebInputDesigner. GetRootDesigner walks from that designer's component site to the
 * page's WebFormsRootDesigner, and both AddScriptBlockToDocument and GetScriptNodes use it to read
 * or rewrite the page's client script items. Two static helpers reach the IDE by late-bound
 * reflection. One reads the active document's path through a COM type looked up by CLSID. The
 * other loads envdte, switches the HTML window to its source tab and selects text.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Reflection;
using System.Web.UI.Design;
using System.Web.UI;
using C1.Web.GaldaZo.Design;

namespace C1.Web.GaldaZo.Common
{
	/// <summary>
	/// A class that supplies some information or services from the design-time environment.
	/// </summary>
	internal class DesignerWorker
	{
		/// <summary>
		/// May be null; then GetRootDesigner returns null, so AddScriptBlockToDocument does nothing
		/// and GetScriptNodes returns null.
		/// </summary>
		private C1.Web.GaldaZo.Design.C1WebInputDesigner designer;

		/// <summary>
		/// Gets a new instance of the design worker class.
		/// </summary>
		protected internal DesignerWorker(C1.Web.GaldaZo.Design.C1WebInputDesigner designer)
		{
			this.designer = designer;
		}

		/// <summary>
		/// Add script block to the document
		/// </summary>
		/// <param name="block">The scirpt code string.</param>
		internal void AddScriptBlockToDocument(string block)
		{
			// All script added through here lives in one client script item with id
			// "VelteNorScript". The old text loses its wrapper strings, the item is removed, and a
			// new item holding the old text plus the block inside a fresh wrapper is added. Calls
			// therefore append: after "A" and then "B", the text is "\n<!--\nAB// -->\n".
			WebFormsRootDesigner rootDesigner = GetRootDesigner();

			if (rootDesigner != null)
			{
				ClientScriptItemCollection collection = rootDesigner.GetClientScriptsInDocument();

				ClientScriptItem c1Item = null;

				if (collection != null)
				{
					foreach(ClientScriptItem item in collection)
					{
						if( item.Id == "VelteNorScript" )
						{
							c1Item = item;
							break;
						}
					}
				}

				string oldText = "";
				if (c1Item != null)
				{
					if (c1Item.Text != null)
					{
						// Replace removes every occurrence of the two wrapper strings; without
						// this, each call would nest another wrapper.
						oldText = c1Item.Text.Replace("\n<!--\n", "").Replace("// -->\n", "");
					}
					rootDesigner.RemoveClientScriptFromDocument("VelteNorScript");
				}

				string newText = "\n<!--\n" + oldText + block + "// -->\n";
                rootDesigner.AddClientScriptToDocument(new ClientScriptItem(newText, string.Empty, string.Empty, "text/javascript", "VelteNorScript"));
			}
		}

		private static readonly Guid DesignTimeEnvironmentCLSID = new Guid("{04A72314-32E9-48E2-9B87-A63603454F3E}");

		/// <summary>
		/// Gets the full name of the file currently accessed by the NsDn IDE
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static string GetActiveDocumentPath(IServiceProvider provider)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty;
			// False asks the lookup not to throw. A null type, service or active document makes
			// the method return an empty string, while a Path value that is not a string yields
			// null.
			Type type = Type.GetTypeFromCLSID(DesignTimeEnvironmentCLSID, false);
			if (type != null)
			{
				object service = provider.GetService(type);

				if (service != null)
				{
					object activeDocument = type.InvokeMember("ActiveDocument", flags, null, service, new object[] { });

					if (activeDocument != null)
					{
						object path = activeDocument.GetType().InvokeMember("Path", flags, null, activeDocument, new object[] { });

						return path as string;
					}
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Returns a new worker for any non-null designer and null otherwise.
		/// </summary>
		internal static DesignerWorker GetDesignerWorker(  C1.Web.GaldaZo.Design.C1WebInputDesigner designer, System.Web.UI.Design.WebFormsReferenceManager manager)
		{
			if (designer != null)
			{
				return new DesignerWorker(designer);
			}

			return null;
		}

		/// <summary>
		/// Follows designer, component, site, IDesignerHost, root component and its designer.
		/// Returns null if any link is missing or if the root's designer is not a
		/// WebFormsRootDesigner.
		/// </summary>
		private WebFormsRootDesigner GetRootDesigner()
		{
			if (designer != null
				&& designer.Component != null
				&& designer.Component.Site != null)
			{
				IDesignerHost designerHost = designer.Component.Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
				if (designerHost != null
					&& designerHost.RootComponent != null)
				{
					return designerHost.GetDesigner(designerHost.RootComponent) as WebFormsRootDesigner;
				}
			}

			return null;
		}

		/// <summary>
		/// Null when there is no root designer; the factory also returns null when the page reports
		/// no script collection.
		/// </summary>
		internal ScriptNodeCollection GetScriptNodes()
		{
			WebFormsRootDesigner rootDesigner = GetRootDesigner();

			if (rootDesigner == null)
			{
				return null;
			}

			ClientScriptItemCollection nodes = rootDesigner.GetClientScriptsInDocument();

			return ScriptNodeCollection.CreateScriptNodeCollectionFromClientScriptItemCollection(nodes, rootDesigner);
		}

		/// <summary>
		/// From the DTE service, reads the active document, its window and that window's HTML
		/// object, then sets the HTML window's tab to source. From the document start it finds the
		/// function name, collapses the selection and searches on for the comment text, then
		/// activates the HTML window's parent window. A null anywhere along the chain ends the
		/// method without doing anything further.
		/// </summary>
		internal static void SwitchToHtmlViewAndSelectFunction(IServiceProvider provider, string function, string comment)
		{
			BindingFlags bf1 = BindingFlags.Instance | System.Reflection.BindingFlags.Public | BindingFlags.GetProperty;
			BindingFlags bf2 = BindingFlags.Instance | System.Reflection.BindingFlags.Public | BindingFlags.InvokeMethod;
			Assembly envdte = System.Reflection.Assembly.Load("envdte");
			if (envdte != null)
			{
				object dte = provider.GetService(envdte.GetType("EnvDTE.DTE"));
				if (dte != null)
				{
					Type type = envdte.GetType("EnvDTE.DTE");
					object doc = null;
					if (type != null)
					{
						doc = type.InvokeMember("ActiveDocument", bf1, null, dte, new object[] { });
					}
					if (doc != null)
					{
						type = envdte.GetType("EnvDTE.Document");
						object win = null;
						if (type != null)
						{
							win = type.InvokeMember("ActiveWindow", bf1, null, doc, new object[] { });
						}
						if (win != null)
						{
							type = envdte.GetType("EnvDTE.Window");
							object winObj = null;
							if (type != null)
							{
								winObj = type.InvokeMember("Object", bf1, null, win, new object[] { });
							}
							if (winObj != null)
							{
								type = envdte.GetType("EnvDTE.vsHTMLTabs");
								Enum enumVal = null;
								if (type != null)
								{
									// The created instance is only tested for null; the tab value
									// itself is parsed by name on the next line.
									enumVal = envdte.CreateInstance("EnvDTE.vsHTMLTabs", false) as Enum;
								}
								if (enumVal != null)
								{
									object vstabs = Enum.Parse(type, "vsHTMLTabsSource", false);
									type = envdte.GetType("EnvDTE.HTMLWindow");
									if (type != null)
									{
										type.GetProperty("CurrentTab").SetValue(winObj, vstabs, new object[] { });
									}
									type = envdte.GetType("EnvDTE.Document");
									object sel = type.GetProperty("Selection").GetValue(doc, new object[] { });
									if (sel != null)
									{
										type = envdte.GetType("EnvDTE.TextSelection");
										if (type != null)
										{
											type.InvokeMember("MoveToLineAndOffset", BindingFlags.InvokeMethod, null, sel, new object[] { 1, 1, false });
											type.InvokeMember("FindText", BindingFlags.InvokeMethod, null, sel, new object[] { function, 0 });
											type.InvokeMember("Collapse", BindingFlags.InvokeMethod, null, sel, new object[] { });
											type.InvokeMember("FindText", BindingFlags.InvokeMethod, null, sel, new object[] { comment, 0 });
											object htmlwin = envdte.GetType("EnvDTE.HTMLWindow").InvokeMember("Parent", bf1, null, winObj, new object[] { });
											type = envdte.GetType("EnvDTE.Window");
											if (htmlwin != null)
											{
												type.InvokeMember("Activate", bf2, null, htmlwin, new object[] { });
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
