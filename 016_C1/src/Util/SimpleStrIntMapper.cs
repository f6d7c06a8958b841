// Written from its caller (the unit parser of C1.C1PrintDocument.Util.LengthUnit in Enums.cs), which no part declares:
// StaticSimpleStrIntMapper's linear search over a map of StrIntPairs, held by an instance with the string and the number
// it answers where the map has no entry.
namespace C1.Util
{
	internal class SimpleStrIntMapper
	{
		private readonly StrIntPair[] map;
		private readonly string defaultStr;
		private readonly int defaultNum;

		public SimpleStrIntMapper(StrIntPair[] map, string defaultStr, object defaultNum)
		{
			this.map = map;
			this.defaultStr = defaultStr;
			this.defaultNum = (int)defaultNum;
		}

		public int IntFromStr(string str)
		{
			for (int i = 0; i < map.Length; i++)
				if (str == map[i].Name)
					return map[i].Num;
			return defaultNum;
		}

		public string StrFromInt(object num)
		{
			int n = (int)num;
			for (int i = 0; i < map.Length; i++)
				if (n == map[i].Num)
					return map[i].Name;
			return defaultStr;
		}
	}
}
