/*
 * Request with no parameters for the physical reader license status.
 */
using System.Runtime.Serialization;

namespace MELMERO.CommunicationClient.Interfaces
{
    [DataContract]
    public class RFIDCommandGetPhysicalReaderLicenseStatus : RFIDCommand
    {

    }
}
