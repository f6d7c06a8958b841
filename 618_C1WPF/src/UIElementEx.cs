/*
 * Computes transforms and hit tests between WPF elements across Popup boundaries, where the visual
 * tree is broken. C1TransformToVisual has GetTransformChain record the upward chain of visuals
 * from each end, marking where a Popup is entered or left, and ProcessTransformChain turns each
 * chain into pieces appended through AddToTransformCollection to one TransformGroup. GetParents
 * and IsAncestorOfPopupAware walk ancestors, stepping from a FrameworkElement to its Popup logical
 * parent; HitTest and the root lookups build on GetParents. TryCaptureMouse captures only while a
 * left or right button is pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using SmartAssembly.Attributes;

namespace C1.WPF
{
    [DoNotObfuscateType]
    internal static class UIElementEx
    {
        /// <summary>
        /// Returns a transform from element's coordinates into visual's; a null visual means the
        /// topmost UIElement reached without crossing popups. Any exception, or two elements with
        /// no shared ancestor, yields an identity transform.
        /// </summary>
        public static GeneralTransform C1TransformToVisual(UIElement element, UIElement visual)
        {
            try
            {
                if (visual == null)
                    visual =
                        GetParents(element, walkPopupParent: false)
                            .Where(e => e is UIElement)
                            .LastOrDefault() as UIElement;

                // Only reached for a null element, since GetParents includes element itself in the
                // sequence.
                if (visual == null)
                    return new MatrixTransform { Matrix = Matrix.Identity };

                IList<Visual> elementChain;
                IList<Transform> elementChainTransforms;
                bool eitherOrDirection = GetTransformChain(element, new[] { visual }, out elementChain,
                    out elementChainTransforms);
                IList<Visual> visualChain = null;
                IList<Transform> visualChainTransforms = null;
                int length;
                if (eitherOrDirection)
                    length = elementChain.Count;
                else
                {
                    // Otherwise walk up from visual until it meets any visual already in element's
                    // chain, the nearest shared ancestor; with none, the elements lie in separate
                    // trees.
                    if (!GetTransformChain(visual, elementChain, out visualChain, out visualChainTransforms))
                        return Transform.Identity;
                    // Trims element's chain at the shared ancestor: for an element chain E, A, B,
                    // R and a visual chain V, C, B, IndexOf(B) is 2, so length is 3 and the first
                    // pass covers E to B.
                    length = elementChain.IndexOf(visualChain[visualChain.Count - 1]) + 1;
                }

                TransformGroup finalTransformGroup = new TransformGroup();
                ProcessTransformChain(finalTransformGroup, elementChain, elementChainTransforms, length);

                if (!eitherOrDirection)
                {
                    // Live view of the group's children. The count taken before the second pass
                    // marks where the visual-side transforms begin; only those are inverted, in
                    // reverse order.
                    TransformCollection inverseChildren = finalTransformGroup.Children;
                    int traversedLength = inverseChildren.Count;
                    ProcessTransformChain(finalTransformGroup, visualChain, visualChainTransforms, visualChain.Count);
                    // Inverting a composition reverses its order, so the loop swaps from both ends
                    // while inverting each piece: visual-side pieces T1, T2, T3 become the
                    // inverses of T3, T2, T1, and a middle piece where i equals k is inverted
                    // once.
                    for (int i = traversedLength, k = inverseChildren.Count - 1; i <= k; i++, k--)
                    {
                        Transform front = (Transform)inverseChildren[i].Inverse;
                        Transform back = (Transform)inverseChildren[k].Inverse;
                        inverseChildren[i] = back;
                        inverseChildren[k] = front;
                    }
                }

                // flatten single-child transform groups
                if (finalTransformGroup.Children.Count == 1)
                    return finalTransformGroup.Children[0];

                return finalTransformGroup;
            }
            catch
            {
                return new MatrixTransform { Matrix = Matrix.Identity };
            }
        }

        // Version of a recursive IsAncestorOf(), specifically for addressing visual tree walking
        // across model objects created by certain Popup alignments.
        internal static bool IsAncestorOfPopupAware(this UIElement ancestor, DependencyObject descendant)
        {
            // Walks upward until descendant equals ancestor (true, including when they are the
            // same object) or the parents run out (false, which also covers a null descendant).
            while (true)
            {
                if (descendant == null)
                    return false;
                if (ancestor == descendant)
                    return true;

                // special case: some popups don't have a visual tree since the elements that
                // populate them aren't created inside of a visual tree!
                var fe = descendant as FrameworkElement;
                if (fe != null)
                {
                    // A Popup logical parent takes precedence over any visual parent, so popup
                    // content counts as a descendant of the Popup and of the Popup's own
                    // ancestors.
                    Popup popup = fe.Parent as Popup;
                    if (popup != null)
                    {
                        descendant = popup;
                        continue;
                    }
                }

                descendant = VisualTreeHelper.GetParent(descendant);
            }
        }

        // - Walks the transform chain.
        // - Returns true if one of the given transform targets is encountered by walking upward.
        private static bool GetTransformChain(Visual transformSource, IList<Visual> transformTargets,
            out IList<Visual> parentChain, out IList<Transform> nonStandardTransforms)
        {
            // Builds two parallel lists of equal length: each visual on the way up and, for each,
            // either null for an ordinary visual-parent step or a transform marking the popup
            // boundary crossed to reach it.
            parentChain = new List<Visual>();
            nonStandardTransforms = new List<Transform>();

            parentChain.Add(transformSource);

            if (transformTargets.IndexOf(transformSource) >= 0)
            {
                nonStandardTransforms.Add(Transform.Identity);
                return true;
            }

            nonStandardTransforms.Add(null);

            Visual visual = transformSource;
            Visual parentVisual = (Visual) VisualTreeHelper.GetParent(visual);
            while (parentVisual != null)
            {
                Transform extraTransform = null;
                Visual switchToOtherChain = null;

                Popup parentVisualPopup = parentVisual as Popup;
                Popup visualPopup = visual as Popup;
                // Leaving a popup: the next entry records the popup's offset, or Identity when
                // both offsets are zero, so it is still marked as a boundary.
                if (visualPopup != null)
                {
                    // transitioning out of popup, use the popup offset as a translate transform
                    extraTransform = visualPopup.HorizontalOffset == 0 && visualPopup.VerticalOffset == 0
                        ? Transform.Identity
                        : new TranslateTransform(visualPopup.HorizontalOffset, visualPopup.VerticalOffset);
                }
                else if (parentVisualPopup != null)
                {
                    // transitioning into popup, continue at the placement target
                    extraTransform = Transform.Identity;
                    // Entering a popup: the walk jumps to the placement target instead of the
                    // popup's visual parent; with no placement target it falls through to the
                    // visual parent below.
                    switchToOtherChain = parentVisualPopup.PlacementTarget;
                }

                // otherwise continue with the visual parent
                if (switchToOtherChain == null)
                    switchToOtherChain = (Visual) VisualTreeHelper.GetParent(parentVisual);

                // no visual parent: follow the logical Popup parent
                if (switchToOtherChain == null && parentVisualPopup == null)
                {
                    // special case: some popups don't have a visual tree since the elements that
                    // populate them aren't created inside of a visual tree!
                    Popup parentDoMapping = ((FrameworkElement) parentVisual).Parent as Popup;
                    // A FrameworkElement with no visual parent continues to its logical Popup
                    // parent, whose offset the next iteration records.
                    if (parentDoMapping != null)
                        switchToOtherChain = parentDoMapping;
                }

                parentChain.Add(parentVisual);
                nonStandardTransforms.Add(extraTransform);

                // Stops as soon as any target is reached, so the last entry is the matched target.
                if (transformTargets.IndexOf(parentVisual) >= 0)
                    return true;

                visual = parentVisual;
                parentVisual = switchToOtherChain;
            }

            return false;
        }

        /// <summary>
        /// Converts the first chainLength entries into transforms: runs of plain steps become one
        /// TransformToAncestor piece, and each boundary entry closes the current run and adds its
        /// recorded transform. For chain E, A, B, C, D where B holds Identity and C a translate,
        /// with length 5: at B it adds E to A and then Identity, at C only the translate since the
        /// run is empty, and at D the run C to D. A length of 1 adds nothing.
        /// </summary>
        private static void ProcessTransformChain(TransformGroup transformGroup, IList<Visual> elementChain,
            IList<Transform> nonStandardTransforms, int chainLength)
        {
            Debug.Assert(chainLength <= elementChain.Count);

            Visual lastVisual = elementChain[0];
            Visual priorVisual = lastVisual;
            TransformCollection transformCollection = transformGroup.Children;
            for (int j = chainLength - 1, i = 1; i <= j; i++)
            {
                Transform extraTransform = nonStandardTransforms[i];
                Visual transformToVisual = elementChain[i];

                if (extraTransform != null)
                {
                    // transform from lastVisual up to priorVisual
                    if (lastVisual != priorVisual)
                        AddToTransformCollection(transformCollection, lastVisual.TransformToAncestor(priorVisual));

                    // restart the chain at this visual and append the extra transform
                    lastVisual = transformToVisual;

                    transformCollection.Add(extraTransform);
                }
                else
                {
                    // A plain step emits a piece only at the final index, where the run from the
                    // last boundary or the start ends; if the final entry is a boundary, no
                    // trailing piece is needed.
                    if (i == j)
                        AddToTransformCollection(transformCollection, lastVisual.TransformToAncestor(transformToVisual));
                }

                priorVisual = transformToVisual;
            }
        }

        private static void AddToTransformCollection(TransformCollection transformCollection,
            GeneralTransform transform)
        {
            // Splits a TransformGroup into its children so each piece sits directly in the target
            // collection, where C1TransformToVisual can invert and reorder them one by one.
            TransformGroup group = transform as TransformGroup;
            if (group != null)
            {
                // promote all transforms of transform group to traversal transform group
                foreach (Transform transform1 in group.Children)
                    transformCollection.Add(transform1);
            }
            else
                transformCollection.Add((Transform) transform);
        }

        internal static bool TryCaptureMouse(this UIElement element)
        {
            // If any element already holds capture, no attempt is made; the result only says
            // whether this element is the holder.
            if (Mouse.Captured != null)
                return Mouse.Captured == element;
            if (Mouse.LeftButton != MouseButtonState.Pressed &&
                Mouse.RightButton != MouseButtonState.Pressed)
                return false;

            return element.CaptureMouse();
        }

        internal static UIElement GetMainWindow()
        {
            return Application.Current != null ? Application.Current.MainWindow : null;
        }

        internal static UIElement C1GetRootVisual(this UIElement element)
        {
            // Includes element and popup steps; if the topmost object is not a UIElement the
            // result is null, unlike the lookups in C1TransformToVisual and HitTest, which take
            // the last UIElement.
            return GetParents(element, true, true).LastOrDefault() as UIElement;
        }

        // Parent-walk helper that traverses popup parent transitions.  Composes
        // over framework-level VisualTreeHelper.GetParent logic.
        internal static IEnumerable<DependencyObject> GetParents(
            DependencyObject element,
            bool includeSelf = true,
            bool walkPopupParent = true)
        {
            // Lazy iterator: the walk runs during enumeration, and a null element yields an empty
            // sequence.
            if (element == null)
                yield break;
            if (includeSelf)
                yield return element;

            DependencyObject current = element;

            while (true)
            {
                DependencyObject parent = VisualTreeHelper.GetParent(current);
                if (parent != null)
                {
                    current = parent;
                    yield return parent;

                    continue;
                }

                // some popups don't have a visual tree since the elements that populate them aren't
                // created inside of a visual tree
                if (walkPopupParent && current is FrameworkElement && (current as FrameworkElement).Parent is Popup)
                {
                    // Used only when there is no visual parent and walkPopupParent is set; the
                    // walk then continues from the Popup.
                    current = (current as FrameworkElement).Parent;
                    yield return current;

                    continue;
                }

                break;
            }
        }

        internal static IEnumerable<UIElement> HitTestProjectionWorkaround(this UIElement element, System.Windows.Point intersectingPoint)
        {
            return element.HitTest(intersectingPoint);
        }

        internal static IEnumerable<UIElement> HitTest(this UIElement element, System.Windows.Point intersectingPoint)
        {
            List<UIElement> visualHits = new List<UIElement>();

            if (element == null)
                return visualHits;

            // Same root lookup as C1TransformToVisual: the last UIElement reached without crossing
            // popups, element included.
            UIElement mainWindow = GetParents(element, walkPopupParent: false)
                .Where(e => e is UIElement)
                .LastOrDefault() as UIElement;
            if (mainWindow == null)
                return visualHits;

            // intersectingPoint is taken in root coordinates and converted into element's
            // coordinates before InputHitTest.
            DependencyObject hit = element.InputHitTest(mainWindow.TranslatePoint(intersectingPoint, element)) as DependencyObject;
            if (hit != null)
            {
                UIElement ui;
                // Collects UIElements from the innermost hit outward; the loop stops right after
                // adding element, so element is last whenever the walk reaches it.
                do
                {
                    ui = hit as UIElement;
                    if (ui != null)
                        visualHits.Add(ui);

                    // Content elements are not visuals, so their logical Parent is followed
                    // instead.
                    FrameworkContentElement fces = hit as FrameworkContentElement;
                    if (fces != null)
                    {
                        hit = fces.Parent;
                    }
                    else
                    {
                        try
                        {
                            // A failure getting the parent ends the walk instead of propagating.
                            hit = VisualTreeHelper.GetParent(hit);
                        }
                        catch
                        {
                            hit = null;
                        }
                    }
                }
                while (hit != null && ui != element);
            }

            return visualHits;
        }
    }
}
