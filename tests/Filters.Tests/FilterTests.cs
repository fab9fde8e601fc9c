/*
 * Loads each filter assembly from the test directory the way the server does and drives it
 * directly. Messages go in through OnEvent with no sender, and whatever the filter publishes is
 * caught through FilterEventOutHandler into a list. Filter parameters are set through the static
 * Filter.UpdateSingleParam, so values written by one test stay in force for later tests and later
 * loads. A test that narrows the output, such as with the tag mask, sets it back at the end. Tests
 * cover pass-through, once-per-reader accumulation, direction by antenna, arrival and departure by
 * signal, and the rule that a filter needs a name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CommonClasses;
using CommonFilter;
using MELMERO.CommunicationClient.Interfaces;
using Xunit;

namespace Filters.Tests
{
    public class FilterTests
    {
        // as the server loads them: <Name>.dll, class <Name>.<Name>
        private static IFilter Load(string name, List<RFIDMessage> output)
        {
            // Loaded by path from the base directory, then created as <Name>.<Name> and cast to
            // IFilter; a missing file or type fails the test here.
            var assembly = Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name + ".dll"));
            var filter = (IFilter)assembly.CreateInstance(name + "." + name);
            // Output is locked because some filters publish from their own threads, as the
            // departure in the InOut test shows.
            filter.FilterEventOutHandler = e => { lock (output) output.Add(e); };
            return filter;
        }

        private static RFIDMessageTagData Tag(string reader, string epc, string antenna = "1", string rssi = null)
        {
            // Count is 1 for every read, as a single sighting.
            return new RFIDMessageTagData { Reader = reader, RfidTag = epc, Antenna = antenna, RSSI = rssi, Count = 1 };
        }

        private static void Send(IFilter filter, params RFIDMessage[] messages)
        {
            foreach (var message in messages) filter.OnEvent(null, message);
        }

        private static List<RFIDMessageTagData> Tags(List<RFIDMessage> output)
        {
            // Cast throws if a filter passes on a non-tag message, so every test also checks that
            // only tag data comes out.
            lock (output) return output.Cast<RFIDMessageTagData>().ToList();
        }

        [Fact]
        public void NullAndSimplePassEveryTagMessage()
        {
            foreach (string name in new[] { "NullFilter", "SimpleFilter" })
            {
                var output = new List<RFIDMessage>();
                var filter = Load(name, output);
                // The GPI event at the end must be dropped: there are three outputs, and Cast
                // would throw on a fourth of another type.
                Send(filter, Tag("Gate1", "A1"), Tag("Gate2", "A1"), Tag("Gate1", "A1"), new RFIDMessageGPIEvent { Reader = "Gate1", GPIPort = 1 });
                // Repeats pass too, since these two filters remove nothing.
                Assert.Equal(new[] { "Gate1", "Gate2", "Gate1" }, Tags(output).Select(t => t.Reader));
                Assert.All(Tags(output), t => Assert.Equal(name, t.MessageFrom));
                Assert.All(Tags(output), t => Assert.Equal("EventManagerInternal", t.MessageTo));
                // Neither filter keeps tags, so GetTags answers OK with an empty list.
                var held = (RFIDCommandGetTagsResult)filter.GetTags("Gate1");
                Assert.True(held.IsOK);
                Assert.Empty(held.TagsList);
                filter.Stop();
            }
        }

        [Fact]
        public void AccumulatePassesEachTagOncePerReader()
        {
            // A long timeout keeps held tags from expiring while the test runs.
            Filter.UpdateSingleParam(FilterParameter.FilterType.Accumulate, "Timeout", "60000");
            var output = new List<RFIDMessage>();
            var filter = Load("AccumulateFilter", output);
            Send(filter, Tag("Gate1", "A1"), Tag("Gate1", "A1"), Tag("Gate2", "A1"), Tag("Gate1", "B1"));
            // The second Gate1 A1 is dropped. The same EPC on Gate2 is a different key, as
            // DictionaryID shows by joining reader and EPC with an underscore.
            Assert.Equal(new[] { "Gate1_A1", "Gate2_A1", "Gate1_B1" }, Tags(output).Select(t => t.DictionaryID));
            Assert.All(Tags(output), t => Assert.Equal(RFIDMessage.TagDirection.IN, t.Direction));

            // GetTags gives the reader's tags not given before
            Assert.Equal(new[] { "A1", "B1" }, ((RFIDCommandGetTagsResult)filter.GetTags("Gate1")).TagsList.Select(t => t.RfidTag).OrderBy(t => t));
            // GetTags hands over what it returns, so asking again at once gives nothing.
            Assert.Empty(((RFIDCommandGetTagsResult)filter.GetTags("Gate1")).TagsList);
            Assert.Single(((RFIDCommandGetTagsResult)filter.GetTags("Gate2")).TagsList);

            // parameters set at run time: a tag mask, and a minimal RSSI for one reader
            Filter.UpdateSingleParam(FilterParameter.FilterType.Accumulate, "TagMaskHEX", "B%");
            Filter.UpdateSingleParam(FilterParameter.FilterType.Accumulate, "Gate2_MinRSSI", "-50");
            // With mask "B%" only EPCs starting with B pass, so A2 is dropped. On Gate2, -60 is
            // under the minimum of -50 and is dropped, while -40 passes.
            Send(filter, Tag("Gate1", "A2"), Tag("Gate1", "B2"), Tag("Gate2", "B3", rssi: "-60"), Tag("Gate2", "B4", rssi: "-40"));
            // Skip(3) leaves out the three outputs from the first round.
            Assert.Equal(new[] { "B2", "B4" }, Tags(output).Skip(3).Select(t => t.RfidTag));
            filter.Stop();
            // Cleared so the mask does not carry over to later tests in the same process.
            Filter.UpdateSingleParam(FilterParameter.FilterType.Accumulate, "TagMaskHEX", "");
        }

        [Fact]
        public void DirectionFollowsTheAntennaAfterEnoughReads()
        {
            // A long timeout keeps held tags from expiring during the test.
            Filter.UpdateSingleParam(FilterParameter.FilterType.Direction, "Timeout", "60000");
            // A tag is published once it has been read twice within one second. Antenna 1 of Gate1
            // means IN, and antenna 2 means OUT.
            Filter.UpdateSingleParam(FilterParameter.FilterType.Direction, "MinObservationCount", "2");
            Filter.UpdateSingleParam(FilterParameter.FilterType.Direction, "MinObservationTime", "1000");
            Filter.UpdateSingleParam(FilterParameter.FilterType.Direction, "Gate1_Antenna1", "IN");
            Filter.UpdateSingleParam(FilterParameter.FilterType.Direction, "Gate1_Antenna2", "OUT");
            var output = new List<RFIDMessage>();
            var filter = Load("DirectionFilter", output);
            Send(filter, Tag("Gate1", "A1", "1"), Tag("Gate1", "B1", "2"), Tag("Gate2", "C1", "1"));
            // One read each is not enough, so nothing comes out yet.
            Assert.Empty(output);
            // The second reads publish A1, B1 and C1. C1's reader has no antenna mapping and gets
            // ND. The third A1 read publishes nothing further.
            Send(filter, Tag("Gate1", "A1", "1"), Tag("Gate1", "B1", "2"), Tag("Gate2", "C1", "1"), Tag("Gate1", "A1", "1"));
            Assert.Equal(new[] { "A1:IN", "B1:OUT", "C1:ND" }, Tags(output).Select(t => t.RfidTag + ":" + t.Direction));
            // GetTags for Gate1 holds the published tags A1 and B1.
            Assert.Equal(new[] { "A1", "B1" }, ((RFIDCommandGetTagsResult)filter.GetTags("Gate1")).TagsList.Select(t => t.RfidTag).OrderBy(t => t));

            // reads spread wider than the observation time start over instead of publishing
            Filter.UpdateSingleParam(FilterParameter.FilterType.Direction, "MinObservationTime", "100");
            Send(filter, Tag("Gate1", "D1", "1"));
            // The 300 ms between reads is three times the 100 ms window, so the pair never counts
            // as two reads within it. D1 is neither published nor held.
            Thread.Sleep(300);
            Send(filter, Tag("Gate1", "D1", "1"));
            Assert.DoesNotContain(Tags(output), t => t.RfidTag == "D1");
            Assert.DoesNotContain(((RFIDCommandGetTagsResult)filter.GetTags("Gate1")).TagsList, t => t.RfidTag == "D1");
            filter.Stop();
        }

        [Fact]
        public void DirectionTakesConcurrentReadsOfOneTag()
        {
            // every second read of a tag restarts its observation: readers on several threads
            // remove the same entry at once
            Filter.UpdateSingleParam(FilterParameter.FilterType.Direction, "MinObservationCount", "1000");
            // A count of 1000 is never reached in two seconds of reads, so nothing is published
            // and only the restart path runs.
            Filter.UpdateSingleParam(FilterParameter.FilterType.Direction, "MinObservationTime", "1");
            var filter = Load("DirectionFilter", new List<RFIDMessage>());
            int errors = 0;
            var until = DateTime.Now.AddSeconds(2);
            // Eight parallel workers each read 20 tags in a loop for two seconds. Any exception
            // thrown by OnEvent is counted, and the test wants none.
            Parallel.For(0, 8, k =>
            {
                while (DateTime.Now < until)
                    for (int i = 0; i < 20; i++)
                        try { filter.OnEvent(null, Tag("Gate9", "T" + i)); }
                        catch (Exception) { Interlocked.Increment(ref errors); }
            });
            filter.Stop();
            Assert.Equal(0, errors);
        }

        [Fact]
        public void InOutPublishesArrivalAndDepartureOfHighSignalTags()
        {
            // Arrival and departure events are enabled for Gate1 only.
            Filter.UpdateSingleParam(FilterParameter.FilterType.InOutHKHigh, "Gate1_EventINPubEnabled", "true");
            Filter.UpdateSingleParam(FilterParameter.FilterType.InOutHKHigh, "Gate1_EventOUTPubEnabled", "true");
            var output = new List<RFIDMessage>();
            var filter = Load("InOutHKHighFilter", output);
            // A1 read with "High" is published once as IN. B1 read with "Low" is neither published
            // nor held. The second A1 read only raises its count.
            Send(filter, Tag("Gate1", "A1", rssi: "High"), Tag("Gate1", "B1", rssi: "Low"), Tag("Gate1", "A1", rssi: "High"));
            Assert.Equal(new[] { "A1:IN" }, Tags(output).Select(t => t.RfidTag + ":" + t.Direction));
            var held = ((RFIDCommandGetTagsResult)filter.GetTags("Gate1")).TagsList.Single();
            // The held row counts both A1 reads and keeps its signal value.
            Assert.Equal(2, held.Count);
            Assert.Equal("High", held.RSSI);

            // after the time-out without reads the tag leaves
            for (int i = 0; i < 50 && Tags(output).Count < 2; i++) Thread.Sleep(100);
            // The loop above waits up to five seconds for a second output, published with no
            // further reads; it must be A1 leaving with its signal value kept.
            var left = Tags(output).Last();
            Assert.Equal("A1:OUT", left.RfidTag + ":" + left.Direction);
            Assert.Equal("High", left.RSSI);
            // the row is removed just after the departure is published
            for (int i = 0; i < 20 && ((RFIDCommandGetTagsResult)filter.GetTags("Gate1")).TagsList.Count > 0; i++) Thread.Sleep(50);
            // The loop before this allows up to one second for the held list to empty.
            Assert.Empty(((RFIDCommandGetTagsResult)filter.GetTags("Gate1")).TagsList);
            filter.Stop();
        }

        [Fact]
        public void ASignalSwitchedOnForAReaderLetsItsTagsIn()
        {
            Filter.UpdateSingleParam(FilterParameter.FilterType.InOutHKHigh, "Gate3_EventINPubEnabled", "true");
            // Switching Gate3_Low on lets a tag read with "Low" in, and it is published as IN.
            Filter.UpdateSingleParam(FilterParameter.FilterType.InOutHKHigh, "Gate3_Low", "true");
            var output = new List<RFIDMessage>();
            var filter = Load("InOutHKHighFilter", output);
            Send(filter, Tag("Gate3", "C1", rssi: "Low"));
            Assert.Equal(new[] { "C1:IN" }, Tags(output).Select(t => t.RfidTag + ":" + t.Direction));
            filter.Stop();
        }

        private class Unnamed : Filter
        {
            /// <summary>
            /// A name of only a space counts as no name, and the base constructor throws a plain
            /// Exception.
            /// </summary>
            public Unnamed() : base(" ") { }
            protected override FilterParameter.FilterType FilterInstanceType { get { return FilterParameter.FilterType.General; } }
            public override void OnEvent(object sender, RFIDMessage e) { }
        }

        [Fact]
        public void AFilterWithoutNameIsRefused()
        {
            var e = Assert.Throws<Exception>(() => new Unnamed());
            // The message text is checked exactly.
            Assert.Equal("Название фильтра не определено.", e.Message);
        }
    }
}
