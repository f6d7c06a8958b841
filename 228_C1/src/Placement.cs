/// <summary>
/// Three alignment positions along one axis: near edge, center and far edge.
/// </summary>
internal enum Placement
{
	Near = 0,
	Center = 1,
	Far = 2
}
