using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace C1.Silverlight.Tile
{
	/// <summary>
	/// A tile that shows Content on the front and BackContent or the previous content behind it. A
	/// storyboard picked at random from the template resources swaps them.
	/// </summary>
	[TemplatePart(Name = ContentPresenterName, Type = typeof (ContentPresenter))]
	[TemplatePart(Name = ContentChangeAnimationName, Type = typeof (Storyboard))]
	[TemplatePart(Name = ContentRootElementName, Type = typeof (FrameworkElement))]
	[TemplatePart(Name = RootElementName, Type = typeof(FrameworkElement))]
	[TemplatePart(Name = BackContentPresenterName, Type = typeof(ContentPresenter))]
	public class C1Tile : C1TileBase
	{
		internal const string RootElementName = "LayoutRoot";
		internal const string ContentChangeAnimationName = "ContentChangeAnimation";
		internal const string ContentPresenterName = "ContentPresenter";
		internal const string ContentRootElementName = "contentGrid";
		internal const string BackContentPresenterName = "BackContentPresenter";

		/// <summary>
		/// The root element of the template, whose resources hold the content change animations.
		/// </summary>
		[CLSCompliant(false)]
		protected internal FrameworkElement _root;
		private ContentPresenter _contentPresenter;
		private FrameworkElement _contentRoot;
		private ContentPresenter _backContentPresenter;
		/// <summary>
		/// This is non-null only once ContentSource has been set; UpdateTile then cycles through
		/// the source instead of swapping sides.
		/// </summary>
		private IEnumerator _contentEnumerator;
		private IEnumerable _contentSource;
		/// <summary>
		/// Holds the item one step ahead of Content, so the item can be loaded before it is shown.
		/// </summary>
		private object _preparedNextObject;
		private static Random _rand = new Random();

		#region dependency properties (BackContent)

		/// <summary>
		/// Gets or sets a static content to be displayed on the opposite side of tile 
		/// (for use in <see cref="C1FlipTile"/>, <see cref="C1SlideTile"/> 
		/// and regular <c>Tile</c> with <c>BackContentTemplate</c> set).
		/// </summary>
		public object BackContent
		{
			get { return GetValue(BackContentProperty); }
			set { SetValue(BackContentProperty, value); }
		}

		/// <summary>
		/// Identifies the <see cref="BackContent"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BackContentProperty =
			DependencyProperty.Register
				(
					"BackContent",
					typeof (object),
					typeof (C1Tile),
					new PropertyMetadata
						(
						null,
						OnBackContentChanged
						)
				);

		private static void OnBackContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1Tile)d).OnBackContentChanged(e.OldValue, e.NewValue);
		}
		#endregion

		private void OnBackContentChanged(object oldValue, object newValue)
		{
			if (_backContentPresenter != null)
			{
				UpdateContentPresenter(_backContentPresenter, newValue);
			}
		}

		#region dependency properties (BackContentTemplate)
		/// <summary>
		/// Gets or sets the template of static content to be displayed on the opposite side of tile 
		/// (for use in <see cref="C1FlipTile"/>, <see cref="C1SlideTile"/> 
		/// and regular <c>Tile</c>).
		/// </summary>
		public DataTemplate BackContentTemplate
		{
			get { return (DataTemplate)GetValue(BackContentTemplateProperty); }
			set { SetValue(BackContentTemplateProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="BackContentTemplate"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty BackContentTemplateProperty =
			DependencyProperty.Register
				(
					"BackContentTemplate",
					typeof (DataTemplate),
					typeof (C1Tile),
// ReSharper disable RedundantCast
					new PropertyMetadata((PropertyChangedCallback)null)
// ReSharper restore RedundantCast
	  );

		#endregion

		#region dependency properties (ContentSource)
		/// <summary>
		/// Gets or sets the left to right collection of items that will be displayed on the tile.
		/// </summary>
		public IEnumerable ContentSource
		{
			get { return (IEnumerable)GetValue(ContentSourceProperty); }
			set { SetValue(ContentSourceProperty, value); }
		}


		/// <summary>
		/// Identifies the <see cref="ContentSource"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty ContentSourceProperty =
			DependencyProperty.Register
				(
					"ContentSource",
					typeof (IEnumerable),
					typeof (C1Tile),
					new PropertyMetadata(null, OnContentSourceChanged)
				);

		private static void OnContentSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			((C1Tile)d).OnContentSourceChanged(e.OldValue, e.NewValue);
		}

		/// <summary>
		/// Setting ContentSource to null keeps the old enumerator, and the tile keeps cycling the
		/// previous source.
		/// </summary>
		private void OnContentSourceChanged(object oldValue, object newValue)
		{
			if (newValue != null)
			{
				_contentSource = (IEnumerable)newValue;
				_contentEnumerator = _contentSource.GetEnumerator();
				if (_contentEnumerator != null)
				{
					PrepareContentFromContentSource();
				}
			}
		}

		/// <summary>
		/// Wraps to the start at the end of the source. An empty source yields null and clears the
		/// prepared item.
		/// </summary>
		private object GetNextItem()
		{
			if (!MoveNextItem())
			{
				_contentEnumerator.Reset();
				if (!_contentEnumerator.MoveNext())
				{
					_preparedNextObject = null;
					return null;
				}
			}
			var item = _contentEnumerator.Current;

			LoadItem(item);
		    return item;
		}

		private bool MoveNextItem()
		{
			try
			{
				return _contentEnumerator.MoveNext();
			}
			catch (InvalidOperationException)
			{
				// The source was modified; enumerate it again from its start.
				_contentEnumerator = _contentSource.GetEnumerator();
				return _contentEnumerator.MoveNext();
			}
		}

		private static void LoadItem(object item)
		{
			var cnt = item as ILoadable;
			if (cnt != null)
			{
				if (!cnt.IsLoaded)
				{
					cnt.Load();
				}
			}
		}

		/// <summary>
		/// On the first call both the shown item and the next one are fetched. For a source [a,b,c]
		/// that gives Content=a, prepared=b, and the following update gives b, then c.
		/// </summary>
		void PrepareContentFromContentSource()
		{
			if (_preparedNextObject == null)
			{
				_preparedNextObject = GetNextItem();
			}
			Content = _preparedNextObject;
			_preparedNextObject = GetNextItem();
		}
		#endregion

		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="C1Tile"/> class.
		/// </summary>
		public C1Tile()
		{
			DefaultStyleKey = typeof (C1Tile);
			SizeChanged += C1Tile_SizeChanged;
		}

		#endregion

		/// <summary>
		/// Clips to the tile's size so sliding content doesn't draw outside it.
		/// </summary>
		protected virtual void C1Tile_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			(_contentRoot ?? this).Clip = new RectangleGeometry { Rect = new Rect(new Point(), e.NewSize) };
		}

		[CLSCompliant(false)]
		protected List<Storyboard> _contentChangeAnimations = new List<Storyboard>();

		/// <summary>
		/// Every root resource whose key starts with "ContentChangeAnimation" becomes a candidate
		/// animation. Keys are cast to string, so a non-string key throws here.
		/// </summary>
		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_root = GetTemplateChild(RootElementName) as FrameworkElement;
			if (_root != null)
			{
				foreach (var key in _root.Resources.Keys)
				{
					if (((string)key).StartsWith(ContentChangeAnimationName))
					{
						var storyboard = _root.Resources[key] as Storyboard;
						if (storyboard != null)
						{
							_contentChangeAnimations.Add(storyboard);
						}
					}
				}
			}

			_contentPresenter = GetTemplateChild(ContentPresenterName) as ContentPresenter;
			_backContentPresenter = GetTemplateChild(BackContentPresenterName) as ContentPresenter;
			_contentRoot = GetTemplateChild(ContentRootElementName) as FrameworkElement;
			
			// Fix for TFS #59062
			OnBackContentChanged(null, BackContent);							// This call is needed if BackContent changed but the Template wasn't applied
			OnContentChanged(null, Content) ;                                   // This call is needed if C1Tile.Content is prepared by XAML with no ContentSource
																					// before applying Template, so we change appearance to that content

		}

		/// <summary>
		/// Hidden tiles, and ILoadable content whose Load returns false, are skipped.
		/// </summary>
		public override void UpdateTile()
		{
			if (Visibility != Visibility.Visible)
			{
				return;
			}
			if (Content != null && Content is ILoadable)
			{
				if (!((ILoadable)Content).Load())
				{
					return;
				}
			}
			if (_contentEnumerator != null)
			{
				PrepareContentFromContentSource();
			}
			else if (BackContent == null)
			{
				// Re-applies the same content so the change animation still runs. Only non-element
				// content is used, because an element can have just one visual parent.
				if (IsEnabled && !(Content is DependencyObject))
				{
					// change the appearance if Content is the same (firing the PropertyChanged event guarantees this change x
					OnContentChanged(Content, Content);
				}
			}
			else
			{
				// swap frontside & backside for TFS #58653
				if (_contentPresenter.Content != null && _contentPresenter.Content.Equals(Content))
				{
					// The front presenter shows Content, so show BackContent next; otherwise flip
					// back to Content.
					OnContentChanged(Content, BackContent);
				}
				else
				{
					OnContentChanged(BackContent, Content);
				}
			}
		}

		/// <summary>
		/// Invokes the animation to change tile's content.
		/// </summary>
		public virtual void AnimateTileContent()
		{
		    // Frozen tiles never animate, even when called directly.
		    if (IsFrozen)
                return;
			if (_root != null)
			{
				if (_contentChangeAnimations != null)
				{
					if (_contentChangeAnimations.Count > 0)
					{
						// With no template animations nothing plays; the content still changes.
						var i = _rand.Next(_contentChangeAnimations.Count);
						var storyboard = _contentChangeAnimations[i];
						if (storyboard != null)
						{
							// Jumps a running storyboard to its end first, so a quick second
							// change restarts cleanly from the final state.
							if (storyboard.GetCurrentState() == ClockState.Active)
							{
								storyboard.SkipToFill();
							}
							storyboard.Begin();
						}
					}
				}
			}
		}

		/// <summary>
		/// Occurs whenever the content of the tile has changed.
		/// </summary>
		/// <param name="oldContent">The old content.</param>
		/// <param name="newContent">The new content.</param>
		protected override void OnContentChanged(object oldContent, object newContent)
		{
			base.OnContentChanged(oldContent, newContent);
			// Content can be the command parameter's context, so the enabled state is
			// re-evaluated.
			UpdateCanExecuteState();

			if (_contentPresenter != null)
			{
				UpdateContentPresenter(_contentPresenter, newContent);
				// only animate when changing content
				if (oldContent != null)
				{
					if (_backContentPresenter != null)
					{
						// The old content moves to the back presenter with the front's current
						// template, so the animation moves from old to new.
						UpdateContentPresenter(_backContentPresenter, oldContent);
						if (ContentTemplateSelector != null)
						{
							_backContentPresenter.ContentTemplate = _contentPresenter.ContentTemplate;
							_contentPresenter.ContentTemplate = ContentTemplateSelector.SelectTemplate(newContent, this);
						}
						else if (BackContentTemplate != null)
						{
							_backContentPresenter.ContentTemplate = _contentPresenter.ContentTemplate;
							// With no selector, the front alternates between ContentTemplate and
							// BackContentTemplate on every change.
							_contentPresenter.ContentTemplate = _contentPresenter.ContentTemplate == BackContentTemplate
																? ContentTemplate
																: BackContentTemplate;
						}
						// The new content is laid out now so the animation doesn't start on an
						// empty presenter.
						_contentPresenter.UpdateLayout();
					}
					else
					{
						if (ContentTemplateSelector != null)
						{
							_contentPresenter.ContentTemplate = ContentTemplateSelector.SelectTemplate(newContent, this);
						}
						else if (BackContentTemplate != null)
						{
							_contentPresenter.ContentTemplate = _contentPresenter.ContentTemplate == BackContentTemplate
																? ContentTemplate
																: BackContentTemplate;
						}
					}
					AnimateTileContent();
				}
				else
				{
					DataTemplate template = null;
					if (ContentTemplateSelector != null)
					{
						template = ContentTemplateSelector.SelectTemplate(newContent, this);
					}
					_contentPresenter.ContentTemplate = template ?? ContentTemplate;
				}
			}
		}

		/// <summary>
		/// An element can only have one parent, so it is detached from any ContentPresenter that
		/// holds it before it is reassigned.
		/// </summary>
		private static void UpdateContentPresenter(ContentPresenter presenter, object newContent)
		{
			LoadItem(newContent);
			// I'm unsure about this code. I found it in C1DataGrid code (suggested by MS)
			// when they load a cell as a holder for a few columns
			if (newContent is DependencyObject)
			{
			    var parent = VisualTreeHelper.GetParent((DependencyObject) newContent) as ContentPresenter;
				if (parent != null)
				{
					parent.Content = null;
				}
			}
			presenter.Content = newContent;
		}

		/// <summary>
		/// Occurs whenever the content template of the tile has changed.
		/// </summary>
		/// <param name="oldContentTemplate">The old content template.</param>
		/// <param name="newContentTemplate">The new content template.</param>
		protected override void OnContentTemplateChanged(DataTemplate oldContentTemplate, DataTemplate newContentTemplate)
		{
			base.OnContentTemplateChanged(oldContentTemplate, newContentTemplate);
			if (_contentPresenter != null)
			{
				_contentPresenter.ContentTemplate = ContentTemplate;
			}
		}

		/// <summary>
		/// A template is applied only when one is found, so clearing the selector with no
		/// BackContentTemplate keeps the current template.
		/// </summary>
		protected override void OnContentTemplateSelectorChanged(C1DataTemplateSelector oldContentTemplateSelector, C1DataTemplateSelector newContentTemplateSelector)
		{
			base.OnContentTemplateSelectorChanged(oldContentTemplateSelector, newContentTemplateSelector);

			DataTemplate template = null;
			if (ContentTemplateSelector != null)
			{
				template = ContentTemplateSelector.SelectTemplate(Content, this);
			}
			else if (BackContentTemplate != null)
			{
				template = _contentPresenter != null && _contentPresenter.ContentTemplate == BackContentTemplate
						   ? ContentTemplate
						   : BackContentTemplate;
			}
			if (template != null && _contentPresenter != null)
			{
				_contentPresenter.ContentTemplate = template;
			}
		}
	}
}
