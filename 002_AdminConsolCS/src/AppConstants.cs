namespace AdminConsolCS
{
    public enum AppState
    {
        Server,
        WCFServer,
        PhysicalReaders,
        LogicalReaders,
        Filters,
        EventsLog
    }

    /// <summary>
    /// Filter type.
    /// </summary>
    public enum FilterType
    {
        /// <summary>
        /// The in out filter.
        /// </summary>
        InOutFilter,
        /// <summary>
        /// The inventory filter.
        /// </summary>
        InventoryFilter
    }
}
