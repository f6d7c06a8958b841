namespace C1.Win.C1List
{
	/// <summary>
	/// A simple string wrapper.
	/// </summary>
	internal class C1StringVal
	{
		string s = string.Empty;

		internal C1StringVal(string str)
		{
			s = str;
		}
		public string Value
		{
			get { return s; }
			set { s = value; }
		}
	}
}
