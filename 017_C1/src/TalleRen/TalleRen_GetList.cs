using System;

namespace C1.TalleRen
{
	// static member implementations
	public partial class TalleRen
	{
		//-------------------------------------------------------------------
		// get list of report names from a file
		/// <summary>
		/// Gets the list of report names in an XML file.
		/// </summary>
		/// <param name="fileName">The name of the file to load, retrieved from.</param>
		/// <returns>An array with the report names, or null if there are none.</returns>
		static public string[] GetReportList(string fileName)
		{
			// load XML document with report definition
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			doc.XmlResolver = null;
			doc.PreserveWhitespace = true;
			doc.Load(fileName);

			// get report list
			return GetReportList(doc);
		}
		//-------------------------------------------------------------------
		// get list of report names
		/// <summary>
		/// Gets the list of report names from an XmlDocument.
		/// </summary>
		/// <param name="doc">The XML document.</param>
		/// <returns>An array with the report names, or null if there are none.</returns>
		static public string[] GetReportList(System.Xml.XmlDocument doc)
		{
			// find report name nodes
			System.Xml.XmlNodeList rptNodes = doc.SelectNodes("Reports/Report/Name");
			if (rptNodes.Count < 1)
				return null;

			// return report names
			string[] retVal = (string[])Array.CreateInstance(typeof(string), rptNodes.Count);
			for (int i = 0; i < rptNodes.Count; i++)
				retVal[i] = rptNodes[i].InnerText;
			return retVal;
		}
		//-------------------------------------------------------------------
		// instance method versions
		public string[] GetReportInfo(string fileName)
		{
			return GetReportList(fileName);
		}
		public string[] GetReportInfo(System.Xml.XmlDocument doc)
		{
			return GetReportList(doc);
		}
	}
}
