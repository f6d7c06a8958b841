using System.CodeDom.Compiler;
using System.Configuration;

[GeneratedCode("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
internal sealed class AppSettings : ApplicationSettingsBase
{
	public string Setting
	{
		get
		{
			return (string)this["setting"];
		}
	}

	public static AppSettings Instance
	{
		get
		{
			return AppSettings.defaultInstance;
		}
	}

	private static AppSettings defaultInstance = (AppSettings)SettingsBase.Synchronized(new AppSettings());
}
