// Stand-in for the analytics plug-in: page views and events are accepted and logged; nothing is sent.
public interface IGALogger
{
	void log(string data);
	void logStartRequest(string url);
	void logSuccessfulRequest(string url);
	void logFailedRequest(string url, string error);
}

public class Google
{
	public static Google analytics = new Google();
	public IGALogger logger = new GAEmptyLogger();
	public void logPageView(string page) { logger.log("page " + page); }
	public void logEvent(string category, string action, string label, string value) { logger.log("event " + category + "/" + action + "/" + label + "/" + value); }
}
