/*
 * Models the localizer's design-time tree: each ProjectEntry wraps an automation Project and owns
 * a list of AssemblyResources. Each AssemblyResources pairs a project reference with its loaded
 * assembly, a resource type and its own ProjectEntryList. Resource files sit in one fixed-name
 * folder at the project's top level and are named after the assembly, with an optional culture
 * suffix. AssemblyResources builds and parses those names, while ProjectEntry finds or creates the
 * folder and collects the matching files. Icons come from the shared image list of
 * NodeAttributes.DesignContextMenu.
 */
using System;
using System.Reflection;
using System.Globalization;
using System.Resources;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using C1.Win.Localization.Design;

class AssemblyResources : IDisposable
{
	private C1.Win.Localization.Design.Reference _reference;
	private Assembly _assembly;
	private Type _type;
	private ProjectEntryList _resources = new ProjectEntryList();

	//-----------------------------------------------------------
	public AssemblyResources(C1.Win.Localization.Design.Reference reference, Assembly assembly, Type type)
	{
		_reference = reference;
		_assembly = assembly;
		_type = type;
	}

	//-----------------------------------------------------------
	public void Dispose()
	{
		// Disposes the Reference stored in this field and drops the other references; ToString and
		// the name lookups dereference the assembly, so they cannot be used afterwards.
		_reference.Dispose();
		_assembly = null;
		_type = null;
		_resources = null;
	}
	
	//-----------------------------------------------------------
	public C1.Win.Localization.Design.Reference Reference
	{
		get { return _reference; }
	}
	
	//-----------------------------------------------------------
	public Assembly Assembly
	{
		get { return _assembly; }
		set { _assembly = value; }
	}
	
	//-----------------------------------------------------------
	public Type ResourceType
	{
		get { return _type; }
		set { _type = value; }
	}

	//-----------------------------------------------------------
	public ProjectEntryList Resources
	{
		get { return _resources; }
	}

	//-----------------------------------------------------------
	public override string ToString()
	{
		return _assembly.GetName().Name;
	}

	//-----------------------------------------------------------
	public string GetAssemblyName()
	{			
		return _assembly.GetName().Name;
	}

	//-----------------------------------------------------------
	public string GetResourceFileName(CultureInfo culture)
	{
		string prefix = GetAssemblyName();
		// A null or invariant culture maps to the neutral file and any other culture adds its
		// name: assembly Foo gives Foo.resx, while fr-FR gives Foo.fr-FR.resx. The invariant check
		// is by reference to CultureInfo.InvariantCulture.
		if (culture == null || object.ReferenceEquals(culture, CultureInfo.InvariantCulture))
			return prefix + ".resx";
		else
			return prefix + "." + culture.Name + ".resx";
	}

	//-----------------------------------------------------------
	public bool TryParseResourceName(string fileName, out CultureInfo info)
	{
		string file;
		if (!NodeAttributes.GetFileAndCulture(fileName, out file, out info))
			return false;
		// The name comparison ignores case, using ToLower on both sides.
		return file.ToLower() == GetAssemblyName().ToLower();
	}

	//-----------------------------------------------------------
	public Image Icon
	{
		// Uses slot 7 of the shared image list; ProjectEntry uses slots 3 to 6.
		get { return NodeAttributes.DesignContextMenu.Images[7]; }
	}
}

class AssemblyResourcesList : List<AssemblyResources>
{
	public AssemblyResources FindByAssemblyName(string assemblyName)
	{
		// An exact, case-sensitive match on the simple assembly name, whereas TryFindByName
		// compares without regard to case.
		foreach (AssemblyResources item in this)
			if (item.Assembly.GetName().Name == assemblyName)
				return item;
		return null;
	}

	//-----------------------------------------------------------
	public bool TryFindByName(string fileName, out AssemblyResources assemblyItem, out CultureInfo info)
	{
		assemblyItem = null;
		string name;
		if (!NodeAttributes.GetFileAndCulture(fileName, out name, out info))
			return false;
		name = name.ToLower();
		// The first assembly whose name matches is taken.
		foreach (AssemblyResources item in this)
			if (item.GetAssemblyName().ToLower() == name)
			{
				assemblyItem = item;
				break;
			}
		return assemblyItem != null;
	}
}

