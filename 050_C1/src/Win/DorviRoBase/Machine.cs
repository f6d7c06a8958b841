namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Helper classes.
	/// </summary>
	internal class Machine
	{
		/// <summary>
		/// Right shift class;
		/// Emulates twos complement numbers.
		/// </summary>
		internal class Shift
		{
			/// <summary>
			/// Division by 2 truncates toward zero, so negative numbers round up rather than down
			/// as &gt;&gt; does: Right(-3, 1) is -1, not -2.
			/// </summary>
			public static int Right(int num , int cnt )
			{
				for( ; cnt > 0;cnt--)
				{
					num /= 2;
				}
				return num;
			}
			
			/// <summary>
			/// Multiplication runs unchecked by default, so overflow wraps like &lt;&lt;.
			/// </summary>
			public static int Left(int num , int cnt)
			{
				for( ; cnt > 0; cnt--)
				{
					num *= 2;
				}
				return num;
			}
		}
	}
}
