using System.Configuration;

namespace Installer.Properties
{
	/// <summary>
	/// Adressen des Seriennummern-Webservice. Die Werte kommen aus dem Abschnitt
	/// applicationSettings/Installer.Properties.Settings der Programmkonfiguration (*.exe.config);
	/// fehlt er, gelten die Vorgaben unten: beide zeigen auf den Stellvertreter-Dienst auf diesem Rechner
	/// (stubs/SerNumService), der nur HTTP spricht.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.10.0.0")]
	public sealed partial class Settings : ApplicationSettingsBase
	{
		private static Settings defaultInstance = ((Settings)(ApplicationSettingsBase.Synchronized(new Settings())));

		public static Settings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.WebServiceUrl)]
		[DefaultSettingValue("http://127.0.0.1:8731/CheckSerNumWebService.asmx")]
		public string Installer_CheckSerNumWebServiceHTTP_CheckSerNumWebService
		{
			get
			{
				return ((string)(this["Installer_CheckSerNumWebServiceHTTP_CheckSerNumWebService"]));
			}
		}

		[ApplicationScopedSetting]
		[SpecialSetting(SpecialSetting.WebServiceUrl)]
		[DefaultSettingValue("http://127.0.0.1:8731/CheckSerNumWebService.asmx")]
		public string Installer_CheckSerNumWebServiceHTTPS_CheckSerNumWebService
		{
			get
			{
				return ((string)(this["Installer_CheckSerNumWebServiceHTTPS_CheckSerNumWebService"]));
			}
		}
	}
}
