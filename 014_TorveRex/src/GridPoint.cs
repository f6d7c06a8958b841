/// <summary>
/// Mutable pair of integer X and Y coordinates, copied on assignment as a struct.
/// </summary>
internal struct GridPoint
{
	public int X;

	public int Y;

	internal GridPoint(int x, int y)
	{
		this.X = x;
		this.Y = y;
	}
}
