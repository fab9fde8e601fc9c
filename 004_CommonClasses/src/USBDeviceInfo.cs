/*
 * The constructor assigns both strings, and private setters keep outside code from changing them
 * later.
 */
namespace CommonClasses
{
    public class USBDeviceInfo
    {
        public string DeviceID { get; private set; }
        public string Description { get; private set; }

        /// <summary>
        /// Arguments are stored as given, without checks, so null or empty values pass through.
        /// </summary>
        public USBDeviceInfo(string deviceID, string description)
        {
            DeviceID = deviceID;
            Description = description;
        }
    }
}
