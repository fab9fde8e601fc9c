/*
 * Re-addresses each tag-data message from this filter's topic to the server agent and hands it to
 * HandleFilterData, doing no filtering of its own; tag queries get an empty successful result.
 */
using System.Collections.Generic;
using CommonClasses;
using CommonFilter;
using MELMERO.CommunicationClient.Interfaces;

namespace NullFilter
{
    public class NullFilter : Filter
    {
        protected override FilterParameter.FilterType FilterInstanceType
        {
            get { return FilterParameter.FilterType.Null; }
        }

        public NullFilter() : base("NullFilter") { }

        public override void OnEvent(object sender, RFIDMessage e)
        {
            if(e == null)
                return ;
            // Null messages and any message that is not tag data are dropped here.
            if (!(e is RFIDMessageTagData))
                return;
            e.MessageFrom = Topic;
            e.MessageTo = ServerAgentName;
            HandleFilterData(e);
        }

        /// <summary>
        /// readerID is ignored, so every reader gets the same empty, OK result.
        /// </summary>
        public override RFIDCommandResult GetTags(string readerID)
        {
            RFIDCommandGetTagsResult result = new RFIDCommandGetTagsResult();
            result.IsOK = true;
            result.TagsList = new List<RFIDMessageTagData>();
            result.Status = "OK";
            return result;
        }
    }
}
