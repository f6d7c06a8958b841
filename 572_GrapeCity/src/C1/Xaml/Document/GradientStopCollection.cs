using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
	/// <summary>
	/// Contains information about a collection of <see cref="GradientStop"/> objects within the <see cref="C1GradientBrush"/>.
	/// </summary>
	public class GradientStopCollection : NotifyCollection<GradientStop>, IC1SerializableCollection
	{
		#region IC1SerializableCollection

		void IC1SerializableCollection.Add(object obj)
		{
			// Goes through Add, so insert events are raised. An object that is not a GradientStop
			// throws InvalidCastException.
			this.Add((GradientStop)obj);
		}
		#endregion
	}
}
