/*
 * Keeps the current language and its loaded cut-scene and text assets in a singleton that survives
 * scene loads. Awake checks each enabled language's Resources assets, then chooses Japanese if the
 * system language is Japanese and English otherwise. Every text lookup finds a category by name in
 * the loaded file, then the entry whose key is the requested enum value's name. ChangeNextLanguage
 * and ChangePreviousLanguage step through a cycle of the enabled languages and load the language
 * they land on.
 */
using UnityEngine;
using MultiLang;
using System.Collections.Generic;
using System.Linq;

public class MultiLanguageManager : SingletonMonoBehaviour<MultiLanguageManager>
{
	/// <summary>
	/// The Resources path is this prefix plus the language enum name, for example
	/// "LanguageFiles/LanguageFile_English".
	/// </summary>
	const string PATH_LANGUAGEFILE = "LanguageFiles/LanguageFile_";
	const string PATH_CUTSCENESCENARIO = "Scenarios/CutSceneScenario_";

	SystemLanguage _language = SystemLanguage.Japanese;

	/// <summary>
	/// SetGameLanguage never touches this cycle; its position moves only through Next, Previous and
	/// SetLanguageListCycleIndex, so callers keep the two in step.
	/// </summary>
	public CycleList<SystemLanguage> languageCycleList = new CycleList<SystemLanguage>();

	public List<SystemLanguage> enableLanguageList = new List<SystemLanguage>() { SystemLanguage.Japanese, SystemLanguage.English };

	Entity_CutSceneScenario currentCutSceneScenarioFile;

	Entity_LanguageFileList currentLanguageFileList;


	public Dictionary<SystemLanguage, string> langDisplayNameDict = new Dictionary<SystemLanguage, string>()
	{
		{SystemLanguage.Japanese,"日本語" },
		{SystemLanguage.English,"English" },
	};

	void Awake()
	{
		languageCycleList.Set(enableLanguageList);

		CheckInstance();
		DontDestroyOnLoad(gameObject);

		// A file with no sheets or categories is only logged; start-up carries on.
		foreach(var lang in enableLanguageList)
		{
			if(!IsCutSceneScenarioValid(lang))
			{
				Debug.LogError(lang.ToString() + " scenario file broken");
			}
			if(!IsLanguegeFIleValid(lang))
			{
				Debug.LogError(lang.ToString() + " scenario file broken");
			}
		}

		//システムの言語で初期化		
		var systemLanguage = Application.systemLanguage;
		// Any system language other than Japanese, such as French, falls back to English.
		switch (systemLanguage)
		{
			case SystemLanguage.Japanese:
				SetGameLanguage(systemLanguage);
				break;
			default:
				SetGameLanguage(SystemLanguage.English);
				break;
		}
	}

	bool IsCutSceneScenarioValid(SystemLanguage language)
	{
		if((Resources.Load(PATH_CUTSCENESCENARIO + language.ToString()) as Entity_CutSceneScenario).sheets.Count==0)
		{
			return false;
		}
		return true;
	}
	bool IsLanguegeFIleValid(SystemLanguage language)
	{
		if((Resources.Load(PATH_LANGUAGEFILE+ language.ToString()) as Entity_LanguageFileList).categoryList.Count == 0)
		{
			return false;
		}
		return true;
	}

	/// <summary>
	/// 指定したテキストファイルを読みこんで、
	/// 解析してリストで返す
	/// </summary>
	public List<string> ReadFromScenarioFile(string scenarioName)
	{
		var scenario = currentCutSceneScenarioFile.sheets.Find(sheet => sheet.name == scenarioName);
		if (scenario == null)
		{
			Debug.LogError("no Scenario File: " + scenarioName);
			return new List<string>();
		}
		// Returns each row's name field, in the sheet's order.
		return scenario.list.Select(param => param.name).ToList();
	}

