/*
 * Notifying gradient-stop list; the untyped Add casts each read object to GradientStop.
 */
using C1.Xaml.Document.Serialization;

namespace C1.Xaml.Document
{
	public class GradientStopCollection : NotifyCollection<GradientStop>, IC1SerializableCollection
	{
		void IC1SerializableCollection.Add(object obj)
		{
			Add((GradientStop) obj);
		}
	}
}
