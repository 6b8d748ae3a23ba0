// Stand-in for the SelbeRix server-mail service: no server here, so no mail arrives by itself. A host or a
// test hands a mail to AddMail; it stays unread until MarkMailAsRead.
using System.Collections.Generic;
using UnityEngine;

namespace SelbeRix.Mail
{
    public static class MailService
    {
        private static readonly List<MailData> s_unreadMails = new List<MailData>();

        /// <summary>
        /// Keeps the mail as unread.
        /// </summary>
        public static void AddMail(MailData mail)
        {
            s_unreadMails.Add(mail);
        }

        public static List<MailData> GetAllUnreadMail()
        {
            // A copy, since the callers remove the mails they open from the list.
            return new List<MailData>(s_unreadMails);
        }

        public static void MarkMailAsRead(string mailSource, string mailId)
        {
            Debug.Log("[Mail] read " + mailSource + "/" + mailId);
            s_unreadMails.RemoveAll(mail => mail.mailSource == mailSource && mail.mailId == mailId);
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
