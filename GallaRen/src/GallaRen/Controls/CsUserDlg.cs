/*
 * Dialog for choosing the current user from a sorted list that can be filtered by name, and for
 * creating, editing and deleting users or opening a user's daily program and statistics. The
 * static SelectUser reloads the user collection, asks for a password if configuration requires
 * one, shows the dialog modally, and calls AdjustSettingsAfterSelection only when the user id
 * actually changed. Edit and statistics actions switch the global current user to the selected one
 * through CsApplicationDataIO.ChangeUser, run a sub-dialog, and switch back afterwards. A password
 * entered once unlocks every protected action for the rest of that dialog instance. FillListBox
 * rebuilds the list and restores the selection, and UpdateGui then enables or disables the
 * buttons.
 */
using System;
using System.Windows.Forms;

using CsApplicationConfig = GallaRen.Data.CsApplicationConfig;
using CsApplicationData = GallaRen.Data.CsApplicationData;
using CsApplicationDataIO = GallaRen.Data.CsApplicationDataIO;
using CsUser = GallaRen.Data.CsUser;
using EsGames = GallaRen.Data.EsGames;
using System.Drawing;
using LorroMex.Helper;
using System.Collections;

namespace GallaRen.Controls
{
    /// <summary>
    /// Dialog zum Auswählen und Verwalten von Anwendern
    /// </summary>
    public class CsUserDlg : CsPopupDlg
    {
        /// <summary>
        /// UserDlg wurde mindestens einmal aufgerufen.
        /// </summary>
        private bool Started;

        /// <summary>
        /// Der Benutzer hat sich bei Konfigurationsfragen an diesem Dialog bereits ausgewiesen.
        /// </summary>
        private bool PwdProtectionUnlocked;

        private Label label2;
        /// <summary>
        /// Holds the user list, the search panel, the hide-name panel and the selection display.
        /// </summary>
        private CsPanel panelKomplett;

        /// <summary>
        /// Listbox, die die verfügbaren Anwender zur Auswahl anzeigt. 
        /// </summary>
        private CsListBoxHiddenText listBoxUser;

        private CsPanel csPanelSearch;
        private Label labelSearch;
        /// <summary>
        /// Every text change rebuilds the list through FillListBox, so the filter applies on each
        /// keystroke.
        /// </summary>
        private CsTextBox textBoxSearch;
        private CsPanel panelNameAusblenden;
        /// <summary>
        /// The checked state is the only storage for HideUserName; changing it also writes the
        /// preference to the configuration.
        /// </summary>
        private CheckBox checkBoxHideUserName;
        private CsPanel panelAuswahl;
        private Label label3;

        /// <summary>
        /// Id des Anwenders beim Öffnen des Dialogs
        /// </summary>
        private readonly string OldUserId;

        /// <summary>
        /// Sets DialogResult to Cancel and is the form's CancelButton, so Escape runs
        /// ButtonCancel_Click as well.
        /// </summary>
        private CsStdButton buttonCancel;
        /// <summary>
        /// Form's AcceptButton; UpdateGui enables it only while the selected user still exists in
        /// the application data.
        /// </summary>
        private CsStdButton buttonOK;
        private CsStdButton buttonNew;
        private CsStdButton buttonChange;
        private CsStdButton buttonHelp;
        private CsStdButton buttonDelete;
        private ToolTip toolTip1;
        private GroupBox groupBox1;

        /// <summary>
        /// Label zur Darstellung des aktuell ausgewählten Anwenders.
        /// </summary>
        private Label labelActualUser;

        private CsStdButton buttonTagesprogramm;
        /// <summary>
        /// Enabled from configuration in the constructor after the first list fill; every later
        /// UpdateGui sets it from whether a valid user is selected.
        /// </summary>
        private CsStdButton buttonStatistik;

        /// <summary>
        /// Zugriff auf die Daten dieser Anwendung
        /// </summary>
        CsApplicationData AppData
        {
            get
            {
                // FillListBox compares each user against CurrentUserId from this object to find
                // the entry to preselect.
                return CsApplicationData.Data;
            }
        }

        /// <summary>
        /// Wenn true, wird der Name des ausgewählten Anwenders unleserlich dargestellt.
        /// </summary>
        private bool HideUserName { get => checkBoxHideUserName.Checked; set => checkBoxHideUserName.Checked = value; }

        public ArrayList UserList
        {
            get
            {
                // InsertUser treats the last entry of this collection as the user that was just
                // created.
                return CsApplicationData.Data.UserCollection;
            }
        }

        /// <summary>
        /// Wahr wenn der Benutzer geändert wurde
        /// </summary>
        public bool UserChanged
        {
            get
            {
                // Compares against the id captured in the constructor, so an edit that switches
                // the user and back leaves this false when both switches succeed.
                return (OldUserId != CsUser.CurrentUserId);
            }
        }

