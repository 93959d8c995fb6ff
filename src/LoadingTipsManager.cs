using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using SmartLocalization;

public class LoadingTipsManager : MonoBehaviour
{
	SmartLocalization.LanguageManager lan;
	public static LoadingTipsManager sharedInstance;
	public TextAsset tipsFile;
	List<string> tipsList;

	void Awake()
	{
		sharedInstance = this;
		tipsList = new List<string>();
		lan = SmartLocalization.LanguageManager.Instance;
		parseTips();	
	}

	private void parseTips()
	{
        try
        {
            // The tips file is split on '.', and each chunk has everything before its first space
            // removed; a chunk with no space is kept whole, and a blank one (such as the line end
            // after the last '.') is dropped.
            tipsList = tipsFile.ToString().Split('.').ToList();
            for (int i = 0; i < tipsList.Count; i++)
            {
                if (tipsList[i].Trim() != string.Empty)
                {
                    tipsList[i] = tipsList[i].Remove(0, Math.Max(0, tipsList[i].IndexOf(" ")));
                }
                else
                {
                    // The next chunk moves into slot i, so i is checked again.
                    tipsList.RemoveAt(i--);
                }
            }
        }

        catch (Exception)
        {
            Debug.Log("Error parsing tips file");
		}
	}

	public static string GetRandomTip()
	{
		if (sharedInstance.tipsList.Count == 0)
		{
			Debug.LogError("Tips list empty, returning \"\"");
			return string.Empty;
		}
		// Entries are localization keys and are trimmed of the whitespace left by the split.
		string tipsLocalizationID = sharedInstance.tipsList[UnityEngine.Random.Range(0,sharedInstance.tipsList.Count)].Trim();
		return LanguageManager.Instance.GetTextValue(tipsLocalizationID);
	}
}
