namespace C1.Win.DorviRoBase
{
	/// <summary>
	/// Style context used by chart styles.
	/// </summary>
	public class baseStyleContext : C1.Util.Styles.StyleContext
    {
        #region Interface
        /// <summary>
        /// Sets base attributes for the context.
        /// </summary>
        public override void SetBaseAttributes()
        {
            base.SetBaseAttributes();
        }
        #endregion
    }
}
