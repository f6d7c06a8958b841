/*
 * Walks a control tree once when built. For each RichTextBox, WebBrowser, or control whose type
 * derives from one named FarPoint.Win.Spread.FpSpread, it creates the matching draw-to-bitmap
 * helper, with that control as Owner. The helpers stay in place while this object lives, and
 * Dispose disposes each of them.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using C1.Win.TouchToolKit;

namespace C1.Win.TouchToolKit
{
    //控件如果不重新绘制而直接截图，有可能显示不出来，因此需要手动重绘。
	internal class CustomizeDrawToBitmap : IDisposable
	{
		private List<DrawToBitmapHelper> _helperList = new List<DrawToBitmapHelper>();

		//替换部分控件绘制方式
		public CustomizeDrawToBitmap( Control control )
		{
			CreateHelper( control );
		}

		private void CreateHelper( Control control )
		{
			if ( control is RichTextBox )
			{
				RichTextBoxDrawToBitmapHelper helper = new RichTextBoxDrawToBitmapHelper();
				helper.Owner = control;
				this._helperList.Add( helper );
			}
			else if ( control is WebBrowser )
			{
				WebBrowserDrawToBitmapHelper helper = new WebBrowserDrawToBitmapHelper();
				helper.Owner = control;
				this._helperList.Add( helper );
			}
            else if (control != null && IsControl(control.GetType(), "FarPoint.Win.Spread.FpSpread"))
			{
				SpreadDrawToBitmapHelper helper = new SpreadDrawToBitmapHelper();
				helper.Owner = control;
				this._helperList.Add( helper );
			}
			// Children are always walked, including children of matched controls, so nested
			// matches get their own helpers.
			for ( int i = 0; i < control.Controls.Count; i++ )
			{
				CreateHelper( control.Controls[ i ] );
			}
		}

        /// <summary>
        /// Compares FullName at each level of the base chain. A subclass of FpSpread matches
        /// through its base, and the walk returns false after System.Object.
        /// </summary>
        public bool IsControl(Type type, string fullName)
        {            
            if (type.FullName == fullName)
            {
                return true;
            }

            if (type.BaseType != null)
            {
                return IsControl(type.BaseType, fullName);
            }

            return false;
        }

		#region IDisposable Members

		/// <summary>
		/// Each helper is disposed, but the list is not cleared.
		/// </summary>
		public void Dispose()
		{
			for ( int i = 0; i < this._helperList.Count; i++ )
			{
				this._helperList[ i ].Dispose();
			}
		}

		#endregion
	}
}
