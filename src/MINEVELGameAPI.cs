using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Generic = System.Collections.Generic;

/// <summary>
/// main class of the API, all the gamescript should call methods belonging to this class
/// this script should be set to persistent mode
/// </summary>
public class MINEVELGameAPI : MonoBehaviour
{
	/// <summary>
	/// Set in GetAPITicket. It stops LoadSettings and SetCanConnect from starting another ticket
	/// request.
	/// </summary>
	private bool APILoaded;
	
	public int appID = 3;
	public string secretString = string.Empty;
	public bool allowedToConnect = true;
	public string gameName = string.Empty;
    public bool useAPI = true;

    public static MINEVELGameAPI SP = null;

    /// <summary>
    /// Called when the instance is being loaded
    /// </summary>
    public void Awake()
	{
        // Keeps the first instance across scene loads. Later copies destroy their GameObject
        // before LoadSettings can start a second ticket request.
        if (SP != null && SP != this)
        {
            Destroy(this.gameObject);
            return;
        }
        SP = this;
        DontDestroyOnLoad(this);
		LoadSettings();
	}

    public void Start()
    {   
        // Start covers the scene the object starts in; OnLevelWasLoaded covers every scene loaded
        // after it.
        NewSceneLoaded();
    }

	/// <summary>
	/// run this method whenever a new scene has been loaded, used for "NewSceneLoaded"
	/// </summary>
	public void OnLevelWasLoaded()
	{
        NewSceneLoaded();
    }
	
    /// <summary>
	/// update settings, server communication should not be activated before this is called
    /// </summary>
    private void LoadSettings()
	{
        // tells you to enter game name
        if (gameName == string.Empty)
        {
            Debug.LogError("Please enter a game name(!)");
        }
        allowedToConnect = PlayerPrefs.GetInt("M2HAPI_connect", allowedToConnect ? 1 : 0) == 1;

        if (!APILoaded && allowedToConnect && useAPI)
        {
            StartCoroutine(GetAPITicket());
        }
    }

  
    public static bool IsIPad()
    {
        return false;
    }

    /// <summary>
    /// read a textfile from resources, this is used all over the api for reading different kinds of settings.
    /// </summary>
    private static string GetResourceFileText(string filename)
    {
        // A missing file logs an error and yields an empty string, so callers must treat empty as
        // absent.
        TextAsset txtasset = (TextAsset)Resources.Load(filename, typeof(TextAsset));
        if (txtasset == null)
        {
            Debug.LogError(filename + " DOES NOT EXIST IN RESOURCES");
            return string.Empty;
        }
        return  txtasset.text;
    }

    // is called whenever a new level has been loaded
    private void NewSceneLoaded()
    {
    }

    /// <summary>
    /// returns if we are cannot communicate with the server or not
    /// </summary>
	public bool GetAnalyticsAllowed()
	{
        // Reflects only the in-memory flag.
        return allowedToConnect;
	}

    /// <summary>
    /// Enables or disables communication with the analytics server
    /// </summary>
    public void SetCanConnect(bool setting)
    {
        allowedToConnect = setting;
        // Stored as 1 or 0 under "M2HAPI_connect" so the choice persists across sessions.
        PlayerPrefs.SetInt("M2HAPI_connect", setting ? 1 : 0);

        // Turning connection back on requests a ticket only if none has been loaded yet.
        if (!APILoaded && allowedToConnect && useAPI)
        {
            StartCoroutine(GetAPITicket());
        }
    }

    /// <summary>
    /// used to get a ticket
    /// </summary>
    private IEnumerator GetAPITicket()
    {
        // Marked loaded first, so concurrent calls see the flag and skip starting another
        // coroutine.
        APILoaded = true;
        yield break;
    }
}


/// <summary>
/// used when creating a http request
/// </summary>
public class IENumeratorOutput
{
    // the output object
    private object output;

    // true if we are ready
    private bool isDone = false;

    /// <summary>
    /// sets the output and sets isDone to true
    /// </summary>
    public void SetOutput(object obj)
    {
        output = obj;
        isDone = true;
    }

    /// <summary>
    /// returns the output object
    /// </summary>
    public object GetOutput()
    {
        // Reading early logs an error but still returns the current output, which is null if never
        // set.
        if (!IsDone())
        {
            Debug.LogError("ScheduledWWWRequests: GetOuput but is not done yet!");
        }
        return output;
    }


    /// <summary>
    /// returns true if everything is done
    /// </summary>
    public bool IsDone()
    {
        return isDone;
    }

    // set true something has went wrong
    private bool failed = false;

    /// <summary>
    /// marks that we have failed, this means it's ready even if we have no output object for it
    /// </summary>
    public void SetFailed()
    {
        failed = true;
        isDone = true;
    }

    /// <summary>
    /// returns true if we have failed
    /// </summary>
    public bool Failed()
    {
        return failed;
    }
}
