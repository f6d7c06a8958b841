using System.Windows.Forms;
namespace C1.Win.C1List.Util.Xml.Serialization {
	/// <summary>
	/// Represents the method that provides notification for a long operation in progress.
	/// </summary>
	public delegate void LongOpInProgressHandler(object sender, LongOpInProgressArgs e);
}
