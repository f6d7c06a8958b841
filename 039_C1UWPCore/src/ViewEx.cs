#define PUBLIC_API
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using System.Runtime.InteropServices.WindowsRuntime;

using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using Windows.UI.Xaml.Media.Imaging;

namespace C1.UWP.Core
{
#if PUBLIC_API
	public
#else
	internal
#endif
	static class ViewEx
	{
		internal static double GetActualWidth(this FrameworkElement view)
		{
			// NOTE: FW10 has ActualWidth attribute for any visual items.
			return view.ActualWidth;
		}

		internal static double GetActualHeight(this FrameworkElement view)
		{
			// NOTE: FW10 has ActualHeight attribute for any visual items.
			return view.ActualHeight;
		}

		internal static bool IsUserInteractionEnabled(this FrameworkElement view)
		{
			return view.IsHitTestVisible;
		}

		internal static void SetUserInteractionEnabled(this FrameworkElement view, bool userInteractionEnabled)
		{
			view.IsHitTestVisible = userInteractionEnabled;
		}

		internal static double GetAlpha(this FrameworkElement view)
		{
			return view.Opacity;
		}

		internal static void SetAlpha(this FrameworkElement view, double alpha)
		{
			view.Opacity = alpha;
		}

		internal static bool IsVisible(this FrameworkElement view)
		{
			return view.Visibility == Visibility.Visible;
		}

		internal static void SetVisible(this FrameworkElement view, bool visible)
		{
			view.Visibility = visible ? Visibility.Visible : Visibility.Collapsed;
		}

		internal static void SetClipToBounds(this FrameworkElement view, bool clipToBounds)
		{
			// when the ActualWidth and Height of view changed, we need update Clip rect of it too.
			// so we register the SizeChanged to track them while clipping is on.
			view.SizeChanged -= OnClipSizeChanged;
			if (!clipToBounds)
			{
				view.Clip = null;
				return;
			}
			view.SizeChanged += OnClipSizeChanged;
			UpdateClip(view); // set the new property value immediately.
		}

		private static void OnClipSizeChanged(object s, SizeChangedEventArgs e)
		{
			var v = s as FrameworkElement;
			if (v != null)
				UpdateClip(v);
		}

		private static void UpdateClip(FrameworkElement element)
		{
			element.Clip = new RectangleGeometry { Rect = new Rect(0, 0, element.ActualWidth, element.ActualHeight) };
		}

		internal static void SetClipToRect(this FrameworkElement view, Rect? rect)
		{
			if (rect != null)
			{
				var clip = view.Clip ?? (view.Clip = new RectangleGeometry());
				clip.Rect = rect.Value;
			}
			else
			{
				view.Clip = null;
			}
		}

		internal static void SetBackgroundColor(this Control view, Brush color)
		{
			view.Background = color;
		}

#if PUBLIC_API
		public static void SetForegroundColor(this Control view, Brush color)
#else
		internal static void SetForegroundColor(this Control view, Brush color)
#endif
		{
			if (color == null)
				view.ClearValue(Control.ForegroundProperty);
			else
				view.Foreground = color;
		}

		internal static bool Focus(this Control view)
		{
			return view.Focus(Windows.UI.Xaml.FocusState.Programmatic);
		}

		internal static void SetMargin(this FrameworkElement view, double uniformLength)
		{
			SetMargin(view, ThicknessEx.Create(uniformLength));
		}

		internal static void SetMargin(this FrameworkElement view, Thickness thickness)
		{
			view.Margin = thickness;
		}

		internal static Thickness GetMargin(this FrameworkElement view)
		{
			return view.Margin;
		}

		internal static void SetPadding(this FrameworkElement view, Thickness thickness)
		{
			if (view is Control vControl)
				vControl.Padding = thickness;
		}

		internal static void SetAlignments(this FrameworkElement view, HorizontalAlignment horizontalAlignment, VerticalAlignment verticalAlignment)
		{
			view.HorizontalAlignment = horizontalAlignment;
			view.VerticalAlignment = verticalAlignment;
		}

#if PUBLIC_API
		public static void SetFont(this Control view, C1Font font)
#else
		internal static void SetFont(this Control view, C1Font font)
#endif
		{
			if (DoubleEx.IsFinite(font.FontSize))
				view.FontSize = font.FontSize;
			if (!string.IsNullOrWhiteSpace(font.FontFamily))
				view.FontFamily = new FontFamily(font.FontFamily);

			view.FontWeight = font.FontWeight;
			view.FontStyle = font.FontStyle;
		}

		internal static double GetRenderScaleX(this FrameworkElement elem)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
				return render.ScaleX;
			else
				return 0;
		}

