/*
 * Static helpers for the CalviNix controls and their designers. They load images from the
 * assembly's embedded resources, check whether a component has any property worth serializing, and
 * insert new child items into a nav bar panel at design time. The three insertion helpers share
 * one pattern. Each gets the designer host and change service from the owning nav bar's site and
 * creates the component through the host. It then adds the component inside a designer transaction
 * framed by change notifications, so the change can be undone and is serialized.
 */
using System;using System.Collections.Generic;using System.Text;using System.Drawing;using System.Drawing.Design;using C1.Util.Localization;using System.Reflection;using System.IO;using System.Globalization;using C1.Win.CalviNix.Design;using System.ComponentModel.Design;using System.Windows.Forms;using System.ComponentModel;using System.Collections;using System.Windows.Forms.Design;using System.Xml;using System.Threading;
namespace C1.Win.CalviNix{
#pragma warning disable 1591
internal static class ResourceHelper{internal static string NullToEmpty(string value){if (value ==null){return "";}return value;}
/// <summary>
/// A dot is put before name so only whole file-name suffixes match: "Grip.bmp" matches
/// "X.Y.Grip.bmp" but not "X.Y.BigGrip.bmp". The comparison ignores case and the first matching
/// resource is used.
/// </summary>
internal static Image LoadEmbeddedImage(string name){Assembly assembly=Assembly.GetExecutingAssembly();name="."+name;string[] resourceNames=assembly.GetManifestResourceNames();Stream stream=null;
// No match throws ApplicationException with the dotted name in its message.
for (int i=0;i<resourceNames.Length;i++){if (resourceNames[i].EndsWith(name,StringComparison.OrdinalIgnoreCase)){stream=assembly.GetManifestResourceStream(resourceNames[i]);break;}}if (stream==null){throw new ApplicationException(string.Format(CultureInfo.InvariantCulture,CommandStrings.Strings.ResourceNotFoundMessage,name));}return Image.FromStream(stream);}
/// <summary>
/// Returns true as soon as one property not hidden from serialization reports a value that should
/// be serialized. A component with none gives false.
/// </summary>
internal static bool HasModifiedProperties(object component){foreach(PropertyDescriptor property in TypeDescriptor.GetProperties(component)){if (property.SerializationVisibility!=DesignerSerializationVisibility.Hidden&&property.ShouldSerializeValue(component)){return true;}}return false;}
/// <summary>
/// Does nothing if the owning nav bar is not sited or either designer service is missing.
/// OnComponentChanging and OnComponentChanged bracket the Controls change so the designer records
/// it. Commit comes last; on an exception the message is shown and the uncommitted transaction is
/// cancelled when disposed. Child index 0 puts the new control at the front of the z-order, which
/// WinForms docks last, so it sits below existing top-docked items.
/// </summary>
internal static void AddPanel(C1NavBarPanel navPanel){ISite site=navPanel.Owner.Site;if (site!=null){System.ComponentModel.Design.IDesignerHost host=(IDesignerHost)site.GetService(typeof(IDesignerHost));IComponentChangeService changeService=(IComponentChangeService)site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));if (host!=null&&changeService!=null){Panel panel=(Panel)host.CreateComponent(typeof(Panel));Control.ControlCollection controls=navPanel.Controls;System.ComponentModel.PropertyDescriptor controlsProperty=System.ComponentModel.TypeDescriptor.GetProperties(navPanel)["Controls"];using (System.ComponentModel.Design.DesignerTransaction transaction=host.CreateTransaction(CommandStrings.Design.AddPage)){try{changeService.OnComponentChanging(navPanel,controlsProperty);controls.Add(panel);controls.SetChildIndex(panel,0);panel.Size=new System.Drawing.Size(80,40);panel.Dock=DockStyle.Top;changeService.OnComponentChanged(navPanel,controlsProperty,null,null);transaction.Commit();}catch (System.Exception ex){MessageBox.Show(ex.Message);}}}}}
/// <summary>
/// The header is two pixels taller than the style's section header height, e.g. 22 for a style
/// height of 20. It takes its designer-generated name as its text.
/// </summary>
internal static void AddSectionHeader(C1NavBarPanel navPanel){C1NavBar navBar=navPanel.Owner;ISite site=navBar.Site;if (site!=null){System.ComponentModel.Design.IDesignerHost host=(IDesignerHost)site.GetService(typeof(IDesignerHost));System.ComponentModel.Design.IComponentChangeService changeService=(System.ComponentModel.Design.IComponentChangeService)site.GetService(typeof(IComponentChangeService));if (host!=null&&changeService!=null){C1NavBarSectionHeader header=(C1NavBarSectionHeader)host.CreateComponent(typeof(C1NavBarSectionHeader));Control.ControlCollection controls=navPanel.Controls;System.ComponentModel.PropertyDescriptor controlsProperty=System.ComponentModel.TypeDescriptor.GetProperties(navPanel)["Controls"];using (System.ComponentModel.Design.DesignerTransaction transaction=host.CreateTransaction(CommandStrings.Design.AddPage)){try{changeService.OnComponentChanging(navPanel,controlsProperty);controls.Add(header);controls.SetChildIndex(header,0);header.Height=navBar.Style.Section.Header.Height+2;header.Dock=DockStyle.Top;header.Text=header.Name;changeService.OnComponentChanged(navPanel,controlsProperty,null,null);transaction.Commit();}catch (System.Exception ex){MessageBox.Show(ex.Message);}}}}}
/// <summary>
/// Follows the same steps as AddPanel, inserting a top-docked rule two pixels high.
/// </summary>
internal static void AddHorizontalRule(C1NavBarPanel navPanel){ISite site=navPanel.Owner.Site;if (site!=null){System.ComponentModel.Design.IDesignerHost host=(IDesignerHost)site.GetService(typeof(IDesignerHost));IComponentChangeService changeService=(IComponentChangeService)site.GetService(typeof(System.ComponentModel.Design.IComponentChangeService));if (host!=null&&changeService!=null){C1NavBarHorizontalRule rule=(C1NavBarHorizontalRule)host.CreateComponent(typeof(C1NavBarHorizontalRule));Control.ControlCollection controls=navPanel.Controls;System.ComponentModel.PropertyDescriptor controlsProperty=System.ComponentModel.TypeDescriptor.GetProperties(navPanel)["Controls"];using (System.ComponentModel.Design.DesignerTransaction transaction=host.CreateTransaction(CommandStrings.Design.AddPage)){try{changeService.OnComponentChanging(navPanel,controlsProperty);controls.Add(rule);controls.SetChildIndex(rule,0);rule.Height=2;rule.Dock=DockStyle.Top;changeService.OnComponentChanged(navPanel,controlsProperty,null,null);transaction.Commit();}catch (System.Exception ex){MessageBox.Show(ex.Message);}}}}}}
#pragma warning restore 1591
}
