namespace C1.Win.C1List
{
	/// <summary>Defines movement direction after the Enter key is pressed.</summary>
	internal enum DirectionAfterEnterEnum
	{
		/// <summary>No movement after the Enter key is pressed.</summary>
		MoveNone = 0, 
		/// <summary>Selection moves right after the Enter key is pressed.</summary>
		MoveRight = 1, 
		/// <summary>Selection moves down after the Enter key is pressed.</summary>
		MoveDown = 2, 
		/// <summary>Selection moves left after the Enter key is pressed.</summary>
		MoveLeft = 3, 
		/// <summary>Selection moves up after the Enter key is pressed.</summary>
		MoveUp = 4
	}
}
