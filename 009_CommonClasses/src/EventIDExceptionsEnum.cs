namespace CommonClasses
{
    /// <summary>
    /// Event IDs of the errors written to the event log
    /// </summary>
    public enum EventIDExceptionsEnum
    {
        PublishData_Error = 2001,
        VitalReaderReadingError = 2002
    }
}
