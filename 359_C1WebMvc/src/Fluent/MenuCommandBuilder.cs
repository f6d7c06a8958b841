namespace C1.Web.Mvc.Fluent
{
  /// <summary>
  /// Provides a builder class for MenuCommand.
  /// </summary>
  public class MenuCommandBuilder
		: BaseBuilder<MenuCommand,MenuCommandBuilder>
  	
  {
		/// <summary>
		/// Initializes an instance of the MenuCommandBuilder class.
		/// </summary>
    /// <param name="obj">Underlying MenuCommand object.</param>
    public MenuCommandBuilder(MenuCommand obj) : base(obj)
    {
    }
    /// <summary>
    /// Sets <see cref = "MenuCommand.ExecuteCommand"/> and returns self instance.
    /// </summary>
    public MenuCommandBuilder ExecuteCommand(string value)
    {
      // Both commands are strings naming client code; CanExecuteCommand is stored separately from
      // ExecuteCommand.
      Object.ExecuteCommand = value;
      return this;
    }
    /// <summary>
    /// Sets <see cref = "MenuCommand.CanExecuteCommand"/> and returns self instance.
    /// </summary>
    public MenuCommandBuilder CanExecuteCommand(string value)
    {
      Object.CanExecuteCommand = value;
      return this;
    }
  }
}
