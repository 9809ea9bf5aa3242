/*
 * Checks, on wake in a web player build, that the page URL and the content source belong to
 * validHost, and opens invalidHostRedirect if either fails. A script run in the page then repeats
 * the host check in the browser.
 */
using UnityEngine;

	public class AntiHotlink : MonoBehaviour 
	{
	
	public string validHost="gamestudio.example";
	public string invalidHostRedirect="http://www.gamestudio.example/?invalidHost";
	
	
	void Awake()
	{
		TestPiracy();
	}
	
	
	/// <summary>
	/// Returns after the first failed check, so one call opens at most one redirect.
	/// </summary>
	public void TestPiracy()
	{
		
		if (!Application.isWebPlayer) {
			
			return;
		}
		if (Application.absoluteURL.IndexOf("file:///C:/")==0) {
			return;
		}
		if (!ValidSolvovexURL(Application.absoluteURL)) {
			Application.OpenURL(invalidHostRedirect+"&InvalidURL="+Application.absoluteURL+"invalidType=abs");
			return;
		}
		
		if (!ValidSolvovexURLSRC(Application.srcValue)) {
			Application.OpenURL(invalidHostRedirect+"&InvalidURL="+Application.srcValue+"invalidType=src");
			return;
		}
		
		
		string ck="var ind =  document.location.host.indexOf(\""+validHost+"\"); if(ind==-1){ document.location='"+invalidHostRedirect+"&InvalidURL='+document.location+'invalidType=js'; }"
			+"if(ind==-1 ){ document.location='"+invalidHostRedirect+"&InvalidURL='+document.location+'invalidType=js'; } ";
		Application.ExternalEval(ck);
		
			
			
	}
	

	bool ValidSolvovexURL(string URL)
	{
		URL = URL.ToLower();
		System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex(@"http://[a-z]*."+validHost);
		System.Text.RegularExpressions.Match match = rx.Match(URL);
		if (match.Success) {
			return true;
		}	
		if (URL.IndexOf("http://"+validHost)==0) {
			return true;
		}
		return false;
	}
	
	bool ValidSolvovexURLSRC(string URL)
	{
		if (ValidSolvovexURL(URL)) {
			return true;	
		}
		if (URL.Contains("http://")) {
			return false;
		}
		if (URL.Contains("https://")) {
			return false;
		}
		if (URL.Contains("ftp://")) {
			return false;
		}
		if (URL.Contains("www.")) {
			return false;
		}
		return true;
			
	}
	
}
