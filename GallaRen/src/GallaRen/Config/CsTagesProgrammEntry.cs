/*
 * Shows a check box whose caption is forced to the display name of the game assigned through
 * GameId. The setter looks the name up, and every later text change is overridden with it.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System;

namespace GallaRen.Config
{
  public class CsTagesProgrammEntry : System.Windows.Forms.CheckBox
  {
    #region Variables
    /// <summary>
    /// Holds the name found for the current GameId. It is null until a lookup succeeds, and while
    /// it is null the text is left alone.
    /// </summary>
    string AutoText;
    
    GallaRen.Data.EsGames gameId;
    #endregion

    #region Constructor
    public CsTagesProgrammEntry()
    {
      InitializeComponent();
    }
    #endregion

    #region Dispose
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {

      }
      base.Dispose(disposing);
    }
    #endregion

    #region Component Designer generated code
    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
    }
    #endregion

    #region Properties
    public GallaRen.Data.EsGames GameId
    {
      get { return gameId; }
      set
      {
        gameId = value;

        GallaRen.Data.CsGameProperties gameProperties = GallaRen.Data.CsGameProperties.Find(value);
        // If no properties exist for the new id, AutoText keeps its earlier value.
        if (gameProperties == null)
        {
          return;
        }

        // This only stores the name. The visible Text changes the next time OnTextChanged runs.
        AutoText = gameProperties.Name;
      }
    }
    #endregion


    #region Methods
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      // Assigning Text re-enters this method once. The second pass finds Text equal to AutoText
      // and stops.
      if(
        (AutoText != null) && 
        (Text != AutoText))
        Text = AutoText;
    }
    #endregion
  }
}
