namespace AutomaticPartsID
{
    /// <summary>
    /// Summary description for ILogsEvents.
    /// </summary>
    public interface ILogsEvents
    {
        /// <summary>
        /// Receives each log entry; eventType marks it as an error or a success.
        /// </summary>
        void NextEventLog(pluginEventType eventType, string eventBody, string extInfo);
    }
}
