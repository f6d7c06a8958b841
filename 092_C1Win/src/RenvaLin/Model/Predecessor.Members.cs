// The members of a dependency and of the progress line that the chart, the view and the collection editor call
// and Predecessor.cs / ProgressLine.cs do not declare, written from those callers (GanttChartGrid.cs,
// RenvaLin.cs, PredecessorCollectionEditor.cs) over the classes' own members.
using System.Drawing;
using System.Xml;

namespace C1.Win.RenvaLin
{
	public partial class Predecessor
	{
		/// <summary>The clone made by the collection editor belongs to the source's task.</summary>
		internal void SetOwner(Task task)
		{
			SetOwnerTask(task);
		}

		/// <summary>The chart's tooltip over the dependency's line.</summary>
		internal string GetToolTip()
		{
			return BuildLinkTooltip();
		}
	}

	public partial class ProgressLine
	{
		/// <summary>Reads the progress line section of the view's XML (nothing when it is missing).</summary>
		internal void a(XmlNode node)
		{
			if (node != null)
				ReadXml(node);
		}

		/// <summary>The pen the line is drawn with (solid when printing).</summary>
		internal Pen GetPen(bool forPrinting)
		{
			return CreatePen(forPrinting);
		}

		/// <summary>The marker drawn at each progress point.</summary>
		internal Image GetProgressMarker()
		{
			return GetPointImage();
		}
	}
}
