// Written from its callers in this part (LabeledValues.IndexOfValue): the document library's helper class, of which
// only the member that built files call. The comparison is the library's own (446_C1XamlDocument's Utils states it).
namespace C1.Win.BeldaTor
{
	internal static class Utils
	{
		/// <summary>Two nulls are equal; a null and a value are not; two values compare by Equals.</summary>
		public static bool AreObjectsEqual(object v1, object v2)
		{
			if (v1 == null && v2 == null)
				return true;
			if (v1 != null && v2 != null)
				return v1.Equals(v2);
			return false;
		}
	}
}
