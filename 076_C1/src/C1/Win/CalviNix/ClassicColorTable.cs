/*
 * Classic look-and-feel color table: each time the base class reloads its colors, it also derives
 * a lighter shade of the back color with ControlPaint.Light and exposes it as LightBackColor.
 */
using System.Drawing;
using System.Windows.Forms;


namespace C1.Win.CalviNix
{
	internal sealed class ClassicColorTable:ColorTable
	{
		#region private data
		Color _backHiColor1 = Color.Empty;
		#endregion

		#region public

	public ClassicColorTable(IBarStyle bar) : base(bar)
		{
		}

	#region Overrides

	public override LookAndFeelEnum LookAndFeel
	{
		get
		{
			return LookAndFeelEnum.Classic;
		}
	}
	protected override void UpdateColors()
	{
		base.UpdateColors();

		this._backHiColor1 = ControlPaint.Light(this.BackColor);
    }
	#endregion

	public Color LightBackColor
	{
		get{return _backHiColor1;}
	}

	#endregion

	}
}
