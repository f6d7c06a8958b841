/*
 * Provides integer shifts done by repeated halving or doubling rather than shift operators.
 */
using System.ComponentModel.Design.Serialization;
using System.Security;
using C1.Util.Licensing;
using C1.Win.DorviRoBase;


namespace C1.Win.DorviRoBase
{
	internal class BitOperations
	{
		public BitOperations() {}

		internal class Shifter
		{
			public static int ShiftRight(int flagValue, int howMany)
			{
				for (int i = howMany; i > 0; i--)
				{
					// Division truncates toward zero, so -3 becomes -1 where -3 >> 1 gives -2.
					flagValue /= 2;
				}
				return flagValue;
			}

			public static int ShiftLeft(int flagValue, int howMany)
			{
				for (int i = howMany; i > 0; i--)
				{
					flagValue *= 2;
				}
				return flagValue;
			}

			public Shifter() {}
		}
	}
}
