/*
 * Binds the shared resource lookup to the Resource class's resource set.
 */
using System.Resources;

namespace C1.Win.TouchToolKit
{
	class SR:SR<C1.Win.TouchToolKit.Resources.Resource>
	{}
}
