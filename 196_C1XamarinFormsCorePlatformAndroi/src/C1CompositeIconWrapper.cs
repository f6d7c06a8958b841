/*
 * Mirrors a Forms composite icon onto a native composite icon. The Forms child list is converted
 * to native icons and rebuilt whenever that collection changes, while Color and Padding are copied
 * at construction and again on PropertyChanged. Dispose removes both handlers.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using C1.Android.Core;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
	public class C1CompositeIconWrapper : global::C1.Android.Core.C1CompositeIcon, IDisposable
	{

		internal C1CompositeIcon Icon { get; private set; }

		internal C1CompositeIconWrapper(C1CompositeIcon icon) : base(global::Android.App.Application.Context)
		{
			Initialize(icon);
		}

		private void Initialize(C1CompositeIcon icon)
		{
			Icon = icon;

			Icon.Icons.CollectionChanged += OnIconsCollectionChanged;
			UpdateNativeIcons();

			this.SetForeground(((C1Icon)Icon).Color.ToNative());
			Padding = ((C1Icon)Icon).Padding.ToNative();

			((global::Xamarin.Forms.BindableObject)Icon).PropertyChanged += OnXIconPropertyChanged;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			Icon.Icons.CollectionChanged -= OnIconsCollectionChanged;
			((global::Xamarin.Forms.BindableObject)Icon).PropertyChanged -= OnXIconPropertyChanged;
		}

		private void OnXIconPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "Color")
			{
				this.SetForeground(((C1Icon)Icon).Color.ToNative());
			}
			else if (e.PropertyName == "Padding")
			{
				Padding = ((C1Icon)Icon).Padding.ToNative();
			}
		}

		private void OnIconsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UpdateNativeIcons();
		}

		/// <summary>
		/// Rebuilds from scratch on any kind of change, whether add, remove, move or reset. Each
		/// existing native child that is IDisposable is disposed, the list is emptied, and then
		/// every Forms child is converted by XIconTemplate.ToNative. Example: adding a third icon
		/// to a list of two disposes two wrappers and creates three new ones.
		/// </summary>
		private void UpdateNativeIcons()
		{
			//Clear current native icons

			foreach (var nativeIcon in Icons)
			{
				(nativeIcon as IDisposable)?.Dispose();
			}

			Icons.Clear();

			//Add new native icons
			foreach (var xIcon in Icon.Icons)
			{
				Icons.Add(xIcon.ToNative());
			}
		}
	}
}
