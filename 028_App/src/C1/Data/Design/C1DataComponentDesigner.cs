/*
 * Provides design-time behaviour for the data components: an About verb that calls the component's
 * ShowAboutBox by reflection, and, on an ASP.NET page, an Assembly directive in the page head for
 * each loaded assembly named "C1." that the page does not yet declare. The page check runs when
 * the host finishes loading. Until a web control designer with a live HTML element turns up, it
 * runs again on ComponentAdded and then SelectionChanged events. Four flags shared by these
 * handlers make each subscription happen once and switch checking off for good once the head has
 * been handled or the root is not a web page.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using mshtml;
using C1.Data.SchemaObjects;
using C1.Data;
using System.Web.UI.Design;

namespace C1.Data.Design
{
	/// <summary>
	/// Base class for C1 design time logic.
	/// </summary>
	public class C1DataComponentDesigner : System.ComponentModel.Design.ComponentDesigner
	{
		/// <summary>
		/// Built on the first read of Verbs and then reused, so the same instance is what IndexOf
		/// finds on later reads.
		/// </summary>
		private System.ComponentModel.Design.DesignerVerb _DesignerVerb_C1DesignerBase = null;
		// "aspx" related data ------------------------------
		private const string D_TAG_NAME = "DirectiveName";
		/// <summary>
		/// Directive name that is matched in the page's server script blocks and written for each
		/// missing assembly.
		/// </summary>
		private const string D_TAG_ASSEMBLY = "Assembly";
		/// <summary>
		/// Attribute key holding the assembly name, both in parsed directives and in what
		/// DirectiveParser.ParseSettings returns.
		/// </summary>
		private const string D_ATTR_NAME = "Name";
		// --------------------------------------------------
		private bool _DisabledBecauseC1BaseDll = false;
		/// <summary>
		/// Set when the designer root exists but is not a System.Web.UI.Control, for example a
		/// Windows Forms root, which also turns all page checks off.
		/// </summary>
		private bool _NotAnASPNETPage = false;
		/// <summary>
		/// Guards the single ComponentAdded subscription made while no web control designer is on
		/// the page yet.
		/// </summary>
		private bool _SubscribedOnLoadComplete = false;
		/// <summary>
		/// Guards the single SelectionChanged subscription made once a web control designer has
		/// been added.
		/// </summary>
		private bool _SubscribedCS = false;

		// Event Handler for Designer Verb ------------------
		private void OnClickAboutWizard(object sender, EventArgs e)
		{
			// Looks up a public method named ShowAboutBox on the component's runtime type and
			// invokes it with no arguments; a component without one makes the verb do nothing.
			MethodInfo miShowAboutBox = this.Component.GetType().GetMethod("ShowAboutBox");
			if (miShowAboutBox == null) return;
			miShowAboutBox.Invoke(this.Component, null);
		}

		/// <summary>
		/// Creates designer verb (menu items for designer).
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				DesignerVerbCollection _DesignerVerbCollection = base.Verbs;
				if (_DesignerVerb_C1DesignerBase == null)
				{
					// The verb caption is formatted with the product name taken from the component
					// assembly's product attribute.
					AssemblyProductAttribute ap = (AssemblyProductAttribute)Attribute.GetCustomAttribute(this.Component.GetType().Assembly, typeof(AssemblyProductAttribute));

					_DesignerVerb_C1DesignerBase = new DesignerVerb(string.Format(DesignResources.DesignerVerb_AboutWizard, ap.Product), new EventHandler(this.OnClickAboutWizard));
				}
				// base.Verbs is read on every get, so the verb is appended only if this collection
				// does not already hold it, which keeps repeated reads from listing it twice.
				if (_DesignerVerbCollection.IndexOf(_DesignerVerb_C1DesignerBase) == -1) _DesignerVerbCollection.Add(_DesignerVerb_C1DesignerBase);
				return _DesignerVerbCollection;
			}
		}

		public override void Initialize(IComponent component)
		{
			base.Initialize(component);

			// While the host is loading, the check is deferred to LoadComplete; a designer created
			// on an already loaded surface checks at once.
			IDesignerHost dh = this.GetService(typeof(IDesignerHost)) as IDesignerHost;
			if(dh != null)
			{
				if(dh.Loading)
				{
					dh.LoadComplete += new EventHandler(Designer_LoadComplete);
				}
				else
				{
					// to handle the case when form page is already on the "surface"
					CheckAspNetPage();
				}
			}
		}

		private void Designer_LoadComplete(object sender, EventArgs e)
		{
			CheckAspNetPage();
		}
		
		#region check whether it is "asp.net" page - begin
		/// <summary>
		/// Event handler - subsribed to new component added to the container
		/// This will be invoked whenever one of "asp.net" controls will be added to the form
		/// </summary>
		public void ComponentAddedEH(object sender, ComponentEventArgs e)
		{
			// Acts only before the selection subscription exists, while page checks are still
			// enabled, and only for components other than this one.
			if (!_SubscribedCS
				&& CanChangeModelByAnasxAuxiliaryCode()
				&& e.Component != null
				&& e.Component != this.Component)
			{
				IDesignerHost dh = this.GetService(typeof(IDesignerHost)) as IDesignerHost;

				if(dh != null)
				{
					System.ComponentModel.Design.IDesigner designer = dh.GetDesigner(e.Component);

					// A ControlDesigner marks an ASP.NET control; from then on each selection
					// change re-runs CheckAspNetPage, which keeps trying until it reaches the page
					// head and switches itself off.
					if (designer != null && designer is ControlDesigner)
					{
						// we have found "asp.net" control added on the page
						_SubscribedCS = true;

						ISelectionService css = GetService(typeof(ISelectionService)) as ISelectionService;
						if (css != null)
						{
							css.SelectionChanged += new EventHandler(SelectionChangedEH);
						}
					}
				}
			}
		}

		private bool CanChangeModelByAnasxAuxiliaryCode()
		{
			// Once either flag is true, CheckAspNetPage returns before reassigning them, so the
			// page logic stays off for the rest of this designer's life.
			return !_DisabledBecauseC1BaseDll && !_NotAnASPNETPage;
		}
		/// <summary>
		/// Event handler - subscribed to selection changes of the designer
		/// This will re-check the "asp.net" page whenever the selection changes
		/// </summary>
		public void SelectionChangedEH(object sender, EventArgs e)
		{
			CheckAspNetPage();
		}

		private void CheckAspNetPage()
		{
			if (!this.CanChangeModelByAnasxAuxiliaryCode())
			{
				return;
			}

			// current document must be ".aspx" page
			// to make it we have to:
			// 1) get IDesignerHost that is holder of design surface 
			// 2) Get container that is a holder of all designed components including the form page
			// 3) Then we are searching for the designer of an "asp.net" control
			// 4) Now we might be sure that form page exists and we are generating code into it
			//    4.1) getting the head
			//    4.2) writing out "Assembly" directives

			IDesignerHost designerHost = GetService(typeof (IDesignerHost)) as IDesignerHost;
			if (designerHost != null)
			{
				// used to resolve component tag prefixes  used in asp.net pages
				designerHost.GetService(typeof (ITypeResolutionService)); 

				// Only a web root takes the directive path; a null root leaves _NotAnASPNETPage
				// false so a later call can try again.
				System.Web.UI.Control rootControl = designerHost.RootComponent as System.Web.UI.Control;

				_NotAnASPNETPage = (designerHost.RootComponent != null && rootControl == null);

				if (rootControl != null)
				{
					ComponentCollection componentCollection = designerHost.Container.Components;
					if (componentCollection != null)
					{
						// look for the first "asp.net" control designer
						System.Web.UI.Design.ControlDesigner mainFormDesigner = null;
						
						// The design-time element of any web control designer leads to the whole
						// page document, so the first one found is enough.
						foreach (IComponent iComponent in componentCollection)
						{
							System.ComponentModel.Design.IDesigner designer = designerHost.GetDesigner(iComponent);
							// this is "ControlDesigner"
							mainFormDesigner = designer as ControlDesigner;
							if (mainFormDesigner != null)
							{
								// got it!
								break;
							}
						}

						// once a control designer is found, we can proceed with writing the directives.
						// otherwise it is the moment to subscribe to receive changecomponent events after child control added.
						if (mainFormDesigner != null)
						{
							// Behavior, the design-time element and both document interfaces are
							// each checked; a miss leaves the flags unchanged, so the next
							// selection change retries.
							if (mainFormDesigner.Behavior != null)
							{
								object oDesignTimeElement = mainFormDesigner.Behavior.DesignTimeElement;

								mshtml.IHTMLElement designTimeHtmlElement = oDesignTimeElement as mshtml.IHTMLElement;
								if (designTimeHtmlElement != null)
								{
									IHTMLDocument2 iHTMLDocument2 = designTimeHtmlElement.document as IHTMLDocument2;
									IHTMLDocument3 iHTMLDocument3 = designTimeHtmlElement.document as IHTMLDocument3;

									if(iHTMLDocument2 != null && iHTMLDocument3 != null)
									{
										// Only the first HEAD element is used; with none found
										// nothing is written and checking stays enabled.
										mshtml.IHTMLElementCollection iHTMLElementCollectionHeads = iHTMLDocument3.getElementsByTagName("HEAD");

										IHTMLElement iHTMLElementHead = null;
										if (iHTMLElementCollectionHeads != null
											&& iHTMLElementCollectionHeads.length > 0)
										{
											iHTMLElementHead = iHTMLElementCollectionHeads.item(0, null) as IHTMLElement;
										}
										
										mshtml.IHTMLElementCollection iHTMLScripts = iHTMLDocument2.scripts;

										if (iHTMLElementHead != null)
										{
											// Collects the Assembly directives already present as
											// server script comments, then keeps only the loaded
											// C1 assemblies whose short name none of them
											// declares.
											ArrayList arrLstAssmDscr = GetDIRECTIVE(iHTMLScripts, D_TAG_ASSEMBLY);
											ArrayList arrLstAssmDscrToAdd = CreateRegAssmToAddCollection(arrLstAssmDscr);

											bool blnHasChanges = false;

											foreach (string sAssyNameRegDscr in arrLstAssmDscrToAdd)
											{
												blnHasChanges = true;
												// Each missing assembly becomes a new SCRIPT element
												// with language SERVERASP appended to the head; its
												// text is the directive inside an HTML comment, such
												// as <!--@ Assembly Name="..."-->, the same shape
												// GetDIRECTIVE reads back.
												IHTMLElement iHTMLElementNew = iHTMLDocument2.createElement("SCRIPT");
												IHTMLScriptElement iHTMLScriptElementNew = iHTMLElementNew as IHTMLScriptElement;
												iHTMLElementNew.language = "SERVERASP";
											
												IHTMLDOMNode iHTMLDOMNodeHead = (IHTMLDOMNode)iHTMLElementHead;
												IHTMLDOMNode iHTMLDOMNodeNew = (IHTMLDOMNode)iHTMLElementNew;
												iHTMLDOMNodeNew = iHTMLDOMNodeHead.appendChild(iHTMLDOMNodeNew);

												// appendChild returns the inserted node, and the
												// script text is set on that returned node rather
												// than on the element created above.
												iHTMLElementNew = iHTMLDOMNodeNew as IHTMLElement;
												iHTMLScriptElementNew = iHTMLElementNew as IHTMLScriptElement;
												iHTMLScriptElementNew.text = "<!--@ " + sAssyNameRegDscr + "-->";
											}
											_DisabledBecauseC1BaseDll = true; // disabling all analyzing to avoid recursive effect
											// Checking is switched off whether or not anything was
											// added; the change notification, with no member or
											// values, goes out only when a directive was appended.
											if (blnHasChanges)
											{
												RaiseComponentChanged(null, null, null);
												return;
											}
										}
									}
								}
							}
						}
						else
						{
							// With no web control designer yet, subscribe once to ComponentAdded
							// so that adding the first ASP.NET control can arm the selection-based
							// retry.
							if (!_SubscribedOnLoadComplete)
							{
								IComponentChangeService ccs = GetService(typeof(IComponentChangeService)) as IComponentChangeService;
								if (ccs != null)
								{
									ccs.ComponentAdded += new ComponentEventHandler(this.ComponentAddedEH);
									_SubscribedOnLoadComplete = true;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns one attribute collection per server script comment that parses as a directive,
		/// keeping those whose directive name matches ignoring case; a null or empty name keeps
		/// all. A script that throws while being read is skipped, and null or empty input gives an
		/// empty list.
		/// </summary>
		private ArrayList GetDIRECTIVE(IHTMLElementCollection iHTMLScripts, string sDirective)
		{
			ArrayList arrLstDirective = new ArrayList();
			if ( iHTMLScripts != null 
				&& iHTMLScripts.length > 0)
			{
				// let's check whether sDirective is set....
				bool blnDirectiveSet = sDirective != null && sDirective != "";

				for (int i = 0; i < iHTMLScripts.length; ++i)
				{
					try
					{
						string sInnerHTML = ConvertIHTMLScriptElementForDirective(iHTMLScripts.item(i, 0) as IHTMLScriptElement);
						if (sInnerHTML != null)
						{
							NameValueCollection nvcAttrib = CreateAttribValueCollection(sInnerHTML);
							if (nvcAttrib != null)
							{
								if (!blnDirectiveSet || string.Compare(nvcAttrib[D_TAG_NAME], sDirective, true) == 0)
								{
									arrLstDirective.Add(nvcAttrib);
								}
							}
						}
					}
					catch
					{
					}
				}
			}
			return arrLstDirective;
		}

		/// <summary>
		/// Returns the directive body of a SERVERASP script whose first node is a comment starting
		/// with "@ ", or null on any miss or parse error. For example, inner HTML &lt;!--@ Assembly
		/// Name="C1.Sample"--&gt; yields Assembly Name="C1.Sample".
		/// </summary>
		private string ConvertIHTMLScriptElementForDirective(IHTMLScriptElement iHTMLScriptElement)
		{
			string sRetVal = null;

			try // just in case
			{
				if(iHTMLScriptElement != null)
				{
					mshtml.IHTMLElement iHTMLElementScriptElement = iHTMLScriptElement as mshtml.IHTMLElement;

					if (iHTMLElementScriptElement != null
						&& iHTMLElementScriptElement.language.Trim().ToUpper() == "SERVERASP")
					{
						string sInnerHTML = iHTMLElementScriptElement.innerHTML.Trim();
						if (sInnerHTML != "")
						{
							XmlDocument xmlDoc = new XmlDocument();
							xmlDoc.XmlResolver = null;
							// Wrapping in one root lets LoadXml accept inner HTML holding several
							// nodes; only the first child is examined.
							string s = "<c1datadummytag>" + sInnerHTML + "</c1datadummytag>";
							xmlDoc.LoadXml(s);
							XmlNode xmlNode = xmlDoc["c1datadummytag"];
							if (xmlNode != null && xmlNode.HasChildNodes)
							{
								System.Xml.XmlComment xmlComment = xmlNode.ChildNodes[0] as XmlComment;
								if (xmlComment != null)
								{
									string sNodeValue = xmlComment.Value.Trim();
									if (sNodeValue.StartsWith("@ "))
									{
										sNodeValue = sNodeValue.Substring(2).Trim();
										if (sNodeValue != "")
										{
											sRetVal = sNodeValue;
										}
									}
								}
							}
						}
					}
				}
			} // just in case
			catch // just in case
			{
				sRetVal = null;
			} // just in case

			return sRetVal;
		}

		/// <summary>
		/// Turns a directive body into name/value pairs by parsing it as an empty XML element:
		/// Assembly Name="C1.Sample" becomes &lt;Assembly Name="C1.Sample" /&gt;, giving
		/// DirectiveName=Assembly and Name=C1.Sample. Text that is not well-formed as an element,
		/// such as an unquoted value, yields null.
		/// </summary>
		private NameValueCollection CreateAttribValueCollection(string sInnerHTML)
		{
			NameValueCollection nvcAttrib = null;

			sInnerHTML = sInnerHTML.Trim();
			try // just in case
			{
				if (sInnerHTML != "")
				{
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					xmlDoc.LoadXml("<" + sInnerHTML + " />");
					if (xmlDoc.HasChildNodes)
					{
						XmlNode xmlNode = xmlDoc.ChildNodes[0];
						if (xmlNode.NodeType == XmlNodeType.Element)
						{
							// Capacity is one more than the attribute count so the DirectiveName
							// entry fits as well.
							nvcAttrib = new NameValueCollection(1 + xmlNode.Attributes.Count);
							nvcAttrib.Add(D_TAG_NAME, xmlNode.LocalName);
							foreach (XmlAttribute xmlAttrib in xmlNode.Attributes)
							{
								nvcAttrib.Add(xmlAttrib.LocalName, xmlAttrib.Value);
							}
						}
					}
				}
			} // just in case
			catch // just in case
			{
				nvcAttrib = null;
			} // just in case

			return nvcAttrib;
		}

		/// <summary>
		/// Returns the full names of the component's own assembly and of the C1 assemblies reached
		/// from it through references that are loaded in the current domain, in discovery order.
		/// </summary>
		private ArrayList GetAvailableC1Assemblies()
		{
			ArrayList arrLst = new ArrayList();

			if (AppDomain.CurrentDomain != null)
			{
				Assembly[] arrRefAsm = AppDomain.CurrentDomain.GetAssemblies();
				ArrayList assemblyNames = new ArrayList();
				this.AddC1Assemblies(arrRefAsm, this.Component.GetType().Assembly, assemblyNames);

				foreach (AssemblyName an in assemblyNames)
				{
					arrLst.Add(an.FullName);
				}
			}


			return arrLst;
		}

		/// <summary>
		/// Depth-first walk: an assembly is listed only if its name starts with C1. and no entry
		/// with the same simple name is already listed, and only then are its references followed.
		/// A reference is followed only when an assembly with that simple name is loaded, and the
		/// already-listed check ends cycles; a starting assembly not named C1. gives an empty list.
		/// </summary>
		private void AddC1Assemblies(Assembly[] arrAssmbls, Assembly asm, ArrayList arrLst)
		{
			if (arrAssmbls == null || asm == null || arrLst == null) return;

			AssemblyName an = asm.GetName();
			if (IsC1AssemblyName(an)
				&& GetAssemblyNameIndex(arrLst, an) == -1)
			{
				arrLst.Add(an);

				AssemblyName[] arrRefAsm = asm.GetReferencedAssemblies();

				foreach (AssemblyName assmNam in arrRefAsm)
				{
					if (IsC1AssemblyName(assmNam))
					{
						int iIndex = GetAssemblyNameIndex(arrAssmbls, assmNam);
						if (iIndex != -1)
						{
							AddC1Assemblies(arrAssmbls, arrAssmbls[iIndex], arrLst);
						}
					}
				}
			}
		}

		private bool IsC1AssemblyName(AssemblyName assemblyNmeC1)
		{
			if (assemblyNmeC1 == null)
			{
				return false;
			}

			string sC1_L = "C1.";
			// just in case - it has to be like "C1." this is our rulle to name assembl "C1"
			sC1_L = sC1_L.ToUpper();

			// Case-insensitive prefix test: C1.Data and c1.data.design match, C1Data does not.
			return (assemblyNmeC1.Name.ToUpper().StartsWith(sC1_L.ToUpper()));
		}

		/// <summary>
		/// Accepts lists of either Assembly or AssemblyName entries and compares only simple names,
		/// ignoring case, version, culture and key; returns the first matching index, or -1 when
		/// there is no match or an argument is null.
		/// </summary>
		private int GetAssemblyNameIndex(IList arrAssmbls, AssemblyName assmblNme)
		{
			if (arrAssmbls == null || assmblNme == null) return -1;
			int iRetVal = -1;

			for (int i = 0; i < arrAssmbls.Count; ++i)
			{
				object itm = arrAssmbls[i];

				AssemblyName asName = null;

				if (itm is Assembly)
				{
					asName = ((Assembly)itm).GetName();
				}
				else
				{
					asName = itm as AssemblyName;
				}

				if (asName != null && string.Compare(asName.Name, assmblNme.Name, true) == 0)
				{
					iRetVal = i;
					break;
				}
			}
			return iRetVal;
		}

		/// <summary>
		/// Parses each candidate full name's short Name with DirectiveParser.ParseSettings and
		/// compares it, ignoring case, with the Name of each existing Assembly directive parsed the
		/// same way. Only candidates with no match are returned, formatted as directive bodies; a
		/// null existing list counts every candidate as missing.
		/// </summary>
		private ArrayList CreateRegAssmToAddCollection(ArrayList arrLstAssmDscr)
		{
			ArrayList arrLstRet = new ArrayList();
			ArrayList arrLstNewAssblys = this.GetAvailableC1Assemblies();

			foreach (string sAssyName in arrLstNewAssblys)
			{
				bool blnMatchFound = false;
				if (arrLstAssmDscr != null)
				{
					NameValueCollection nvcAssmPropNew = DirectiveParser.ParseSettings(sAssyName);
					if (nvcAssmPropNew != null)
					{
						string sAssyNameShortNew = nvcAssmPropNew[D_ATTR_NAME];
						if (sAssyNameShortNew != null)
						{
							foreach (NameValueCollection nvcAssmPropExist in arrLstAssmDscr)
							{
								string sMethod = nvcAssmPropExist[D_TAG_NAME];
								if (sMethod != null
									&& string.Compare(sMethod, D_TAG_ASSEMBLY, true) == 0)
								{
									string sExistColAsmblNme = nvcAssmPropExist[D_ATTR_NAME];
									if (sExistColAsmblNme != null)
									{
										NameValueCollection nvcAssmInfoExist = DirectiveParser.ParseSettings(sExistColAsmblNme);
										if (nvcAssmInfoExist != null)
										{
											string sAssyNameShortExist = nvcAssmInfoExist[D_ATTR_NAME];
											blnMatchFound = (sAssyNameShortExist != null
												&& string.Compare(sAssyNameShortNew, sAssyNameShortExist, true) == 0);
											if (blnMatchFound) break;
										}
									}
								}
							}
						}
					}
				}
				// The directive carries the full name as AssemblyName.FullName reports it, not
				// just the short name used for matching.
				if (!blnMatchFound) arrLstRet.Add(string.Format("Assembly Name=\"{0}\"", sAssyName));
			}
			return arrLstRet;
		}

		#endregion check whether it is "asp.net" page - end
	}
}
