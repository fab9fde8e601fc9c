/*
 * Checks the two JSON layers of the exchange. JsonEventSerializer turns tag events, one at a time
 * or in a list, into flat JSON text. JsonRfidCommand and JsonRfidCommandResult wrap commands,
 * command results and exchange messages, so that serializing and then deserializing gives back the
 * same concrete class. Each test builds objects in memory, serializes them and checks either the
 * text or the object read back, and the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELMERO.CommunicationClient.Interfaces;
using MELMERO.JSON;
using RFIDTools.SerializedObjects;
using Xunit;

namespace JSON.Tests
{
    public class JsonTests
    {
        [Fact]
        public void TagEventsBecomeJson()
        {
            // The tag carries three memory banks so that each filtering rule shows up: a TID bank
            // with data, an Undefined bank, and a User bank with empty data.
            var tag = new RFIDMessageTagData
            {
                Reader = "Gate1", RfidTag = "3074257BF7194E4000001A85", Antenna = "2",
                Direction = RFIDMessage.TagDirection.OUT, CreationDate = new DateTime(2026, 12, 18, 9, 30, 5),
                MemBankInfo = new List<TagMemBankInfo>
                {
                    new TagMemBankInfo { MemBank = MemBank.TID, HEXData = "E2806894200000001234ABCD" },
                    new TagMemBankInfo { MemBank = MemBank.Undefined, HEXData = "FFFF" },
                    new TagMemBankInfo { MemBank = MemBank.User, HEXData = "" }
                }
            };
            string json = JsonEventSerializer.GetJsonData(tag);
            Assert.Contains("\"Reader\":\"Gate1\"", json);
            Assert.Contains("\"Antenna\":\"2\"", json);
            Assert.Contains("\"Direction\":\"OUT\"", json);
            // CreationDate is written under the name EventTime, in a sortable form without
            // fractional seconds or a zone.
            Assert.Contains("\"EventTime\":\"2026-12-18T09:30:05\"", json);
            // The EPC bank is not in MemBankInfo, yet it appears with the RfidTag value, so the
            // serializer builds it from the tag number.
            Assert.Contains("{\"MemBank\":\"EPC\",\"Value\":\"3074257BF7194E4000001A85\"}", json);
            Assert.Contains("{\"MemBank\":\"TID\",\"Value\":\"E2806894200000001234ABCD\"}", json);
            // undefined banks and empty data are left out
            Assert.DoesNotContain("FFFF", json);
            Assert.DoesNotContain("\"User\"", json);

            // A list is wrapped in an EventList object, and a second tag with only Reader and
            // RfidTag set still serializes.
            string list = JsonEventSerializer.GetJsonData(new List<RFIDMessage> { tag, new RFIDMessageTagData { Reader = "Gate2", RfidTag = "01" } });
            Assert.StartsWith("{\"EventList\":[", list);
            Assert.Contains("\"Reader\":\"Gate2\"", list);
            // A null event yields an empty string instead of JSON text.
            Assert.Equal("", JsonEventSerializer.GetJsonData((RFIDMessage)null));
        }

        [Fact]
        public void CommandsResultsAndExchangeMessagesRoundTrip()
        {
            var command = new RFIDCommandWriteTag
            {
                ReceiverName = "Gate1", ComandReceiver = RFIDComandReceiver.RFIDLogicalReader,
                TagBank = MemBank.User, HEXData = "0A0B", ReaderAntennas = new List<ushort> { 1, 2 }
            };
            string json = JsonRfidCommand.SerialiseToJson(new JsonRfidCommand(command));
            // DeSerialiseFromJson takes the text and its encoding, and IsType proves that the
            // wrapper restores the concrete command class.
            var back = Assert.IsType<RFIDCommandWriteTag>(JsonRfidCommand.DeSerialiseFromJson(json, Encoding.UTF8).RfidCommand);
            // MessageID is not set in the initializer, so this checks that whatever value it holds
            // survives the round trip.
            Assert.Equal(command.MessageID, back.MessageID);
            Assert.Equal(MemBank.User, back.TagBank);
            Assert.Equal(RFIDComandReceiver.RFIDLogicalReader, back.ComandReceiver);
            Assert.Equal(new ushort[] { 1, 2 }, back.ReaderAntennas);

            var result = new RFIDCommandGetTagsResult
            {
                IsOK = true, Status = "OK",
                TagsList = new List<RFIDMessageTagData> { new RFIDMessageTagData { Reader = "Gate1", RfidTag = "A1", Count = 4 } }
            };
            string resultJson = JsonRfidCommandResult.SerialiseToJson(new JsonRfidCommandResult(result));
            var resultBack = Assert.IsType<RFIDCommandGetTagsResult>(JsonRfidCommandResult.DeSerialiseFromJson(resultJson, Encoding.UTF8).RfidCommandResult);
            Assert.True(resultBack.IsOK);
            Assert.Equal(4, resultBack.TagsList.Single().Count);

            // An exchange message with Cyrillic members goes through the same JsonRfidCommand
            // wrapper and comes back in its Сообщение property.
            var message = new типСообщение { ВидСообщения = "Команда", НомерСообщения = "7" };
            string messageJson = JsonRfidCommand.SerialiseToJson(new JsonRfidCommand(message));
            Assert.Equal("7", JsonRfidCommand.DeSerialiseFromJson(messageJson, Encoding.UTF8).Сообщение.НомерСообщения);
            // Whitespace-only input yields null instead of an exception.
            Assert.Null(JsonRfidCommand.DeSerialiseFromJson(" ", Encoding.UTF8));
        }
    }
}
