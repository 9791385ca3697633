using UnityEngine;
using System.Collections;

/// <summary>
/// Helpers shared by the scenes: scene changes, tk2d sprite and text changes, localised strings
/// and the parents' question.
/// </summary>
public class GameUtility {

	public static void GoToSceneName(string sceneName){
		Application.LoadLevel(sceneName);
	}

	public static void GoToSceneName_NotAddSuffix(string sceneName){
		Application.LoadLevel(sceneName);
	}

	public static void changeTK2dSpriteImage(GameObject targetObj, string imageName){
		tk2dBaseSprite sprite = targetObj.GetComponent<tk2dBaseSprite>();
		sprite.spriteId = sprite.GetSpriteIdByName(imageName);
	}

	public static void changeTK2dText(GameObject targetObj, string text){
		targetObj.GetComponent<tk2dTextMesh>().text = text;
	}

	/// <summary>
	/// value runs from 0 to 255.
	/// </summary>
	public static void changeTK2dSpriteAlphaColor(GameObject targetObj, float value){
		tk2dBaseSprite sprite = targetObj.GetComponent<tk2dBaseSprite>();
		sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, value / 255f);
	}

	public static void SetTK2dSpriteSortingOrder(GameObject targetObj, int order){
		targetObj.GetComponent<tk2dBaseSprite>().SortingOrder = order;
	}

	/// <summary>
	/// The string for key in the current language, from the resource "Localization" plus the
	/// language suffix; a missing key gives the key itself.
	/// </summary>
	public static string LocalizedString(string key){
		Hashtable strings = MiniJsonExtensions.hashtableFromJson(Resources.Load("Localization" + GlobalVariable.GetOSLanguageSuffix()).ToString());
		if(strings.ContainsKey(key)){
			return strings[key].ToString();
		}
		return key;
	}

	/// <summary>
	/// A random sum as text; its result is handed back in answer.
	/// </summary>
	public static string GetParentQuestion(out int answer){
		int a = Random.Range(10, 50);
		int b = Random.Range(10, 50);
		answer = a + b;
		return a + " + " + b + " = ?";
	}

	public static string GetSaveFilePath(){
		return Application.persistentDataPath + "/OurAds";
	}
}
