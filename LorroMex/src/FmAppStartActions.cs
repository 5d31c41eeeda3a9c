/*
 * At application start, registers a mobile-apps hint action and runs each registered action for
 * the AppStart context against the action log for the current user, doing nothing in client-server
 * mode; exceptions are logged, not rethrown.
 */
using System;
using GallaRen;
using GallaRen.Data;
using LorroMex.Helper;

namespace LorroMex
{
  class FmAppStartActions
  {
    public static void Run()
    {
      try
      {
        if (FmClientServerMode.IsActive)
        {
          return;
        }
        FmActionManager action_manager = new FmActionManager();

        //Add your actions here!
        
        //Mobile Apps
        action_manager.Add(new ActionMobileAppsHint(2014102));

        //Run all actions...
        action_manager.RunActions(FmActionContext.AppStart, CsApplicationData.Data.ActionLog, FmUserAction.FmSysAction, CsUser.CurrentUserId);       
      }
      catch (Exception ex)
      {
        FmExceptionHandling.LogException(ex, "Kann den ActionManager nicht konfigurieren und ausführen!");
      }
      
    }
  }

  class ActionMobileAppsHint : ActionShowAdvertise
  {
    public ActionMobileAppsHint(int id)
      : base( id, FmActionType.FmHotBulb, FmActionPromptIcon.FmBlueHint)
    {
    }
    public override void Run()
    {
      if (!MobileWerbung.Start())
      {
        // Only a false result from MobileWerbung.Start sets this flag; a true result leaves it
        // unchanged.
        RepeatForbiddenByUser = true;
      }
    }
  }
}