	public Entity_CutSceneScenario.Sheet GetCutSceneData(string scenarioName)
	{
		// List.Find returns null when no sheet has that name.
		return currentCutSceneScenarioFile.sheets.Find(sheet => sheet.name == scenarioName);
	}

	/// <summary>
	/// 言語設定をする 返り値は設定成功の可否
	/// </summary>
	public bool SetGameLanguage(SystemLanguage language)
	{
		// Languages outside enableLanguageList are rejected with false, and nothing changes. On
		// success both assets are reloaded from Resources on every call.
		if(enableLanguageList.Contains(language))
		{
			_language = language;
			var langStr = _language.ToString();
			currentCutSceneScenarioFile = Resources.Load(PATH_CUTSCENESCENARIO + langStr) as Entity_CutSceneScenario;
			currentLanguageFileList = Resources.Load(PATH_LANGUAGEFILE + langStr) as Entity_LanguageFileList;
			Debug.Log("Loaded " + langStr + " language file");
			return true;
		}
		return false;
	}
	/// <summary>
	/// 現在の言語設定を返す
	/// </summary>
	public SystemLanguage GetGameLanguage()
	{
		return _language;
	}

	/// <summary>
	/// 現在の言語設定を表示用の文字列で返す
	/// </summary>
	public string GetGameLanguageName()
	{
		// Throws KeyNotFoundException if the language has no display name, so any newly enabled
		// language needs an entry here.
		return langDisplayNameDict[_language];
	}

	public string GetText(ItemName itemName)
	{
		var itemNameCategory = currentLanguageFileList.categoryList.Find(category => category.name == "ItemName");
		return itemNameCategory.paramList.Find(param => param.key == itemName.ToString()).name;
	}

	public string GetDisplayNameOfStageName(string stageName)
	{
		var StageNameCategory = currentLanguageFileList.categoryList.Find(category => category.name == "StageName");
		var stageNameParam=StageNameCategory.paramList.Find(param => param.key == stageName);
		if(stageNameParam==null)Debug.LogError("cant find "+stageName+" data");
		// Falls back to the "UnknownPlace" entry when the key is missing or its name is null; only
		// a missing key is logged.
		if(stageNameParam==null || stageNameParam.name==null)return StageNameCategory.paramList.Find(param => param.key == "UnknownPlace").name;
		return stageNameParam.name;
	}

	public string GetText(MenuMessage menuMessage)
	{
		var meuuMessageCategory = currentLanguageFileList.categoryList.Find(category => category.name == "MenuMessage");
		return meuuMessageCategory.paramList.Find(param => param.key == menuMessage.ToString()).name;
	}

	public string GetText(OneLineScenario oneLineScenario)
	{
		var oneLineScenarioCategory = currentLanguageFileList.categoryList.Find(category => category.name == "OneLineScenario");
		return oneLineScenarioCategory.paramList.Find(param => param.key == oneLineScenario.ToString()).name;
	}

	public string GetText_Description(ItemName itemName)
	{
		var itemNameCategory = currentLanguageFileList.categoryList.Find(category => category.name == "ItemName");
		// Uses the same ItemName row as GetText(ItemName), but returns its description instead of
		// its name.
		return itemNameCategory.paramList.Find(param => param.key == itemName.ToString()).description;
	}


	/// <summary>
	/// Set language from next list item
	/// </summary>
	public string ChangeNextLanguage()
	{
		// The returned name is for the cycle's current entry after stepping, whatever
		// SetGameLanguage returns.
		SetGameLanguage(languageCycleList.Next());
		return langDisplayNameDict[languageCycleList.Current()];
	}
	public string ChangePreviousLanguage()
	{
		SetGameLanguage(languageCycleList.Previous());
		return langDisplayNameDict[languageCycleList.Current()];
	}
	public void SetLanguageListCycleIndex(SystemLanguage language)
	{
		// Aligns the cycle's position with a language that was set directly, so the next step
		// starts from it.
		languageCycleList.SetIndex(language);
	}

}
