/*
 * Holds named settings for a 3D chart view: three whole-number angles, two scale factors and a
 * distance. The constructor stores its six arguments in settable properties, and static read-only
 * fields supply ready-made presets.
 */
using System.Drawing.Drawing2D;

/// <summary>
/// Preset angles and scales of a 3D chart view.
/// </summary>
internal class ChartViewPreset
{
	/// <summary>
	/// Arguments are positional in the order rotation, tilt, spin, scale X, scale Y, distance;
	/// every preset below relies on this order, so swapping two parameters of the same type would
	/// change each preset without a compile error.
	/// </summary>
	public ChartViewPreset(int rotationAngle,
		int tiltAngle,
		int spinAngle,
		float scaleX,
		float scaleY,
		float distance)
	{
		this.RotationAngle = rotationAngle;
		this.TiltAngle = tiltAngle;
		this.SpinAngle = spinAngle;
		this.ScaleX = scaleX;
		this.ScaleY = scaleY;
		this.Distance = distance;
	}

	public int RotationAngle { get; set; }
	public int TiltAngle { get; set; }
	public int SpinAngle { get; set; }
	public float ScaleX { get; set; }
	public float ScaleY { get; set; }
	public float Distance { get; set; }

	/// <summary>
	/// Each preset is one shared instance, and its properties have public setters, so assigning
	/// DefaultView.ScaleX, for example, changes it for every later reader of DefaultView. All
	/// presets pass 0 as the tilt angle.
	/// </summary>
	public static readonly ChartViewPreset DefaultView = new ChartViewPreset(45, 0, 315, 1f, 1f, 10f);
	public static readonly ChartViewPreset CompressedView = new ChartViewPreset(45, 0, 315, 0.5f, 0.5f, 10f);
	public static readonly ChartViewPreset LowAngleView = new ChartViewPreset(15, 0, 315, 1f, 1f, 2.5f);
	public static readonly ChartViewPreset CompactView = new ChartViewPreset(45, 0, 315, 0.5f, 0.5f, 2.5f);
	public static readonly ChartViewPreset StretchedView = new ChartViewPreset(45, 0, 315, 3f, 3f, 10f);
	public static readonly ChartViewPreset TiltedView = new ChartViewPreset(45, 0, 345, 2f, 2f, 10f);
	public static readonly ChartViewPreset SteepTiltedView = new ChartViewPreset(75, 0, 345, 1f, 1f, 10f);
	/// <summary>
	/// These two differ only in swapped scales: 2 and 0.5 against 0.5 and 2.
	/// </summary>
	public static readonly ChartViewPreset SteepWideView = new ChartViewPreset(75, 0, 315, 2f, 0.5f, 10f);
	public static readonly ChartViewPreset SteepTallView = new ChartViewPreset(75, 0, 315, 0.5f, 2f, 10f);
	public static readonly ChartViewPreset CloseView = new ChartViewPreset(45, 0, 315, 1f, 1f, 1.3f);
	public static readonly ChartViewPreset SteepReverseView = new ChartViewPreset(75, 0, 285, 1.5f, 1.5f, 10f);
	public static readonly ChartViewPreset CloseStretchedView = new ChartViewPreset(45, 0, 315, 5f, 5f, 1.3f);
	public static readonly ChartViewPreset MediumTiltedView = new ChartViewPreset(60, 0, 345, 1.5f, 1.5f, 10f);
	public static readonly ChartViewPreset SlightlyCompressedView = new ChartViewPreset(45, 0, 315, 0.8f, 0.8f, 10f);
	public static readonly ChartViewPreset ShallowAngledView = new ChartViewPreset(30, 0, 330, 1.3f, 1f, 10f);
	public static readonly ChartViewPreset MediumView = new ChartViewPreset(60, 0, 315, 1f, 1f, 10f);
}
