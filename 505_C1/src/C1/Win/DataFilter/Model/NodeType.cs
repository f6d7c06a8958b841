/*
 * Separates the two kinds of model node: Combination (0) and Operation (1).
 */
namespace C1.Win.DataFilter.Model
{
	enum NodeType
	{
		Combination,
		Operation
	}
}
