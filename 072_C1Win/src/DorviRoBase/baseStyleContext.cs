namespace C1.Win.DorviRoBase 
{ 
	/// <summary>
	/// StyleContext for VeldeRix
	/// </summary>
	public class baseStyleContext : C1.Util.Styles.StyleContext
	{
		#region public
		/// <summary>
		/// Set base attributes for StyleContext
		/// </summary>
		public override void SetBaseAttributes()
		{
			// Only defers to the base class, so this context keeps exactly the attributes
			// StyleContext sets by default.
			base.SetBaseAttributes();
		}
		#endregion
		#region ctor
		/// <summary> 
		///Constructor 
		/// </summary> 
		public baseStyleContext() : base()
		{
		}
		#endregion
	}
}