class ProjectEntry : IDisposable
{
	private C1.Win.Localization.Design.Project _project;
	private bool _isPrimary;
	private AssemblyResourcesList _assemblies = new AssemblyResourcesList();

	//-----------------------------------------------------------
	public ProjectEntry(C1.Win.Localization.Design.Project project, bool isPrimary)
	{
		_project = project;
		_isPrimary = isPrimary;
	}

	//-----------------------------------------------------------
	public void Release()
	{
		// Release also drops the assembly list, while IDisposable.Dispose only clears the project.
		// Calling Dispose on the field changes the stored struct itself, not a copy.
		_project.Dispose();
		_assemblies = null;
	}

	//-----------------------------------------------------------
	void IDisposable.Dispose()
	{
		_project.Dispose();
	}

	//-----------------------------------------------------------
	public bool TryGetResourceFolder(bool doIt, ref C1.Win.Localization.Design.ProjectItem folder)
	{
		// Automation collections are indexed from 1, hence the loop runs from 1 to Count
		// inclusive. When nothing matches and doIt is false, folder is left holding the last item
		// scanned, so callers rely only on the return value.
		int coutFolders = this.Project.ProjectItems.Count;
		for (int i = 1; i <= coutFolders; i++)
		{
			folder = this.Project.ProjectItems[i];
			if (folder.Name == "C1LocalizedResources")
				return true;
		}

		if (!doIt)
			return false;

		try
		{
			// Null is passed as the kind. A failure comes back wrapped by reflection, so the inner
			// exception's message is shown when there is one.
			folder = this.Project.ProjectItems.AddFolder("C1LocalizedResources", null);
			return true;
		}
		catch (Exception ex)
		{
			MessageBox.Show(string.Format(DesignLocalizationStrings.Localizer.CantCreateLocalizedFolder, "C1LocalizedResources", ex.InnerException == null ? ex.Message : ex.InnerException.Message), 
				DesignLocalizationStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
		return false;
	}

	//-----------------------------------------------------------
	public List<string> GetResourceFiles(AssemblyResources item)
	{
		C1.Win.Localization.Design.ProjectItem folder = default(C1.Win.Localization.Design.ProjectItem);
		if (!TryGetResourceFolder(false, ref folder))
			return null;

		C1.Win.Localization.Design.ProjectItems pis = folder.ProjectItems;
		// Returns null both when the folder is missing and when it is empty, but an empty list
		// when the folder has items and none of them match.
		if (pis.Count == 0)
			return null;
		List<string> result = new List<string>();
		for (int i = 1; i <= pis.Count; i++)
		{
			C1.Win.Localization.Design.ProjectItem pi = pis[i];
			CultureInfo culture;
			// Items without a file path are skipped. The item's Name, not its path, is parsed to
			// check that it belongs to this assembly.
			if (pi.FileName != null && item.TryParseResourceName(pi.Name, out culture))
				result.Add(pi.FileName);
		}
		return result;
	}

	//-----------------------------------------------------------
	public override string ToString()
	{
		return _project.UniqueName;
	}

	//-----------------------------------------------------------
	public C1.Win.Localization.Design.Project Project
	{
		get { return _project; }
	}

	//-----------------------------------------------------------
	public bool IsPrimary
	{
		get { return _isPrimary; }
	}
	
	//-----------------------------------------------------------
	public bool IsLanguageProject
	{
		get { return _project.IsLangProject; }
	}

	//-----------------------------------------------------------
	public int ImageIndex
	{
		get
		{
			string kind = _project.Kind;
			// Gives slot 3 for C# projects, 4 for VB, 5 for J# and 6 for any other kind, all in
			// the shared image list.
			if (kind == PrjKind.prjKindCSharpProject)
				return 3;
			if (kind == PrjKind.prjKindVBProject)
				return 4;
			if (kind == PrjKind2.prjKindVJSharpProject)
				return 5;
			return 6;
		}
	}

	//-----------------------------------------------------------
	public Image Icon
	{
		get { return ImageIndex != -1 ? NodeAttributes.DesignContextMenu.Images[ImageIndex] : null; }
	}

	//-----------------------------------------------------------
	public AssemblyResourcesList Assemblies
	{
		get { return _assemblies; }
	}
}

class ProjectEntryList : List<ProjectEntry>
{
}
