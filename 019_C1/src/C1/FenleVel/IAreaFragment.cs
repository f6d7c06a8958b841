/*
 * Base length calculation and child layout resolution for area fragments.
 */
namespace C1.FenleVel
{
	internal interface IAreaFragment
	{
		void BaseCalcLength(RefDim dim);
		void BaseResolveChildrenLayout(LengthBase width, LengthBase height);
	}
}
