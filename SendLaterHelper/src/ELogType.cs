namespace SendLaterHelper
{
    public enum ELogType
    {
        logtErr,
        logtWarn,
        logtInfo,
    }

    /// <summary>
    /// Logger writes entries at or below its LogLevel.
    /// </summary>
    public enum ELogLevel
    {
        loglMin,
    }
}
