/*
 * Static helpers for navigation controls and their designers. They cover a null-to-empty string
 * guard, lookup of images embedded in the executing assembly, a reflective call to Control's
 * non-public fore color serialization check, and a test for whether a component has any property
 * the designer would write. Three routines add a new child control at the top of a navigation bar
 * panel. These three share one sequence: take the designer host and change service from the bar's
 * site, open a designer transaction, announce the Controls change, add and dock the control,
 * announce completion, then commit.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.IO;
using System.Globalization;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Localization;

// DesignHelpers
#region DesignHelpers

internal static class DesignHelpers
{
	/// <summary>
	/// Looked up once in the static constructor because the method is not public on Control; it
	/// stays null if reflection finds nothing.
	/// </summary>
	private static MethodInfo _shouldSerializeForeColorMethod;

	static DesignHelpers()
	{
		_shouldSerializeForeColorMethod = typeof(Control).GetMethod("ShouldSerializeForeColor", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
	}

	internal static string NullToEmpty(string value)
	{
		if (value != null)
			return value;
		return "";
	}

	internal static Image LoadImageResource(string name)
	{
		Assembly assembly = Assembly.GetExecutingAssembly();
		// The leading dot makes the suffix match a whole name segment: "rm_back0.png" matches
		// "A.B.rm_back0.png" but not "Arm_back0.png". The first match wins, case is ignored, and
		// no match throws ApplicationException with the dotted name.
		name = "." + name;
		string[] resourceNames = assembly.GetManifestResourceNames();
		Stream stream = null;
		for (int i = 0; i < resourceNames.Length; i++)
		{
			if (resourceNames[i].EndsWith(name, StringComparison.OrdinalIgnoreCase))
			{
				stream = assembly.GetManifestResourceStream(resourceNames[i]);
				break;
			}
		}
		if (stream == null)
			throw new ApplicationException(string.Format(CultureInfo.InvariantCulture, DesignStrings.ResourceNotFoundMessage, name));
		// Image.FromStream needs the stream to stay open for the image's lifetime, so the stream
		// is not disposed here.
		return Image.FromStream(stream);
	}

	internal static bool ShouldSerializeForeColor(Control control)
	{
		// Returns false instead of throwing when the method was not found; otherwise it invokes
		// the method on control and unboxes the bool result.
		return _shouldSerializeForeColorMethod != null && (bool)_shouldSerializeForeColorMethod.Invoke(control, null);
	}

	internal static bool HasSerializableProperties(object component)
	{
		foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(component))
		{
			// Returns true at the first property that is not Hidden and reports a value to save; a
			// component with no such property gives false.
			if (property.SerializationVisibility != DesignerSerializationVisibility.Hidden && property.ShouldSerializeValue(component))
				return true;
		}
		return false;
	}

	#region Add Panel methods

	internal static void AddPanelPage(C1NavBarPanel parentPanel)
	{
		// get the nav bar host.
		ISite site = parentPanel.NavBar.Site;
		// Without a site the bar is not hosted in a designer, so nothing is added; the same holds
		// when either designer service is missing.
		if (site == null)
			return;

		// add a new panel to parent panel.
		IDesignerHost designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
		IComponentChangeService componentChangeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
		if (designerHost != null && componentChangeService != null)
		{
			// Created through the designer host rather than with new, so the panel is sited, named
			// and included in the designer's generated code.
			Panel panel = (Panel)designerHost.CreateComponent(typeof(Panel));
			System.Windows.Forms.Control.ControlCollection oldCollection = (System.Windows.Forms.Control.ControlCollection)parentPanel.Controls;
			PropertyDescriptor pControls = TypeDescriptor.GetProperties(parentPanel)["Controls"];

			using (DesignerTransaction dt = designerHost.CreateTransaction(DesignStrings.AddPage))
			{
				try
				{
					// The Changing and Changed calls around the edit let the designer record the
					// Controls change for undo and serialization.
					componentChangeService.OnComponentChanging(parentPanel, pControls);
					oldCollection.Add(panel);
					// Index 0 puts the new control at the front of the z-order; top-docked
					// controls at the front are laid out last, so the new one sits below the
					// existing top-docked children.
					oldCollection.SetChildIndex(panel, 0);
					panel.Size = new Size(80, 40);
					panel.Dock = DockStyle.Top;
					componentChangeService.OnComponentChanged(parentPanel, pControls, null, null);

					// commit all nested transactions
					dt.Commit();
				}
				catch (Exception e)
				{
					// On failure Commit is skipped, so disposing the transaction at the end of the
					// using block cancels the changes made so far.
					MessageBox.Show(e.Message);
				}
			}
		}
	}

	internal static void AddSectionHeader(C1NavBarPanel parentPanel)
	{
        
        C1NavBar navBar = parentPanel.NavBar;
        
        // get the nav bar host.
		ISite site = navBar.Site;
		if (site == null)
			return;

		// add a new section header to parent panel.
		IDesignerHost designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
		IComponentChangeService componentChangeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
		if (designerHost != null && componentChangeService != null)
		{
            C1NavBarSectionHeader section = (C1NavBarSectionHeader)designerHost.CreateComponent(typeof(C1NavBarSectionHeader));
			System.Windows.Forms.Control.ControlCollection oldCollection = (System.Windows.Forms.Control.ControlCollection)parentPanel.Controls;
			PropertyDescriptor pControls = TypeDescriptor.GetProperties(parentPanel)["Controls"];

			using (DesignerTransaction dt = designerHost.CreateTransaction(DesignStrings.AddPage))
			{
				try
				{
					componentChangeService.OnComponentChanging(parentPanel, pControls);
					oldCollection.Add(section);
					oldCollection.SetChildIndex(section, 0);
                    // Height follows the bar's section header style plus 2 pixels; a header height
                    // of 24 gives 26.
                    section.Height = navBar.Style.Section.Header.Height + 2;
					section.Dock = DockStyle.Top;
                    // Text starts as the name the designer assigned in CreateComponent.
                    section.Text = section.Name;
                    componentChangeService.OnComponentChanged(parentPanel, pControls, null, null);

					// commit all nested transactions
					dt.Commit();
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message);
				}
			}
		}
	}

	internal static void AddHorizontalRule(C1NavBarPanel parentPanel)
	{
		// get the nav bar host.
		ISite site = parentPanel.NavBar.Site;
		if (site == null)
			return;

		// add a new horizontal rule to parent panel.
		IDesignerHost designerHost = (IDesignerHost)site.GetService(typeof(IDesignerHost));
		IComponentChangeService componentChangeService = (IComponentChangeService)site.GetService(typeof(IComponentChangeService));
		if (designerHost != null && componentChangeService != null)
		{
            C1NavBarHorizontalRule rule = (C1NavBarHorizontalRule)designerHost.CreateComponent(typeof(C1NavBarHorizontalRule));
			System.Windows.Forms.Control.ControlCollection oldCollection = (System.Windows.Forms.Control.ControlCollection)parentPanel.Controls;
			PropertyDescriptor pControls = TypeDescriptor.GetProperties(parentPanel)["Controls"];

			using (DesignerTransaction dt = designerHost.CreateTransaction(DesignStrings.AddPage))
			{
				try
				{
					componentChangeService.OnComponentChanging(parentPanel, pControls);
					oldCollection.Add(rule);
					oldCollection.SetChildIndex(rule, 0);
					// The rule is 2 pixels tall; Top docking gives it the parent's width.
					rule.Height = 2;
					rule.Dock = DockStyle.Top;
					componentChangeService.OnComponentChanged(parentPanel, pControls, null, null);

					// commit all nested transactions
					dt.Commit();
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message);
				}
			}
		}
	}
	#endregion
}

#endregion
