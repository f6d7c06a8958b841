namespace C1.MellaTro
{
	internal class TaskLocation
	{
		/// <summary>
		/// Both coordinates must be non-negative; the (-1,-1) returned when there is no caret fails
		/// this check.
		/// </summary>
		public bool IsValid
		{
			get
			{
				return( 
					this.Column >= 0 && 
					this.Line >= 0 );
			}
        }

        public readonly int Column, 
			Line;

		/// <summary>
		/// Arguments go line first, then column.
		/// </summary>
		public TaskLocation( 
			int line,
			int column ) 
		{
			this.Line   = line;
			this.Column = column;
		}
    }

	// stores the beginning of the word plus the word itself, so
	// everything else can be calculated arithmetically
	internal class SourceToken : TaskLocation
	{
		public SourceToken( 
			SpellIssue autocorrect    ) : base( autocorrect.j(), autocorrect.i() )
		{
			this.Word = autocorrect.g();
		}

		public readonly string Word;
	}
}
