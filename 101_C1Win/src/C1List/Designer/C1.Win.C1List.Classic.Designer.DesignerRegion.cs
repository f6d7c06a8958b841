/*
 * Five designer regions with fixed ints 14 to 18, not in declaration order.
 */
namespace C1.Win.C1List.Designer {
	internal enum DesignerRegion:int {
		Header = 15,
		Body = 14,
		Footer = 18,
		Margin = 16,
		Border = 17,
	}
} // C1.Win.C1List.Designer
