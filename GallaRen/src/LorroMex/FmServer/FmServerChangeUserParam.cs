/*
 * Serializable request that registers a user for one program instance on the license server. It
 * carries the instance id plus the user's id and name.
 */
using System;
using GallaRen.Data;

namespace LorroMex.FmServer
{
    [Serializable]
    public class FmServerChangeUserParam
    {
        public string AppInstanceId
        {
            get { return appInstanceId; }
            set { appInstanceId = value; }
        }
        private string appInstanceId;
        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }
        private string userId;

        public string UserName { get => this.userName; set => this.userName = value; }
        
        private string userName = string.Empty;

        /// <summary>
        /// user must not be null, because its Id and Name are read directly.
        /// </summary>
        public FmServerChangeUserParam(string appInstanceId, CsUser user)
        {
            this.appInstanceId = appInstanceId;
            this.userId = user.Id;
            this.userName = user.Name;
        }

        /// <summary>
        /// The text form shows only the instance id and the user id, not the name.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} / {1}", appInstanceId, userId);
        }
    }
}
