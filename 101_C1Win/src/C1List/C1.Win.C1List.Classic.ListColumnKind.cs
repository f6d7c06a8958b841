/*
 * Names eighteen column attributes, from Index to Tooltip, with consecutive int values 0 through
 * 17 in declaration order.
 */
using System;
namespace C1.Win.C1List {
	internal enum ListColumnKind:int {
		Index = 0,
		Caption = 1,
		Width = 2,
		Visible = 3,
		Locked = 4,
		Sorted = 5,
		Filtered = 6,
		Grouped = 7,
		Frozen = 8,
		Hidden = 9,
		Resizable = 10,
		Movable = 11,
		Editable = 12,
		Required = 13,
		Summary = 14,
		Footer = 15,
		Header = 16,
		Tooltip = 17,
	}
} // C1.Win.C1List
