/*
 * Defines a settings struct and listener interfaces. Through these, callers receive A/B test
 * session start, end and JSON diffs; app settings loads, download start or errors; in-game ad
 * assets as GameObjects; and extended tracking start and stop.
 */
using LitJson;
using UnityEngine;
using P31RestKit;



namespace Daltavik{
	public struct DaltavikSettings {
		/// <summary>
		/// Picks dev or live from Enviroment.
		/// </summary>
		public Enviroment SG_ENVIRONMENT_KEY;
		public string SG_ENVIRONMENT_SETTINGS_URL_GET;
		public float SG_APP_SETTINGS_POLL_TIME_KEY;
		public string SG_TRACKING_ID_KEY;
		public Store SG_STORE_ID;
	}

	public interface DaltavikABTestListener {
		
		void ABTestSessionDidStart();
		void ABTestSessionDidEnd();
		/// <summary>
		/// Diffs arrive as LitJson JsonData, with no typed model.
		/// </summary>
		void ABTestSessionDiffReceived(JsonData diffs);
	}
	
	public interface DaltavikAppSettingsListener  {
		
		void AppSettingsDidLoad(JsonData data);
		void AppSettingsDidFailWithError(string error);
		void AppSettingsDidStartDownload();
	}
	
	public interface DaltavikInGameAdsListener {
		
		/// <summary>
		/// The loaded asset is handed over as a ready GameObject.
		/// </summary>
		void AdDidLoadIngameAsset(GameObject billboard);
		void AdDidFailIngameAsset(string error);
	}

	public interface DaltavikTrackingExtendedListener {

		void TrackExtendedDidStart();
		void TrackExtendedDidStop();
	}

	
	
	
}
