/*
 * Cancelable event arguments that also carry an arbitrary object in Source.
 */
namespace C1.WPF.TabControl
{
	public class CancelSourceEventArgs : System.ComponentModel.CancelEventArgs
	{
		#region Ctor

		public CancelSourceEventArgs() : base()
		{
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Null until assigned; the constructor leaves it unset.
		/// </summary>
		public object Source
		{
			get;
			set;
		}
		#endregion
	}
}
