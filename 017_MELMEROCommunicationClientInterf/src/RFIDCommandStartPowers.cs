/*
 * Request and result pairs for reading, setting and changing antenna start powers; the get and set
 * results both return a list of AntennaInfo.
 */
using System.Collections.Generic;

namespace MELMERO.CommunicationClient.Interfaces
{
    public class RFIDCommandGetStartPowers : RFIDCommand
    {
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandGetStartPowersResult : RFIDCommandResult
    {
        /// <summary>
        /// Omitted when null.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public List<AntennaInfo> Powers { get; set; }
    }

    #region RFIDCommandSetStartPowers
    public class RFIDCommandSetStartPowers : RFIDCommand
    {
        /// <summary>
        /// Antenna values as an unsigned 16-bit array; null is omitted.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public ushort[] Antennas { get; set; }
    }

    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandSetStartPowersResult : RFIDCommandResult
    {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public List<AntennaInfo> Powers { get; set; }
    }
    #endregion

    public class RFIDCommandChangeStartPowers : RFIDCommand
    {
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = true)]
        public bool IsPercent { get { return isPercent; } set { isPercent = value; } }
        bool isPercent = false;
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = false)]
        public List<AntennaInfo> ConfigToSet { get; set; }
        /// <summary>
        /// A false value is still written to the message.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue = true)]
        public bool IsActivate { get; set; }
    }

    /// <summary>
    /// Carries no fields beyond RFIDCommandResult.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute]
    public class RFIDCommandChangeStartPowersResult : RFIDCommandResult
    {
    }
}
