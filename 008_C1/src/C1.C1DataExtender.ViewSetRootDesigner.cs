using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using System.ComponentModel.Design.Data;
using System.Collections;
using System.Collections.Generic;
using System.Data.Design;
using System.Data.SqlClient;
using C1.C1DataExtender;
using C1.C1DataExtender.Design;

/// <summary>
/// Root designer for a view set. It owns a ViewDesignerContext, which is returned as the designer
/// view for both supported technologies.
/// </summary>
internal class ViewSetRootDesigner : C1ViewSetDesignerBase, IRootDesigner
{
	private ViewDesignerContext _viewSetViewPair;
	private bool _disposed;

	public ViewSetRootDesigner()
	{
	}

	/// <summary>
	/// Initializes the designer for the specified component.
	/// </summary>
	public override void Initialize(IComponent component)
	{
		base.Initialize(component);

		_viewSetViewPair = new ViewDesignerContext();
		_viewSetViewPair.Initialize(this);

		// These handlers are removed in Dispose. ComponentChanged and Views.CollectionChanged are
		// attached later, only once host loading completes.
		SelectionService.SelectionChanged += new EventHandler(SelectionService_SelectionChange);

		this.DesignSurface.Unloading += new EventHandler(this.OnDesignSurfaceUnload);

		if (this.DesignerEventService != null) 
		{
			DesignerEventService.ActiveDesignerChanged += new ActiveDesignerEventHandler(OnDesignerChanged);
		}
	}
    
	/// <summary>
	///     Called by the ComponentModel to perform rundown cleanup tasks.  This should 
	///     always call the base class after it has run.
	/// </summary>
	/// <remarks>
	///     Once this is called, it means that we are about to be destroyed.  The component
	///     will no longer be valid or of any use, and you should be careful not to call
	///     anything back on the host.
	/// </remarks>
	/// <param name="disposing">
	///     True if managed objects owned by the designer are to be
	///     freed.
	/// </param>
	protected override void Dispose(bool disposing)
	{
		try 
		{
			// The flag makes handler removal happen at most once, while the finally block still
			// calls base.Dispose on every call.
			if (!_disposed) 
			{
				_disposed = true;

				if (disposing) 
				{
					// Remove our event handlers
					//
					if (SelectionService != null) 
					{
						SelectionService.SelectionChanged -= new EventHandler(SelectionService_SelectionChange);
					}

					if (ComponentChangeService != null) 
					{
						ComponentChangeService.ComponentChanged -= new ComponentChangedEventHandler(ComponentChangeService_ComponentChanged);
					}

					this.DesignSurface.Unloading -= new EventHandler(this.OnDesignSurfaceUnload);

					if (this.DesignerEventService != null) 
					{
						DesignerEventService.ActiveDesignerChanged -= new ActiveDesignerEventHandler(OnDesignerChanged);
					}

					if (_viewSetViewPair != null)
					{
						_viewSetViewPair.Dispose();
					}

					ViewSet.Views.CollectionChanged -= new CollectionChangeEventHandler(ViewsCollection_ComponentChanged);
				}
			}
		}
		finally 
		{
			base.Dispose(disposing);
		}
	}

	/// <summary>
	///		Called when the selection is changed.
	/// </summary>
	private void SelectionService_SelectionChange(object sender, EventArgs e)
	{
		// Selection changes are ignored until the context has both its forms.
		if (ViewSetViewPair != null && ViewSetViewPair.MainForm != null && ViewSetViewPair.ViewSetForm != null)
		{
			ViewSetViewPair.UpdateOutlookView(this.SelectionService.GetSelectedComponents());
		}
	}

	/// <summary>
	///     Configures the designer view once the host has finished loading.
	/// </summary>
	protected override void HostLoadCompleteEH(object sender, EventArgs e)
	{
		base.HostLoadCompleteEH(sender, e);

		if (this.ServiceContainer != null) 
		{
			// A service left in the container by OnDesignSurfaceUnload is taken out and handed to
			// the new context, carrying it across a reload.
			ViewDesignerContext.DesignerViewSetService sodsp = GetService(typeof(ViewDesignerContext.DesignerViewSetService)) as ViewDesignerContext.DesignerViewSetService;

			if (sodsp != null) 
			{
				this.ServiceContainer.RemoveService(typeof(ViewDesignerContext.DesignerViewSetService));
				this.ViewSetViewPair.Configure(sodsp);
			}
		}
	    
		ViewSetViewPair.SetViewSet(ViewSet);

		if (this.ComponentChangeService != null)
			ComponentChangeService.ComponentChanged += new ComponentChangedEventHandler(ComponentChangeService_ComponentChanged);

		// patch generator to 'C1ViewSetGenerator'
		RemoveGeneratorValue();

		// Subscribed last, so changes to the collection before load completes never show the IDE
		// view.
		ViewSet.Views.CollectionChanged += new CollectionChangeEventHandler(ViewsCollection_ComponentChanged);
	}

	/// <summary>
	///     Swaps the designer services when the design surface unloads.
	/// </summary>
	private void OnDesignSurfaceUnload(object sender, EventArgs e)
	{
		// Counterpart of HostLoadCompleteEH: the context's swapped-out service is parked in the
		// container for the next load to pick up.
		if (this.ServiceContainer != null && ViewSetViewPair != null) 
		{
			// Remove the old service
			//
			ViewDesignerContext.DesignerViewSetService sodsp = GetService(typeof(ViewDesignerContext.DesignerViewSetService)) as ViewDesignerContext.DesignerViewSetService;

			if (sodsp != null) 
			{
				ServiceContainer.RemoveService(typeof(ViewDesignerContext.DesignerViewSetService));
			}

			// Install the new one.
			//
			sodsp = this.ViewSetViewPair.SwapServices();
			if (sodsp != null) 
			{
				ServiceContainer.AddService(typeof(ViewDesignerContext.DesignerViewSetService), sodsp);
			}
		}
	}

