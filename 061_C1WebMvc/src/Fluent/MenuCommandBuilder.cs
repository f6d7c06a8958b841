using System;
using C1.Web.Mvc.Grid;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="MenuCommand"/> type.
	/// </summary>
	public class MenuCommandBuilder : BaseBuilder<MenuCommand, MenuCommandBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public MenuCommandBuilder(MenuCommand obj) : base(obj)
		{
		}

		/// <summary>
		/// Sets the <see cref="MenuCommand.ExecuteCommand"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public MenuCommandBuilder ExecuteCommand(string value)
		{
			// Both commands are stored as strings and not checked here.
			Object.ExecuteCommand = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="MenuCommand.CanExecuteCommand"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public MenuCommandBuilder CanExecuteCommand(string value)
		{
			// Set independently of ExecuteCommand; neither requires the other.
			Object.CanExecuteCommand = value;
			return this;
		}
	}
}