		internal static double GetRenderScaleY(this FrameworkElement elem)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
				return render.ScaleY;
			else
				return 0;
		}

		internal static void SetRenderScaleX(this FrameworkElement elem, double scaleX)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
				render.ScaleX = scaleX;
		}

		internal static void SetRenderScaleY(this FrameworkElement elem, double scaleY)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
				render.ScaleY = scaleY;
		}

		internal static void SetRenderScale(this FrameworkElement elem, double uniformScale)
		{
			SetRenderScale(elem, uniformScale, uniformScale);
		}

		internal static void SetRenderScale(this FrameworkElement elem, double scaleX, double scaleY)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
			{
				render.ScaleX = scaleX;
				render.ScaleY = scaleY;
			}
		}

		internal static double GetRenderTranslateX(this FrameworkElement elem)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
				return render.TranslateX;
			else
				return 0;
		}

		internal static double GetRenderTranslateY(this FrameworkElement elem)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
				return render.TranslateY;
			else
				return 0;
		}

		internal static void SetRenderTranslateX(this FrameworkElement elem, double translateX)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
				render.TranslateX = translateX;
		}

		internal static void SetRenderTranslateY(this FrameworkElement elem, double translateY)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
				render.TranslateY = translateY;
		}

		internal static void SetRenderTranslate(this FrameworkElement elem, double translateX, double translateY)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
			{
				render.TranslateX = translateX;
				render.TranslateY = translateY;
			}
		}

		internal static double GetRenderRotation(this FrameworkElement elem)
		{
			var render = elem.RenderTransform as CompositeTransform;
			return render == null ? 0 : render.Rotation;
		}

		internal static void SetRenderRotation(this FrameworkElement elem, double angle)
		{
			var render = elem.RenderTransform as CompositeTransform;
			if (render != null)
				render.Rotation = angle;
		}

		internal static void InvalidateMeasure(this FrameworkElement view)
		{
			// Makes the Visual invalid with its Measure method and render it again 
			// when related Model property is changed.
			view.InvalidateMeasure();
		}

		internal static void InvalidateArrange(this FrameworkElement view)
		{
			view.InvalidateArrange();
		}

		internal static void UpdateLayout(this FrameworkElement view)
		{
			view.UpdateLayout();
		}

		internal static void InvalidateDrawing(this FrameworkElement view)
		{
			// XAML support this behavior automatically
		}

		internal static void Arrange(this FrameworkElement view, Rect rect)
		{
			view.Arrange(rect);
		}

		internal static Size GetIntrinsicContentSize(this FrameworkElement view, Size availableSize)
		{
			view.Measure(availableSize);
			return view.DesiredSize;
		}

		internal static IEnumerable<FrameworkElement> GetChildren(this FrameworkElement view, bool includeSelf = true, bool recursive = true)
		{
			if (view == null)
			{
				yield break;
			}

			if (includeSelf)
			{
				yield return view;
			}

			foreach (var child in view.Children())
			{
				yield return child;

				if (recursive)
				{
					foreach (var cc in child.GetChildren(false, true))
					{
						yield return cc;
					}
				}
			}
		}

		internal static IEnumerable<FrameworkElement> GetParents(this FrameworkElement elem, bool includeSelf = true)
		{
			if (elem == null)
			{
				yield break;
			}

			if (includeSelf)
				yield return elem;

			for (var current = elem.GetParent(); current != null; current = current.GetParent())
			{
				yield return current;
			}
		}

		internal static FrameworkElement GetParent(this FrameworkElement current)
		{
			return VisualTreeHelper.GetParent(current) as FrameworkElement;
		}

		internal static IEnumerable<FrameworkElement> Children(this FrameworkElement view)
		{
			if (view is Panel)
			{
				// enumerate on children of a Panel
				foreach (var child in (view as Panel).Children)
				{
					yield return child as FrameworkElement;
				}
			}
			else
			{
				// common control, just enumerate it children in visual tree
				for (int i = 0; i < VisualTreeHelper.GetChildrenCount(view); i++)
				{
					yield return VisualTreeHelper.GetChild(view, i) as FrameworkElement;
				}
			}
		}

		internal static void AddChild(this Panel view, FrameworkElement child)
		{
			view.Children.Add(child);
		}

		internal static void RemoveChild(this Panel view, FrameworkElement child)
		{
			view.Children.Remove(child);
		}

		internal static int GetChildIndex<T>(this Panel view, T child) where T : FrameworkElement
		{
			return view.Children.IndexOf(child);
		}

		internal static void ClearChildren(this Panel view)
		{
			view.Children.Clear();
		}

		internal static Point GetPosition(this FrameworkElement view)
		{
			return view.TransformToVisual(null).Transform(new Point(0, 0));
		}

		internal static FrameworkElement HitTest(this FrameworkElement view, Point point)
		{
			// view is a UIElement or the root window
			var elements = VisualTreeHelper.FindElementsInHostCoordinates(point, view).OfType<FrameworkElement>();
			return elements.FirstOrDefault();
		}

		public static async Task<byte[]> GetImage(this FrameworkElement view)
		{
			var renderTargetBitmap = new RenderTargetBitmap();
			await renderTargetBitmap.RenderAsync(view);
			var pixelsBuffer = await renderTargetBitmap.GetPixelsAsync();
			var pixels = pixelsBuffer.ToArray();

			var writeableBitmap = new WriteableBitmap(renderTargetBitmap.PixelWidth, renderTargetBitmap.PixelHeight);
			var pixelStream = writeableBitmap.PixelBuffer.AsStream();
			using (pixelStream)
			{
				await pixelStream.WriteAsync(pixels, 0, pixels.Length);
			}

			return await writeableBitmap.ToArray();
		}
	}
}
