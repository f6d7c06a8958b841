// Written for 008_C1 from its caller SchemaRootDesignerForm: it stands in no part. What a node of the schema
// tree stands for: the schema extender, table or column extender that selecting the node selects.
internal class TreeNodeTag
{
	private readonly object modelComponent;

	public TreeNodeTag(object modelComponent)
	{
		this.modelComponent = modelComponent;
	}

	public object ModelComponent
	{
		get { return this.modelComponent; }
	}
}
