/*
 * Models localizable products and the projects that use them. A Product ties a Reference to its
 * loaded assembly and strings class, and derives resource file names from the assembly's simple
 * name. A ProjectRef wraps a Project, finds or creates the C1LocalizedResources folder in it, and
 * lists the files in that folder that belong to a given product. Each class keeps a list of the
 * other kind.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Globalization;

namespace C1.Win.Localization.Design
{
	internal class Product : IDisposable
	{
		#region Private Members

		Reference _reference;
		Assembly _assembly;
		Type _stringsClassType;
		ProjectRefCollection _projects = new ProjectRefCollection();
		
		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			// Disposes the stored Reference field itself, clearing its held object; Assembly and
			// Projects are null afterwards.
			_reference.Dispose();
			_assembly = null;
			_stringsClassType = null;
			_projects = null;
		}

		#endregion

		#region Public Methods

		public Product(Reference reference, Assembly assembly, Type stringsClassType)
		{
			_reference = reference;
			_assembly = assembly;
			_stringsClassType = stringsClassType;
		}
		
		public override string ToString()
		{
			return Assembly.GetName().Name;
		}

		public string GetResXFileNamePrefix()
		{
			return _assembly.GetName().Name;
		}

		/// <summary>
		/// For an assembly named Abc, null or the invariant culture gives "Abc.resx", and fr-FR
		/// gives "Abc.fr-FR.resx". The invariant test compares against the
		/// CultureInfo.InvariantCulture instance by reference.
		/// </summary>
		public string GetResXFileName(CultureInfo cultureInfo)
		{
			string p = GetResXFileNamePrefix();
			if(cultureInfo == null || (object)cultureInfo == CultureInfo.InvariantCulture)
				return p + ".resx";
			else
				return p + "." + cultureInfo.Name + ".resx";
		}

		/// <summary>
		/// Splitting the name into prefix and culture is left to Utils.ParseResXFileName. The
		/// prefix is then matched case-insensitively, through ToLower on both sides.
		/// </summary>
		public bool ParseResXFileName(string fileName, out CultureInfo cultureInfo)
		{
			string p;
			if(Localization.Design.Utils.ParseResXFileName(fileName, out p, out cultureInfo))
			{
				return p.ToLower() == GetResXFileNamePrefix().ToLower();
			}

			return false;
		}

		public Reference Reference
		{
			get { return _reference; }
		}

		public Assembly Assembly
		{
			get { return _assembly; }
			set { _assembly = value; }
		}

		public Type StringsClassType
		{
			get { return _stringsClassType; }
			set { _stringsClassType = value; }
		}

		public ProjectRefCollection Projects
		{
			get { return _projects; }
		}

		public Image Image
		{
			get { return Localization.Design.Utils.Images.Images[(int)ImageType.Assembly]; }
		}

		#endregion
	}

	//------------------------------------------------------------------------------------

	internal class ProductCollection : List<Product>
	{
		/// <summary>
		/// Uses an exact, case-sensitive comparison of simple assembly names; the first match wins
		/// and null means none.
		/// </summary>
		public Product FindByAssemblyName(string assemblyName)
		{
			foreach(Product p in this)
			{
				if(p.Assembly.GetName().Name == assemblyName)
					return p;
			}
			return null;
		}

		/// <summary>
		/// When the name parses but no product's prefix matches, false is returned with product set
		/// to null. The first matching product in list order is chosen.
		/// </summary>
		public bool ParseResXFileName(string fileName, out Product product, out CultureInfo cultureInfo)
		{
			product = null;

			string p;
			if(!Localization.Design.Utils.ParseResXFileName(fileName, out p, out cultureInfo))
				return false;
			p = p.ToLower();

			foreach(Product o in this)
			{
				if(o.GetResXFileNamePrefix().ToLower() == p)
				{
					product = o;
					break;
				}
			}
	
			return (product != null);
		}
	}

	//------------------------------------------------------------------------------------

	internal class ProjectRef : IDisposable
	{
		#region Private Members

		Project _project;
		bool _startUp;
		ProductCollection _products = new ProductCollection();

		#endregion

		#region IDisposable Members

		public void Dispose()
		{
			_project.Dispose();
			_products = null;
		}

		#endregion

		#region Constructor

		public ProjectRef(Project project, bool startUp)
		{
			_project = project;
			_startUp = startUp;
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Searches only the project's top-level items, indexes 1 through Count, for a name exactly
		/// equal to C1LocalizedResources. pi is overwritten while scanning, so on a false return
		/// without creation it holds the last item examined.
		/// </summary>
		public bool GetLocalizeFolder(bool createIfNotExists, ref ProjectItem pi)
		{
			int n = this.Project.ProjectItems.Count;
			for(int i = 1; i <= n; i++)
			{
				pi = this.Project.ProjectItems[i];
				if(pi.Name == "C1LocalizedResources")
					return true;
			}

			if(createIfNotExists)
			{
				try
				{
					pi = this.Project.ProjectItems.AddFolder("C1LocalizedResources", null);
					return true;
				}
				catch(Exception exception)
				{
					// Reflection wraps the environment's error, so the inner exception's message
					// is shown when there is one.
					System.Windows.Forms.MessageBox.Show(string.Format(DesignLocalizationStrings.Localizer.CantCreateLocalizedFolder, "C1LocalizedResources", (exception.InnerException == null ? exception.Message : exception.InnerException.Message)),
						DesignLocalizationStrings.Error, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
					return false;
				}
			}
			else return false;
		}

		/// <summary>
		/// Returns null when the folder is missing or empty. Otherwise it returns a list, possibly
		/// empty, of file paths for items whose names parse as this product's resource names; items
		/// with no file are skipped.
		/// </summary>
		public List<string> GetResXFilesForProduct(Product product)
		{
			ProjectItem localizeFolder = new ProjectItem();
			if(!GetLocalizeFolder(false, ref localizeFolder))
				return null;

			if(localizeFolder.ProjectItems.Count == 0)
				return null;

			List<string> a = new List<string>();
			// Count is read again through reflection on every pass.
			for(int i = 1; i <= localizeFolder.ProjectItems.Count; i++)
			{
				ProjectItem pi = localizeFolder.ProjectItems[i];
				System.Globalization.CultureInfo cultureInfo;
				if(pi.FileName != null && product.ParseResXFileName(pi.Name, out cultureInfo))
					a.Add(pi.FileName);
			}
			return a;
		}

		public override string ToString()
		{
			// Can return null, because UniqueName swallows errors from the environment.
			return _project.UniqueName;
		}

		public Project Project
		{
			get { return _project; }
		}

		public bool StartUp
		{
			get { return _startUp; }
		}

		public bool IsLangProject
		{
			get { return _project.IsLangProject; }
		}

		// ------------------------------------------------------------------------------------
		public int ImageIndex
		{
			get
			{
				// Any kind other than the C#, VB and VJSharp constants maps to OtherProject.
				string kind = _project.Kind;
				if(kind == PrjKind.prjKindCSharpProject)
					return (int)ImageType.CSharpProject;
				else if(kind == PrjKind.prjKindVBProject)
					return (int)ImageType.VisualBasicProject;
				else if(kind == PrjKind2.prjKindVJSharpProject)
					return (int)ImageType.JSharpProject;
				else
					return (int)ImageType.OtherProject;
			}
		}

		public Image Image
		{
			get
			{ 
				if(ImageIndex != -1)
					return Localization.Design.Utils.Images.Images[ImageIndex];
				else
					return null;
			}
		}

		public ProductCollection Products
		{
			get { return _products; }
		}
	
		/// <summary>
		/// Reached when disposing through an IDisposable reference, such as a using statement.
		/// Unlike the public Dispose, it leaves Products set.
		/// </summary>
		void IDisposable.Dispose()
		{
			_project.Dispose();
		}
	
		#endregion
	}

	//------------------------------------------------------------------------------------

	internal class ProjectRefCollection : List<ProjectRef>
	{
	}
}
