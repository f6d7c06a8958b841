// Written for 008_C1 from its callers (DataSetExtender's Designer attribute and GetDataSetType,
// SchemaRootDesignerForm): it stands in no part. The root designer of a DataSetExtender: it hands the
// extender over to its view (rebuilt when the schema changes, its selection following the designer's),
// resolves type names through the designer host and selects what the view picks.
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.C1DataExtender.SchemaExtender;

internal class SchemaExtenderHost : ComponentDesigner, IRootDesigner
{
	private SchemaRootDesignerForm _view;

	public override void Initialize(IComponent component)
	{
		base.Initialize(component);
		this.Schema.RootDesigner = this;
		// the view follows the schema's tables and columns and the designer's selection
		this.Schema.SchemaChanged += this.OnSchemaChanged;
		ISelectionService selection = (ISelectionService)this.GetService(typeof(ISelectionService));
		if (selection != null)
			selection.SelectionChanged += this.OnSelectionChanged;
	}

	private void OnSchemaChanged(object sender, EventArgs e)
	{
		if (_view != null)
			_view.Refresh();
	}

	private void OnSelectionChanged(object sender, EventArgs e)
	{
		ISelectionService selection = (ISelectionService)sender;
		if (_view != null)
			_view.SelectItems(selection.GetSelectedComponents());
	}

	/// <summary>The schema extender being designed.</summary>
	internal DataSetExtender Schema
	{
		get { return (DataSetExtender)this.Component; }
	}

	/// <summary>The type of that name, through the designer host's type resolution, if it derives from baseType.</summary>
	internal Type GetType(string typeName, Type baseType)
	{
		ITypeResolutionService resolver = (ITypeResolutionService)this.GetService(typeof(ITypeResolutionService));
		Type type = resolver != null ? resolver.GetType(typeName, false) : null;
		if (type == null)
			return TypeLocator.FindType(typeName, true, baseType);
		return baseType == null || baseType.IsAssignableFrom(type) ? type : null;
	}

	/// <summary>Selects the components in the designer.</summary>
	internal void SetSelectedComponents(ICollection components)
	{
		ISelectionService selection = (ISelectionService)this.GetService(typeof(ISelectionService));
		if (selection != null)
			selection.SetSelectedComponents(components);
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && this.Component != null)
		{
			this.Schema.SchemaChanged -= this.OnSchemaChanged;
			ISelectionService selection = (ISelectionService)this.GetService(typeof(ISelectionService));
			if (selection != null)
				selection.SelectionChanged -= this.OnSelectionChanged;
			if (this.Schema.RootDesigner == this)
				this.Schema.RootDesigner = null;
		}
		base.Dispose(disposing);
	}

	ViewTechnology[] IRootDesigner.SupportedTechnologies
	{
		get { return new ViewTechnology[] { ViewTechnology.Default }; }
	}

	object IRootDesigner.GetView(ViewTechnology technology)
	{
		if (technology != ViewTechnology.Default)
			throw new ArgumentException("Not a supported view technology", "technology");
		if (_view == null)
		{
			_view = new SchemaRootDesignerForm(this);
			_view.Refresh();
		}
		return _view;
	}
}
