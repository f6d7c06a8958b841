// Written from their callers (501_C1WinMisaVia/src/Design/Forms/DataForm.cs): the mapping pages of the resource, label
// and status storages, made as the category and contact pages beside them are: the base object mapping control with
// the item type fixed. They stood in no part.
using System.Windows.Forms;
using C1.MisaVia;

namespace C1.Win.MisaVia.Design.Forms
{
	/// <summary>The mapping page of the resource storage.</summary>
	internal class ResourceMappingControl : BaseObjectMappingControl<Resource>
	{
		public ResourceMappingControl() : base()
		{
			Name = "ResourceMappingControl";
		}
	}

	/// <summary>The mapping page of the label storage.</summary>
	internal class LabelMappingControl : BaseObjectMappingControl<C1.MisaVia.Label>
	{
		public LabelMappingControl() : base()
		{
			Name = "LabelMappingControl";
		}
	}

	/// <summary>The mapping page of the status storage.</summary>
	internal class StatusMappingControl : BaseObjectMappingControl<Status>
	{
		public StatusMappingControl() : base()
		{
			Name = "StatusMappingControl";
		}
	}
}
