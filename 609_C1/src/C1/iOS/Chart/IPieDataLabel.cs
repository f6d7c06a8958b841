using System.ComponentModel;
using C1.iOS.Core;

namespace C1.iOS.Chart
{
	/// <summary>
	/// Represents any pie data label regardless of the chart's type.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IPieDataLabel : IStyleProvider
	{
		/// <summary>
		/// Gets or sets the contents of the data label.
		/// </summary>
		string Content { get; set; }

		/// <summary>
		/// Gets or sets the position of the data label.
		/// </summary>
		PieLabelPosition Position { get; set; }

		/// <summary>
		/// Gets or sets a value indicates whether to show border of the data label.
		/// </summary>
		bool Border { get; set; }

		/// <summary>
		/// Gets or sets a value indicates whether to show connecting line of the data label.
		/// </summary>
		bool ConnectingLine { get; set; }

		/// <summary>
		/// Gets or sets the offset of the data label.
		/// </summary>
		int Offset { get; set; }
	}
}
