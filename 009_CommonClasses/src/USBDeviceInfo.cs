/*
 * Read-only pair of a device ID and display text, set once in the constructor by the WMI listings.
 */
namespace CommonClasses
{
    public class USBDeviceInfo
    {
        public USBDeviceInfo(string deviceID, string description)
        {
            this.DeviceID = deviceID;
            this.Description = description;
        }
        public string DeviceID { get; private set; }
        public string Description { get; private set; }
    }
}
