/*
 * External source with a Caption, an editable Params string and a GetRecordset accessor.
 */
namespace C1.TalleRen
{
	public interface ITalleRenExternalRecordset
	{
		void EditParams();
		ITalleRenRecordset GetRecordset();
		string Caption {get;}

		string Params {
			get;
			set;
		}
	}
}
