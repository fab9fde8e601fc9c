/*
 * A pass-through filter: OnEvent rewrites routing fields on tag-data messages in place before
 * forwarding them, while GetTags answers without querying any reader.
 */
using CommonClasses;
using CommonFilter;
using MELMERO.CommunicationClient.Interfaces;
using System.Collections.Generic;
using System.Net.Sockets;

namespace SimpleFilter
{
    public class SimpleFilter : Filter
    {
        public SimpleFilter()
            : base("SimpleFilter")
        {
        }

        protected override FilterParameter.FilterType FilterInstanceType
        {
            get
            {
                return FilterParameter.FilterType.Simple;
            }
        }

        public override void OnEvent(object sender, RFIDMessage e)
        {
            if (e == null)
                return;

            // Exact type comparison, so subclasses of RFIDMessageTagData are dropped along with
            // every other message type.
            if (e.GetType() == typeof(RFIDMessageTagData))
            {
                RFIDMessageTagData tagData = e as RFIDMessageTagData;
                if (tagData != null)
                {
                    // These fields are set on the received object itself, so the caller's message
                    // is changed before HandleFilterData runs.
                    tagData.MessageFrom = Topic;
                    tagData.MessageTo = ServerAgentName;
                    tagData.Direction = RFIDMessage.TagDirection.IN;

                    HandleFilterData(tagData);
                }
            }
        }

        /// <summary>
        /// Each call builds a fresh result with an empty TagsList, so callers always see success
        /// and no tags.
        /// </summary>
        public override RFIDCommandResult GetTags(string readerID)
        {
            RFIDCommandGetTagsResult r = new RFIDCommandGetTagsResult();
            r.IsOK = true;
            r.TagsList = new List<RFIDMessageTagData>();
            r.Status = "OK";

            return r;
        }
    }
}
