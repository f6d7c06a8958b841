// Written from its callers (106's src/Design: FormatTabPreviewAndPlayForm, PreviewPaneExportForm; 418's
// PreviewPaneBehaviorForm): the preview's designer base (PaneDesign.cs) as the service provider that a property
// editor's context (067's TypeDescriptorContextImpl) hands its editor's service requests to.
using System;

namespace C1.Win.FenleVel.Design
{
	internal abstract partial class FenleVelDesignerBase : IServiceProvider
	{
		object IServiceProvider.GetService(Type serviceType)
		{
			return GetService(serviceType);
		}
	}
}
