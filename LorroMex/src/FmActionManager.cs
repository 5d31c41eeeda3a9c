using System;
using System.Collections.Generic;
using GallaRen;
using GallaRen.Controls;
using LorroMex.Helper;

namespace LorroMex
{
  /// <summary>
  /// Wer eine Aktion auslöst
  /// </summary>
  enum FmUserAction
  {
    FmSysAction
  }

  /// <summary>
  /// Art der Aktion (Symbol im Hinweis)
  /// </summary>
  enum FmActionType
  {
    FmHotBulb
  }

  enum FmActionPromptIcon
  {
    FmBlueHint
  }

  /// <summary>
  /// Eine Aktion, die zu einem Zeitpunkt (FmActionContext) einmal je Anwender läuft, bis der
  /// Anwender sie abbestellt.
  /// </summary>
  abstract class ActionShowAdvertise
  {
    public int Id { get; private set; }
    public FmActionType ActionType { get; private set; }
    public FmActionPromptIcon PromptIcon { get; private set; }
    public FmActionContext Context { get; protected set; }

    /// <summary>
    /// Der Anwender will die Aktion nicht wieder sehen.
    /// </summary>
    public bool RepeatForbiddenByUser { get; set; }

    protected ActionShowAdvertise(int id, FmActionType actionType, FmActionPromptIcon promptIcon)
    {
      Id = id;
      ActionType = actionType;
      PromptIcon = promptIcon;
      Context = FmActionContext.AppStart;
    }

    public virtual void Run()
    {
    }
  }

  class FmActionManager
  {
    private readonly List<ActionShowAdvertise> actions = new List<ActionShowAdvertise>();

    public void Add(ActionShowAdvertise action)
    {
      actions.Add(action);
    }

    /// <summary>
    /// Führt jede Aktion des Zeitpunkts aus, die der Anwender nicht abbestellt hat, und vermerkt
    /// das im Protokoll.
    /// </summary>
    public void RunActions(FmActionContext context, FmActionLog log, FmUserAction userAction, string userId)
    {
      foreach (ActionShowAdvertise action in actions)
      {
        if (action.Context != context || log.IsForbidden(userId, action.Id))
          continue;
        action.Run();
        log.LogRun(userId, action.Id, action.RepeatForbiddenByUser);
      }
    }
  }

  /// <summary>
  /// Hinweis auf die LorroMex-Apps für Smartphone und Tablet
  /// </summary>
  static class MobileWerbung
  {
    /// <summary>
    /// Zeigt den Hinweis; false, wenn der Anwender ihn nicht wieder sehen will.
    /// </summary>
    public static bool Start()
    {
      return CsYesNoMessageDlg.Show("LorroMex für unterwegs",
        "LorroMex gibt es auch als App für Smartphone und Tablet.\r\n\r\nSoll dieser Hinweis beim nächsten Start wieder erscheinen?", true);
    }
  }
}
