/*
 * Tests the communication client against the in-process TestServer over net.tcp. Every command and
 * result type listed by CommandInformer must survive a DataContract round trip. Subscribers must
 * receive only their topics, commands must reach the server and recover after it restarts, and
 * keep-alive must rebuild a broken subscription. Tag events arrive on other threads, so Collect
 * gathers them under a lock and WaitFor polls with a time limit. Tests that need the client's
 * internals reach its private _com field by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Threading;
using MELMERO.CommunicationClient;
using MELMERO.CommunicationClient.Interfaces;
using Xunit;

namespace CommunicationClient.Tests
{
    public class ClientTests
    {
        /// <summary>
        /// The value is serialized under its declared base type, with CommandInformer's list as the
        /// known types, so a derived type comes back only if that list names it.
        /// </summary>
        private static T RoundTrip<T>(T value, Type declared)
        {
            var serializer = new DataContractSerializer(declared, CommandInformer.GetCommandTypesExternal());
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, value);
                // The stream is rewound so ReadObject starts from the XML just written.
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void EveryListedCommandAndResultRoundTrips()
        {
            var listed = CommandInformer.GetCommandTypesExternal().ToList();
            // Activator needs a public parameterless constructor, so every listed concrete command
            // must have one.
            foreach (var type in listed.Where(t => !t.IsAbstract && typeof(RFIDCommand).IsAssignableFrom(t)))
            {
                var command = (RFIDCommand)Activator.CreateInstance(type);
                command.ReceiverName = "Gate1";
                command.ComandReceiver = RFIDComandReceiver.RFIDLogicalReader;
                var back = RoundTrip(command, typeof(RFIDCommand));
                Assert.IsType(type, back);
                // MessageID is left as the constructor set it, so this checks that it is carried
                // over and not regenerated on reading.
                Assert.Equal(command.MessageID, back.MessageID);
                Assert.Equal(RFIDComandReceiver.RFIDLogicalReader, back.ComandReceiver);
            }
            foreach (var type in listed.Where(t => !t.IsAbstract && typeof(RFIDCommandResult).IsAssignableFrom(t)))
            {
                var result = (RFIDCommandResult)Activator.CreateInstance(type);
                result.IsOK = true;
                Assert.IsType(type, RoundTrip(result, typeof(RFIDCommandResult)));
            }
            // setting and deleting counterpart data both have their command and result listed
            Assert.Contains(typeof(RFIDCommandSetCounterpartInfoResult), listed);
            Assert.Contains(typeof(RFIDCommandDelCounterpartInfo), listed);
            Assert.Contains(typeof(RFIDCommandDelCounterpartInfoResult), listed);

            // enums travel as names; an unknown name gives the default member
            var write = RoundTrip<RFIDCommand>(new RFIDCommandWriteTag { TagBank = MemBank.TID, HEXData = "0A0B" }, typeof(RFIDCommand));
            Assert.Equal(MemBank.TID, ((RFIDCommandWriteTag)write).TagBank);
            // AddressWrite was never set, so -1 is the value a fresh command carries and keeps
            // through the trip.
            Assert.Equal(-1, ((RFIDCommandWriteTag)write).AddressWrite);
            Assert.Equal(MemBank.KillPassword, EnumConverter.GetMemBankByName("NoSuchBank"));
            // The lower-case name still finds Permalock.
            Assert.Equal(LockPrivilege.Permalock, EnumConverter.GetLockPrivilegeByName("permalock"));
        }

        private static List<RFIDMessageTagData> Collect(Client client)
        {
            var received = new List<RFIDMessageTagData>();
            // Handlers run on the client's receiving threads, so the list is locked here and
            // wherever it is read. Other message kinds are dropped.
            client.OnMessageEvent += (sender, e) => { lock (received) if (e is RFIDMessageTagData) received.Add((RFIDMessageTagData)e); };
            return received;
        }

        private static void WaitFor(List<RFIDMessageTagData> received, Func<List<RFIDMessageTagData>, bool> done)
        {
            // Makes up to 100 checks 100 ms apart, about ten seconds in all. On time-out it
            // returns quietly, and the assertion that follows fails.
            for (int i = 0; i < 100; i++)
            {
                lock (received) if (done(received)) return;
                Thread.Sleep(100);
            }
        }

        private static RFIDMessageTagData Tag(string reader, string epc)
        {
            return new RFIDMessageTagData { Reader = reader, RfidTag = epc, Antenna = "1" };
        }

        [Fact]
        public void SubscribesPublishesExecutesAndResubscribes()
        {
            // Each test starts its own server on a fixed port and disposes it, so tests sharing
            // the port must not overlap.
            using (new TestServer(18731))
            {
                var subscriber = new Client(ProtocolType.TCP);
                var publisher = new Client(ProtocolType.TCP);
                try
                {
                    var received = Collect(subscriber);
                    string status;
                    // status carries the reason when subscribing fails.
                    Assert.True(subscriber.Subscribe("Gate1", out status), status);
                    // A blank topic is refused.
                    Assert.False(subscriber.Subscribe(" ", out status));
                    // the server check takes a host name as well as an address
                    Assert.True(MELMERO.CommunicationClient.SubscriberFaultResilenceHelper.SubscribeReconnectionHelper.IsServerUp("net.tcp://localhost:18731/x"));

                    // One batch holds tags from two readers. The server groups it by reader, so
                    // only the Gate1 pair should reach the Gate1 subscriber.
                    publisher.SendMessage(new RFIDMessage[] { Tag("Gate1", "A1"), Tag("Gate2", "B1"), Tag("Gate1", "A2") });
                    WaitFor(received, r => r.Count >= 2);
                    // The extra wait gives a wrongly delivered Gate2 tag time to arrive before the
                    // exact comparison.
                    Thread.Sleep(300);
                    lock (received) Assert.Equal(new[] { "A1", "A2" }, received.Select(t => t.RfidTag).OrderBy(t => t));

                    // The server answers GetTags from everything published so far, so Gate2 holds
                    // only B1.
                    var result = subscriber.ExecCommand(this, new RFIDCommandGetTags { ReceiverName = "Gate2" });
                    Assert.True(result.IsOK);
                    Assert.Equal("B1", ((RFIDCommandGetTagsResult)result).TagsList.Single().RfidTag);
                    // TestServer knows only GetTags and answers anything else with a general
                    // error.
                    var refused = subscriber.ExecCommand(this, new RFIDCommandStartRead { ReceiverName = "Gate1" });
                    Assert.False(refused.IsOK);
                    Assert.Equal("unknown command", refused.Status);

                    // after the last topic is released, a new subscription receives again
                    Assert.True(subscriber.UnSubscribe("Gate1", out status), status);
                    // The second release of the same topic fails because it is no longer
                    // subscribed.
                    Assert.False(subscriber.UnSubscribe("Gate1", out status));
                    // Mono's net.tcp may reset a new connection opened while the closed one still winds down
                    Thread.Sleep(1000);
                    Assert.True(subscriber.Subscribe("Gate2", out status), status);
                    // B2 arriving shows the client opened a working subscription after the first
                    // one was closed.
                    publisher.SendMessage(Tag("Gate2", "B2"));
                    WaitFor(received, r => r.Any(t => t.RfidTag == "B2"));
                    lock (received) Assert.Contains(received, t => t.RfidTag == "B2");
                }
                finally
                {
                    // Both clients are closed in finally, so their channels are freed even when an
                    // assertion fails, and before the server is disposed.
                    subscriber.Close();
                    publisher.Close();
                }
            }
        }

        [Fact]
        public void CommandsRecoverAfterTheServerRestarts()
        {
            var server = new TestServer(18731);
            var client = new Client(ProtocolType.TCP);
            try
            {
                // The first call opens the command channel to the first server.
                Assert.True(client.ExecCommand(this, new RFIDCommandGetTags { ReceiverName = "Gate1" }).IsOK);
                // The old channel now points at a closed host, so the second call must reopen it
                // to succeed.
                server.Dispose();
                server = new TestServer(18731);
                var result = client.ExecCommand(this, new RFIDCommandGetTags { ReceiverName = "Gate1" });
                // On failure the status is shown as the assertion message.
                Assert.True(result.IsOK, result.Status);
            }
            finally
            {
                client.Close();
                server.Dispose();
            }
        }

        [Fact]
        public void AServerCheckAfterADirectReconnectReturns()
        {
            var server = new TestServer(18731);
            var client = new Client(ProtocolType.TCP);
            try
            {
                var com = (Communicate)typeof(Client).GetField("_com", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(client);
                // This is done before the abort so that the proxy exists.
                com.ReconnectProxyCom(false);
                // the command channel breaks: the check that follows reconnects it
                com.ProxyCom.InnerChannel.Abort();
                // The check runs on a task with a 60-second limit, so a hang fails the test
                // instead of stalling the run.
                var check = System.Threading.Tasks.Task.Run(() => com.isServerOnline);
                Assert.True(check.Wait(60000));
                Assert.True(check.Result);
            }
            finally
            {
                client.Close();
                server.Dispose();
            }
        }

        [Fact]
        public void ReconnectsToTheAddressItWasGiven()
        {
            var server = new TestServer(18732);
            // This client is given the loopback address explicitly, unlike the others.
            var subscriber = new Client(ProtocolType.TCP, IPAddress.Parse("127.0.0.1"));
            try
            {
                var received = Collect(subscriber);
                // This overload takes no status, so success shows only in the first tag arriving.
                subscriber.Subscribe("Gate1");
                Publish(Tag("Gate1", "A1"));
                WaitFor(received, r => r.Count >= 1);
                lock (received) Assert.Single(received);

                // the server restarts: the subscription channel breaks and keep-alive rebuilds it
                // under the remote endpoint name the client was created with
                server.Dispose();
                server = new TestServer(18732);
                var com = typeof(Client).GetField("_com", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                ((Communicate)com.GetValue(subscriber)).ForceKeepAlive();

                // The forced keep-alive above must rebuild the broken subscription before A2 is
                // published; nothing else in the test resubscribes.
                Publish(Tag("Gate1", "A2"));
                WaitFor(received, r => r.Any(t => t.RfidTag == "A2"));
                lock (received) Assert.Contains(received, t => t.RfidTag == "A2");
            }
            finally
            {
                subscriber.Close();
                server.Dispose();
            }
        }

        private static void Publish(RFIDMessage message)
        {
            // A fresh publisher is used per message and closed after half a second, so the send
            // has time to finish before its channel goes away.
            var publisher = new Client(ProtocolType.TCP, IPAddress.Parse("127.0.0.1"));
            publisher.SendMessage(message);
            Thread.Sleep(500);
            publisher.Close();
        }
    }
}
