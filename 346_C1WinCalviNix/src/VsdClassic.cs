/*
 * Classic-look descriptor that adds one derived color: a lighter checked-item background
 * recomputed from BackColor on each reset.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Win;

namespace C1.Win.CalviNix
{
	internal class VsdClassic : VisualStyleDescriptor
	{
		public VsdClassic(IC1StyledControl bar) : base(bar)
		{
		}

		public override LookAndFeelEnum LookAndFeel
		{
			get
			{
				return LookAndFeelEnum.Classic;
			}
		}

		public override VisualStyle VisualStyle
		{
			get
			{
				return VisualStyle.Classic;
			}
		}

		#region Inner values
		Color _cSubMenuCheckBack = Color.Empty;

		/// <summary>
		/// Runs after Reset or CopyFrom sets BackColor, so the light shade follows the current
		/// background; it is Empty until then.
		/// </summary>
		protected override void InternalReset()
		{
			base.InternalReset ();
			_cSubMenuCheckBack = ControlPaint.Light(this.BackColor);
		}

		#endregion Inner values

		#region Public Properties

		public Color SubMenuCheckBack
		{
			get
			{
				return this._cSubMenuCheckBack;
			}
		}

		#endregion Public Properties
	}
}
