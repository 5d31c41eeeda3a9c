using System;
using System.ComponentModel;
using LorroMex.SerNum;

namespace Installer.CheckSerNumWebServiceHTTP
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
	[System.Diagnostics.DebuggerStepThrough]
	[DesignerCategory("code")]
	public partial class CheckSerNumUninstallCompletedEventArgs : AsyncCompletedEventArgs
	{
		private readonly object[] results;

		internal CheckSerNumUninstallCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState)
			: base(exception, cancelled, userState)
		{
			this.results = results;
		}

		public ReturnValueStruct Result
		{
			get
			{
				this.RaiseExceptionIfNecessary();
				return (ReturnValueStruct)this.results[0];
			}
		}
	}
}