        /// <summary>
        /// Wahr, wenn mindestens ein Anwender definiert ist.
        /// </summary>
        public static bool IsAnyUserDefined
        {
            get
            {
                // CsUserDlg_Activated and InsertUser use this to detect a list without real users.
                return CsApplicationData.Data.ExistsRealUser;
            }
        }

        /// <summary>
        /// Zeigt den Benutzerdialog an.
        /// </summary>
        public static bool SelectUser()
        {
            // Same as SelectUser(false): the password question for changing users is honoured.
            return SelectUser(false);
        }

        /// <summary>
        /// Zeigt den Benutzerdialog an.
        /// </summary>
        /// <param name="skipPasswordQuestion">Wenn true, wird bei Benutzerwechsel keine Rücksicht auf die Passwortkonfigurationsfrage genommen.</param>
        public static bool SelectUser(bool skipPasswordQuestion)
        {
            // The user before the dialog is kept so the settings adjustment runs only for a real
            // change of user.
            CsUser userBefore = CsUser.CurrentUser;

            bool retVal = SelectUserInternal(skipPasswordQuestion);

            // Reopening the dialog and keeping the same user leaves that user's settings
            // untouched.
            if (CsUser.CurrentUser != null && userBefore.Id != CsUser.CurrentUser.Id)
            {
                CsUser.CurrentUser.AdjustSettingsAfterSelection();
            }

            // Reports whether the dialog ended with OK, not whether the user changed.
            return retVal;
        }

        /// <summary>
        /// Zeigt den Benutzerdialog an.
        /// </summary>
        private static bool SelectUserInternal(bool skipPasswordQuestion)
        {
            // The collection is refreshed before the dialog is built, because the constructor
            // fills the list from UserList.
            CsApplicationDataIO.UpdateUserCollection();

            bool retVal = false;

            CsUserDlg dlg = new CsUserDlg();

            if (skipPasswordQuestion)
            {
                // Presetting the flag makes this CheckPwd pass and also every later protected
                // action inside this dialog instance.
                dlg.PwdProtectionUnlocked = true;
            }

            // When protection is on and the password is refused, the method returns false without
            // showing the dialog.
            if (!dlg.CheckPwd(CsApplicationConfig.Data.PwdChangeUserProtection))
            {
                return false;
            }

            // OK comes from AcceptSelectedUserAndClose, or from Cancel when CorrectCurrentUser
            // returns true.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                retVal = true;
            }

            dlg.Dispose();

            return retVal;
        }

        /// <summary>
        /// Überträgt den ausgewählten Benutzer in den Prozess, wenn ein Benutzer ausgewählt ist.
        /// </summary>
        private bool ActivateSelectedUser()
        {
            // An empty list counts as success because there is no user to activate.
            if (ListBoxIsEmpty())
            {
                return true;
            }

            return ActivateUser(ListBoxGetSelectedUser());
        }

        /// <summary>
        /// Überträgt den übergebenen Benutzer in den Prozess.
        /// </summary>
        private static bool ActivateUser(CsUser user)
        {
            // A false result means the selected user no longer exists; the collection is reloaded
            // with true and false is returned so the caller keeps the dialog open.
            if (!CsApplicationDataIO.ChangeUser(user))
            {
                // der Selektierte Benutzer ist nicht mehr da - Benutzerliste neu anzeigen!
                CsApplicationDataIO.UpdateUserCollection(true);
                return false;
            }

            return true;
        }



        /// <summary>
        /// Konstruktor
        /// </summary>
        public CsUserDlg()
        {
            // Erforderlich für die Windows Form-Designerunterstützung
            InitializeComponent();

            // Textpassagen ersetzen
            HeaderText = "Anwender auswählen";

            // The search box is still empty here, so all non-standard users are listed and the
            // current user, or else the first entry, is selected.
            FillListBox(null);

            Started = false;

            // Collectionname setzen
            SpeechCollectionName = "UserDlgDescription";
            SpeechCollectionSubDir = "UserDialog";

            // Begrüßung nach kurzer Verzögerung, danach die Hilfe
            TimerStart.Tick += TimerStart_Tick;
            // TimerStart plays the intro and starts TimerHelp, whose tick runs ShowHelp; both
            // handlers stop all timers first, so each step fires only once.
            TimerHelp.Tick += TimerHelp_Tick;
            TimerStart.Start();

            // Captured after the list fill so UserChanged measures changes made while the dialog
            // is open.
            OldUserId = CsUser.CurrentUserId;

            buttonStatistik.Enabled = CsApplicationConfig.Data.ShowStatisticButton;

            // The forced flag overrides the saved preference; assigning the checkbox raises
            // CheckStateChanged when the value changes, which can write the preference back to the
            // configuration if the list has entries.
            HideUserName = CsApplicationConfig.Data.HideUserNameInUserSelection || CsApplicationConfig.Data.ForceHiddenUserNameInUserSelection;
            // When hiding is forced the checkbox is disabled so the names cannot be revealed.
            checkBoxHideUserName.Enabled = !CsApplicationConfig.Data.ForceHiddenUserNameInUserSelection;
        }

