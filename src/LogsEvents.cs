namespace AutomaticPartsID 
{
	/// <summary>
	/// Summary description for LogsEvents.
	/// </summary>
	public delegate void EngineLogEventHandler(pluginEventType eventType, string eventBody, string extInfo);

	/// <summary>
	/// Values are fixed at zero and one, so stored or compared numbers keep their meaning.
	/// </summary>
	public enum pluginEventType
	{
		error = 0,
		success = 1
	};
}
