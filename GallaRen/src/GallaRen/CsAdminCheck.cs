/*
 * Checks whether the current Windows user is in the built-in Administrators role; if the check
 * throws, the error is logged and false is returned.
 */
using System;
using System.Security.Principal;

using LorroMex.Helper;
namespace GallaRen
{
	//------------------------------------------------------------------CsAdminCheck
	public class CsAdminCheck
	{	
		//------------------------------------------------------------------HasAdminRights
		public static bool HasAdminRights()
		{
            bool ret = false;
            try
            {
                ret = new WindowsPrincipal(WindowsIdentity.GetCurrent()).IsInRole(WindowsBuiltInRole.Administrator);
            }
            catch (Exception e)
            {
                FmExceptionHandling.LogException(e, "Kann Adminrechte nicht prüfen");
            }
            return ret;
		}

	}

}