	/// <summary>
	/// Called when a component has changed.
	/// </summary>
	private void ComponentChangeService_ComponentChanged(object sender, ComponentChangedEventArgs e)
	{
		if (e.Component is C1DataView) 
		{
			C1DataView vw = e.Component as C1DataView;
			// Reacts only to a ViewName change, matched case-insensitively, on a view that belongs
			// to this set.
			if (ViewSet.Views.Contains(vw) && e.Member != null && String.Compare(e.Member.Name, "ViewName", true) == 0) 
			{
				IComponent c = (IComponent)vw;
				if (c != null && c.Site != null)
				{
					// Any exception from renaming the site is swallowed, so the view keeps its old
					// site name but the flush is still requested.
					try
					{
						c.Site.Name = "var_" + IdentifierHelper.ReplaceSpacesWithUnderscore((string)e.NewValue);
					}
					catch{}
				}

				RequestFlush();
			}
		}
	}

	/// <summary>
	///     This is our ActiveDesignerChanged event handler.  It makes sure the 
	///     window is showing if we are the activated designer.
	/// </summary>
	private void OnDesignerChanged(object sender, ActiveDesignerEventArgs e)
	{
		// Shows the view only when this host becomes the active designer and the context is in
		// sync.
		if (e.NewDesigner == this.Host && ViewSetViewPair != null && ViewSetViewPair.InSync) 
		{
			ViewSetViewPair.ShowIdeView();
		}
	}

	/// <summary>
	/// Shows the designer view when the views collection changes.
	/// </summary>
	private void ViewsCollection_ComponentChanged(object sender, CollectionChangeEventArgs e)
	{
		if (ViewSetViewPair == null)
			return;

		// When not in sync, only an added view shows the IDE view, and not while flushing is
		// suppressed.
		if (ViewSetViewPair.InSync || (e.Action == CollectionChangeAction.Add && !this.InSuppressFlush))
		{
			ViewSetViewPair.ShowIdeView();
		}
	}

	/// <summary>
	/// Flushes the designer by invoking the standard View Code command.
	/// </summary>
	protected override void PerformFlush()
	{
		// Does nothing when the menu command service is unavailable.
		IMenuCommandService menuCommandService = (IMenuCommandService)GetService(typeof(IMenuCommandService));
		if (menuCommandService != null) 
		{
			Guid guidStandard = new Guid("{5efc7975-14bc-11cf-9b2b-00aa00573819}");
			int cmdidViewCode = 333;
			CommandID commandID = new CommandID(guidStandard, cmdidViewCode);
			menuCommandService.GlobalInvoke(commandID);
		}
	}

	public override void InitializeExistingComponent(IDictionary defaultValues)
	{
		base.InitializeExistingComponent(defaultValues);
	}

	/// <summary>
	/// Gets the view pair that hosts the designer UI.
	/// </summary>
	private ViewDesignerContext ViewSetViewPair
	{
		get { return _viewSetViewPair; }
	}

	#region IRootDesigner implementation

	ViewTechnology[] IRootDesigner.SupportedTechnologies
	{
		get 
		{
			ViewTechnology[] technologies = new ViewTechnology[2];
			technologies[0] = ViewTechnology.Default;
			technologies[1] = ViewTechnology.WindowsForms;
			return technologies;
		}
	}

	object IRootDesigner.GetView(ViewTechnology technology)
	{
		// Any technology not listed in SupportedTechnologies is rejected.
		if (!Array.Exists(((IRootDesigner)this).SupportedTechnologies, delegate(ViewTechnology tech) { return tech == technology; }))
		{
			throw new NotSupportedException();
		}
		return this.ViewSetViewPair;
	}

	#endregion //IRootDesigner implementation

	/// <summary>
	///		Gets the diagram layout XML of the designer view.
	/// </summary>
	internal string GetDiagramXML()
	{
		// Get the diagram layout
		if (ViewSetViewPair != null)
		{
			return ViewSetViewPair.GetDiagramXML();
		}
		else
		{
			// An empty string is returned when no context exists.
			return "";
		}
	}

	/// <summary>
	/// Makes sure that the default customtool value 
	/// for this item is correct
	/// </summary>
	private void RemoveGeneratorValue()
	{
		// EnvDTE is resolved by name at run time, and the method returns quietly when that type or
		// the project item service is unavailable.
		System.Type projItemType = BrowsableAttributeApplier.ResolveType("EnvDTE.ProjectItem");
		if (projItemType == null)
			return;

		object projectItem = GetService(projItemType);
		if (projectItem == null)
			return;

		DteWrappers.ProjectItemWrapper item = new DteWrappers.ProjectItemWrapper(projectItem);

		DteWrappers.PropertiesWrapper childProperties = item.Properties;
		int childPropertiesCount = childProperties.Count;
		// The Properties collection is indexed from 1, so j runs from 1 to Count inclusive.
		for (int j = 1; j <= childPropertiesCount; j++)
		{
			DteWrappers.PropertyWrapper childProperty = childProperties.GetItem(j);
			if (String.Compare(childProperty.Name, "CustomTool", true) == 0)
			{
				string generatorName = childProperty.Value as String;
				// Only an extender generator name is replaced. Any other CustomTool value is left
				// alone, and the search stops at the first CustomTool property.
				if(StringHelper.IsExtenderGenerator(generatorName))
				{
					childProperty.SetValue("C1ViewSetGenerator");
					return;
				}
				break;
			}
		}
	}
}
