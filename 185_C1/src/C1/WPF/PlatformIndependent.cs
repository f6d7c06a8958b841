using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using System.Xml;

namespace C1.WPF
{
	/// <summary>
	/// Defines common abstraction at the platform level.
	/// </summary>
	internal static class PlatformIndependent
	{
		/// <summary>
		/// Throws if the markup does not parse, and the cast throws if the root element is not a T.
		/// </summary>
		internal static T C1LoadXaml<T>(string strXaml) where T : class
		{
			return (T)XamlReader.Load(XmlReader.Create(new StringReader(strXaml)));
		}

		/// <summary>
		/// Defines whether <paramref name="elem"/> is in VisualTree or not.
		/// </summary>
		/// <param name="elem"><see cref="FrameworkElement"/> to check the VisualTree of.</param>
		/// <returns><c>true</c> if it's in VisualTree, otherwise <c>false</c>.</returns>
		internal static bool IsInVisualTree(this FrameworkElement elem)
		{
			var current = elem;
			FrameworkElement next;

			// Climbs the logical parent first, then the visual parent, and stops at the first
			// ancestor that is not a FrameworkElement.
			while ((next = (current.Parent ?? VisualTreeHelper.GetParent(current)) as FrameworkElement) != null)
			{
				current = next;
			}

			// A detached element ends at some other root, so the result is false.
			return current is Window || IsWinFormsHost(current);
		}

		/// <devdoc>
		/// Defines whether <paramref name="elem"/> is inside a WinFormsHost.
		/// Calling this method only make sense if IsInVisualTree returns false.
		/// </devdoc>
		private static bool IsWinFormsHost(FrameworkElement elem)
		{
			UIElement test = elem;

			// The host root may be wrapped in an AdornerDecorator, so its child is the one tested
			// instead.
			var decorator = elem as AdornerDecorator;
			if (decorator != null)
			{
				test = decorator.Child;
			}

			// Note: Can't test using typeof(AvalonAdapter) because its type is internal.
			// WinFormsHost visual functions as a place holder, and the root visual is AvalonAdapter.
			return test.GetType().FullName == "System.Windows.Forms.Integration.AvalonAdapter";
		}

		/// <summary>
		/// Queues <paramref name="action"/> for asynchronous execution on the element's dispatcher.
		/// </summary>
		/// <param name="elem"></param>
		/// <param name="action"></param>
		internal static void C1BeginInvoke(this FrameworkElement elem, Action action)
		{
			elem.Dispatcher.BeginInvoke(action);
		}

		internal static DispatcherOperation BeginInvoke(this Dispatcher dispatcher, Action action)
		{
			// Background priority, so the action runs after pending input and rendering work.
			return dispatcher.BeginInvoke(DispatcherPriority.Background, (Delegate)action);
		}

		/// <summary>
		/// Gets the logically focused element within the focus scope of the specified element.
		/// </summary>
		/// <param name="relativeToElement">The element relative to which the focused element should be returned</param>
		/// <returns></returns>
		internal static FrameworkElement C1GetLogicalFocusedElement(this FrameworkElement relativeToElement)
		{
			// A null element or an element with no focus scope gives null.
			if (relativeToElement == null) { return null; }

			// Note: FocusManager.GetFocusedElement(FocusManager.GetFocusScope(element)) only returns the focused
			// element of the innermost FocusScope, not all nested Focus Scopes
			var myScope = FocusManager.GetFocusScope(relativeToElement);
			if (myScope == null) { return null; }

			return FocusManager.GetFocusedElement(myScope) as FrameworkElement;
		}

		internal static FrameworkElement GetKeyboardFocusedElement()
		{
			return Keyboard.FocusedElement as FrameworkElement;
		}

		/// <summary>
		/// Translates a WPF KeyEventArgs to a Winforms key keys format.
		/// </summary>
		/// <param name="e">The KeyEventArgs to translate.</param>
		/// <returns>The Winforms key keys value.</returns>
		internal static int C1GetPlatformKeyCode(this KeyEventArgs e)
		{
			// Returns the Win32 virtual-key code, which matches the Windows Forms Keys value of
			// the key without modifier flags.
			return KeyInterop.VirtualKeyFromKey(e.Key == Key.System ? e.SystemKey : e.Key);
		}

		internal static ControlTemplate AdjustContentControlTemplate(ControlTemplate template)
		{
			// A null template is replaced by a minimal one that only presents the content.
			if (template == null)
			{
				template = C1LoadXaml<ControlTemplate>(@"
                    <ControlTemplate
                        xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
                        TargetType='ContentControl'
                    >
                        <ContentPresenter />
                    </ControlTemplate>
                ");
			}
			else if (template.IsSealed == false && template.TargetType == null)
			{
				template.TargetType = typeof(ContentControl);
			}

			return template;
		}


		internal static bool IsInDesignMode(DependencyObject obj)
		{
			return DesignerProperties.GetIsInDesignMode(obj);
		}

		/// <summary>
		/// 96 / 72 ≈ 1.333, the number of device-independent pixels per point.
		/// </summary>
		public static double DPI = 96.0 / 72.0;
	}
}