        protected override void OnLoad(EventArgs e)
        {
            try
            {
                // Exceptions from the base OnLoad are logged and swallowed, so the dialog still
                // opens.
                base.OnLoad(e);
            }
            catch (Exception ex)
            {
                FmLogging.Write(string.Format("Fehler im OnLoad() des UserDialogs:\n{0}", ex.Message));
                FmLogging.Write("LorroMex wird nicht abgebrochen!");
            }
        }
        #region Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns the buttons, panels, tooltip and list box created with it in
                // InitializeComponent.
                if (components != null) { components.Dispose(); }
            }

            base.Dispose(disposing);
        }

        // Folgende Prozedur wird vom Windows Form-Designer benötigt
        // Sie kann mit dem Windows Form-Designer modifiziert werden.
        // Verwenden Sie nicht den Code-Editor zur Bearbeitung.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CsUserDlg));
            buttonCancel = new CsStdButton(components);
            buttonOK = new CsStdButton(components);
            buttonNew = new CsStdButton(components);
            buttonChange = new CsStdButton(components);
            buttonHelp = new CsStdButton(components);
            toolTip1 = new ToolTip(components);
            buttonDelete = new CsStdButton(components);
            buttonTagesprogramm = new CsStdButton(components);
            buttonStatistik = new CsStdButton(components);
            textBoxSearch = new CsTextBox();
            listBoxUser = new CsListBoxHiddenText(components);
            groupBox1 = new GroupBox();
            labelActualUser = new Label();
            label2 = new Label();
            panelKomplett = new CsPanel(components);
            csPanelSearch = new CsPanel(components);
            labelSearch = new Label();
            panelNameAusblenden = new CsPanel(components);
            checkBoxHideUserName = new CheckBox();
            panelAuswahl = new CsPanel(components);
            label3 = new Label();
            panelKomplett.SuspendLayout();
            csPanelSearch.SuspendLayout();
            panelNameAusblenden.SuspendLayout();
            panelAuswahl.SuspendLayout();
            SuspendLayout();
            // 
            // buttonCancel
            // 
            resources.ApplyResources(buttonCancel, "buttonCancel");
            buttonCancel.BackColor = System.Drawing.Color.Transparent;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Name = "buttonCancel";
            buttonCancel.TabStop = false;
            toolTip1.SetToolTip(buttonCancel, resources.GetString("buttonCancel.ToolTip"));
            buttonCancel.UseVisualStyleBackColor = false;
            buttonCancel.Click += new EventHandler(ButtonCancel_Click);
            // 
            // buttonOK
            // 
            resources.ApplyResources(buttonOK, "buttonOK");
            buttonOK.BackColor = System.Drawing.Color.Transparent;
            buttonOK.Name = "buttonOK";
            buttonOK.TabStop = false;
            toolTip1.SetToolTip(buttonOK, resources.GetString("buttonOK.ToolTip"));
            buttonOK.UseVisualStyleBackColor = false;
            buttonOK.Click += new EventHandler(ButtonOK_Click);
            // 
            // buttonNew
            // 
            resources.ApplyResources(buttonNew, "buttonNew");
            buttonNew.BackColor = System.Drawing.Color.Transparent;
            buttonNew.Name = "buttonNew";
            buttonNew.TabStop = false;
            toolTip1.SetToolTip(buttonNew, resources.GetString("buttonNew.ToolTip"));
            buttonNew.UseVisualStyleBackColor = false;
            buttonNew.Click += new EventHandler(ButtonNew_Click);
            // 
            // buttonChange
            // 
            resources.ApplyResources(buttonChange, "buttonChange");
            buttonChange.BackColor = System.Drawing.Color.Transparent;
            buttonChange.Name = "buttonChange";
            buttonChange.TabStop = false;
            toolTip1.SetToolTip(buttonChange, resources.GetString("buttonChange.ToolTip"));
            buttonChange.UseVisualStyleBackColor = false;
            buttonChange.Click += new EventHandler(ButtonChange_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(buttonHelp, "buttonHelp");
            buttonHelp.BackColor = System.Drawing.Color.Transparent;
            buttonHelp.Name = "buttonHelp";
            buttonHelp.TabStop = false;
            toolTip1.SetToolTip(buttonHelp, resources.GetString("buttonHelp.ToolTip"));
            buttonHelp.UseVisualStyleBackColor = false;
            buttonHelp.Click += new EventHandler(ButtonHelp_Click);
            // 
            // buttonDelete
            // 
            resources.ApplyResources(buttonDelete, "buttonDelete");
            buttonDelete.BackColor = System.Drawing.Color.Transparent;
            buttonDelete.Name = "buttonDelete";
            buttonDelete.TabStop = false;
            toolTip1.SetToolTip(buttonDelete, resources.GetString("buttonDelete.ToolTip"));
            buttonDelete.UseVisualStyleBackColor = false;
            buttonDelete.Click += new EventHandler(ButtonDelete_Click);
            // 
            // buttonTagesprogramm
            // 
            resources.ApplyResources(buttonTagesprogramm, "buttonTagesprogramm");
            buttonTagesprogramm.BackColor = System.Drawing.Color.Transparent;
            buttonTagesprogramm.Name = "buttonTagesprogramm";
            buttonTagesprogramm.TabStop = false;
            toolTip1.SetToolTip(buttonTagesprogramm, resources.GetString("buttonTagesprogramm.ToolTip"));
            buttonTagesprogramm.UseVisualStyleBackColor = false;
            buttonTagesprogramm.Click += new EventHandler(ButtonTagesprogramm_Click);
            // 
            // buttonStatistik
            // 
            resources.ApplyResources(buttonStatistik, "buttonStatistik");
            buttonStatistik.BackColor = System.Drawing.Color.Transparent;
            buttonStatistik.Name = "buttonStatistik";
            buttonStatistik.TabStop = false;
            toolTip1.SetToolTip(buttonStatistik, resources.GetString("buttonStatistik.ToolTip"));
            buttonStatistik.UseVisualStyleBackColor = false;
            buttonStatistik.Click += new EventHandler(ButtonStatistik_Click);
            // 
            // textBoxSearch
            // 
            resources.ApplyResources(textBoxSearch, "textBoxSearch");
            textBoxSearch.InputType = InputTypeEnum.All;
            textBoxSearch.KeyboardSendControl = null;
            textBoxSearch.Name = "textBoxSearch";
            textBoxSearch.ShowMessageOnReturn = false;
            toolTip1.SetToolTip(textBoxSearch, resources.GetString("textBoxSearch.ToolTip"));
            textBoxSearch.TextChanged += textBoxSearch_TextChanged;
            // 
            // listBoxUser
            // 
            resources.ApplyResources(listBoxUser, "listBoxUser");
            listBoxUser.FormattingEnabled = true;
            listBoxUser.HideText = false;
            listBoxUser.Name = "listBoxUser";
            listBoxUser.Sorted = true;
            toolTip1.SetToolTip(listBoxUser, resources.GetString("listBoxUser.ToolTip"));
            listBoxUser.SelectedIndexChanged += ListBoxUser_SelectedIndexChanged;
            // 
            // groupBox1
            // 
            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.BackColor = System.Drawing.Color.Transparent;
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;
            // 
            // labelActualUser
            // 
            labelActualUser.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(labelActualUser, "labelActualUser");
            labelActualUser.ForeColor = System.Drawing.Color.Navy;
            labelActualUser.Name = "labelActualUser";
            // 
            // label2
            // 
            resources.ApplyResources(label2, "label2");
            label2.BackColor = System.Drawing.Color.White;
            label2.ForeColor = System.Drawing.Color.White;
            label2.Name = "label2";
            // 
            // panelKomplett
            // 
            resources.ApplyResources(panelKomplett, "panelKomplett");
            panelKomplett.BackColor = System.Drawing.Color.Transparent;
            panelKomplett.Controls.Add(listBoxUser);
            panelKomplett.Controls.Add(csPanelSearch);
            panelKomplett.Controls.Add(panelNameAusblenden);
            panelKomplett.Controls.Add(panelAuswahl);
            panelKomplett.Name = "panelKomplett";
            // 
            // csPanelSearch
            // 
            csPanelSearch.Controls.Add(labelSearch);
            csPanelSearch.Controls.Add(textBoxSearch);
            resources.ApplyResources(csPanelSearch, "csPanelSearch");
            csPanelSearch.Name = "csPanelSearch";
            // 
            // labelSearch
            // 
            labelSearch.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(labelSearch, "labelSearch");
            labelSearch.Name = "labelSearch";
            // 
            // panelNameAusblenden
            // 
            panelNameAusblenden.Controls.Add(checkBoxHideUserName);
            resources.ApplyResources(panelNameAusblenden, "panelNameAusblenden");
            panelNameAusblenden.Name = "panelNameAusblenden";
            // 
            // checkBoxHideUserName
            // 
            resources.ApplyResources(checkBoxHideUserName, "checkBoxHideUserName");
            checkBoxHideUserName.BackColor = System.Drawing.Color.Transparent;
            checkBoxHideUserName.Name = "checkBoxHideUserName";
            checkBoxHideUserName.UseVisualStyleBackColor = false;
            checkBoxHideUserName.CheckStateChanged += checkBoxHideUserName_CheckStateChanged;
            // 
            // panelAuswahl
            // 
            panelAuswahl.Controls.Add(label3);
            panelAuswahl.Controls.Add(labelActualUser);
            resources.ApplyResources(panelAuswahl, "panelAuswahl");
            panelAuswahl.Name = "panelAuswahl";
            // 
            // label3
            // 
            resources.ApplyResources(label3, "label3");
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.Name = "label3";
            // 
            // CsUserDlg
            // 
            AcceptButton = buttonOK;
            resources.ApplyResources(this, "$this");
            CancelButton = buttonCancel;
            CancelOnTimeLimit = false;
            Controls.Add(panelKomplett);
            Controls.Add(buttonStatistik);
            Controls.Add(buttonTagesprogramm);
            Controls.Add(buttonHelp);
            Controls.Add(buttonChange);
            Controls.Add(buttonDelete);
            Controls.Add(buttonNew);
            Controls.Add(buttonOK);
            Controls.Add(buttonCancel);
            Controls.Add(groupBox1);
            Controls.Add(label2);
            Name = "CsUserDlg";
            Activated += CsUserDlg_Activated;
            Controls.SetChildIndex(label2, 0);
            Controls.SetChildIndex(groupBox1, 0);
            Controls.SetChildIndex(buttonCancel, 0);
            Controls.SetChildIndex(buttonOK, 0);
            Controls.SetChildIndex(buttonNew, 0);
            Controls.SetChildIndex(buttonDelete, 0);
            Controls.SetChildIndex(buttonChange, 0);
            Controls.SetChildIndex(buttonHelp, 0);
            Controls.SetChildIndex(buttonTagesprogramm, 0);
            Controls.SetChildIndex(buttonStatistik, 0);
            Controls.SetChildIndex(panelKomplett, 0);
            panelKomplett.ResumeLayout(false);
            csPanelSearch.ResumeLayout(false);
            csPanelSearch.PerformLayout();
            panelNameAusblenden.ResumeLayout(false);
            panelNameAusblenden.PerformLayout();
            panelAuswahl.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion


        /// <summary>
        /// Listbox mit den verfügbaren Benutzern füllen
        /// </summary>
        /// <param name="SelectedUser">Anwender der selektiert werden soll</param>
        private void FillListBox(CsUser SelectedUser)
        {
            // Rebuilding from scratch is needed because the filter may have removed or restored
            // entries.
            listBoxUser.Items.Clear();

            foreach (CsUser user in UserList)
            {
                // Standard users never appear in the list but are still checked against the
                // current id below.
                if (!user.IsStandardUser)
                {
                    // Case-insensitive substring match, e.g. the filter "an" keeps both "Anna" and
                    // "Jan".
                    if (textBoxSearch.Text == string.Empty || user.Name.ToLower().IndexOf(textBoxSearch.Text.ToLower()) >= 0)
                    {
                        listBoxUser.Items.Add(user);
                    }
                }
                // Runs for every user, but ListBoxSelectUser only selects entries present in the
                // list, so a filtered-out or standard current user stays unselected.
                if (user.Id == AppData.CurrentUserId)
                {
                    ListBoxSelectUser(user);
                }
            }

            // An explicitly requested user is applied after the loop and overrides the
            // current-user selection.
            if (SelectedUser != null)
            {
                ListBoxSelectUser(SelectedUser);
            }

            // The list is Sorted, so the fallback is the alphabetically first entry.
            ListBoxSelectFirstUserIfNothingIsSelected();

            // Focus goes back to the search box so typing continues to filter.
            textBoxSearch.Focus();
            textBoxSearch.Select();

            UpdateGui();
        }

        /// <summary>
        /// Controlls aktuell darstellen (Anwender löschbar? OK Button, ...)
        /// </summary>
        private void UpdateGui()
        {
            CsUser selectedUser = ListBoxGetSelectedUser();

            // The selected object must still exist in the application data, since the collection
            // may have been reloaded.
            var hasUser = selectedUser != null && CsApplicationData.Data.UserExists(selectedUser.Id);

            buttonDelete.Enabled = hasUser;
            buttonOK.Enabled = hasUser;
            buttonChange.Enabled = hasUser;
            buttonStatistik.Enabled = hasUser;
            buttonTagesprogramm.Enabled = hasUser;

            if (selectedUser != null)
            {
                var name = selectedUser.ToString();
                // Names are made unreadable only when more than one entry is listed; a single
                // entry is shown in clear text.
                labelActualUser.Text = (HideUserName && listBoxUser.Items.Count > 1) ?
                    name.MakeUnreadable() : name;
            }
            else
            {
                labelActualUser.Text = string.Empty;
            }
        }

        /// <summary>
        /// Wenn noch nichts selektiert ist, dann den ersten Anwender selektieren
        /// </summary>
        private void ListBoxSelectFirstUserIfNothingIsSelected()
        {
            if (listBoxUser.SelectedItems.Count == 0 && !ListBoxIsEmpty())
            {
                // Index 0 is the first item of the sorted list.
                ListBoxSelectIndex(0);
            }
        }

        /// <summary>
        /// Den angegebenen Benutzer selektieren (wird nur selektiert, wenn in der Liste enthalten)
        /// </summary>
        private void ListBoxSelectUser(CsUser userToSelect)
        {
            // A null user or empty list leaves the selection as it is.
            if (ListBoxIsEmpty() || userToSelect == null)
            {
                return;
            }

            foreach (CsUser item in listBoxUser.Items)
            {
                // Matching is by Id, so an object that is not the same instance as the list item
                // still selects that item.
                if (item.Id == userToSelect.Id)
                {
                    ListBoxSelectItem(item);
                    break;
                }
            }
        }

        /// <summary>
        /// Wenn die Listbox leer ist, gib true zurück
        /// </summary>
        private bool ListBoxIsEmpty() => listBoxUser.Items.Count == 0;
        private void ListBoxSelectIndex(int idx) { listBoxUser.SelectedIndex = idx; }
        private void ListBoxSelectItem(CsUser user) { listBoxUser.SelectedItem = user; }
        /// <summary>
        /// Returns null when nothing is selected or the item is not a CsUser.
        /// </summary>
        private CsUser ListBoxGetSelectedUser() => listBoxUser.SelectedItem as CsUser;

        
        /// <summary>
        /// Anwender anzeigen und Löschabfrage zu diesem Anwender durchführen.
        /// </summary>
        public void DeleteUser()
        {
            // The pending intro and help timers are stopped so they do not fire during the
            // password or confirmation dialogs.
            StopAllTimer();

            if (!CheckPwd(CsApplicationConfig.Data.PwdDeleteUserProtection))
            {
                return;
            }

            CsUser user = ListBoxGetSelectedUser();

            if (user == null)
            {
                return;
            }

            // The question shows the list item's text for the selected user.
            CsYesNoMessageDlg dlg = new CsYesNoMessageDlg("Anwender löschen", string.Concat("Möchten Sie '", listBoxUser.SelectedItem, "' wirklich löschen?"), false, "DeleteUser", SpeechCol);
            dlg.ShowDialog(this);

            if (dlg.Result)
            {
                dlg.Dispose();

                // Deletion happens only after the confirmation returned true.
                CsApplicationDataIO.DeleteUser(user);

                // Refilling selects the current user if it is still listed, else the first entry.
                FillListBox(null);
                // Activating the new selection means deleting the current user switches to another
                // one; the result is not checked.
                ActivateSelectedUser();
            }
            else
            {
                dlg.Dispose();
            }
        }

        /// <summary>
        /// Hilfe anzeigen
        /// </summary>
        private void ShowHelp()
        {
            // Without a speech collection or explanation there is nothing to play, so help is
            // skipped.
            if (SpeechCol == null || Explanation == null)
            {
                return;
            }

            // Entries are queued in order and only played when Start is called at the end.
            Explanation.AddSpeechEntry("Ekl1");
            Explanation.AddSilence(1300);

            Explanation.AddPointerOn(listBoxUser, 3200);

            Explanation.AddPointerOn(buttonOK, 0);

            Explanation.AddSpeechEntry("Ekl2");
            Explanation.AddSilence(2000);
            //Neuanlage eines Anwenders
            Explanation.AddPointerOn(buttonNew, 0);

            Explanation.AddSpeechEntry("Ekl3");
            Explanation.AddSilence(500);

            Explanation.AddSilence(2000);

            Explanation.AddPointerOn(buttonStatistik, 0);
            Explanation.AddSpeechEntry("StatistikButton");

            Explanation.AddSilence(2000);
            Explanation.AddPointerOn(buttonTagesprogramm, 0);
            //Ermöglicht dem Benutzer verschiedene Tagesprogamme an verschiedenen Tagen zu belegen
            Explanation.AddSpeechEntry("TagesprogrammButton");

            Explanation.Start();
        }

        /// <summary>
        /// Neuen Anwender anlegen
        /// </summary>
        private void InsertUser()
        {
            StopAllTimer();

            if (!CheckPwd(CsApplicationConfig.Data.PwdDeleteUserProtection))
            {
                return;
            }

            // The previous selection is kept so it can be restored if no new user is created.
            CsUser user = ListBoxGetSelectedUser();

            // With no real user defined, a spoken prompt is queued before the new-user dialog
            // opens.
            if (!IsAnyUserDefined && SpeechCol != null)
            {
                SpeechCol.EnqueueWave("UserDlgEmptyUserlist");
            }

            if (InsertUserDlg.ChangeUserSettings(SpeechCol, null))
            {
                // On success the last entry of UserList is taken as the new user so it becomes the
                // selection.
                user = (CsUser)UserList[UserList.Count - 1];
            }

            FillListBox(user);
        }

        /// <summary>
        /// Prüft, ob usere in Vorgaenge ueber Pwd verfuegen darf.
        /// </summary>
        private bool CheckPwd(bool check)
        {
            // Unprotected actions and an already unlocked dialog pass without asking.
            if (!check || PwdProtectionUnlocked)
            {
                return true;
            }

            if (!CsPwdDlg.Ask(CsApplicationConfig.Data.Password))
            {
                return false;
            }

            // Unlocking applies to all later checks in this instance, regardless of which
            // protection flag they use.
            PwdProtectionUnlocked = true;
            return true;
        }

        /// <summary>
        /// Benutzereinstellungen editieren
        /// [Benutzer wird auf den zu bearbeitenden Anwender umgeschaltet (ApplicationData.CurrentUser)]
        /// </summary>
        private void EditUserSettings()
        {
            StopAllTimer();

            if (!CheckPwd(CsApplicationConfig.Data.PwdDeleteUserProtection))
            {
                return;
            }

            // The current user is remembered so it can be restored after editing.
            CsUser currentUser = CsUser.CurrentUser;
            CsUser selectedUser = ListBoxGetSelectedUser();

            if (selectedUser == null)
            {
                return;
            }

            // The global current user must be the selected one while editing; on failure
            // ChangeUser has already refilled the list.
            if (!ChangeUser(selectedUser))
            {
                return;
            }

            // The object now held as current user is used for editing instead of the list item.
            selectedUser = CsUser.CurrentUser;

            InsertUserDlg.ChangeUserSettings(SpeechCol, selectedUser);

            // Saved before switching back, while the edited user is still current.
            CsApplicationDataIO.Save();

            // Restores the previous user; the result is not checked.
            ChangeUser(currentUser);

            // Refilling picks up changed names and keeps the edited user selected.
            FillListBox(selectedUser);
        }

        /// <summary>
        /// Tagesprogramm des aktuellen Anwender ändern
        /// [Benutzer wird auf den zu bearbeitenden Anwender umgeschaltet (ApplicationData.CurrentUser)]
        /// </summary>
        private void EditTagesprogrammSettings()
        {
            StopAllTimer();

            // Uses the daily-program protection flag rather than the user-editing one.
            if (!CheckPwd(CsApplicationConfig.Data.PwdChangeTagProg))
            {
                return;
            }

            CsUser currentUser = CsUser.CurrentUser;
            CsUser selectedUser = ListBoxGetSelectedUser();

            if (selectedUser == null)
            {
                return;
            }

            // Same switch-edit-save-restore sequence as EditUserSettings, with the daily program
            // dialog instead.
            if (!ChangeUser(selectedUser))
            {
                return;
            }

            selectedUser = CsUser.CurrentUser;

            CsTagesprogrammDlg dlg = new CsTagesprogrammDlg(selectedUser);
            dlg.ShowDialog();
            dlg.Dispose();

            CsApplicationDataIO.Save();

            ChangeUser(currentUser);

            FillListBox(selectedUser);
        }

        /// <summary>
        /// Wechsselt den aktuellen Benutzer und wählt evtl. anschließende Aktionen im Zusnammenhang mit der Änderung
        /// </summary>
        private bool ChangeUser(CsUser user)
        {
            // On failure the collection is reloaded and the list rebuilt so the missing user
            // disappears from it.
            if (!CsApplicationDataIO.ChangeUser(user))
            {
                // der Selektierte Benutzer ist nicht mehr da - Benutzerliste neu anzeigen!
                CsApplicationDataIO.UpdateUserCollection(true);

                FillListBox(null);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Aktuellen Anwender aktivieren und Formular schließen.
        /// </summary>
        private void AcceptSelectedUserAndClose()
        {
            StopAllTimer();

            // With an empty list or a failed activation the dialog stays open.
            if (!ListBoxIsEmpty() && ActivateUser(ListBoxGetSelectedUser()))
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        /// <summary>
        /// Benutzerstatistik zum aktuellen Anwender anzeigen
        /// [Benutzer wird auf den zu bearbeitenden Anwender umgeschaltet (ApplicationData.CurrentUser)]
        /// </summary>
        private void ShowStatistics()
        {
            StopAllTimer();

            // The selected user is made current so the statistics dialog shows that user's data.
            if (!CheckPwd(CsApplicationConfig.Data.PwdStatisticDlgProtection))
            {
                return;
            }

            CsUser currentUser = CsUser.CurrentUser;
            CsUser selectedUser = ListBoxGetSelectedUser();

            if (selectedUser == null)
            {
                return;
            }

            if (!ChangeUser(selectedUser))
            {
                return;
            }

            CsStatisticDlg dlg = new CsStatisticDlg(EsGames.Wortpaare, DateTime.Now, true);
            dlg.ShowDialog();
            dlg.Dispose();

            // Unlike the edit actions, nothing is saved and the list is not refilled afterwards.
            ChangeUser(currentUser);
        }

        /// <summary>
        /// Tastatur-Befehle abarbeiten
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            //Check for "Delete"
            if (keyData == Keys.Delete)
            {
                // The key is still passed to the base class after handling.
                DeleteUser();
            }

            //Check for "Insert"
            if (keyData == Keys.Insert)
            {
                InsertUser();
            }

            // Base processing keeps accept and cancel keys working.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Event handler

        /// <summary>
        /// Hilfebutton -> Hilfana anzeigen
        /// </summary>
        private void ButtonHelp_Click(object sender, System.EventArgs e)
        {
            StopAllTimer();
            ShowHelp();
        }

        /// <summary>
        /// Ausgewählten Anwender übernehmen und Dialog schließen
        /// </summary>
        private void ButtonOK_Click(object sender, EventArgs e)
        {
            //Benutzer in die Anwendung übertragen, wenn er ausgewählt ist.
            AcceptSelectedUserAndClose();
        }

        /// <summary>
        /// Änderungen rückgängig machen (falls Benutzer geändert) und Dialog schließen
        /// </summary>
        private void ButtonCancel_Click(object sender, EventArgs e)
        {
            StopAllTimer();
            // Cancel is the default result and may be replaced below.
            DialogResult = DialogResult.Cancel;

            // either the user list is empty or a new userid is written to application data.
            // the original user id is corrected.
            if (CsApplicationData.Data.CorrectCurrentUser())
            {
                // When CorrectCurrentUser returns true the caller receives OK, as if a user had
                // been chosen.
                DialogResult = DialogResult.OK;
            }

            Close();
        }

        /// <summary>
        /// Aktuellen Nutzeranzeige anpassen
        /// </summary>
        private void ListBoxUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateGui();
        }

        /// <summary>
        /// Neu Nutzeranlegen
        /// </summary>
        private void ButtonNew_Click(object sender, EventArgs e)
        {
            InsertUser();
        }

        /// <summary>
        /// Nutzer löschen und Meldung anzeigen
        /// </summary>
        private void ButtonDelete_Click(object sender, EventArgs e)
        {
            DeleteUser();
        }

        /// <summary>
        /// Seite zum ändern des Users anzeigen
        /// </summary>
        private void ButtonChange_Click(object sender, EventArgs e)
        {
            EditUserSettings();
        }

        /// <summary>
        /// Beim ersten Aktivieren ohne vorhandene Anwender die Neuanlage starten
        /// </summary>
        private void CsUserDlg_Activated(object sender, EventArgs e)
        {
            //nur beim ersten Aktivieren ausführen
            if (Started)
            {
                // Activated fires again whenever focus returns, for example after a sub-dialog
                // closes; Started limits this to the first time.
                return;
            }

            Started = true;

            if (!IsAnyUserDefined)
            {
                // Timers are stopped so the intro and help do not run over the new-user dialog.
                StopAllTimer();
                InsertUser();
            }
        }

        /// <summary>
        /// Nach kurzer Verzögerung Begrüßung und Hilfe anzeigen
        /// </summary>
        private void TimerStart_Tick(object sender, EventArgs e)
        {
            StopAllTimer();

            if (SpeechCol != null)
            {
                SpeechCol.EnqueueWave("UserIntro");
            }

            // Help follows the intro after the TimerHelp interval.
            TimerHelp.Start();
        }

        /// <summary>
        /// Erklärung anzeigen
        /// </summary>
        private void TimerHelp_Tick(object sender, EventArgs e)
        {
            StopAllTimer();
            ShowHelp();
        }

        private void ButtonTagesprogramm_Click(object sender, EventArgs e)
        {
            EditTagesprogrammSettings();
        }

        /// <summary>
        /// Statistik des aktuell ausgewählten Nutzers anzeigen
        /// </summary>
        private void ButtonStatistik_Click(object sender, EventArgs e)
        {
            ShowStatistics();
        }

        #endregion


        private void checkBoxHideUserName_CheckStateChanged(object sender, EventArgs e)
        {
            // The list box hides its item texts according to the checkbox.
            listBoxUser.HideText = checkBoxHideUserName.Checked;
            // With an empty list the preference is neither saved nor is the display refreshed.
            if (listBoxUser.Items.Count > 0)
            {
                // The configuration is written only when the value actually differs.
                if (CsApplicationConfig.Data.HideUserNameInUserSelection != HideUserName)
                {
                    CsApplicationConfig.Data.HideUserNameInUserSelection = HideUserName;
                    CsApplicationConfig.Data.Save();
                }
                // Refreshes the selected-user label so it follows the new hide setting.
                UpdateGui();
            }
        }

        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            // Selection returns to the current user if it still matches the filter, otherwise to
            // the first remaining entry.
            FillListBox(null);
        }
    }
}
