namespace C1.Util
{
	// A pair of string and int that can be used to define a map with an array initializer.
	// See StaticSimpleStrIntMapper for more details.
	/// <exclude/>
	public struct StrIntPair
	{
		public string Name;
		public int Num;
		//
		public StrIntPair(string name, object num)
		{
			Name = name;
			// Unboxing cast: num must box an int or an enum with int underlying type, otherwise
			// the cast throws.
			Num = (int)num;
		}
		public StrIntPair(string name, int num)
		{
			Name = name;
			Num = num;
		}
	}
}
