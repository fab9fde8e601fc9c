/*
 * Runs the ALE service in-process behind a WCF host on a local address and drives it through the
 * generated client, while tags go straight into the service object through OnEvent as a reader's
 * events would. Each test defines specs or starts a poll or immediate call on another task, sends
 * tags with Read, then compares sorted tag lists taken from the reports. xUnit builds a new
 * AleServiceTests for every test, so each test opens its own host on the same address and Dispose
 * must close it again. CallbackReceiver plays an HTTP subscriber and catches one report.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;
using MELMERO.ALE;
using MELMERO.ALE.AL;
using MELMERO.CommunicationClient.Interfaces;
using Xunit;

namespace ALE.Tests
{
    // Receives the reports of an HTTP subscriber as the SOAP XML that arrives. Test code only.
    public class CallbackReceiver : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly Task<ECReports> Reports;

        /// <summary>
        /// Listening starts at once, before any subscription points here, and exactly one request
        /// is handled on a pool thread. It is answered with 202, then the first element named
        /// reports anywhere in the SOAP body is deserialized under that element's own namespace, so
        /// the namespace the service writes does not matter.
        /// </summary>
        public CallbackReceiver(string prefix)
        {
            listener.Prefixes.Add(prefix);
            listener.Start();
            Reports = Task.Run(() =>
            {
                HttpListenerContext context = listener.GetContext();
                XDocument body;
                using (var reader = new StreamReader(context.Request.InputStream))
                    body = XDocument.Parse(reader.ReadToEnd());
                context.Response.StatusCode = 202;
                context.Response.Close();
                // First throws when the body holds no reports element, which faults the Reports
                // task.
                XElement reports = body.Descendants().First(item => item.Name.LocalName == "reports");
                return (ECReports)new XmlSerializer(typeof(ECReports), new XmlRootAttribute("reports") { Namespace = reports.Name.NamespaceName }).Deserialize(reports.CreateReader());
            });
        }

        /// <summary>
        /// Closing the listener also ends a GetContext still waiting, so Reports faults instead of
        /// keeping a thread when no report came.
        /// </summary>
        public void Dispose()
        {
            listener.Close();
        }
    }

    public class AleServiceTests : IDisposable
    {
        // urn:epc:tag:sgtin-96:3.0614141.812345.6789 and .6790
        const string Tag6789 = "3074257BF7194E4000001A85";
        const string Tag6790 = "3074257BF7194E4000001A86";
        const string Address = "http://127.0.0.1:18741/ALE";

        readonly ALEECBaseAL service = new ALEECBaseAL(null);
        readonly ServiceHost host;
        readonly ALEServicePortTypeClient client;

        public AleServiceTests()
        {
            host = new ServiceHost(service, new Uri(Address));
            // WCF opens a host built on a given service instance only when the instance mode is
            // Single, and this keeps the client and OnEvent on the same object.
            host.Description.Behaviors.Find<ServiceBehaviorAttribute>().InstanceContextMode = InstanceContextMode.Single;
            // Faults then carry the service's exception messages, which
            // InvalidRequestsGiveTheAleExceptions searches for the ALE exception names.
            host.Description.Behaviors.Find<ServiceDebugBehavior>().IncludeExceptionDetailInFaults = true;
            host.AddServiceEndpoint(typeof(ALEServicePortType), new BasicHttpBinding(), "");
            host.Open();
            client = new ALEServicePortTypeClient(new BasicHttpBinding() { SendTimeout = TimeSpan.FromSeconds(90) }, new EndpointAddress(Address));
        }

        public void Dispose()
        {
            foreach (string name in client.getECSpecNames(new EmptyParms()))
                client.undefine(new Undefine() { specName = name });
            client.Close();
            host.Close();
            service.Stop();
        }

        /// <summary>
        /// The only boundary is a 2 ms duration; tests add a repeat period or clear the boundary
        /// where they need another one.
        /// </summary>
        static ECSpec Spec(string reader, params ECReportSpec[] reports)
        {
            return new ECSpec()
            {
                logicalReaders = new[] { reader },
                boundarySpec = new ECBoundarySpec() { duration = new ECTime() { Value = 2, unit = "MS" } },
                reportSpecs = reports
            };
        }

        /// <summary>
        /// Tags and counts are both requested, so Tags and groupCount find data; without set,
        /// reportSet stays null.
        /// </summary>
        static ECReportSpec Report(string name, string set = null)
        {
            return new ECReportSpec()
            {
                reportName = name,
                reportSet = set == null ? null : new ECReportSetSpec() { set = set },
                output = new ECReportOutputSpec() { includeTag = true, includeCount = true }
            };
        }

        /// <summary>
        /// The half-second wait lets a poll or immediate call just started on another task reach
        /// the service before its tags do.
        /// </summary>
        void Read(string reader, params string[] tags)
        {
            Thread.Sleep(500);
            foreach (string tag in tags)
                service.OnEvent(this, new RFIDMessageTagData() { Reader = reader, RfidTag = tag });
        }

        /// <summary>
        /// Members of every group are flattened and sorted, so arrival order does not matter; a
        /// missing report or one without groups gives an empty array, as ADDITIONS does when
        /// nothing is new.
        /// </summary>
        static string[] Tags(ECReports reports, string report)
        {
            ECReport found = reports.reports.FirstOrDefault(item => item.reportName == report);
            return (found == null || found.group == null ? new ECReportGroup[0] : found.group)
                .SelectMany(item => item.groupList.member).Select(item => item.tag.Value).OrderBy(item => item).ToArray();
        }

        [Fact]
        public void PollReportsTheCycleTagsGroupedAndFiltered()
        {
            ECReportSpec grouped = Report("grouped");
            // X groups tags by that field: both tags share 0614141, so a single group named with X
            // replaced by it counts 2.
            grouped.groupSpec = new ECGroupSpec() { pattern = new[] { "urn:epc:pat:sgtin-96:3.X.*.*" } };
            ECReportSpec filtered = Report("filtered");
            // a literal element matches the whole field: 678 does not exclude 6789
            filtered.filterSpec = new ECFilterSpec() { excludePatterns = new[] { "urn:epc:pat:sgtin-96:3.0614141.812345.6790", "urn:epc:pat:sgtin-96:3.0614141.812345.678" } };
            // In the ALE field syntax @1.16.32 asks for 16 bits of bank 1 from bit 32; the
            // assertion expects 3074, the tag's first four hex digits.
            filtered.output.extension = new ECReportOutputSpecExtension()
            {
                fieldList = new[] { new ECReportOutputFieldSpec() { fieldspec = new ECFieldSpec() { fieldname = "@1.16.32" } } }
            };
            // a range compares numbers, so 6789 lies between 6000 and 10000
            ECReportSpec ranged = Report("ranged");
            ranged.filterSpec = new ECFilterSpec() { includePatterns = new[] { "urn:epc:pat:sgtin-96:3.0614141.812345.[6000-10000]" } };
            // The Dock1 tag read below belongs to the dock spec only and must not appear in any
            // gate report.
            client.define(new Define() { specName = "gate", spec = Spec("Gate1", grouped, filtered, ranged) });
            client.define(new Define() { specName = "dock", spec = Spec("Dock1", Report("all")) });

            Assert.Equal(new[] { "dock", "gate" }, client.getECSpecNames(new EmptyParms()).OrderBy(item => item));
            Assert.Equal("Gate1", client.getECSpec(new GetECSpec() { specName = "gate" }).logicalReaders.Single());

            // poll blocks until the cycle's reports are ready, and the reads below are what fill
            // that cycle, so it runs on another task.
            Task<ECReports> poll = Task.Run(() => client.poll(new Poll() { specName = "gate" }));
            Read("Gate1", Tag6789, Tag6790);
            Read("Dock1", "3074257BF7194E4000001A87");
            ECReports reports = poll.Result;

            ECReportGroup group = reports.reports.Single(item => item.reportName == "grouped").group.Single();
            Assert.Equal("urn:epc:pat:sgtin-96:3.0614141.*.*", group.groupName);
            Assert.Equal(2, group.groupCount.count);
            Assert.Equal(new[] { "urn:epc:tag:sgtin-96:3.0614141.812345.6789" }, Tags(reports, "filtered"));
            Assert.Equal(new[] { "urn:epc:tag:sgtin-96:3.0614141.812345.6789", "urn:epc:tag:sgtin-96:3.0614141.812345.6790" }, Tags(reports, "ranged"));
            ECReportMemberField field = reports.reports.Single(item => item.reportName == "filtered").group.Single().groupList.member.Single().extension.fieldList.Single();
            Assert.Equal("3074", field.value);
        }

        [Fact]
        public void ImmediateReportsAdditionsThenDeletions()
        {
            // deletions are reported when a repeat period ends the cycle
            ECSpec spec = Spec("Gate2", Report("added", "ADDITIONS"), Report("gone", "DELETIONS"));
            spec.boundarySpec.repeatPeriod = new ECTime() { Value = 2, unit = "MS" };
            spec.boundarySpec.duration.Value = 10;

            Task<ECReports> first = Task.Run(() => client.immediate(new Immediate() { spec = spec }));
            Read("Gate2", Tag6789, Tag6790);
            Assert.Equal(new[] { "urn:epc:tag:sgtin-96:3.0614141.812345.6789", "urn:epc:tag:sgtin-96:3.0614141.812345.6790" }, Tags(first.Result, "added"));

            // The same spec runs again with 6789 only: ADDITIONS is empty because 6789 was already
            // in the first cycle, and DELETIONS lists 6790.
            Task<ECReports> second = Task.Run(() => client.immediate(new Immediate() { spec = spec }));
            Read("Gate2", Tag6789);
            Assert.Empty(Tags(second.Result, "added"));
            Assert.Equal(new[] { "urn:epc:tag:sgtin-96:3.0614141.812345.6790" }, Tags(second.Result, "gone"));
        }

        [Fact]
        public void SubscribersOverFileAndHttpReceiveTheReport()
        {
            string file = Path.Combine(Path.GetTempPath(), "ale-" + Guid.NewGuid() + ".xml");
            using (var receiver = new CallbackReceiver("http://127.0.0.1:18742/callback/"))
            {
                client.define(new Define() { specName = "door", spec = Spec("Door1", Report("all")) });
                // AbsoluteUri turns the temp path into a file: URI, so the service writes this
                // subscriber's report to that file.
                client.subscribe(new Subscribe() { specName = "door", notificationURI = new Uri(file).AbsoluteUri });
                client.subscribe(new Subscribe() { specName = "door", notificationURI = "http://127.0.0.1:18742/callback/" });
                // one unsubscribed while the spec is active is no longer listed
                client.subscribe(new Subscribe() { specName = "door", notificationURI = "http://127.0.0.1:18743/gone/" });
                client.unsubscribe(new Unsubscribe() { specName = "door", notificationURI = "http://127.0.0.1:18743/gone/" });
                Assert.Equal(2, client.getSubscribers(new GetSubscribers() { specName = "door" }).Length);

                Read("Door1", Tag6789);
                // The ten-second limit makes a missing callback fail the test instead of hanging
                // it.
                Assert.True(receiver.Reports.Wait(TimeSpan.FromSeconds(10)));
                Assert.Equal(new[] { "urn:epc:tag:sgtin-96:3.0614141.812345.6789" }, Tags(receiver.Reports.Result, "all"));
                // The file holds the ECReports XML without a SOAP envelope, so a serializer with
                // the default root reads it.
                var fromFile = (ECReports)new XmlSerializer(typeof(ECReports)).Deserialize(new StringReader(File.ReadAllText(file)));
                Assert.Equal(new[] { "urn:epc:tag:sgtin-96:3.0614141.812345.6789" }, Tags(fromFile, "all"));
                File.Delete(file);

                // nor one unsubscribed after the cycle's report
                client.unsubscribe(new Unsubscribe() { specName = "door", notificationURI = "http://127.0.0.1:18742/callback/" });
                Assert.Single(client.getSubscribers(new GetSubscribers() { specName = "door" }));
            }
        }

        [Fact]
        public void ASpecOfOneReaderReportsTagsThatAnotherReaderSawFirst()
        {
            client.define(new Define() { specName = "gate2", spec = Spec("Gate2", Report("all")) });
            Task<ECReports> poll = Task.Run(() => client.poll(new Poll() { specName = "gate2" }));
            // Gate1 sees the tag first; gate2, bound to Gate2 alone, must still report it when
            // Gate2 reads it.
            Read("Gate1", Tag6789);
            Read("Gate2", Tag6789);
            Assert.Equal(new[] { "urn:epc:tag:sgtin-96:3.0614141.812345.6789" }, Tags(poll.Result, "all"));
        }

        [Fact]
        public void InvalidRequestsGiveTheAleExceptions()
        {
            client.define(new Define() { specName = "twice", spec = Spec("Gate3", Report("all")) });

            var duplicate = Assert.ThrowsAny<FaultException>(() => client.define(new Define() { specName = "twice", spec = Spec("Gate3", Report("all")) }));
            Assert.Contains("DuplicateNameException", duplicate.Message);

            ECSpec badReader = Spec("Gate*", Report("all"));
            badReader.logicalReaders = new[] { "Gate*", "Gate3" };
            var invalid = Assert.ThrowsAny<FaultException>(() => client.define(new Define() { specName = "bad", spec = badReader }));
            Assert.Contains("ECSpecValidationException", invalid.Message);

            ECSpec noStop = Spec("Gate3", Report("all"));
            // An empty boundary spec has no duration or other condition that ends a cycle.
            noStop.boundarySpec = new ECBoundarySpec();
            Assert.Contains("ECSpecValidationException", Assert.ThrowsAny<FaultException>(() => client.define(new Define() { specName = "nostop", spec = noStop })).Message);

            Assert.Contains("NoSuchNameException", Assert.ThrowsAny<FaultException>(() => client.poll(new Poll() { specName = "missing" })).Message);
            Assert.Contains("InvalidURIException", Assert.ThrowsAny<FaultException>(() => client.subscribe(new Subscribe() { specName = "twice", notificationURI = "not a uri" })).Message);
            // None of the rejected defines left a spec behind.
            Assert.Equal(new[] { "twice" }, client.getECSpecNames(new EmptyParms()));
        }
    }
}
