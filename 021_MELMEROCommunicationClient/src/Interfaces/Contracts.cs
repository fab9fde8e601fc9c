/*
 * WCF contracts of the RFID communication server: the duplex subscription (subscribe to a reader,
 * publish messages, keep-alive) whose callback is IEvent, and the command service. CommandProxy is
 * the command client; AddKnownTypes gives every operation a serializer that knows the command and
 * result types of CommandInformer (Mono ignores ServiceKnownType and operation known types).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Description;
using System.Xml;

namespace MELMERO.CommunicationClient.Interfaces
{
    [ServiceContract]
    public interface IEvent
    {
        [OperationContract(IsOneWay = true)]
        void OnEvent(RFIDMessage[] e);
    }

    [ServiceContract(CallbackContract = typeof(IEvent))]
    public interface ISubscription
    {
        [OperationContract]
        void Subscribe(string topicName);

        [OperationContract]
        void UnSubscribe(string topicName);

        [OperationContract(IsOneWay = true)]
        void SendMessage(RFIDMessage[] e);

        /// <summary>
        /// requestAnswer: сервер отвечает пустым событием, чтобы клиент видел, что канал жив
        /// </summary>
        [OperationContract]
        void KeepAlive(bool requestAnswer);
    }

    [ServiceContract]
    public interface IERFIDCommand
    {
        [OperationContract]
        RFIDCommandResult ExecCommand(RFIDCommand ERFIDcommand);
    }

    public class CommandProxy : ClientBase<IERFIDCommand>, IERFIDCommand
    {
        public CommandProxy(string endpointConfigurationName)
            : base(endpointConfigurationName)
        {
            AddKnownTypes(Endpoint);
        }

        public RFIDCommandResult ExecCommand(RFIDCommand ERFIDcommand)
        {
            return Channel.ExecCommand(ERFIDcommand);
        }

        /// <summary>
        /// Gives every operation of the endpoint a serializer that knows the CommandInformer types.
        /// </summary>
        public static void AddKnownTypes(ServiceEndpoint endpoint)
        {
            foreach (OperationDescription operation in endpoint.Contract.Operations)
            {
                var existing = operation.Behaviors.Find<DataContractSerializerOperationBehavior>();
                if (existing != null) operation.Behaviors.Remove(existing);
                operation.Behaviors.Add(new KnownTypesBehavior(operation));
            }
        }

        private class KnownTypesBehavior : DataContractSerializerOperationBehavior
        {
            public KnownTypesBehavior(OperationDescription operation) : base(operation) { }

            public override XmlObjectSerializer CreateSerializer(Type type, string name, string ns, IList<Type> knownTypes)
            {
                return base.CreateSerializer(type, name, ns, knownTypes.Concat(CommandInformer.GetCommandTypesExternal()).ToList());
            }

            public override XmlObjectSerializer CreateSerializer(Type type, XmlDictionaryString name, XmlDictionaryString ns, IList<Type> knownTypes)
            {
                return base.CreateSerializer(type, name, ns, knownTypes.Concat(CommandInformer.GetCommandTypesExternal()).ToList());
            }
        }
    }
}
