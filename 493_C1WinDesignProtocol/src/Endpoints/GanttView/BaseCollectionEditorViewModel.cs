/*
 * Carries ten strings and one untyped object between the two ends of the designer data pipe as an
 * IDataPipeObject, and does nothing beyond copying them. ReadProperties and WriteProperties must
 * stay mirror images: each property is keyed by its own nameof, so adding, renaming or removing a
 * property means changing both methods, or the other side reads a missing value.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.GanttView
{
	public class BaseCollectionEditorViewModel : IDataPipeObject
	{
		public string CollectionEditorFormat { get; set; }

		public string Description { get; set; }

		public string Alphabetic { get; set; }

		public string Categorized { get; set; }

		public string Reset { get; set; }

		public string DuplicationDetected { get; set; }

		public string Warning { get; set; }

		public string MoveItemUp { get; set; }

		public string MoveItemDown { get; set; }

		public string DuplicateItem { get; set; }

		/// <summary>
		/// Unlike the other members, this one goes through WriteObject and ReadObject rather than
		/// as a string, so its runtime type must be one the pipe can serialize.
		/// </summary>
		public object DuplicateButtonImage { get; set; }

		public void ReadProperties(IDataPipeReader reader)
		{
			CollectionEditorFormat = reader.ReadString(nameof(CollectionEditorFormat));
			Description = reader.ReadString(nameof(Description));
			Alphabetic = reader.ReadString(nameof(Alphabetic));
			Categorized = reader.ReadString(nameof(Categorized));
			Reset = reader.ReadString(nameof(Reset));
			DuplicationDetected = reader.ReadString(nameof(DuplicationDetected));
			Warning = reader.ReadString(nameof(Warning));
			MoveItemUp = reader.ReadString(nameof(MoveItemUp));
			MoveItemDown = reader.ReadString(nameof(MoveItemDown));
			DuplicateItem = reader.ReadString(nameof(DuplicateItem));
			DuplicateButtonImage = reader.ReadObject(nameof(DuplicateButtonImage));
		}

		public void WriteProperties(IDataPipeWriter writer)
		{
			writer.Write(nameof(CollectionEditorFormat), CollectionEditorFormat);
			writer.Write(nameof(Description), Description);
			writer.Write(nameof(Alphabetic), Alphabetic);
			writer.Write(nameof(Categorized), Categorized);
			writer.Write(nameof(Reset), Reset);
			writer.Write(nameof(DuplicationDetected), DuplicationDetected);
			writer.Write(nameof(Warning), Warning);
			writer.Write(nameof(MoveItemUp), MoveItemUp);
			writer.Write(nameof(MoveItemDown), MoveItemDown);
			writer.Write(nameof(DuplicateItem), DuplicateItem);
			writer.WriteObject(nameof(DuplicateButtonImage), DuplicateButtonImage);
		}
	}
}
