/*
 * Shows a drop-down list of form class names for a property value in the Visual Studio designer,
 * finding the classes in the open solution through late-bound reflection over the EnvDTE and
 * VSLangProj assemblies. EditValue builds a fresh ListBox and may add the "none" entry. It then
 * calls FillListBox, which finds the designer host and, the first time, runs InitializeFields to
 * resolve the automation types and getter MethodInfos. FillListBox then walks every project's
 * items through RetrieveFormsFromProjectItem, and AddFormInList appends each qualifying class name
 * to the shared listBox. Clicking an entry closes the drop-down, and EditValue turns the selected
 * index into the returned value.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.Globalization;

namespace C1.Win.CalviNix
{
	/// <summary>
	/// Provides a user interface for selecting a form class possibly used by a class derived from
	/// <see cref="TargetControlDesigner"/>.
	/// </summary>
	public abstract class DropDownFormClassNameEditor : UITypeEditor
	{
		/// <summary>
		/// Kept in a field so OnListBox_Click can close the drop-down; it is replaced on each
		/// EditValue call.
		/// </summary>
		private IWindowsFormsEditorService editorService;
		/// <summary>
		/// Created anew in each EditValue call; AddFormInList writes into it, so it must exist
		/// before FillListBox runs.
		/// </summary>
		private ListBox listBox;

		/// <summary>
		/// Automation types found by simple name in the loaded EnvDTE assembly at run time, so
		/// there is no compile-time reference to it.
		/// </summary>
		private System.Type projectItemType = null;
		private System.Type projectItemsType = null;
		private System.Type projectType = null;
		private System.Type projectsType = null;
		private System.Type dteType = null;
		private System.Type solutionType = null;

		private System.Type fileCodeModelType = null;
		private System.Type codeElementType = null;
		private System.Type codeElementsType = null;
		private System.Type codeNamespaceType = null;
		private System.Type codeClassType = null;
		
		/// <summary>
		/// Boxed enum values parsed from the late-bound enum types, compared with Equals against
		/// what get_Kind and get_Access return.
		/// </summary>
		private object vsCMElementNamespace = null;
		private object vsCMElementClass = null;
		private object vsCMAccessPublic = null;

		private string prjKindVBProject = null;
		private string prjKindCSharpProject = null;

		/// <summary>
		/// Property getters and methods of the automation interfaces, resolved once in
		/// InitializeFields and called through Invoke.
		/// </summary>
		private System.Reflection.MethodInfo projectItem_get_ContainingProject;
		private System.Reflection.MethodInfo project_get_Kind;
		private System.Reflection.MethodInfo project_get_DTE;
		private System.Reflection.MethodInfo _DTE_get_Solution;
		private System.Reflection.MethodInfo _Solution_get_Projects;
		private System.Reflection.MethodInfo projects_GetEnumerator;
		private System.Reflection.MethodInfo project_get_ProjectItems;
		private System.Reflection.MethodInfo projectItems_GetEnumerator;
		private System.Reflection.MethodInfo projectItem_get_Name;
		private System.Reflection.MethodInfo projectItem_get_FileCodeModel;
		private System.Reflection.MethodInfo projectItem_get_ProjectItems;
		private System.Reflection.MethodInfo fileCodeModel_get_CodeElements;
		private System.Reflection.MethodInfo codeElements_GetEnumerator;
		private System.Reflection.MethodInfo codeElement_get_Kind;
		private System.Reflection.MethodInfo codeNamespace_get_Members;
		private System.Reflection.MethodInfo codeClass_get_IsDerivedFrom;
		private System.Reflection.MethodInfo codeClass_get_IsAbstract;
		private System.Reflection.MethodInfo codeClass_get_Access;
		private System.Reflection.MethodInfo codeClass_get_FullName;
		private System.Reflection.MethodInfo solution_ProjectItemsTemplatePath;
		private System.Reflection.MethodInfo projectItems_AddFromTemplate;
		/// <summary>
		/// Set to true only at the end of InitializeFields, so a run that returns early because an
		/// assembly is not loaded leaves it false and the next fill retries.
		/// </summary>
		private bool invokeInit = false;

		/// <summary>
		/// Holds the project containing the item being designed, and AddFormInList compares
		/// projects against it by reference.
		/// </summary>
		private object vbOrCsSolution;
		private object solution;
		private IDesignerHost host;

		/// <summary>
		/// Gets the base form class name.
		/// </summary>
		protected abstract String BaseFormClassName { get; }

		/// <summary>
		/// Gets the string displayed as "none".
		/// </summary>
		protected virtual String NoneString
		{
			get { return "(none)"; }
		}

		/// <summary>
		/// Gets a value indicating whether to display NoneString in the list or not.
		/// </summary>
		protected virtual bool IncludeNoneInList
		{
			get { return true; }
		}

		/// <summary>
		/// Gets a value indicating whether the base form class should displayed in the list or not.
		/// </summary>
		protected virtual bool IncludeBaseFormClassInList
		{
			get { return false; }
		}

		/// <summary>
		/// Implements the <see cref="UITypeEditor"/> method 
		/// <see cref="UITypeEditor.GetEditStyle()"/>.
		/// </summary>
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			// With no instance or with a multi-selection (an object[] instance), no drop-down is
			// offered and the base style is used.
			if (context == null || context.Instance == null || context.Instance is object[] )
				return base.GetEditStyle(context);

			return UITypeEditorEditStyle.DropDown;
		}

		/// <summary>
		/// Implements the <see cref="UITypeEditor"/> method 
		/// <see cref="UITypeEditor.EditValue(IServiceProvider, object)"/>.
		/// </summary>
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// Any missing context, instance or editor service returns the value unchanged.
			if(context == null || provider == null)
				return value;
			
			object inst = context.Instance;
			if (inst == null || inst is object[])
				return value;

			editorService = (IWindowsFormsEditorService)provider.GetService(
				typeof(IWindowsFormsEditorService));
			if (editorService == null)
				return value;

			listBox			 = new ListBox();
			// Any click ends the drop-down, so a single click both selects and commits.
			listBox.Click 	+= new System.EventHandler(this.OnListBox_Click);
			listBox.BorderStyle = BorderStyle.None;

            // Add the "none" item to the top of the list.
			if (IncludeNoneInList)
				listBox.Items.Add(NoneString);
			
			// Add the rest of the items to the list
            FillListBox(inst, provider);

			// Add the base form class name to the list so user may select it
			if (IncludeBaseFormClassInList && !listBox.Items.Contains(BaseFormClassName))
				listBox.Items.Insert(IncludeNoneInList ? 1 : 0, BaseFormClassName);

			// Try and select the current value.
			int nIndex = value != null ? listBox.Items.IndexOf(value) : -1;
			// A current value not in the list leaves nothing selected.
			if (nIndex != -1)
				listBox.SelectedIndex = nIndex;
			
            // Loop till either the user selects a value or clicks off of the list.
			editorService.DropDownControl(listBox);

			// DropDownControl has returned once the list closed. For example, with ["(none)",
			// "App.Form2"], choosing index 0 returns an empty string, and with nothing selected
			// (-1) the original value is returned.
			nIndex = listBox.SelectedIndex;
			
			if (nIndex == 0 && IncludeNoneInList)
				value = "";
			else if (nIndex != -1)
			{
				value = listBox.SelectedItem;
			}

			return value;
		}

		private void InitializeFields()
		{ 
			// Looks for EnvDTE and VSLangProj among the assemblies already loaded in the domain,
			// matching names case-insensitively; outside the IDE neither is normally loaded.
			Assembly[] assemblies = Thread.GetDomain().GetAssemblies();
			Assembly envdte = null;
			Assembly vslangproj = null;
			string name;
			for(int i = 0; i < assemblies.Length; i++)
			{
				name = assemblies[i].GetName().Name;
				if(String.Compare(name, "EnvDTE", true, CultureInfo.InvariantCulture) == 0)
					envdte = assemblies[i];
				else if(String.Compare(name, "VSLangProj", true, CultureInfo.InvariantCulture) == 0)
					vslangproj = assemblies[i];
			}
			if(envdte == null || vslangproj == null)
				return;

			Type vsCMElement = null;
			Type vsCMAccess = null;
			Type[] types = envdte.GetTypes();
			
			// Matches on simple type name only, so if two types share a name the later one in the
			// array wins.
			for( int i = 0; i < types.Length; i++)
			{
				switch(types[i].Name)
				{
					case "ProjectItem":
						projectItemType = types[i];
						break;
					case "ProjectItems":
						projectItemsType = types[i];
						break;
					case "Project":
						projectType = types[i];
						break;
					case "Projects":
						projectsType = types[i];
						break;
					case "_DTE":
						dteType = types[i];
						break;
					case "_Solution":
						solutionType = types[i];
						break;
					case "FileCodeModel":
						fileCodeModelType = types[i];
						break;
					case "CodeElement":
						codeElementType = types[i];
						break;
					case "CodeElements":
						codeElementsType = types[i];
						break;
					case "vsCMElement":
						vsCMElement = types[i];
						break;
					case "CodeNamespace":
						codeNamespaceType = types[i];
						break;
					case "CodeClass":
						codeClassType = types[i];
						break;
					case "vsCMAccess":
						vsCMAccess = types[i];
						break;
				}
			}
			// Enum.Parse with a member name gives the boxed enum constant used for the kind and
			// access comparisons.
			vsCMElementNamespace = System.Enum.Parse(vsCMElement, "vsCMElementNamespace", false);
			vsCMElementClass = System.Enum.Parse(vsCMElement, "vsCMElementClass", false);
			vsCMAccessPublic = System.Enum.Parse(vsCMAccess, "vsCMAccessPublic", false);

			Type prjKind = null;
			types = vslangproj.GetTypes();
			for(int i = 0; i < types.Length; i++)
				if(types[i].Name == "PrjKind")
				{
					prjKind = types[i];
					break;
				}
			// GetValue(null) reads a static field of PrjKind.
			prjKindVBProject = (string)prjKind.GetField("prjKindVBProject").GetValue(null);
			prjKindCSharpProject = (string)prjKind.GetField("prjKindCSharpProject").GetValue(null);

			// Names with a get_ prefix are the accessor methods of interface properties.
			this.projectItem_get_ContainingProject = projectItemType.GetMethod("get_ContainingProject");
			this.project_get_Kind = projectType.GetMethod("get_Kind");
			this.project_get_DTE = projectType.GetMethod("get_DTE");
			this._DTE_get_Solution = dteType.GetMethod("get_Solution");
			this._Solution_get_Projects = solutionType.GetMethod("get_Projects");
			this.projects_GetEnumerator = projectsType.GetMethod("GetEnumerator");
			this.project_get_ProjectItems = projectType.GetMethod("get_ProjectItems");
			this.projectItems_GetEnumerator = projectItemsType.GetMethod("GetEnumerator");
			this.projectItem_get_Name = projectItemType.GetMethod("get_Name");
			this.projectItem_get_FileCodeModel = projectItemType.GetMethod("get_FileCodeModel");
			this.projectItem_get_ProjectItems = projectItemType.GetMethod("get_ProjectItems");
			this.fileCodeModel_get_CodeElements = fileCodeModelType.GetMethod("get_CodeElements");
			this.codeElements_GetEnumerator = codeElementsType.GetMethod("GetEnumerator");
			this.codeElement_get_Kind = codeElementType.GetMethod("get_Kind");
			this.codeNamespace_get_Members = codeNamespaceType.GetMethod("get_Members");
			this.codeClass_get_IsDerivedFrom = codeClassType.GetMethod("get_IsDerivedFrom");
			this.codeClass_get_IsAbstract = codeClassType.GetMethod("get_IsAbstract");
			this.codeClass_get_Access = codeClassType.GetMethod("get_Access");
			this.codeClass_get_FullName = codeClassType.GetMethod("get_FullName");
			this.solution_ProjectItemsTemplatePath = solutionType.GetMethod("ProjectItemsTemplatePath");
			this.projectItems_AddFromTemplate = projectItemsType.GetMethod("AddFromTemplate");

			invokeInit = true;
		}
		
		private void FillListBox(object instance, IServiceProvider provider)
		{
			// Reset on every fill so an earlier host is not reused.
			host = null;
			
			// Query the instance for its service provider and dt host.
			if (instance is System.ComponentModel.Component && ((System.ComponentModel.Component)instance).Site != null)
				host = ((System.ComponentModel.Component)instance).Site.GetService(
					typeof(IDesignerHost)) as IDesignerHost;
			else if (provider != null)
				host = provider.GetService(typeof(IDesignerHost)) as IDesignerHost;

			if (host == null) 
				return;

			// The first check runs the lazy initialisation, and the second gives up if it could
			// not find the automation assemblies, leaving only the "none" or base entries.
			if(!invokeInit)
			{
				InitializeFields();
			}
			if(!invokeInit)
				return;
			
			// Asks the host for the project item of the document being designed, keyed by the
			// late-bound ProjectItem type; without one there is nothing to search.
			object obj = host.GetService(projectItemType);
			if(obj == null)
				return;

			// Goes from that item to its project, then through project.DTE.Solution to the whole
			// solution.
			vbOrCsSolution = projectItem_get_ContainingProject.Invoke(obj, null);
			solution = _DTE_get_Solution.Invoke(project_get_DTE.Invoke(vbOrCsSolution, null), null);

			//loop the projects in this Solution Node
			object projects = _Solution_get_Projects.Invoke(solution, null);
			IEnumerator iterProjects = (IEnumerator)projects_GetEnumerator.Invoke(projects, null);
			while(iterProjects.MoveNext())
			{
				object curProject = iterProjects.Current;
				// An exception in one project is swallowed and the loop moves on to the next
				// project; names already added from that project stay in the list.
				try
				{
					//loop the items in this project
					IEnumerator currentProjectItems = (IEnumerator)projectItems_GetEnumerator.Invoke(project_get_ProjectItems.Invoke(curProject, null), null);
					while(currentProjectItems.MoveNext())
					{
						object projectItem = currentProjectItems.Current;
						RetrieveFormsFromProjectItem(curProject, projectItem);
					}
				}
				catch(Exception){}
			}
		}		
	
		/// <summary>
		/// Scans top-level code elements of a file, looking one level into each namespace, so only
		/// classes placed directly in a namespace or at file level are checked. Items without a
		/// code model, such as folders, are searched recursively through their child items.
		/// </summary>
		private void RetrieveFormsFromProjectItem(object p, object projectItem)
		{
			object fileCodeModel = projectItem_get_FileCodeModel.Invoke(projectItem, null);
			if(fileCodeModel != null)
			{
				IEnumerator codeElements = (IEnumerator)codeElements_GetEnumerator.Invoke(fileCodeModel_get_CodeElements.Invoke(fileCodeModel, null), null);
				while (codeElements.MoveNext())
				{
					object codeElement = codeElements.Current;
					object kind = codeElement_get_Kind.Invoke(codeElement, null);
					if(vsCMElementNamespace.Equals(kind))
					{
						IEnumerator namespaceElements = (IEnumerator)codeElements_GetEnumerator.Invoke(codeNamespace_get_Members.Invoke(codeElement, null), null);
						while(namespaceElements.MoveNext())
						{
							if(vsCMElementClass.Equals(codeElement_get_Kind.Invoke(namespaceElements.Current, null)))
							{
								AddFormInList(namespaceElements.Current, p);
							}
						}
					}
					else if(vsCMElementClass.Equals(kind))
					{
						AddFormInList(codeElement, p);
					}
				}
			}
			else//try to get projectItems
			{
				object projectItems = projectItem_get_ProjectItems.Invoke(projectItem, null);
				// A null collection ends the recursion for this branch.
				if(projectItems != null)
				{
					IEnumerator currentProjectItems;
					for(currentProjectItems = (IEnumerator)projectItems_GetEnumerator.Invoke(projectItems, null); currentProjectItems.MoveNext();)
					{
						RetrieveFormsFromProjectItem(p, currentProjectItems.Current);
					}
				}
			}
		}
	
		/// <summary>
		/// IsDerivedFrom is a parameterised property invoked with BaseFormClassName. A matching
		/// non-abstract class is added by its full name when it lies in the designed item's own
		/// project, or when it is public in any other project.
		/// </summary>
		private void AddFormInList(object codeElement, object p)
		{
			//we do not support abstract class
			if((bool)codeClass_get_IsDerivedFrom.Invoke(codeElement,  new object[]{BaseFormClassName}) && !(bool)codeClass_get_IsAbstract.Invoke(codeElement, null))
			{
				//same project and public ==> add
				if((p == vbOrCsSolution) || vsCMAccessPublic.Equals(codeClass_get_Access.Invoke(codeElement, null)))
					this.listBox.Items.Add(codeClass_get_FullName.Invoke(codeElement, null));
			}
		}
	
		// Forwards the "click" event that serves as a means for disposing of the controls.
		private void OnListBox_Click(object sender, System.EventArgs e)
		{
			// Closing the drop-down makes the blocking DropDownControl call in EditValue return.
			if (this.editorService != null)
				this.editorService.CloseDropDown();
		}
	}
}
