// The factory interface of the preview's CommonAgent (Backward.cs: CommonAgent : ICommonAgent makes a preview control,
// with or without an info string, and returns it as IC1PrintPreview). No part declares them: written from that caller
// with only the members it uses; the print document's own agent (016's CommonAgent.cs, out) has another ICommonAgent.
namespace C1.Win.C1PrintPreview
{
	/// <summary>Makes preview controls for a caller that knows the preview only through this interface.</summary>
	public interface ICommonAgent
	{
		IC1PrintPreview NewC1PrintPreview();

		IC1PrintPreview NewC1PrintPreview(string info);
	}

	/// <summary>A preview control as the agent hands it out (the control C1PrintPreview).</summary>
	public interface IC1PrintPreview
	{
		/// <summary>The print document shown.</summary>
		C1.C1PrintDocument.C1PrintDocument Document { get; set; }
	}
}
