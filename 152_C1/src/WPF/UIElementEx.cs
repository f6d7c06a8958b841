/*
 * Computes coordinate transforms and ancestry across Popup boundaries, where popup content sits in
 * its own visual tree, and also provides mouse capture and hit-testing helpers.
 * C1TransformToVisual builds an ancestor chain from the element with GetTransformChain, which
 * steps from popup content to its Popup and from the Popup to its PlacementTarget. If the target
 * visual is not on that chain, a second chain from the target finds a common ancestor.
 * ProcessTransformChain turns each chain into TransformToAncestor pieces plus popup offsets, and
 * the target's leg is inverted and reversed. GetParents and IsAncestorOfPopupAware walk upward the
 * same way.
 */
namespace C1.WPF
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls.Primitives;
	using System.Windows.Input;
	using System.Windows.Media;

	internal static class UIElementEx
	{
		/// <summary>
		/// Gets a transform object which transforms a point relative to the coordinate system of 
		/// this object to the coordinate system of the specified visual object. 
		/// This method differs from the VisualTreeHelper GetTransformToVisual method in that it is PopupRoot aware.
		/// </summary>
		/// <param name="element"></param>
		/// <param name="visual"></param>
		/// <returns></returns>
		public static GeneralTransform C1TransformToVisual(UIElement element, UIElement visual)
		{
			// In the cases we tested, the result of TransformToVisual using the topmost visual element
			// was unreliable even when sometimes the visual element was PopupRoot.
			// So we will go through tree and get maximum needed tree and compute transform for this!
			// TFS# 39918
			try
			{
				if (visual == null)
				{
					// With no visual given, the target is the element's topmost UIElement ancestor
					// within its own tree, without crossing popups.
					visual = GetParents(element, walkPopupParent: false).Where(e => e is UIElement).LastOrDefault() as UIElement;
				}

				if (visual == null)
				{
					// Also reached when element is null, since GetParents yields nothing for it.
					return new MatrixTransform { Matrix = Matrix.Identity };
				}

				IList<Visual> parentChain;
				IList<Transform> nonStandardTransforms;
				#region Find Parent Chain and Non-Standard Tranforms
				// isFinished is true when visual lies on the element's own ancestor chain.
				bool isFinished = GetTransformChain(element, new[] { visual }, out parentChain, out nonStandardTransforms);

				IList<Visual> parentChain2 = null;
				IList<Transform> nonStandardTransforms2 = null;
				int lastIndex;
				if (isFinished)
				{
					lastIndex = parentChain.Count;
				}
				else
				{
					// Walks up from visual until it meets an entry of the first chain; that entry
					// is the common ancestor.
					if (!GetTransformChain(visual, parentChain, out parentChain2, out nonStandardTransforms2))
					{
						//This should never happen because a null visual parameter should cause GetTransformChain to find the root visual
						return Transform.Identity;
					}

					// The first leg stops at the common ancestor. If it sits at index 3 of
					// parentChain, lastIndex is 4 and entries 0 to 3 are processed.
					lastIndex = parentChain.IndexOf(parentChain2[parentChain2.Count - 1]) + 1;
				}
				#endregion

				#region Create transform group
				var transformGroup = new TransformGroup();
				// Appends the element-to-ancestor leg first. The visual's leg is appended after it
				// and inverted below.
				ProcessTransformChain(transformGroup, parentChain, nonStandardTransforms, lastIndex);

				if (!isFinished)
				{
					var transforms = transformGroup.Children;
					int count = transforms.Count;
					ProcessTransformChain(transformGroup, parentChain2, nonStandardTransforms2, parentChain2.Count);
					// Swaps pairs from both ends while inverting, so an appended leg A, B, C
					// becomes inverse C, inverse B, inverse A. With an odd count, the middle one
					// is inverted in place because i equals k.
					for (int i = count, k = transforms.Count - 1; i <= k; i++, k--)
					{
						// The second leg maps visual up to the common ancestor; inverting it, in
						// reverse order, maps ancestor coordinates down into visual space.
						Transform front = (Transform)transforms[i].Inverse;
						Transform back = (Transform)transforms[k].Inverse;
						transforms[i] = back;
						transforms[k] = front;
					}
				}

				#endregion

				// A lone transform is returned unwrapped rather than as a group of one.
				return transformGroup.Children.Count == 1 ? transformGroup.Children[0] : transformGroup;
			}
			catch
			{
				// Any exception during the walk or the casts falls back to identity.
				return new MatrixTransform { Matrix = Matrix.Identity };
			}
		}

		internal static bool IsAncestorOfPopupAware(this UIElement ancestor, DependencyObject descendant)
		{
			// True when descendant is the ancestor itself or has it above it. From an element
			// whose logical parent is a Popup, the walk steps to that Popup instead of the visual
			// parent.
			while (true)
			{
				if (descendant == null)
				{
					return false;
				}

				if (ancestor == descendant)
				{
					return true;
				}

				var descendantElement = descendant as FrameworkElement;
				if (descendantElement != null)
				{
					Popup popup = descendantElement.Parent as Popup;
					if (popup != null)
					{
						descendant = popup;
						continue;
					}
				}

				descendant = VisualTreeHelper.GetParent(descendant);
			}
		}

		private static bool GetTransformChain(
			Visual transformSource,
			IList<Visual> transformTargets,
			out IList<Visual> parentChain,
			out IList<Transform> nonStandardTransforms)
		{
			// The two lists stay index-aligned. Entry j is the transform for the step into
			// parentChain[j]; null means an ordinary visual step, later covered by
			// TransformToAncestor. Entry 0 is Identity only when the source itself is a target.
			parentChain = new List<Visual>();
			nonStandardTransforms = new List<Transform>();
			var element = transformSource;
			parentChain.Add(element);
			if (transformTargets.IndexOf(element) >= 0)
			{
				nonStandardTransforms.Add(Transform.Identity);
				return true;
			}

			nonStandardTransforms.Add(null);
			Visual parent;
			for (var current = (Visual)VisualTreeHelper.GetParent(element); current != null; current = parent)
			{
				Transform transform = null;
				parent = null;
				Popup popup = current as Popup;
				// popup2 is the previous step. Stepping out of a Popup records its
				// HorizontalOffset and VerticalOffset, or Identity when both are zero.
				Popup popup2 = element as Popup;

				if (popup2 != null)
				{
					transform = popup2.HorizontalOffset == 0 && popup2.VerticalOffset == 0 ? Transform.Identity : new TranslateTransform(popup2.HorizontalOffset, popup2.VerticalOffset);
				}
				else if (popup != null)
				{
					transform = Transform.Identity;
					// The chain continues from the Popup's PlacementTarget. With no placement
					// target, the visual parent is used below.
					parent = popup.PlacementTarget;
				}

				if (parent == null)
				{
					parent = (Visual)VisualTreeHelper.GetParent(current);
				}

				if (parent == null && popup == null)
				{
					// A tree root may be popup content, so its logical Popup parent continues the
					// chain. The cast needs current to be a FrameworkElement; otherwise the
					// exception reaches the caller's catch.
					Popup parentAsPopup = ((FrameworkElement)current).Parent as Popup;
					if (parentAsPopup != null)
					{
						parent = parentAsPopup;
					}
				}

				parentChain.Add(current);
				nonStandardTransforms.Add(transform);
				if (transformTargets.IndexOf(current) >= 0)
				{
					return true;
				}

				element = current;
			}

			// The root was reached without meeting any target.
			return false;
		}

		private static void ProcessTransformChain(
			TransformGroup transformGroup,
			IList<Visual> elementChain,
			IList<Transform> nonStandardTransforms,
			int chainLength)
		{
			var element = elementChain[0];
			var parent = element;
			TransformCollection transforms = transformGroup.Children;
			// Merges consecutive null entries into one TransformToAncestor call, ending the run at
			// a non-null entry or at the last index. Worked case: chain E, P, Popup, T with
			// entries null, null, Identity, offset gives E-to-P, Identity, offset. No
			// TransformToAncestor call crosses from P into the Popup.
			for (int i = chainLength - 1, j = 1; j <= i; j++)
			{
				Transform transform = nonStandardTransforms[j];
				Visual parentElement = elementChain[j];
				if (transform != null)
				{
					if (element != parent)
					{
						AddToTransformCollection(transforms, element.TransformToAncestor(parent));
					}

					element = parentElement;
					transforms.Add(transform);
				}
				else if (j == i)
				{
					// A run that reaches the last index is closed here, from its first element up
					// to the final chain element.
					AddToTransformCollection(transforms, element.TransformToAncestor(parentElement));
				}

				parent = parentElement;
			}
		}

		private static void AddToTransformCollection(
			TransformCollection transformCollection, 
			GeneralTransform transform)
		{
			// Flattens a group into its children, keeping the collection one level deep. Any other
			// result must be a Transform for the cast to succeed.
			var group = transform as TransformGroup;
			if (group != null)
			{
				foreach (Transform childTransform in group.Children)
				{
					transformCollection.Add(childTransform);
				}
			}
			else
			{
				transformCollection.Add((Transform)transform);
			}
		}

		/// <summary>
		/// Attempts to capture the mouse to the specified element.
		/// </summary>
		/// <param name="element"></param>
		internal static bool TryCaptureMouse(this UIElement element)
		{
			// If some element already holds capture, this succeeds only when it is this element;
			// capture is never taken from another element.
			if (Mouse.Captured != null)
			{
				return Mouse.Captured == element;
			}

			// Capture is attempted only while the left or right button is pressed.
			if (Mouse.LeftButton != MouseButtonState.Pressed
				&& Mouse.RightButton != MouseButtonState.Pressed)
			{
				return false;
			}

			return element.CaptureMouse();
		}

		/// <summary>
		/// Gets the MainWindow of the current Application.
		/// </summary>
		/// <returns></returns>
		internal static UIElement GetMainWindow()
		{
			// Null when Application.Current is null.
			return Application.Current == null ? null : Application.Current.MainWindow;
		}

		internal static UIElement C1GetRootVisual(this UIElement element)
		{
			// Walks through Popup parents, so popup content reports the root beyond its Popup; the
			// result is null if that root is not a UIElement.
			return GetParents(element).LastOrDefault() as UIElement;
		}

		internal static IEnumerable<DependencyObject> GetParents(DependencyObject element, bool includeSelf = true, bool walkPopupParent = true)
		{
			// Lazy: parents are produced as the caller enumerates. A null element yields nothing.
			if (element != null)
			{
				if (includeSelf)
				{
					yield return element;
				}

				DependencyObject current = element;
				while (true)
				{
					DependencyObject parent = VisualTreeHelper.GetParent(current);
					// Visual parents are followed first. Only at a visual root does the walk jump
					// to a logical Popup parent, and only when walkPopupParent is set.
					if (parent != null)
					{
						yield return current = parent;
					}
					else if (walkPopupParent
							&& current is FrameworkElement
							&& (current as FrameworkElement).Parent is Popup)
					{
						yield return current = (current as FrameworkElement).Parent;
					}
					else
					{
						break;
					}
				}
			}
		}

		internal static IEnumerable<UIElement> HitTestProjectionWorkaround(this UIElement element, Point intersectingPoint)
		{
			// Forwards to HitTest.
			return HitTest(element, intersectingPoint);
		}

		internal static IEnumerable<UIElement> HitTest(this UIElement element, Point intersectingPoint)
		{
			List<UIElement> list = new List<UIElement>();
			if (element == null)
			{
				return list;
			}

			// The point is relative to the topmost UIElement of the element's own tree, without
			// crossing popups, and is translated into the element's coordinates for InputHitTest.
			UIElement popupParentContainer = GetParents(element, true, false).Where(e => e is UIElement).LastOrDefault() as UIElement;
			if (popupParentContainer == null)
			{
				return list;
			}

			// Hit test in 2D space will skip if 3D
			DependencyObject target = element.InputHitTest(popupParentContainer.TranslatePoint(intersectingPoint, element)) as DependencyObject;
			if (target != null)
			{
				UIElement uiElement;
				do
				{
					// Collects the hit element and its ancestors, deepest first. It stops after
					// the element itself is added, or at the top of the tree.
					uiElement = target as UIElement;
					if (uiElement != null)
					{
						list.Add(uiElement);
					}

					// Content elements such as a Run have no visual parent, so their logical
					// Parent is followed; continue goes straight to the loop condition.
					FrameworkContentElement frameworkContentElement = target as FrameworkContentElement;
					if (frameworkContentElement != null)
					{
						target = frameworkContentElement.Parent;
						continue;
					}

					// GetParent throws for objects that are neither Visual nor Visual3D, and that
					// ends the walk.
					try
					{
						target = VisualTreeHelper.GetParent(target);
					}
					catch
					{
						target = null;
					}
				}
				while (uiElement != element && target != null);
			}

			return list;
		}
	}
}
