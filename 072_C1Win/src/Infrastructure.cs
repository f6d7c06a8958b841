/*
 * Declares an internal eight-member enum and three one-method internal interfaces; nothing here
 * holds state or implements any behavior.
 */
using System.Reflection;

namespace C1.Win
{
	internal enum ChartPoint
	{
		PointW = 0,
		PointX = 1,
		PointY = 2,
		PointZ = 3,
		Quarter0 = 4,
		Quarter1 = 5,
		Quarter2 = 6,
		Quarter3 = 7,
	}

	internal interface INameSetter
	{
		void SetName(string name);
	}

	internal interface IAssemblyProvider
	{
		Assembly GetCallingAssembly();
	}

	internal interface IRuntimeInfo
	{
		string GetRuntimeSupportInfo();
	}
}
