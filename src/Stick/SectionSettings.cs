/*
 * Static wrappers over Unity's PlayerPrefs store the save payloads, the audio, vibration and
 * language settings, a rating flag, an option panel position and per-level story flags. Each
 * getter reads a fixed key with a default, so a key that was never written yields that default
 * instead of failing.
 */
using UnityEngine;

namespace QuariRen.Stick
{
	public class SectionSettings
	{
		/// <summary>
		/// The members below use these key strings as literals, so changing a constant alone does
		/// not change which key is read or written.
		/// </summary>
		private const string UserDataKey = "Data";

		private const string LevelDataKey = "DataLevelNormal";

		private const string SoundKey = "SoundEnable";

		private const string MusicKey = "MusicEnable";

		private const string VibrateKey = "VibrateEnable";

		private const string CurrentLanguageKey = "CurrentLanguageKey";

		private const string RateKey = "RateKey";


		private const string StoryIntroKey = "StoryIntro_";

		private const string OptionPosYKey = "OptionPosY";


		/// <summary>
		/// Lets callers check whether a payload exists before reading UserData.
		/// </summary>
		public static bool HasUserData()
		{
			return PlayerPrefs.HasKey("Data");
		}

		public static string UserData
		{
			get
			{
				return PlayerPrefs.GetString("Data", null);
			}
			set
			{
				Debug.Log("Send data save server");
				PlayerPrefs.SetString("Data", value);
			}
		}

		public static bool HasLevelData()
		{
			return PlayerPrefs.HasKey("DataLevelNormal");
		}

		public static string LevelData
		{
			get
			{
				return PlayerPrefs.GetString("DataLevelNormal", null);
			}
			set
			{
				PlayerPrefs.SetString("DataLevelNormal", value);
			}
		}

		/// <summary>
		/// Only the key's presence matters. Assigning false writes nothing, so once set this stays
		/// true.
		/// </summary>
		public static bool HasRate
		{
			get
			{
				return PlayerPrefs.HasKey("RateKey");
			}
			set
			{
				if (value)
				{
					PlayerPrefs.SetInt("RateKey", value ? 1 : 0);
				}
			}
		}

		public static string CurrentLanguage
		{
			get
			{
				// Falls back to "en" when no language has been saved.
				return PlayerPrefs.GetString("CurrentLanguageKey", "en");
			}
			set
			{
				PlayerPrefs.SetString("CurrentLanguageKey", value);
			}
		}

		/// <summary>
		/// With no stored key, this toggle and the two below read as false, because the default 0
		/// is not 1.
		/// </summary>
		public static bool SoundEnable
		{
			get
			{
				return PlayerPrefs.GetInt("SoundEnable", 0) == 1;
			}
			set
			{
				PlayerPrefs.SetInt("SoundEnable", value ? 1 : 0);
			}
		}

		public static bool MusicEnable
		{
			get
			{
				return PlayerPrefs.GetInt("MusicEnable", 0) == 1;
			}
			set
			{
				PlayerPrefs.SetInt("MusicEnable", value ? 1 : 0);
			}
		}

		public static bool VibrateEnable
		{
			get
			{
				return PlayerPrefs.GetInt("VibrateEnable", 0) == 1;
			}
			set
			{
				PlayerPrefs.SetInt("VibrateEnable", value ? 1 : 0);
			}
		}

		public static float OptionPosY
		{
			get
			{
				return PlayerPrefs.GetFloat("OptionPosY", 0f);
			}
			set
			{
				PlayerPrefs.SetFloat("OptionPosY", value);
			}
		}

		/// <summary>
		/// Uses the same key that SetWatchedStory writes. The stored value itself is never read.
		/// </summary>
		public static bool HasWatchedStory(int levelId)
		{
			return PlayerPrefs.HasKey(
				string.Concat(
					new object[] {
						"StoryIntro_",
						levelId }));
		}

		/// <summary>
		/// The key is "StoryIntro_" + level, so level 5 gives "StoryIntro_5". Only the key's
		/// existence is checked.
		/// </summary>
		public static void SetWatchedStory(int levelId)
		{
			PlayerPrefs.SetInt(
				string.Concat(
					"StoryIntro_",
					levelId),
				1);
		}
	}
}
