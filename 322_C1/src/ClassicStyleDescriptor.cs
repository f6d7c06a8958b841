/*
 * Supplies the Classic visual style and, on each internal reset, caches a lightened copy of the
 * current back color.
 */
using System.Drawing;
using System.Windows.Forms;
using C1.Win.CalviNix;

/// <summary>
/// Default Style Descriptor.
/// </summary>
/// <include file='Doc/VisualStyleDescriptor.xml' path='VisualStyleDescriptor/VisualStyleDescriptorClassic/*'/>
internal class ClassicStyleDescriptor : VisualStyleDescriptor
{
	private Color lightBackColor = Color.Empty;

	public ClassicStyleDescriptor(IC1StyledControl bar) : base(bar) {}

	public override VisualStyle VisualStyle
	{
		get{ return VisualStyle.Classic; }
	}

	protected override void InternalReset()
	{
		base.InternalReset();
		// Stays Color.Empty until the base Reset, CopyFrom or CopyWithOverrides runs
		// InternalReset, after the back color is set.
		lightBackColor = ControlPaint.Light(this.BackColor);
	}

	public Color LightBackColor
	{
		get{ return this.lightBackColor; }
	}
}
