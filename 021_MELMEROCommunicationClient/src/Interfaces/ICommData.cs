/*
 * Plain value types that make up parts of RFID command data, such as named business data,
 * per-antenna settings, GPO switches and temperature settings. They hold public fields and no
 * logic, so copying one copies its fields, while any list or byte array inside stays shared
 * between the copies.
 */
using System;
using System.Collections.Generic;

namespace MELMERO.CommunicationClient.Interfaces
{
    public struct BusinessDataInfo
    {
        public string Name;
        public string Data;
    }

    public struct BusinessDataResult
    {
        public string Target;
        public List<BusinessDataInfo> MemBankData;
    }

    public struct AntennaInfo
    {
        public int Antenna;
        public int Tx;
        public int Rx;
        public int ChannelIndex;
        public int Session;
    }

    public struct ChannelGPO
    {
        public int GPOIndex;
        public bool TurnON;
    }

    /// <summary>
    /// Each setting is held twice, as an int and as a byte array, and nothing here keeps the two in
    /// step.
    /// </summary>
    public struct BinTemperature
    {
        public int HLimitCelcium;
        public byte[] HLimit;

        public int SampleTimeSecond;
        public byte[] SampleTime;

        public int ThresholdSecond;
        public byte[] Threshold;

        public int CounterSecond;
        public byte[] Counter;
    }
    
    public struct ControlTemperature
    {
        public DateTime InitDateTime;
        public string InitControl;
    }
}
