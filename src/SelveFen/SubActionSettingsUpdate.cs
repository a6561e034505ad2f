/*
 * Reads brightness and volume from the settings database and copies them into the options window's
 * fields and sliders. It also applies them to the scene's ambient light and the audio listener.
 * With either reference missing, the step only finishes.
 */
using System;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionNoWait]
	[SubActionGroup(SubActionGroup.Scene)]
	public class SubActionSettingsUpdate : SubAction
	{
		public SettingDatabaseManager settingDB;
		public GUIWindowOptions wndOptions;


		public override string GetName()
		{
			if (settingDB != null && wndOptions != null)
            {
				return "ZMIENIONO SETTING W DB";
			} else
            {

				return "DODAJ BRAKUJACE OBIEKTY";
			}
		}

		protected override void OnStart()
		{
			if (settingDB != null && wndOptions != null)
			{

				//WCZYTANIE JASNOSCI
				float newBrightness = settingDB.GetSettingBrightness();
				wndOptions.brightness = newBrightness;
				wndOptions.brightnessSlider.value = newBrightness;
				// Stored values are divided by 100: a brightness of 50 gives an ambient colour of
				// (0.5, 0.5, 0.5, 1), and a volume of 80 sets AudioListener.volume to 0.8.
				float refreshBrightness = newBrightness / 100;
				RenderSettings.ambientLight = new Color(refreshBrightness, refreshBrightness, refreshBrightness, 1);



				//WCZYTANIE USTAWIEN DZWIEKU
				float newVolume = settingDB.GetSettingSound();
				wndOptions.volume = newVolume;
				wndOptions.volumeSlider.value = newVolume;
				AudioListener.volume = newVolume / 100;
				
			} 
			isEnded = true;
		}

		protected override void OnUpdate()
		{
		}
	}
}
