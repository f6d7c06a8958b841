/*
 * Named action that reads its name from the N entry. The static fields hold the page-navigation
 * names.
 */
using GrapeCity.Documents.Pdf.Spec;

namespace GrapeCity.Documents.Pdf.Actions
{
	internal class ActionNamed : ActionBase
	{
		public static string NextPage = "NextPage";
		public static string PrevPage = "PrevPage";
		public static string FirstPage = "FirstPage";
		public static string LastPage = "LastPage";

		public ActionNamed()
		{
		}

		public ActionNamed(string name)
		{
			_name = name;
		}

		private protected override void Read(GcPdfDocument doc, IPdfDictHolder pdh)
		{
			base.Read(doc, pdh);
			_name = pdh.GetName("N");
		}

		public string Name
		{
			get { return _name; }
			set
			{
				// Assigning the current name again does nothing.
				if (_name == value) return;
				_name = value;
			}
		}

		#region --------------------------------------- backing fields -----------------------------------------
		string _name;
		#endregion
	}
}
