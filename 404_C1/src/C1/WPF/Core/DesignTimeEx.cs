/*
 * Supplies placeholder objects for designer previews. Each DesignTimeItem, when constructed, draws
 * its string properties from a fixed phrase table and its number properties from one Random shared
 * by the whole class.
 */
using System;
using System.Linq;

namespace C1.WPF.Core
{
	/// <summary>
	/// Provides sample data for designers.
	/// </summary>
	public static class DesignTimeEx
	{
		private static string[] DESIGN_TIME_DATA = new string[] {
			"Lorem ipsum",
			"Sed ut perspiciatis",
			"Quis autem vel eum",
			"Duis aute irure",
			"Duis aute irure",
			"Ullam corporis suscipit",
			"Nemo enim ipsam voluptatem",
			"Adipisci velit",
			"Molestiae consequatu",
		};
		/// <summary>
		/// There is one instance for the class, and every item that is constructed advances the
		/// same sequence.
		/// </summary>
		private static Random DESIGN_TIME_RANDOM = new Random();

		internal static string GetRandomString() => DESIGN_TIME_DATA[DESIGN_TIME_RANDOM.Next(0, DESIGN_TIME_DATA.Length - 1)];

		/// <summary>
		/// Sample data object for designers.
		/// </summary>
		/// <example>
		/// <code>
		///	public DesignTest()
		///	{
		///		ItemsSource = Enumerable.Repeat(new DesignTimeEx.DesignTimeItem(), 32);
		///	}
		/// </code>
		/// </example>
		public class DesignTimeItem
		{
			public DesignTimeItem()
			{
				Property1 = GetRandomString();
				Property2 = GetRandomString();
				// Next() yields a non-negative int, and NextDouble yields a value in [0, 1).
				Property3 = DESIGN_TIME_RANDOM.Next();
				Property4 = DESIGN_TIME_RANDOM.NextDouble();
				Property5 = GetRandomString();
			}

			public string Property1 { get; set; }
			public string Property2 { get; set; }
			public int Property3 { get; set; }
			public double Property4 { get; set; }
			public string Property5 { get; set; }

			public override string ToString()
			{
				// Lists and previews that display an item by its string show its first phrase.
				return Property1;
			}
		}
	}
}
