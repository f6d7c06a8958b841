// Written from its callers: a C1DockTabControl's drag element (C1DockTabControl.Drag) starts it on a left press, a
// floating window's header (162's WPFWindow) too. No part
// declares it. It is the drag that the dock control's and tab controls' picker, preview and anchor members serve
// (C1DockControl/C1DockTabControl ShowPicker, HidePicker, GetPickerParts, PreviewDropPosition, IsInnerPopupOpen, Anchor,
// DropTabControl, OnPickerLoading; C1DockPickerPart.IsDragOver): while the pointer moves, the dock control's outer picker
// and the inner picker of the docked tab control under the pointer show their drop targets; the release docks the
// dragged tab control at the target's side (an outer part: at the dock control's edge; an inner part: beside the tab
// control under it, or over it: its tabs join that tab control), or floats it where the pointer is.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace C1.WPF.Docking
{
    internal class DockDragDropData
    {
        readonly C1DockTabControl _source;
        C1DockControl _root;
        Point _start;
        bool _dragging;
        C1DockTabControl _target;
        C1DockPickerPart _part;

        public DockDragDropData(C1DockTabControl source)
        {
            _source = source;
        }

        /// <summary>
        /// A drag of a floating window's header (162's WPFWindow starts it so).
        /// </summary>
        public DockDragDropData()
        {
        }

        /// <summary>
        /// The floating window whose header was pressed: the drag moves it, and its tab control keeps the new place.
        /// </summary>
        public Window SourceWindow { get; set; }

        /// <summary>
        /// Takes the pointer on the dock control until the button is released. Does nothing outside a dock control.
        /// </summary>
        public void DoDragDrop(MouseButtonEventArgs e)
        {
            if (SourceWindow != null)
            {
                MoveWindow();
                return;
            }
            _root = C1DockControl.GetRoot(_source);
            if (_root == null)
                return;
            _start = e.GetPosition(_root);
            _root.MouseMove += OnMouseMove;
            _root.MouseLeftButtonUp += OnMouseUp;
            _root.LostMouseCapture += OnLostCapture;
            if (_root.CaptureMouse())
                e.Handled = true;
            else
                Detach();
        }

        void MoveWindow()
        {
            SourceWindow.DragMove();
            var adapter = ((IWindow)SourceWindow).Adapter;
            if (adapter != null && adapter.Control is C1DockTabControl tabControl)
                tabControl.FloatingWindowLocation = new Point(SourceWindow.Left, SourceWindow.Top);
        }

        void OnMouseMove(object sender, MouseEventArgs e)
        {
            var p = e.GetPosition(_root);
            if (!_dragging)
            {
                // a click on the drag element is no drag
                if (Math.Abs(p.X - _start.X) < SystemParameters.MinimumHorizontalDragDistance
                    && Math.Abs(p.Y - _start.Y) < SystemParameters.MinimumVerticalDragDistance)
                    return;
                _dragging = true;
                _root._isDragOut = true;
                var state = NewState(_root.Picker, _source);
                _root.OnPickerLoading(state);
                _root.ShowPicker(state);
            }
            Track(p);
        }

        // Flags of a picker: a tab control that may not dock offers no docking target.
        PickerLoadingEventArgs NewState(object picker, C1DockTabControl target)
        {
            var state = new PickerLoadingEventArgs { Source = picker, Target = target };
            if (!_source.CanUserDock)
            {
                state.ShowLeftInnerPart = state.ShowLeftOuterPart = state.ShowTopInnerPart = state.ShowTopOuterPart = false;
                state.ShowRightInnerPart = state.ShowRightOuterPart = state.ShowBottomInnerPart = state.ShowBottomOuterPart = false;
                state.ShowOverInnerPart = false;
            }
            return state;
        }

        void Track(Point p)
        {
            var target = FindTarget(p);
            if (target != _target)
            {
                if (_target != null)
                    ClosePicker(_target);
                _target = target;
                if (_target != null)
                {
                    var state = NewState(null, _target);
                    _root.OnPickerLoading(state);
                    _target.ShowPicker(state);
                    _target.IsInnerPopupOpen = true;
                }
            }

            var part = FindPart(p);
            if (_part != null && _part != part)
                _part.IsDragOver = false;
            _part = part;
            if (_part != null)
                _part.IsDragOver = true;

            // the preview shows on the dock control for an outer target, on the tab control for an inner one
            _root.PreviewDropPosition = _part != null && _part.IsOuter ? _part.DropPosition : (DropPosition?)null;
            if (_target != null)
                _target.PreviewDropPosition = _part != null && !_part.IsOuter ? _part.DropPosition : (DropPosition?)null;
        }

        // the docked tab control (not the dragged one) that holds the point
        C1DockTabControl FindTarget(Point p)
        {
            foreach (var tc in _root.NestedItems)
            {
                if (tc == _source || tc.ActualDockMode != DockMode.Docked || !tc.IsVisible || !tc.IsDescendantOf(_root))
                    continue;
                var bounds = tc.TransformToAncestor(_root).TransformBounds(new Rect(tc.RenderSize));
                if (bounds.Contains(p))
                    return tc;
            }
            return null;
        }

        // the shown picker part under the point (parts sit in popups: compared through screen coordinates)
        C1DockPickerPart FindPart(Point p)
        {
            var parts = new List<C1DockPickerPart>();
            parts.AddRange(_root.GetPickerParts() ?? Enumerable.Empty<C1DockPickerPart>());
            if (_target != null)
                parts.AddRange(_target.GetPickerParts() ?? Enumerable.Empty<C1DockPickerPart>());
            var screen = _root.PointToScreen(p);
            foreach (var part in parts)
            {
                if (!part.IsVisible || PresentationSource.FromVisual(part) == null)
                    continue;
                if (new Rect(part.RenderSize).Contains(part.PointFromScreen(screen)))
                    return part;
            }
            return null;
        }

        void ClosePicker(C1DockTabControl tabControl)
        {
            tabControl.PreviewDropPosition = null;
            tabControl.HidePicker();
            tabControl.IsInnerPopupOpen = false;
        }

        void OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            var p = e.GetPosition(_root);
            if (_dragging)
                Track(p);
            var root = _root;
            var target = _target;
            var part = _part;
            var dragging = _dragging;
            Finish();
            if (!dragging)
                return;
            e.Handled = true;
            Drop(root, target, part, p);
        }

        void Drop(C1DockControl root, C1DockTabControl target, C1DockPickerPart part, Point p)
        {
            if (part != null)
            {
                if (!part.IsOuter && target == null)
                    return;
                // the panels are laid out once, after the move (Anchoring holds the dock control's updates)
                root.Anchoring = true;
                try
                {
                    if (part.IsOuter)
                        root.Anchor(_source, part.DropPosition.AsDock());
                    else if (part.DropPosition == DropPosition.Over)
                        target.DropTabControl(_source);
                    else
                        target.Anchor(_source, part.DropPosition.AsDock());
                }
                finally
                {
                    root.Anchoring = false;
                }
                root.InvalidatePanels();
            }
            else if (_source.CanUserFloat && _source.DockMode != DockMode.Floating)
            {
                // dropped on no target: the tab control floats where the pointer left it
                _source.FloatingWindowLocation = p;
                _source.DockMode = DockMode.Floating;
                var window = _source.Adapter.Window;
                if (window != null)
                {
                    var location = window is WPFWindow ? root.PointToScreen(p) : p;
                    window.Left = location.X;
                    window.Top = location.Y;
                }
            }
        }

        void OnLostCapture(object sender, MouseEventArgs e)
        {
            Finish();
        }

        // hides the pickers and previews and lets the pointer go
        void Finish()
        {
            if (_root == null)
                return;
            var root = _root;
            Detach();
            if (_part != null)
                _part.IsDragOver = false;
            if (_target != null)
                ClosePicker(_target);
            if (_dragging)
            {
                root.PreviewDropPosition = null;
                root.HidePicker();
                root._isDragOut = false;
            }
            if (root.IsMouseCaptured)
                root.ReleaseMouseCapture();
        }

        void Detach()
        {
            _root.MouseMove -= OnMouseMove;
            _root.MouseLeftButtonUp -= OnMouseUp;
            _root.LostMouseCapture -= OnLostCapture;
            _root = null;
        }
    }
}
