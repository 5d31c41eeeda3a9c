/*
 * Keeps a lock-protected list of user selections, each tying a UserId to the AppInstanceId that
 * selected it. AddUserIfNew uses FindAppIdFromUser inside the same lock (locks are re-entrant), so
 * a user can be added only once. The two Delete methods remove by either key.
 */
using GallaRen.Remoting;
using System.Collections.Generic;

namespace LorroMex.FmServer
{
    class SelectedUser
    {
        private List<FmServerChangeUserParam> userList = new List<FmServerChangeUserParam>();

        /// <summary>
        /// Returns the app id that already holds the user, or null once the new entry is added, so
        /// a null result means success.
        /// </summary>
        public string AddUserIfNew(FmServerChangeUserParam user)
        {
            lock(userList)
            {
                string appInstId = FindAppIdFromUser(user.UserId);
                if (appInstId != null)
                {
                    return appInstId;
                }

                userList.Add(user);
                return null;
            }
        }

        /// <summary>
        /// Eintrag entfernen
        /// </summary>
        /// <param name="userId">null: kein User registriert</param>
        public void DeleteUser(string userId)
        {
            lock (userList)
            {
                // Iterates backwards so that RemoveAt does not skip the next element; every entry
                // with that UserId is removed.
                for (int i = userList.Count - 1; i >= 0; i--)
                {
                    if (userList[i].UserId == userId)
                    {
                        userList.RemoveAt(i);
                    }
                }
            }
        }

        public void DeleteUserByAppId(string appInstanceId)
        {
            lock (userList)
            {
                for (int i = userList.Count - 1; i >= 0; i--)
                {
                    if (userList[i].AppInstanceId == appInstanceId)
                    {
                        userList.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first match in insertion order.
        /// </summary>
        public string FindAppIdFromUser(string userId) // null wenn nicht gefunden
        {
            lock (userList)
            {
                foreach (var user in userList)
                {
                    if (user.UserId == userId)
                    {
                        return user.AppInstanceId;
                    }
                }
                return null;
            }
        }



    }
}
