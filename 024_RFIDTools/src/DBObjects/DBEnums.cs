// Enumerations of values the DB objects store as codes or names.
namespace RFIDTools.DBObjects
{
    /// <summary>
    /// Members without explicit values are numbered from 0 in declaration order, so inserting or
    /// reordering members changes the code of every later member wherever these enums are kept as
    /// numbers.
    /// </summary>
    public enum DocumentStatus
    {
        New,
        Draft,
        Filled,
        Verified,
        Closed,
        Deleted,
        RFIDInput
    }

    public enum InfoSensorType
    {
        ND,
        Reader,
        Gate,
        Zone,
        Logical,
        LoadingPlace,
        Printer,
        Sighting
    }

    public enum SensorEventType
    {
        DEFAULT,
        IN,
        OUT,
        OK,
        WARNING,
        ALERT,
        ALERT_NF,
        ALERT_RE,
        ALERT_RR
    }

    public enum InfoCounterpartType
    {
        External,
        Contragent,
        MOL
    }

    public enum InfoCounterpartPermission
    {
        ND,
        User,
        Admin
    }

    /// <summary>
    /// Each value is fixed explicitly, so these codes stay the same if the members are reordered.
    /// </summary>
    public enum BaglinkDetailsStatus
    {
        SynchExisted = 0,
        SynchDeleted = 1,
        NotSynchExisted = 2,
        NotSynchDeleted = 3
    }
}
