/*
 * Declares two designer panel mode enums, with seven and eight values numbered from zero, and the
 * interface a property panel implements: Initialize with its owning PropertyBuilderDialog, then
 * Apply.
 */
using System.Windows.Forms;
using System.Web.UI;
using System.ComponentModel.Design;

namespace C1.Web.C1WebGrid.Design
{
	internal enum FirstPanelMode
	{
		Alpha = 0,
		Beta = 1,
		Gamma = 2,
		Delta = 3,
		Epsilon = 4,
		Zeta = 5,
		Eta = 6
	}

	internal enum SecondPanelMode
	{
		Theta = 0,
		Iota = 1,
		Kappa = 2,
		Lambda = 3,
		Mu = 4,
		Nu = 5,
		Xi = 6,
		Omicron = 7
	}

	internal interface IPropertyPanel
	{
		void Initialize(PropertyBuilderDialog owner);
		void Apply();

	}
}
