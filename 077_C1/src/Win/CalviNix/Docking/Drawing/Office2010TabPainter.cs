namespace C1.Win.CalviNix.Docking.Drawing
{
	/// <summary>
	/// Office 2010 look of the docking tab
	/// </summary>
	internal class Office2010TabPainter : OfficeTabPainter
	{
		/// <summary>
		/// Represents the LookAndFeelEnum of the Office2010 look
		/// </summary>
		public override LookAndFeelEnum TabPainter2
        {
            // Reports the Office 2010 look; every drawing step is inherited unchanged.
            get
            {
                return LookAndFeelEnum.Office2010;
            }
        }

		/// <summary>
		/// Constructor without parameters
		/// </summary>
        public Office2010TabPainter()
        {
        }

    }
}
