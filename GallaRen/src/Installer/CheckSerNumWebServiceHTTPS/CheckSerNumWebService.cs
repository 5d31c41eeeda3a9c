using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;
using LorroMex.SerNum;

namespace Installer.CheckSerNumWebServiceHTTPS
{
	/// <summary>
	/// Proxy des Seriennummern-Webservice; die Adresse steht in der Einstellung
	/// Installer_CheckSerNumWebServiceHTTPS_CheckSerNumWebService der Programmkonfiguration.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
	[DebuggerStepThrough]
	[DesignerCategory("code")]
	[WebServiceBinding(Name = "CheckSerNumWebServiceSoap", Namespace = "http://tempuri.org/")]
	public partial class CheckSerNumWebService : SoapHttpClientProtocol
	{
		private SendOrPostCallback CheckSerNumCheckOperationCompleted;
		private SendOrPostCallback CheckSerNumUninstallOperationCompleted;

		public CheckSerNumWebService()
		{
			this.Url = global::Installer.Properties.Settings.Default.Installer_CheckSerNumWebServiceHTTPS_CheckSerNumWebService;
		}

		public event CheckSerNumCheckCompletedEventHandler CheckSerNumCheckCompleted;
		public event CheckSerNumUninstallCompletedEventHandler CheckSerNumUninstallCompleted;

		[SoapDocumentMethod("http://tempuri.org/CheckSerNumCheck", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public ReturnValueStruct CheckSerNumCheck(string serNum, string computerId)
		{
			object[] results = this.Invoke("CheckSerNumCheck", new object[] { serNum, computerId });
			return (ReturnValueStruct)results[0];
		}

		public void CheckSerNumCheckAsync(string serNum, string computerId)
		{
			this.CheckSerNumCheckAsync(serNum, computerId, null);
		}

		public void CheckSerNumCheckAsync(string serNum, string computerId, object userState)
		{
			if (this.CheckSerNumCheckOperationCompleted == null)
			{
				this.CheckSerNumCheckOperationCompleted = new SendOrPostCallback(this.OnCheckSerNumCheckOperationCompleted);
			}
			this.InvokeAsync("CheckSerNumCheck", new object[] { serNum, computerId }, this.CheckSerNumCheckOperationCompleted, userState);
		}

		private void OnCheckSerNumCheckOperationCompleted(object arg)
		{
			if (this.CheckSerNumCheckCompleted != null)
			{
				InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
				this.CheckSerNumCheckCompleted(this, new CheckSerNumCheckCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}

		[SoapDocumentMethod("http://tempuri.org/CheckSerNumUninstall", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public ReturnValueStruct CheckSerNumUninstall(string serNum, string computerId)
		{
			object[] results = this.Invoke("CheckSerNumUninstall", new object[] { serNum, computerId });
			return (ReturnValueStruct)results[0];
		}

		public void CheckSerNumUninstallAsync(string serNum, string computerId)
		{
			this.CheckSerNumUninstallAsync(serNum, computerId, null);
		}

		public void CheckSerNumUninstallAsync(string serNum, string computerId, object userState)
		{
			if (this.CheckSerNumUninstallOperationCompleted == null)
			{
				this.CheckSerNumUninstallOperationCompleted = new SendOrPostCallback(this.OnCheckSerNumUninstallOperationCompleted);
			}
			this.InvokeAsync("CheckSerNumUninstall", new object[] { serNum, computerId }, this.CheckSerNumUninstallOperationCompleted, userState);
		}

		private void OnCheckSerNumUninstallOperationCompleted(object arg)
		{
			if (this.CheckSerNumUninstallCompleted != null)
			{
				InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
				this.CheckSerNumUninstallCompleted(this, new CheckSerNumUninstallCompletedEventArgs(invokeArgs.Results, invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
			}
		}
	}
}
