// Stand-in for the SelbeRix server-mail service: no server here, so there is never unread mail.
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRix.Mail
{
    public static class MailService
    {
        public static List<MailData> GetAllUnreadMail()
        {
            return new List<MailData>();
        }

        public static void MarkMailAsRead(string mailSource, string mailId)
        {
            Debug.Log("[Mail] read " + mailSource + "/" + mailId);
        }
    }

    public class MailData
    {
        public string title;
        public string message;
        /// <summary>
        /// A JSON array such as [{"action":"coin","value":1000},{"action":"noads"}].
        /// </summary>
        public string actions;
        public string mailSource;
        public string mailId;
    }
}
