/*
 * Runs the real communication server in-process, once per test class, through an xUnit class
 * fixture, and drives it from outside. A shared Client publishes and subscribes over net.tcp. An
 * HTTP gateway takes JSON-serialized commands and exchange containers, and a SOAP endpoint takes
 * commands as well. Tests share the server, the client and the database file, so events and rows
 * from one test may be seen by another. For that reason the assertions filter by reader name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Text;
using System.Threading;
using CommunicationServer;
using MELMERO.CommunicationClient;
using MELMERO.CommunicationClient.Interfaces;
using MELMERO.JSON;
using RFIDTools;
using RFIDTools.DBObjects;
using RFIDTools.SerializedObjects;
using Xunit;

namespace CommunicationServer.Tests
{
    // The server stand-in as its program starts it, configured by this project's App.config.
    public class ServerFixture : IDisposable
    {
        /// <summary>
        /// Started in the fixture constructor and stopped in Dispose, so it lives for the whole
        /// test class.
        /// </summary>
        public readonly Server Server = new Server();
        public readonly Client Client;

        public ServerFixture()
        {
            Server.Start();
            // Uses a fresh database file in the temp folder per run, so documents saved by earlier
            // runs cannot satisfy the existence check.
            RFIDEnvironment.DBConnectionString = "Data Source=" + Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            Client = new Client(ProtocolType.TCP);
        }

        public void Dispose()
        {
            // The client is closed before the server stops, while its channels can still close
            // normally.
            Client.Close();
            Server.Stop();
        }
    }

    public class ServerTests : IClassFixture<ServerFixture>
    {
        /// <summary>
        /// This is the JSON gateway. Requests are posted as the body, and the reply is the response
        /// body.
        /// </summary>
        const string Gateway = "http://127.0.0.1:38085/";
        readonly Client client;

        public ServerTests(ServerFixture fixture)
        {
            client = fixture.Client;
        }

        static RFIDMessageTagData Tag(string reader, string epc)
        {
            return new RFIDMessageTagData { Reader = reader, RfidTag = epc, Antenna = "1", Count = 1 };
        }

        static string Post(string body)
        {
            // UTF-8 is used both ways, since the exchange container carries Cyrillic names and
            // values.
            using (var web = new WebClient { Encoding = Encoding.UTF8 })
                return web.UploadString(Gateway, body);
        }

        [Fact]
        public void PublishedTagsReachSubscribersThroughTheReadersFilter()
        {
            var received = new List<RFIDMessageTagData>();
            // The handler stays on the shared client after the test; filtering by reader keeps
            // other tests' tags out of the counts.
            client.OnMessageEvent += (sender, e) => { lock (received) if (e is RFIDMessageTagData) received.Add((RFIDMessageTagData)e); };
            client.Subscribe("Gate1");
            client.Subscribe("Gate3");

            // Gate1's repeated A1 should come out once, marked as passed by the accumulate filter.
            // Both Gate3 copies of C1 arrive, so Gate3's tags are not deduplicated.
            client.SendMessage(new RFIDMessage[] { Tag("Gate1", "A1"), Tag("Gate1", "A1"), Tag("Gate1", "A2"), Tag("Gate3", "C1"), Tag("Gate3", "C1") });
            // A fixed wait is used, since delivery runs on other threads.
            Thread.Sleep(2000);

            lock (received)
            {
                Assert.Equal(new[] { "A1", "A2" }, received.Where(t => t.Reader == "Gate1").Select(t => t.RfidTag).OrderBy(t => t));
                Assert.All(received.Where(t => t.Reader == "Gate1"), t => Assert.Equal("AccumulateFilter", t.MessageFrom));
                Assert.Equal(2, received.Count(t => t.Reader == "Gate3"));
            }
        }

        [Fact]
        public void GatewayCarriesOutJsonCommandsOnTheServer()
        {
            // The tag is published first, so the logical reader Gate4 has it to seek.
            client.SendMessage(Tag("Gate4", "3074257BF7194E4000001A85"));
            // the gateway waits for requests in turns of two seconds
            Thread.Sleep(2500);

            // In the Gen2 layout the EPC bank begins with its CRC and PC words, so reading from
            // word 2 returns the EPC itself, which is what the assertion expects.
            string reply = Post(JsonRfidCommand.SerialiseToJson(new JsonRfidCommand(new RFIDCommandReadTag
            {
                ComandReceiver = RFIDComandReceiver.RFIDLogicalReader,
                ReceiverName = "Gate4",
                RfidTagToSeek = "3074257BF7194E4000001A85",
                TagBank = MemBank.EPC,
                AddressRead = 2
            })));

            var result = (RFIDCommandReadTagResult)JsonRfidCommandResult.DeSerialiseFromJson(reply, Encoding.UTF8).RfidCommandResult;
            Assert.True(result.IsOK, result.Status);
            Assert.Equal("3074257BF7194E4000001A85", result.HEXData);
        }

        [Fact]
        public void GatewaySavesAnExchangeMessageAndAnswers()
        {
            string status;
            // The container is parsed from XML; status would carry a parse message but is not
            // checked.
            var container = (XMLCommandContainer)SerializedZensarioObject.GetRootElement(
                "<Контейнер xmlns=\"http://www.melmero.ru/xsd\"><Сообщение><ВидСообщения>RFIDDOC</ВидСообщения><ВидДокумента>Документ</ВидДокумента>" +
                "<КлассДокумента>Перемещение</КлассДокумента><ТипДокумента>Перемещение ОС</ТипДокумента><НомерДокумента>H-1</НомерДокумента>" +
                "<Дата>2026-12-01T10:00:00</Дата><Статус>FILLED</Статус><Склад1><ID>L1</ID></Склад1><СтрокиДокумента><Номенклатура><ID>P1</ID></Номенклатура>" +
                "<Количество>1</Количество><ОбъектУчета><ИнвНомер>INV-1</ИнвНомер><Статус>FOUND</Статус><Метка Hex=\"3074257BF7194E4000001A85\" /></ОбъектУчета>" +
                "</СтрокиДокумента></Сообщение></Контейнер>", out status);

            // The whole container goes through the gateway wrapped in a JSON command.
            string reply = Post(JsonRfidCommand.SerialiseToJson(new JsonRfidCommand(container.CommandContainer)));

            var answer = JsonRfidCommandResult.DeSerialiseFromJson(reply, Encoding.UTF8).Контейнер;
            // The answer must hold an OperationStatus message with comment "OK" for document H-1;
            // the raw reply is shown on failure.
            Assert.True(answer.Сообщение.Any(m => m.ВидСообщения == "OperationStatus" && m.Комментарий == "OK" && m.НомерДокумента == "H-1"), reply);
            // The document must now be in the database under its type and number.
            Assert.True(InfoDocument.GetExisted("INVOICE", "Перемещение ОС", "H-1").isExistedValue);
        }

        [Fact]
        public void GatewayAnswersEmptyOrMalformedRequestsWithAnEmptyObject()
        {
            // Neither an empty body nor cut-off JSON gets an error reply; both get an empty JSON
            // object.
            Assert.Equal("{}", Post(""));
            Assert.Equal("{}", Post("{\"RfidCommand\":"));
        }

        [Fact]
        public void ALicenceFileSentOverSoapIsRefused()
        {
            // The SOAP endpoint listens on its own port and path, apart from the gateway.
            using (var service = new Bagoperation.ComServerSOAP.UserService { Url = "http://127.0.0.1:18837/MELMEROCommunicationServer/" })
            {
                var result = service.ExecCommand(new Bagoperation.ComServerSOAP.RFIDCommandLoadLicenseFile { ComandReceiver = "SERVER", FileName = "license.key" });
                Assert.IsType<Bagoperation.ComServerSOAP.RFIDCommandLoadLicenseFileResult>(result);
                Assert.False(result.IsOK);
                // The server refuses a licence file sent this way with status "refused", not with
                // a fault.
                Assert.Equal("refused", result.Status);
            }
        }
    }
}
