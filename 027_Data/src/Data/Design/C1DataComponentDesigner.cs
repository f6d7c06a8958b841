/*
 * Base component designer that adds an About verb and, on web-page design surfaces, writes missing
 * assembly directives into the page head. Initialize runs TryInitializeIfWebPage at once, or after
 * the host finishes loading. If no web control designer exists yet, it listens for ComponentAdded;
 * once a component with a web ControlDesigner appears, it listens for SelectionChanged and retries
 * from there. A run parses the existing SERVERASP script blocks into name/value collections. It
 * then collects the loaded assemblies named with the "C1." prefix that can be reached from the
 * component's assembly, and appends a script element for each one that has no matching Assembly
 * directive. Once _RootIsAWebForm or _RootAssemblySetExplicitly is set, every later attempt
 * returns early.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections;
using System.Windows.Forms;
using C1.Data;
using System.Web.UI;
using System.Web.UI.Design;
using System.CodeDom;
using mshtml;
using System.Xml;

namespace C1.Data.Design
{
	/// <summary>
	/// Component Designer for schemal component
	/// </summary>
	public class C1DataComponentDesigner : ComponentDesigner
	{
        /// <summary>
        /// Key under which TransformDirective stores the directive's element name, next to the
        /// attribute names it reads.
        /// </summary>
        private const string NodeNameDirective = "DirectiveName";
        private const string DirectiveNameAssembly = "Assembly";
        private const string AssemblyAttributeName = "Name";

		/// <summary>
		/// Created on the first read of Verbs and then reused, so that IndexOf can find the same
		/// verb instance on later reads.
		/// </summary>
		private DesignerVerb	_AboutVerb;
		private bool			_RootIsAWebForm;
		/// <summary>
		/// Set once a head element has been found and processed, whether or not any directive was
		/// added; with _RootIsAWebForm, it switches off all further web-page initialization through
		/// ShouldRunInitializeScript.
		/// </summary>
		private bool			_RootAssemblySetExplicitly;
		/// <summary>
		/// Keeps ComponentAddedEH from being subscribed more than once.
		/// </summary>
		private bool			_ComponentAddedEHOn;
		private bool			_SelectionEHOn;
		/// <summary>
		/// Set when the first component with a web ControlDesigner is added and not cleared in this
		/// class, so SelectionChangedEH is subscribed at most once.
		/// </summary>
		private bool			_AddingAControlDesigner;

		private void AboutVerbEH(object sender, System.EventArgs e)
		{
			// GetMethod with only a name searches public methods, and Invoke with null arguments
			// requires ShowAboutBox to take no parameters; a component without such a method makes
			// the verb do nothing.
			MethodInfo mi = this.Component.GetType().GetMethod("ShowAboutBox");
			if (mi == null)
				return;
			mi.Invoke(this.Component, null);
		}

		/// <summary>
		/// Override to have About of the component
		/// </summary>
		public override DesignerVerbCollection Verbs 
		{
			get
			{
				// add version information
				DesignerVerbCollection dvc = base.Verbs;
				if (_AboutVerb == null)
				{
					// The menu text is DesignStrings.AboutMenuText formatted with the Product of
					// the AssemblyProductAttribute on the component's assembly.
					_AboutVerb = new DesignerVerb(
						string.Format(DesignStrings.AboutMenuText, 
							((AssemblyProductAttribute)Attribute.GetCustomAttribute(this.Component.GetType().Assembly, typeof(AssemblyProductAttribute))).Product),
						new EventHandler(AboutVerbEH));
				}
				// The verb is added only when the returned collection does not already hold it,
				// which keeps the menu free of a duplicate entry.
				if (dvc.IndexOf(_AboutVerb) == -1)
					dvc.Add(_AboutVerb);
				return dvc;
			}
		}

		/// <summary>
		/// Override initialization to have Event to register after all components
		/// have initialized
		/// </summary>
		/// <param name="component"></param>
		public override void Initialize(IComponent component)
		{
			base.Initialize(component);
			IDesignerHost dh = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (dh != null)
			{
				// While the host is still loading, the attempt waits for LoadComplete; otherwise
				// it runs at once. Without a designer host, nothing is attempted.
				if (dh.Loading)
				{
					dh.LoadComplete += new EventHandler(dh_LoadComplete);
				}
				else
				{
					TryInitializeIfWebPage();
				}
			}
		}

		private void dh_LoadComplete(object sender, EventArgs e)
		{
			TryInitializeIfWebPage();
		}

		/// <summary>
		/// Event that adds new component is detected, this method will take care of internal logic
		/// making aspx page have Register control in place
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguement</param>
		public void ComponentAddedEH(object sender, ComponentEventArgs e)
		{
			// Ignores the designer's own component, any addition after the first web control
			// designer, and everything once initialization is switched off.
			if (!_AddingAControlDesigner && ShouldRunInitializeScript() && e.Component != null && e.Component != this.Component)
			{
				IDesignerHost idh = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
				// Only a component whose designer is a web ControlDesigner starts the listening
				// for selection changes, and TryInitializeIfWebPage is retried from that handler.
				if (idh != null && idh.GetDesigner(e.Component) is System.Web.UI.Design.ControlDesigner)
				{
					_AddingAControlDesigner = true;
					ISelectionService iss = this.GetService(typeof(ISelectionService)) as ISelectionService;
					if (iss != null)
					{
						iss.SelectionChanged += new EventHandler(this.SelectionChangedEH);
					}
				}
			}
		}

		private bool ShouldRunInitializeScript()
		{
			return !_RootAssemblySetExplicitly && !_RootIsAWebForm;
		}

		/// <summary>
		/// Event Handler when selection has change. One thought about selection rather than add is that it is possible that
		/// some design time controls already has a place in a web page
		/// </summary>
		/// <param name="sender">Sender object</param>
		/// <param name="e">Event arguement</param>
		public void SelectionChangedEH(object sender, EventArgs e)
		{
			TryInitializeIfWebPage();
		}
		
		/// <summary>
		/// Try initialize the design tim component
		/// </summary>
		private void TryInitializeIfWebPage()
		{
			if (!ShouldRunInitializeScript())
			{
				return;
			}
			IDesignerHost idh = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if (idh != null)
			{
				ITypeResolutionService trs = idh.GetService(typeof(ITypeResolutionService)) as ITypeResolutionService;
				System.Web.UI.Control rootControl = idh.RootComponent as System.Web.UI.Control;
		
				// True when a root exists but is not a web Control; such a root stops all later
				// attempts through ShouldRunInitializeScript.
				_RootIsAWebForm = idh.RootComponent != null && rootControl == null;
				if (rootControl != null)
				{
					ComponentCollection cc = idh.Container.Components;
					if (cc != null)
					{
						// Try get RootControlDesigner
						ControlDesigner rootControlDesigner = null;
						// Loop rest of the contorl
						foreach (IComponent comp in cc)
						{
							// The first component in container order whose designer is a web
							// ControlDesigner is used as the way into the HTML document; later
							// ones are not examined.
							IDesigner idesigner = idh.GetDesigner(comp);
							rootControlDesigner = idesigner as ControlDesigner;
							if (rootControlDesigner != null)
							{
								break;
							}
						}
						
						if (rootControlDesigner != null)
						{
							if (rootControlDesigner.Behavior != null)
							{
								// The HTML document is reached through the behavior's design-time
								// element. IHTMLDocument2 supplies scripts and createElement, and
								// IHTMLDocument3 supplies getElementsByTagName.
								object behaviorDesignTimeElement = rootControlDesigner.Behavior.DesignTimeElement;
								IHTMLElement behaviorDesignTimeElementAsIHTMLElement = behaviorDesignTimeElement as IHTMLElement;
								if (behaviorDesignTimeElementAsIHTMLElement != null)
								{
									IHTMLDocument2 doc2 = behaviorDesignTimeElementAsIHTMLElement.document as IHTMLDocument2;
									IHTMLDocument3 doc3 = behaviorDesignTimeElementAsIHTMLElement.document as IHTMLDocument3;
					
									if (doc2 != null && doc3 != null)
									{
										IHTMLElementCollection heads = doc3.getElementsByTagName("HEAD");
										IHTMLElement headAsIHTMLElement = null;
										if (heads != null && heads.length > 0)
										{
											// Only the first HEAD element receives new script
											// blocks. Without one, nothing changes and both flags
											// keep their values, so a later event can retry.
											headAsIHTMLElement = heads.item(0, null) as IHTMLElement;
										}
										IHTMLElementCollection scriptElementCollection = doc2.scripts;
					
										if (headAsIHTMLElement != null)
										{

											// Existing directives whose DirectiveName equals
											// Assembly, ignoring case, are compared with the
											// assemblies in use to find the ones still missing.
											ArrayList allDirectives = AttributeHelper(scriptElementCollection, DirectiveNameAssembly);
											ArrayList neededAssembly = CompareUserDefiendDirectributeWithComponents(allDirectives);
											bool addAssembly = false;
											
											foreach (string assemblyName in neededAssembly)
											{
												addAssembly = true;
												// Each missing directive becomes a SCRIPT element
												// with language SERVERASP, the form that
												// GetProcessedDirective recognizes. For the string
												// Assembly Name="X", the text set is <!--@ Assembly
												// Name="X"-->.
												IHTMLElement ihtmlScriptElement = doc2.createElement("SCRIPT");
												IHTMLScriptElement ihtmlScriptElementAsIHTMLScriptElement = ihtmlScriptElement as IHTMLScriptElement;
												
												ihtmlScriptElement.language = "SERVERASP";
												IHTMLDOMNode headAsIHTMLDOMNode = headAsIHTMLElement as IHTMLDOMNode;
												IHTMLDOMNode ihtmlScriptElementAsIHTMLDOMNode = ihtmlScriptElement as IHTMLDOMNode;
												// appendChild returns the node as inserted, and the
												// script interface is taken again from that result
												// before its text is set.
												ihtmlScriptElementAsIHTMLDOMNode = headAsIHTMLDOMNode.appendChild(ihtmlScriptElementAsIHTMLDOMNode);
												ihtmlScriptElement = ihtmlScriptElementAsIHTMLDOMNode as IHTMLElement;
												ihtmlScriptElementAsIHTMLScriptElement = ihtmlScriptElement as IHTMLScriptElement;
																			
												ihtmlScriptElementAsIHTMLScriptElement.text = "<!--@ "+ assemblyName +"-->";
											}
											
											// Set even when nothing was missing, so that after a
											// head is found the scan runs once per designer.
											_RootAssemblySetExplicitly = true;
											if (addAssembly)
											{
												// Raised only when elements were added, so the host
												// sees the page as changed.
												RaiseComponentChanged(null, null, null);
											}
										}
									}
								}
							}
						}
						else
						{
							// We expect the root control designer will be created after this point
							if (!_ComponentAddedEHOn)
							{
								// No web control designer exists yet, so the designer waits for
								// one to be added; the flag prevents a second subscription on
								// later calls.
								IComponentChangeService ics = this.GetService(typeof(IComponentChangeService)) as IComponentChangeService;
								if (ics != null)
								{
									ics.ComponentAdded += new ComponentEventHandler(this.ComponentAddedEH);
									_ComponentAddedEHOn = true;
								}
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Parses each script element into a name/value collection and keeps those whose
		/// DirectiveName matches directiveName, ignoring case; a null or empty directiveName keeps
		/// all of them. An exception from one element skips only that element, and null or empty
		/// input gives an empty list.
		/// </summary>
		private ArrayList AttributeHelper(IHTMLElementCollection allScripts, string directiveName)
		{
			ArrayList returnLists = new ArrayList();
			if (allScripts != null && allScripts.length > 0)
			{
				bool checkDirectiveName = (directiveName != null && directiveName != "");
				for (int i = 0; i < allScripts.length; i++)
				{
					try
					{
						string direcitiveProcessed = GetProcessedDirective(allScripts.item(i, 0) as IHTMLScriptElement);
						if (direcitiveProcessed != null)
						{
							System.Collections.Specialized.NameValueCollection nvc = TransformDirective(direcitiveProcessed);
							if (nvc != null)
							{
								if (!checkDirectiveName || string.Compare(nvc[NodeNameDirective], directiveName, true) == 0)
								{
									returnLists.Add(nvc);
								}
							}
						}
					}
					catch
					{}
				}
			}
			return returnLists;
		}

		/// <summary>
		/// Returns the directive text of a SERVERASP script whose body is an HTML comment starting
		/// with "@ ", and null in any other case or on any exception. Example: the body &lt;!--@
		/// Assembly Name="A"--&gt; is wrapped in a dummy root so that it parses as XML, its first
		/// child is the comment, and the result is Assembly Name="A".
		/// </summary>
		private string GetProcessedDirective(IHTMLScriptElement ihtmlScriptElement)
		{
			string processedDirective = null;
			try
			{
				if (ihtmlScriptElement != null)
				{
					IHTMLElement ihtmlElement = ihtmlScriptElement as IHTMLElement;
					if (ihtmlElement != null)
					{
						// Check the language to make sure we are dealing with a scripting tag
						// Asp tageseems to be put into a SERVERASP script tag
						// At design time, we know this is the only script we need to deal with
						if (ihtmlElement.language.Trim().ToUpper() == "SERVERASP")
						{
							string text = ihtmlElement.innerHTML.Trim();
							if (text != "")
							{
								// Dummy to hook the directive comes after
								XmlDocument xmlDocument = new XmlDocument();
								string xml = "<c1datadummytag>" + text + "</c1datadummytag>";
								xmlDocument.LoadXml(xml);
				
								XmlNode dummy = xmlDocument["c1datadummytag"];
								if (dummy != null && dummy.HasChildNodes)
								{
									// Only the first child is examined, so a body with text before
									// the comment yields null.
									System.Xml.XmlComment xmlComment = dummy.ChildNodes[0] as System.Xml.XmlComment;
									if (xmlComment != null)
									{
										// Valid asp.net directive starts with 
										string directive = xmlComment.Value.Trim();
										if (directive.StartsWith("@ "))
										{
											directive = directive.Substring(2).Trim();
											if (directive != "")
											{
												processedDirective = directive;
											}
										}
									}
								}
							}
						}
					}
				}
			}
			catch
			{
				processedDirective = null;
			}
			return processedDirective;
		}

		/// <summary>
		/// Turns a directive into a name/value collection by parsing it as a self-closing XML
		/// element. Assembly Name="A" becomes &lt;Assembly Name="A" /&gt;, which gives
		/// DirectiveName=Assembly and Name=A. Text that is not a valid element, such as an unquoted
		/// value, makes LoadXml throw, and the result is then null.
		/// </summary>
		private System.Collections.Specialized.NameValueCollection TransformDirective(string directive)
		{
			System.Collections.Specialized.NameValueCollection nvc = null;
			// Hook onto an element
			directive = directive.Trim();
			try
			{
				if (directive != "")
				{
					XmlDocument xmlDoc = new XmlDocument();
					// With no resolver, the parse does not fetch external resources.
					xmlDoc.XmlResolver = null;
					xmlDoc.LoadXml("<" + directive + " />");
					if (xmlDoc.HasChildNodes)
					{
						// Dummy one is added only
						XmlNode node = xmlDoc.ChildNodes[0];
						if (node.NodeType == XmlNodeType.Element)
						{
							// The capacity is one slot for the element name plus one per
							// attribute.
							nvc = new System.Collections.Specialized.NameValueCollection(1 + node.Attributes.Count);
							nvc.Add(NodeNameDirective, node.LocalName);
							foreach (XmlAttribute attribute in node.Attributes)
							{
								nvc.Add(attribute.LocalName, attribute.Value);
							}
						}
					}
				}
			}
			catch
			{
				nvc = null;
			}
			return nvc;
		}

		/// <summary>
		/// Collects the full names of assemblies whose simple name starts with "C1.", beginning
		/// with the component's own assembly. References are followed only to assemblies already
		/// loaded in the current application domain.
		/// </summary>
		private ArrayList AttributeHelper()
		{
			ArrayList returnLists = new ArrayList(); 
			if (AppDomain.CurrentDomain != null)
			{
				System.Reflection.Assembly[] allAssemblies = AppDomain.CurrentDomain.GetAssemblies();
				System.Collections.ArrayList referencedCopy = new System.Collections.ArrayList(); 
				AttributeHelper(allAssemblies, this.Component.GetType().Assembly, referencedCopy);
		        
				foreach (AssemblyName assemblyName in referencedCopy)
				{
					returnLists.Add(assemblyName.FullName);
				}
			}
			return returnLists;
		}

		/// <summary>
		/// Walks depth-first. An assembly is recorded only if it passes the prefix test and no
		/// entry with the same simple name has been recorded yet, which also ends cycles. A
		/// reference is followed only when a loaded assembly has the same simple name, ignoring
		/// case and version.
		/// </summary>
		private void AttributeHelper(Assembly[] assemblies, Assembly assembly, ArrayList referencedCopy)
		{
			if (assemblies == null || assembly == null || referencedCopy == null)
			{
				return ;
			}

			AssemblyName currAssemblyName = assembly.GetName();
			if (this.ShouldBeConisderedAsReferenced(currAssemblyName))
			{
				if (this.AttributeHelper(referencedCopy, currAssemblyName) == -1)
				{
					referencedCopy.Add(currAssemblyName);
					AssemblyName[] referencedAssemblies = assembly.GetReferencedAssemblies();
					foreach (AssemblyName name in referencedAssemblies)
					{
						if (ShouldBeConisderedAsReferenced(name))
						{
							int index = this.AttributeHelper(assemblies, name);
							if (index != -1)
							{
								this.AttributeHelper(assemblies, assemblies[index], referencedCopy);
							}
						}
					}
				}
			}
			return ;
		}

		// Check if we might need to record this version as referenced
		private bool ShouldBeConisderedAsReferenced(AssemblyName assemblyName)
		{
			if (assemblyName == null)
			{
				return false;
			}
			// The test compares upper-cased text, so c1.Data and C1.Data both pass, while C1Data
			// does not.
			return assemblyName.Name.ToUpper().StartsWith("C1.".ToUpper());
		}


		// Get the index of the preferred assembly in a array list of assemblies
		private int AttributeHelper(System.Collections.IList arrayList, System.Reflection.AssemblyName name)
		{
			if (arrayList == null || name == null)
			{
				return -1;
			}

			int returnIndex = -1;

			for (int i = 0; i < arrayList.Count; i++)
			{
				object thisObject = arrayList[i];
				AssemblyName thisName = null;
				if (thisObject is System.Reflection.Assembly)
				{
					thisName = ((System.Reflection.Assembly) thisObject).GetName();
				}
				else
				{
					thisName = thisObject as System.Reflection.AssemblyName;
				}
				if (thisName != null && string.Compare(thisName.Name, name.Name, true) == 0)
				{
					returnIndex = i;
					break;
				}
			}
			return returnIndex;
		}

		// Get the assembly directives that are still missing
		private ArrayList CompareUserDefiendDirectributeWithComponents(ArrayList arrayList)
		{
			ArrayList returnArray = new ArrayList();
			// The copy is just a copy of the array of string (version info)
			System.Collections.ArrayList referencedAssemblyNameAsStrings = AttributeHelper();
			foreach (string nameString in referencedAssemblyNameAsStrings)
			{
				bool wantToAdd = false;
				if (arrayList != null)
				{
					System.Collections.Specialized.NameValueCollection nvc = DirectiveParser.ParseSettings(nameString);
					if (nvc != null)
					{
						string referencedName = nvc["Name"];
						if (referencedName != null)
						{
							// Walking through each assmebly references
							foreach (System.Collections.Specialized.NameValueCollection existDirective in arrayList)
							{
								string directiveName = existDirective[NodeNameDirective];
								if (directiveName != null && string.Compare(directiveName, DirectiveNameAssembly, true) == 0)
								{
									string nameAttr = existDirective[AssemblyAttributeName];
									if (nameAttr != null)
									{
										System.Collections.Specialized.NameValueCollection nvc2 = DirectiveParser.ParseSettings(nameAttr);
										if (nvc2 != null)
										{
											string hardCodedRefName = nvc2["Name"];
											wantToAdd = hardCodedRefName != null && string.Compare(referencedName, hardCodedRefName, true) == 0;
											if (wantToAdd)
											{
												break;
											}
										}
									}
								}
							}
						}
					}	
				}
				if (!wantToAdd)
				{
					returnArray.Add("Assembly Name=\"" + nameString + "\"");
				}
			}
			return returnArray;
		}
	}
}
