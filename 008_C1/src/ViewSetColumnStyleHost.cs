/*
 * Hosts column styles for a data view set. It owns one global style collection, created for this
 * host in the constructor, and finds its parent container by falling back to the set's schema
 * extender.
 */
#pragma warning disable 109
using System;
using C1.C1DataExtender;

internal class ViewSetColumnStyleHost : ColumnStyleContainer
{

	private readonly C1DataViewSet dataViewSet;

	private readonly GlobalColumnStyleCollectionBase globalColumnStyles;

	internal ViewSetColumnStyleHost(C1DataViewSet dataViewSet)
	{
		if (dataViewSet == null)
		{
			throw new ArgumentNullException();
		}
		this.dataViewSet = dataViewSet;
		this.globalColumnStyles = new ViewSetColumnStyleCollection(this);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override GlobalColumnStyleCollectionBase GetGlobalStyles()
	{
		return this.globalColumnStyles;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override ColumnStyleContainer GetParent()
	{
		// A parent returned by the base class wins; otherwise the schema extender's
		// ColumnStyleHost is used, and the result is null when the set has no extender.
		ColumnStyleContainer styles = base.GetParent();
		if (styles != null)
		{
			return styles;
		}
		C1.C1DataExtender.SchemaExtender.DataSetExtender se = this.ViewSet().SchemaExtender;
		if (se != null)
		{
			return se.ColumnStyleHost;
		}
		return null;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetParent(ColumnStyleContainer parent)
	{
		base.SetParent(parent);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public C1DataViewSet ViewSet()
	{
		return this.dataViewSet;
	}
}
