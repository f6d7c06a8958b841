/*
 * Walks from the project item served by a provider to its containing project, then to that
 * project's automation object and its References collection. It returns null as soon as any step
 * yields nothing. The wrappers read properties and call Item by name through the late-bound base
 * class, so no compile-time reference to the project types is needed.
 */
using System;
using System.Runtime.CompilerServices;

/// <summary>
/// Provides late-bound access to the references of a language project.
/// </summary>
internal static class VsProjectHelper
{
	public static Type GetVsProjectType()
	{
		return BrowsableAttributeApplier.FindType("VSLangProj.VSProject");
	}

	public static ReferencesWrapper GetReferences(IServiceProvider provider)
	{
		DteWrappers.ProjectItemWrapper projectItem = DteWrappers.GetProjectItem(provider);
		if (projectItem != null)
		{
			DteWrappers.ProjectWrapper project = projectItem.ContainingProject;
			// ContainingProject always builds a wrapper, so the real test is whether that wrapper
			// holds an object.
			if (project != null && project.Wrapped != null)
			{
				VsProjectWrapper vsProject = project.GetVsProject();
				// GetVsProject returns null when the project's Object property is null.
				if (vsProject != null)
				{
					return vsProject.References;
				}
			}
		}
		return null;
	}

	public class VsWrapperBase : DteWrappers.ComWrapper
	{
		public VsWrapperBase(object obj)
			: base(obj)
		{
		}
	}

	public class VsProjectWrapper : VsWrapperBase
	{
		public VsProjectWrapper(object obj)
			: base(obj)
		{
		}

		public ReferencesWrapper References
		{
			get
			{
				return new ReferencesWrapper(GetProperty("References"));
			}
		}
	}

	/// <summary>
	/// Provides access to a collection of references for
	///  a VSProject object.
	/// </summary>
	public class ReferencesWrapper : VsWrapperBase
	{
		public ReferencesWrapper(object obj)
			: base(obj)
		{
		}

		[IndexerName("Item")]
		public ReferenceWrapper this[object index]
		{
			get
			{
				string methodName = "Item"; 
				object[] methodParams = new object[] { index };  

				// The index is passed unchanged to the collection's Item method, so the accepted
				// forms depend on that object.
				return new ReferenceWrapper(InvokeMethod(methodName, methodParams));
			}
		}
		public int Count
		{
			get
			{
				// Without an underlying collection, the count is zero instead of a failed property
				// read.
				if (Wrapped != null)
				{
					return (int)GetProperty("Count");
				}
				else
				{
					return 0;
				}
			}
		}
	}

	/// <summary>
	/// Provides access to any of the properties of a Reference object.
	/// </summary>
	public class ReferenceWrapper : VsWrapperBase
	{
		public ReferenceWrapper(object obj)
			: base(obj)
		{
		}
		public string Name
		{
			get
			{
				return (string)GetProperty("Name"); 
			}
		}
		public string Path
		{
			get
			{
				return (string)GetProperty("Path"); 
			}
		}
	}
}
