/*
 * URI action that reads the target string from URI and the IsMap flag from IsMap, which defaults
 * to false when absent.
 */
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Actions
{
	internal class ActionURI : ActionBase
	{
		public ActionURI() { }

		public ActionURI(string uri)
		{
			_URI = uri;
		}

		private protected override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			base.Read(doc, pdh);
			_URI = pdh.GetString("URI");
			_isMap = pdh.GetBool("IsMap", c_DefIsMap);
		}

		const bool c_DefIsMap = false;

		public string URI
		{
			get { return _URI; }
			set
			{
				// Assigning the current value again does nothing.
				if (_URI == value) return;
				_URI = value;
			}
		}

		public bool IsMap
		{
			get { return _isMap; }
			set
			{
				if (_isMap == value) return;
				_isMap = value;
			}
		}

		#region --------------------------------------- backing fields -----------------------------------------
		string _URI;
		bool _isMap;

		#endregion
	}
}
