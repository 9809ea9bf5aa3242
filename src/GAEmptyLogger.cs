/// <summary>
/// logger that discards everything
/// </summary>
public class GAEmptyLogger : IGALogger
{
    /// <summary>
    /// Each IGALogger callback here has an empty body, so messages and request outcomes are simply
    /// dropped.
    /// </summary>
    public void log(string data)
    {
    }

    public void logStartRequest(string url)
    {
    }

    public void logSuccessfulRequest(string url)
    {
    }

    public void logFailedRequest(string url, string error)
    {
    }
}
