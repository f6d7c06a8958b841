/*
 * Carries five strings, mostly menu item captions for a collection editor, across the design-time
 * data pipe. WriteProperties stores each string under a key equal to its property name, and
 * ReadProperties loads the same five keys back in the same order.
 */
using Microsoft.DotNet.DesignTools.Protocol.DataPipe;

namespace C1.Win.Design.Protocol.Endpoints.SplitContainer
{
	public class BaseCollectionEditorViewModel : IDataPipeObject
	{
		public string ResetValueMenuItemText { get; set; }
		public string CategorizedMenuItemText { get; set; }
		public string AlphabeticMenuItemText { get; set; }
		public string DescriptionMenuItemText { get; set; }
		public string CollectionEditor { get; set; }

		public void ReadProperties(IDataPipeReader reader)
		{
			// Keys come from nameof, so renaming a property also changes its key, and both ends of
			// the pipe must then use the renamed class.
			CollectionEditor = reader.ReadString(nameof(CollectionEditor));
			DescriptionMenuItemText = reader.ReadString(nameof(DescriptionMenuItemText));
			AlphabeticMenuItemText = reader.ReadString(nameof(AlphabeticMenuItemText));
			CategorizedMenuItemText = reader.ReadString(nameof(CategorizedMenuItemText));
			ResetValueMenuItemText = reader.ReadString(nameof(ResetValueMenuItemText));
		}

		public void WriteProperties(IDataPipeWriter writer)
		{
			writer.Write(nameof(CollectionEditor), CollectionEditor);
			writer.Write(nameof(DescriptionMenuItemText), DescriptionMenuItemText);
			writer.Write(nameof(AlphabeticMenuItemText), AlphabeticMenuItemText);
			writer.Write(nameof(CategorizedMenuItemText), CategorizedMenuItemText);
			writer.Write(nameof(ResetValueMenuItemText), ResetValueMenuItemText);
		}
	}
}
