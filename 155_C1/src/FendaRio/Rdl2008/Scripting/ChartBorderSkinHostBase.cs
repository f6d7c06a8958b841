/*
 * Wraps a single BorderSkinType expression. GetProps returns a one-element array whose only index,
 * 0, is c_BorderSkinType.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class ChartBorderSkinHostBase : ExpressionHostBase
	{
		internal const int c_BorderSkinType = 0;
		//********************************************************************
		// Public/internal interface
		public abstract object BorderSkinType();

		internal override GetPropertyValue[] GetProps()
		{
			return new GetPropertyValue[]
			    {
			        BorderSkinType
			    };
		}
	}
}
