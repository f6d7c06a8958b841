/*
 * Declares five abstract expression getters for a background image. GetProps returns them as a
 * delegate array, built anew on each call, with every delegate bound to this instance.
 */
#pragma warning disable 1591
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class BackgroundImageHostBase : ExpressionHostBase
	{
		internal const int c_Value = 0;
		internal const int c_MIMEType = 1;
		internal const int c_BackgroundRepeat = 2;
		internal const int c_TransparentColor = 3;
		internal const int c_Position = 4;
		//********************************************************************
		// Public/internal interface
		public abstract object Value();

		public abstract object MIMEType();

		public abstract object BackgroundRepeat();

		public abstract object TransparentColor();

		public abstract object Position();

		/// <summary>
		/// The array order must stay Value, MIMEType, BackgroundRepeat, TransparentColor, Position
		/// so that each index matches c_Value through c_Position, 0 to 4.
		/// </summary>
		internal override GetPropertyValue[] GetProps()
		{
			return new GetPropertyValue[]
			    {
			        Value,
			        MIMEType,
			        BackgroundRepeat,
			        TransparentColor,
			        Position
			    };
		}
	}
}
#pragma warning restore 1591
