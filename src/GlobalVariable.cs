using UnityEngine;

/// <summary>
/// State shared by the scenes: the chosen difficulty and level, the map page, the sound, voice and
/// language settings, and where the purchase page was opened from.
/// </summary>
public class GlobalVariable {
	public enum GameLevel{
		Lv1,
		Lv2,
		Lv3
	}

	public enum OSLanguage{
		SimplifiedChinese,
		TraditionalChinese
	}

	public enum PaidAds_FromPage{
		PaidIcon,
		LevelSelect
	}

	public static string AppleAppId = "1000000000";

	// The built-in level scenes, indexed by level number.
	public static string[] levelNames = {string.Empty, "levelA_1", "levelA_2", "levelA_3", "levelA_4"};

	public static bool mapOfButtonHasClick = false;
	public static bool is_IAP = false;
	public static string current_levelName = string.Empty;
	public static int current_levelId = 1;
	public static int levelMap_current_page = 1;
	public static int levelMap_page_count = 1;
	public static GameLevel gameLevel = GameLevel.Lv1;
	public static int Lv1_Count = 0;
	public static int Lv2_Count = 0;
	public static int Lv3_Count = 0;

	// 1 on, 0 off.
	public static int canSound = 1;
	public static int canSpeaker = 1;
	public static OSLanguage osLanguage = OSLanguage.SimplifiedChinese;
	public static PaidAds_FromPage paidAds_FromPage = PaidAds_FromPage.PaidIcon;

	public static bool CanSoundAction(){
		return canSound == 1;
	}

	public static void CheckUserOSLanguage(){
		if(Application.systemLanguage == SystemLanguage.ChineseTraditional){
			osLanguage = OSLanguage.TraditionalChinese;
		}else{
			osLanguage = OSLanguage.SimplifiedChinese;
		}
	}

	/// <summary>
	/// A language saved in the settings wins over the system language.
	/// </summary>
	public static OSLanguage GetUserSavedLanguage(){
		if(GameManager.Instance().HasSavedOsLanguage()){
			osLanguage = GameManager.Instance().GetOsLanguage();
		}
		return osLanguage;
	}

	public static string GetOSLanguageSuffix(){
		if(osLanguage == OSLanguage.TraditionalChinese){
			return "-tc";
		}
		return "-sc";
	}
}
