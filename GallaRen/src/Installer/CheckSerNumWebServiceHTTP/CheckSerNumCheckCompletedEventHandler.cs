namespace Installer.CheckSerNumWebServiceHTTP
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.3056.0")]
	public delegate void CheckSerNumCheckCompletedEventHandler(object sender, CheckSerNumCheckCompletedEventArgs e);
}
