using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One toggle per difficulty mode of GameState, named "Mode0", "Mode1", … and labelled with its
/// pieces count; tapping one sets GameState.Mode and saves it as the last used mode.
/// </summary>
public class ModeTogglesHolder : MonoBehaviour
{
	/// <summary>
	/// Template of a mode toggle: a UIToggle with a UILabel on the same object.
	/// </summary>
	public UIToggle togglePrefab;

	/// <summary>
	/// Taps are ignored until the selector has been created.
	/// </summary>
	public bool isPackagesBuilded;

	private List<UIToggle> _toggles = new List<UIToggle>();

	public void Init()
	{
		for (int mode = 0; mode < GameState.TotalModes; mode++)
		{
			var toggle = NGUITools.AddChild(gameObject, togglePrefab.gameObject).GetComponent<UIToggle>();
			toggle.gameObject.name = "Mode" + mode;
			toggle.GetComponent<UILabel>().text = GameState._GetNumbersPiecesCount(mode).ToString();
			UIEventListener.Get(toggle.gameObject).onClick = OnModeClick;
			_toggles.Add(toggle);
		}
	}

	/// <summary>
	/// Takes the last used mode, when one was saved, and checks only its toggle.
	/// </summary>
	public void UpdateMode()
	{
		if (SettingsManager.HasKey(SettingsManager.lastUsedMode))
		{
			GameState.Mode = SettingsManager.GetInt(SettingsManager.lastUsedMode);
		}

		for (int mode = 0; mode < _toggles.Count; mode++)
		{
			_toggles[mode].value = mode == GameState.Mode;
		}
	}

	public void Dispose()
	{
		foreach (var toggle in _toggles)
		{
			UIEventListener.Get(toggle.gameObject).onClick = null;
		}
		_toggles.Clear();
	}

	private void OnModeClick(GameObject sender)
	{
		if (!isPackagesBuilded)
		{
			return;
		}

		SettingsManager.SetInt(SettingsManager.lastUsedMode, _toggles.FindIndex(toggle => toggle.gameObject == sender));
		UpdateMode();
	}
}
