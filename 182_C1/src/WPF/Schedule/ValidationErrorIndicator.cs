namespace C1.WPF.Schedule
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Media;

	/// <summary>
	/// Indicates whether there are any validation errors in the element of the visual tree
	/// data bound to the ValidationErrorIndicator.SourceElement.
	/// </summary>
	public class ValidationErrorIndicator : FrameworkElement
	{
		#region ** fields

		/// <summary>
		/// SourceElement dependency property definition.
		/// </summary>
		public static readonly DependencyProperty SourceElementProperty
								= DependencyProperty.Register("SourceElement", 
								typeof(UIElement), 
								typeof(ValidationErrorIndicator), 
								new PropertyMetadata((UIElement) null, OnSourceElementChanged));

		/// <summary>
		/// HasErrors can only be written through this key. Its change callback keeps HasNoErrors
		/// equal to its negation.
		/// </summary>
		private static readonly DependencyPropertyKey HasErrorsPropertyKey 
								= DependencyProperty.RegisterReadOnly("HasErrors",
								typeof(bool),
								typeof(ValidationErrorIndicator), 
								new PropertyMetadata(false, OnHasErrorsChanged));
		/// <summary>
		/// HasErrors dependency property definition.
		/// </summary>
		public static readonly DependencyProperty HasErrorsProperty = HasErrorsPropertyKey.DependencyProperty;

		private static readonly DependencyPropertyKey HasNoErrorsPropertyKey 
								= DependencyProperty.RegisterReadOnly("HasNoErrors", 
								typeof(bool), 
								typeof(ValidationErrorIndicator),  
								new PropertyMetadata(true)); 
		/// <summary>
		/// HasNoErrors dependency property definition.
		/// </summary>
		public static readonly DependencyProperty HasNoErrorsProperty = HasNoErrorsPropertyKey.DependencyProperty;

		/// <summary>
		/// Each key maps to itself, so the dictionary acts as a set. The indexer assignment makes a
		/// repeated error count once instead of throwing.
		/// </summary>
		private readonly ErrorsDictionary _elementsWithErrors = new ErrorsDictionary(); 

		#endregion

		#region ** static ctor
		static ValidationErrorIndicator()
		{
			VisibilityProperty.OverrideMetadata(typeof(ValidationErrorIndicator),
				new FrameworkPropertyMetadata(Visibility.Collapsed));
		}
		#endregion

		#region ** public members 
		/// <summary>
		/// Gets or sets the element of visual tree to/which you want to bind and gather validation information. 
		/// </summary>
		/// <remarks>
		/// This element can be of any type and can be part of the visual tree defined in Xaml or constructed by code and added to the visual tree
		/// after the instance of this validation indicator object was created. Changing SourceElement property will reset the binding so you can
		/// change the source of the data binding on the fly. 
		/// </remarks>
		public UIElement SourceElement
		{
			get { return (UIElement)GetValue(SourceElementProperty); }
			set { SetValue(SourceElementProperty, value); }
		}

		/// <summary>
		/// Gets indication that SourceElement refrences some validation errors.
		/// </summary>
		/// <remarks>
		/// The value of HasErrors and HasNoErrors is combined for the whole element of the visual tree data bound to this SourceElement
		/// and there is no way for distinguishing by which child element these errors were referenced. 
		/// </remarks>
		public bool HasErrors
		{
			get { return (bool) GetValue(HasErrorsProperty); }
		}

		/// <summary>
		/// Gets indication that SourceElement do not references any validation errors.
		/// </summary>
		/// <remarks>
		/// The value of HasErrors and HasNoErrors is combined for the whole element of the visual tree data bound to this SourceElement
		/// and there is no way for distinguishing by which child element these errors were referenced. 
		/// </remarks>
		public bool HasNoErrors
		{
			get { return (bool) GetValue(HasNoErrorsProperty); }
		}

		#endregion

		#region ** overrides

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			ProcessSourceChanged(SourceElement, null);
		}

		#endregion

		#region ** private implementations

		private static void OnSourceElementChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var vei = (ValidationErrorIndicator) d;
			vei.ProcessSourceChanged((UIElement) e.NewValue, (UIElement) e.OldValue);
		}
		private static void OnHasErrorsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var vei = (ValidationErrorIndicator)d;
			vei.SetValue(HasNoErrorsPropertyKey, !((bool) e.NewValue));
		}

		/// <summary>
		/// Does nothing until initialized. OnInitialized replays the change with a null old source.
		/// HasErrors is written only when the aggregate value flips.
		/// </summary>
		private void ProcessSourceChanged(UIElement newSource, UIElement oldSource)
		{
			if (!IsInitialized || newSource == oldSource)
				return;

			var oldContainsErrors = CalculateHasErrors();
			
			DetachFromSource(oldSource);
			AttachToSource(newSource);

			var newContainsErrors = CalculateHasErrors();
			if (oldContainsErrors != newContainsErrors)
				SetValue(HasErrorsPropertyKey, newContainsErrors);
		}

		private void AttachToSource(UIElement source)
		{
			if (!IsInitialized || source == null)
				return;
			// Errors that already exist are collected before subscribing. Passing true still
			// delivers errors that inner elements marked handled. Validation.Error is raised only
			// for bindings with NotifyOnValidationError set.
			CollectErrors(source);
			source.AddHandler(Validation.ErrorEvent, new EventHandler<ValidationErrorEventArgs>(Error_EH), true);
		}

		private void DetachFromSource(UIElement source)
		{
			if (!IsInitialized || source == null)
				return;

			// Clearing everything is correct because the set only holds errors from the single
			// current source.
			_elementsWithErrors.Clear();
			// RemoveHandler matches on the delegate's target and method, so this new delegate
			// removes the one added in AttachToSource.
			source.RemoveHandler(Validation.ErrorEvent, new EventHandler<ValidationErrorEventArgs>(Error_EH));
		}

		private void Error_EH(object sender, ValidationErrorEventArgs e)
		{
			var containsErrorsOld = CalculateHasErrors();
			if (e.Action == ValidationErrorEventAction.Added)
			{
				_elementsWithErrors[e.Error] = e.Error;
				// Writes true only on the transition from empty to non-empty.
				if (!containsErrorsOld)
					SetValue(HasErrorsPropertyKey, true);
			}
			else
			{
				_elementsWithErrors.Remove(e.Error);
				// Writes false only when this removal emptied the set.
				if (containsErrorsOld != CalculateHasErrors())
					SetValue(HasErrorsPropertyKey, false);
			}
		}

		/// <summary>
		/// Depth-first walk over the visual children that exist now. Errors raised later arrive
		/// through the routed event instead.
		/// </summary>
		private void CollectErrors(DependencyObject root)
		{
			if (root == null)
				return;

			if (Validation.GetHasError(root))
			{
				var errors = Validation.GetErrors(root);
				if (errors != null)
				{
					foreach (var error in errors)
						_elementsWithErrors[error] = error;
				}
			}

			var chCount = VisualTreeHelper.GetChildrenCount(root);
			for (var i = 0; i < chCount; i++)
				CollectErrors(VisualTreeHelper.GetChild(root, i));
		}

		private bool CalculateHasErrors()
		{
			return _elementsWithErrors.Count > 0;
		}

		class ErrorsDictionary : Dictionary<ValidationError, ValidationError>
		{
		}

		#endregion
	}
}
