internal class ArithmeticShift
{
	public static int ShiftRight(int op1, long op2)
	{
		return ArithmeticShift.ShiftRight(op1, (int)op2);
	}

	public static int ShiftRight(int op1, int op2)
	{
		if (op1 >= 0)
		{
			return op1 >> op2;
		}
		// Adds 2 << (31 - op2) to clear the copied sign bits, giving an unsigned shift; e.g. -8
		// shifted by 28 yields 15.
		return (op1 >> op2) + (2 << ~op2);
	}

	public static long ShiftRight(long op1, long op2)
	{
		return ArithmeticShift.ShiftRight(op1, (int)op2);
	}

	public static long ShiftRight(long op1, int op2)
	{
		if (op1 >= 0L)
		{
			return op1 >> op2;
		}
		return (op1 >> op2) + (2L << ~op2);
	}
}
