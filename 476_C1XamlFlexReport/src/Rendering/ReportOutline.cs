using System.Collections.Generic;
#if WINFORMS
using C1.Win.BeldaTor;
#else
using C1.Xaml.Document;
#endif

#if WINFORMS
namespace C1.Win.FlexReport.Rendering
#else
namespace C1.Xaml.FlexReport.Rendering
#endif
{
	internal class ReportOutline
	{
		public ReportOutlines Children = new ReportOutlines();
		public ReportOutline Parent;

		/// <summary>
		/// The outline that was current before this one was pushed, restored by PopOutline. It can
		/// differ from Parent when ParentName attaches the entry elsewhere.
		/// </summary>
		public ReportOutline Previous;

		public OutlineNode Node;

		public OutlineInfo Info;
		public C1LinkTargetBase LinkTarget;
	}

	internal class ReportOutlines : List<ReportOutline>
	{
	}

	internal class OutlineInfo
	{
		public string Name;
		public string ParentName;
		public string Label;

		public static OutlineInfo Build(ScriptStringValue labelExpression, string name, string parentName)
		{
			string lableStr = null;
			if (labelExpression != null)
			{
				lableStr = labelExpression.Value;
			}

			// No outline is built only when there is neither a label nor a parent name. An
			// unlabelled entry with a parent name is still kept.
			if (lableStr == null && string.IsNullOrEmpty(parentName))
			{
				return null;
			}

			return new OutlineInfo { Name = name, Label = lableStr, ParentName = parentName };
		}
	}
}
