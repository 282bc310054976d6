/*
 * Builds mail records, feeds them to MailMgr as server replies through the client's protocol
 * dispatcher (main type 2, sub type 48 for a full mail list, 49 for one added mail), and checks
 * MailMgr's cache, which is keyed by sId. The test calls Init first and Clear in a finally block,
 * so the singleton's cache starts empty and is emptied even when an assertion fails.
 */
using CrystalNetClient;
using Xunit;

namespace Game.Tests
{
    /// <summary>MailMgr's handlers, fed the replies the server sends, through the client's own dispatch.</summary>
    public class MailTests
    {
        /// <summary>
        /// Builds a minimal message whose only varying field is sId, the key the cache is checked
        /// by.
        /// </summary>
        static core.MailInfo.data Mail(long sId)
        {
            core.MailInfo.data mail = new core.MailInfo.data();
            mail.sId = sId;
            mail.mailType = "Message";
            mail.title = "Mail_1_Title";
            mail.messageContent = "Mail_1_Content";
            mail.args.Add("GM");
            return mail;
        }

        static void Receive(ushort main, ushort sub, object body)
        {
            // The assertions right after each call rely on the mail handler having run by the time
            // Dispatch returns.
            PluginSingleton<ProtolHandler>.Instance.Dispatch(NetworkPacket.Create(main, sub, body));
        }

        [Fact]
        public void FullListReplacesTheCacheAndAnAddedMailReplacesItsId()
        {
            MailMgr.Instance.Init();
            try
            {
                c2g.S_LoadMailList.data first = new c2g.S_LoadMailList.data();
                first.mailList.Add(Mail(1));
                first.mailList.Add(Mail(2));
                Receive(2, 48, first);
                Assert.Equal(2, MailMgr.Instance.mailInfoList.Count);

                c2g.S_LoadMailList.data second = new c2g.S_LoadMailList.data();
                second.mailList.Add(Mail(3));
                Receive(2, 48, second);
                // The second list holds only sId 3, and the keys come out exactly {3}, so a full
                // list replaces the cache instead of merging into it.
                Assert.Equal(new long[] { 3 }, new System.Collections.Generic.List<long>(MailMgr.Instance.mailInfoList.Keys).ToArray());

                c2g.S_AddMail.data again = new c2g.S_AddMail.data();
                again.sId = 3;
                again.mailID = 1;
                again.sendTime = 77;
                // The sId 3 already exists, so the entry is replaced: the count stays at one and
                // sendTime now reads 77.
                Receive(2, 49, again);
                Assert.Single(MailMgr.Instance.mailInfoList);
                Assert.Equal(77, MailMgr.Instance.mailInfoList[3].sendTime);
            }
            finally
            {
                MailMgr.Instance.Clear();
            }
        }
    }
}
