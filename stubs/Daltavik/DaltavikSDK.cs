// Stand-in for the ad and app-settings service SDK. No server here: the app settings are read from
// the address the game configures (a file of the game) and handed to the listener; ads are not
// shown (the request is logged). Not the real SDK.
using System;
using System.IO;
using LitJson;
using UnityEngine;

namespace Daltavik
{
	public class DaltavikSDK
	{
		public DaltavikSettings settings;
		public DaltavikAppSettingsListener appSettingsListener;

		public DaltavikSDK(DaltavikSettings settings, DaltavikAppSettingsListener listener)
		{
			this.settings = settings;
			appSettingsListener = listener;
		}

		// Downloads the app settings from SG_ENVIRONMENT_SETTINGS_URL_GET and tells the listener.
		public void RequestAppSettings()
		{
			appSettingsListener.AppSettingsDidStartDownload();
			JsonData data;
			try { data = JsonMapper.ToObject(File.ReadAllText(new Uri(settings.SG_ENVIRONMENT_SETTINGS_URL_GET).LocalPath)); }
			catch (Exception e) { appSettingsListener.AppSettingsDidFailWithError(e.Message); return; }
			appSettingsListener.AppSettingsDidLoad(data);
		}

		public void AdsShowMoreGames() { Debug.Log("[ads] more games requested"); }
	}
}
