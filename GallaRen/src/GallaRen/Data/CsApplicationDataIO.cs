/*
 * Routes loading, saving, user switching and deletion of application data either to a single-user
 * store or, when client-server mode is active, to per-user files and a user list read through
 * CsApplicationDataMultiuser. Every method works on the shared static CsApplicationData.Data, so
 * Load must run first. In client-server mode, Load starts from empty data with a default user and
 * then reads the user list. The list is reread at most every three minutes unless forced, tracked
 * through lastUpdateUserListTime. In client-server mode, Save and ChangeUser write nothing for the
 * standard user.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LorroMex.Helper;
using LorroMex.FmServer;
using GallaRen.Controls;
using System.IO;

namespace GallaRen.Data
{
    public class CsApplicationDataIO
    {
        /// <summary>
        /// 180 seconds. UpdateUserCollection(false) rereads the list only when more time than this
        /// has passed since lastUpdateUserListTime.
        /// </summary>
        const int NumSecondsBetweenUserListUpdates = 60 * 3; //3 Minuten
        /// <summary>
        /// Starts at MinValue, so the first check sees a huge gap and reads the list. Setting it
        /// back to MinValue makes the next unforced call read again.
        /// </summary>
        public static DateTime lastUpdateUserListTime = DateTime.MinValue;

        #region Load/Activate/Save

        /// <summary>
        /// Single-user mode always reports success. Client-server mode replaces Data with a
        /// default-user set and returns whether the user list could be read.
        /// </summary>
        public static bool Load()
        {
            if (!FmClientServerMode.IsActive)
            {
                CsApplicationDataSingleUser.Load();
                return true;
            }

            CsApplicationData.Data = CsApplicationData.CreateEmptyAppDataWithDefaultUser();
            return UpdateUserCollection();
        }

        public static bool ChangeUser(CsUser user)
        {
            return ChangeUser(user, true);
        }

        /// <summary>
        /// Returns true at once when the id is already current. Single-user mode only sets
        /// CurrentUserId. In client-server mode the steps run in order: switch on the server, save
        /// the outgoing non-standard user, then load the incoming user. Any failure returns false,
        /// and a failed load falls back to the standard user.
        /// </summary>
        public static bool ChangeUser(CsUser user, bool saveCurrentUser)
        {
            if (CsUser.CurrentUserId == user.Id)
            {
                return true;
            }

            if (!FmClientServerMode.IsActive)
            {
                CsApplicationData.Data.CurrentUserId = user.Id;
                return true;
            }

            if (!FmServerManager.ChangeUser(user))
            {
                return false;
            }

            if (saveCurrentUser && CsUser.CurrentUser != null && CsUser.CurrentUser.IsStandardUser == false)
            {
                if (!CsApplicationDataMultiuser.SaveUser(CsApplicationData.Data, CsApplicationData.Data.CurrentUser, FmGamePath.ApplicationData))
                {
                    return false;
                }
            }

            if (user.IsStandardUser)
            {
                CsApplicationData.Data.ActivateStandardUser();
                return true;
            }

            CsApplicationData newData = CsApplicationDataMultiuser.LoadUser(user, FmGamePath.ApplicationData, true);
            if (newData == null)
            {
                CsApplicationData.Data.ActivateStandardUser();
                return false;
            }

            // Read from the loaded data before its collection is swapped for the shared one. The
            // exchange below then puts this loaded object in place of the shared list's entry with
            // the same id.
            CsUser oldUser = newData.GetUserObject(user.Id);

            newData.UserCollection = CsApplicationData.Data.UserCollection;
            CsApplicationData.Data = newData;
            CsApplicationData.Data.CurrentUserId = user.Id;

            ExchangeUserInUsercollection(oldUser);

            return true;
        }


        /// <summary>
        /// The user is added to the list before saving, so a failed save returns false with the
        /// user still in the collection. The result of ChangeUser is not used, so true only means
        /// the add and the save succeeded.
        /// </summary>
        public static bool InsertNewUser(CsUser user)
        {
            CsApplicationData.Data.UserCollection.Add(user);

            if (FmClientServerMode.IsActive)
            {
                if (!CsApplicationDataMultiuser.SaveUser(CsApplicationData.Data, user, FmGamePath.ApplicationData))
                {
                    return false;
                }
            }

            ChangeUser(user);

            return true;
        }

        /// <summary>
        /// Delegates to the store for the active mode; no result is returned to the caller.
        /// </summary>
        public static void DeleteUser(CsUser user)
        {
            if (!FmClientServerMode.IsActive)
            {
                CsApplicationDataSingleUser.DeleteUser(CsApplicationData.Data, user);
            }
            else
            {
                CsApplicationDataMultiuser.DeleteUser(CsApplicationData.Data, user, FmGamePath.ApplicationData);
            }
        }

        /// <summary>
        /// Saves data of current user to its file path.
        /// </summary>
        /// <returns>success of IO operations</returns>
        public static bool Save()
        {
            return Save(CsApplicationData.Data);
        }

        /// <summary>
        /// Recursively deletes the user's game-data folder. Any exception is caught and ignored, so
        /// the call fails silently.
        /// </summary>
        internal static void DeleteUserStateAndConfigDirectory(string userId)
        {
            try
            {
                string path = FmGamePath.GetUserGameData(userId);
                if (Directory.Exists(path))
                {
                    Directory.Delete(path, true);
                }
            }
            catch { }
        }

        /// <summary>
        /// Single-user mode saves through its own store. Client-server mode writes only a
        /// non-standard current user, to FmGamePath.ApplicationData.
        /// </summary>
        public static bool Save(CsApplicationData data)
        {
            if (!FmClientServerMode.IsActive)
            {
                return CsApplicationDataSingleUser.Save(data);
            }

            if (data.CurrentUserIsStandardUser)
            {
                return true;
            }

            return CsApplicationDataMultiuser.SaveUser(data, data.CurrentUser, FmGamePath.ApplicationData);   
        }

        /// <summary>
        /// In client-server mode the target directory is checked first, and false is returned if
        /// the check fails. A non-empty backupPath selects the serializer overload that also
        /// receives it. A failed save is reported through Write and returned.
        /// </summary>
        public static bool Save(CsApplicationData data, string appDataFilePath, string backupPath)
        {
            if (FmClientServerMode.IsActive && data.CurrentUserIsStandardUser)
            {
                return true;
            }

            if (FmClientServerMode.IsActive)
            {
                if (!FileIOGui.CheckDirectoryExistenceAndPermission(Path.GetDirectoryName(appDataFilePath)))
                {
                    return false;
                }
            }
            bool success;
            if (!string.IsNullOrEmpty(backupPath))
            {
                success = FmXmlSerializer.Serialize(appDataFilePath, backupPath, data);
            }
            else
            {
                success = FmXmlSerializer.Serialize(appDataFilePath, data);
            }

            if (!success)
            { "Kann Application Data nicht sichern!".Write(); }

            return success;
        }

        #endregion

        #region Misc

        public static bool UpdateUserCollection()
        {
            return UpdateUserCollection(false);
        }

        /// <summary>
        /// The current user is captured before the list is replaced so it can be swapped back in
        /// afterwards. For example, with forceUpdate false, 100 s since the last read gives 100
        /// &gt; 180 false and returns true without reading; 200 s triggers a read.
        /// </summary>
        public static bool UpdateUserCollection(bool forceUpdate)
        {
            CsUser oldUser = null;
            if (CsApplicationData.Data != null)
            {
                oldUser = CsApplicationData.Data.CurrentUser;
            }
            if (!FmClientServerMode.IsActive)
            {
                return true;
            }

            double deltaSeconds = (DateTime.Now - lastUpdateUserListTime).TotalSeconds;
            bool doUpdate = forceUpdate || deltaSeconds > NumSecondsBetweenUserListUpdates;
            if (!doUpdate)
            {
                return true;
            }
            List<CsUser> list = CsApplicationDataMultiuser.ReadUserList();
            if (list == null)
            {
                // A failed read leaves the old collection and the timestamp unchanged, so the next
                // call tries again.
                return false;
            }
            CsApplicationData.Data.UserCollection = new ArrayList(list);
            // The newly read list gets the standard user appended before the previous current user
            // is swapped back in.
            CsApplicationData.Data.AddStandardUser();

            lastUpdateUserListTime = DateTime.Now;

            ExchangeUserInUsercollection(oldUser);

            return true;
        }

        /// <summary>
        /// Replaces the entry with the same id in the user collection by the given user.
        /// </summary>
        private static void ExchangeUserInUsercollection(CsUser user)
        {
            // Null and the standard user are ignored. If no entry has the same id, nothing is
            // added either.
            if (user == null || user.IsStandardUser)
            {
                return;
            }
            CsUser serverUser = CsApplicationData.Data.GetUserObject(user.Id);
            if (serverUser == null)
            {
                return;
            }

            CsApplicationData.Data.UserCollection.Remove(serverUser);
            CsApplicationData.Data.UserCollection.Add(user);
        }
        #endregion

        public CsApplicationDataIO()
        {
        }

    }
}
