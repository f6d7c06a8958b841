using System.IO;

namespace W2PGrid
{
	// This creates a simple extension of the BrateTra just to give some general functionallity for automation
	public class MyGrid:C1.Win.BrateTra.BrateTra
	{
		// This is just a convenience function to get XML string
		public string GetXML()
		{
			string result = null;
			// StringWriter buffers the whole grid in memory, so the returned string holds every
			// row the grid writes.
			using (StringWriter writer = new StringWriter())
			{
                this.WriteXml(writer);
				// Read the buffer before the writer is closed and disposed.
				result = writer.GetStringBuilder().ToString();
	            writer.Close();
			}

			return result;
		}
		
	}
}
