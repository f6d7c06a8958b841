namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Declares methods to set properties of <see cref="AutoCompleteBase{T}"/>.
	/// </summary>
	public abstract class AutoCompleteBaseBuilder<T, TControl, TBuilder> : ComboBoxBaseBuilder<T, TControl, TBuilder>
		where TControl : AutoCompleteBase<T>
		where TBuilder : AutoCompleteBaseBuilder<T, TControl, TBuilder>
	{
		/// <summary>
		/// Create a <see cref="AutoCompleteBaseBuilder{T}" /> instance.
		/// </summary>
		/// <param name="component"><see cref="AutoCompleteBase{T}" /> object that current object manages.</param>
		/// <returns>A <see cref="AutoCompleteBaseBuilder{T}" /> object.</returns>
		protected AutoCompleteBaseBuilder(TControl component) : base(component)
		{
		}

		/// <summary>
		/// Sets the <see cref="MinLength"/> property.
		/// </summary>
		/// <param name="value">Minimum number of characters necessary to trigger the drop-down list.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder MinLength(int value)
		{
			// The value is stored without a range check, so zero or negative numbers are passed
			// through unchanged.
			Object.MinLength = value; 
			// The "as TBuilder" cast relies on the constraint that TBuilder derives from this
			// class. For a correctly declared subclass it returns the same instance, typed as the
			// subclass, so the chain keeps access to subclass members.
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="MaxItems"/> property.
		/// </summary>
		/// <param name="value">Maximum number of items to show in the drop-down list.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder MaxItems(int value)
		{
			// The value is stored without clamping, so a zero or negative value is passed through
			// as given.
			Object.MaxItems = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="Delay"/> property.
		/// </summary>
		/// <param name="value">Time delay in between keystrokes before responding to input.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder Delay(int value)
		{
			// The delay is stored as an int with no unit conversion or range check.
			Object.Delay = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="CssMatch"/> property.
		/// </summary>
		/// <param name="value">Additional CSS class to apply to items that match the user input (case insensitive).</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder CssMatch(string value)
		{
			Object.CssMatch = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="ItemsSourceFunction"/> property.
		/// </summary>
		/// <param name="value">A client script function that returns the items source.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder ItemsSourceFunction(string value)
		{
			// ItemsSourceFunction and ItemsSourceAction are separate properties, and neither
			// setter clears the other.
			Object.ItemsSourceFunction = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="ItemsSourceAction"/> property.
		/// </summary>
		/// <param name="value">A URL to retrieve the item source.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder ItemsSourceAction(string value)
		{
			// The URL string is stored as given, not resolved or validated.
			Object.ItemsSourceAction = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="SearchMemberPath"/> property.
		/// </summary>
		/// <param name="value">Gets or sets a path to a property on the source values that is used to get the text of the suggestions.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder SearchMemberPath(string value)
		{
			Object.SearchMemberPath = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="Name"/> property.
		/// </summary>
		/// <param name="value">
		/// Gets or sets the control name. The control will use this name to abstract its change state from the corresponding model field. If this property is not set, the control will use the session dictionary.
		/// </param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public TBuilder Name(string value)
		{
			// Name is not virtual, unlike most setters here, so a subclass cannot override it.
			Object.Name = value; 
			return this as TBuilder;
		}

	    /// <summary>
	    /// Sets the <see cref="BeginsWithSearch"/> property.
	    /// </summary>
	    /// <param name="value">
	    /// Determines whether to search from the beginning of each item, or a 'contains' search.
	    /// </param>
	    /// <returns>The current <see cref="TBuilder"/> object.</returns>
	    public TBuilder BeginsWithSearch(bool value)
	    {
	        Object.BeginsWithSearch = value;
	        return this as TBuilder;
	    }
    }
}
