using UnityEngine;

/// <summary>
/// Rotation of the pieces on or off (GameState rotation), kept under SettingsManager.IsRotationEnabled
/// and shown by the UIToggle on the same object; a tap switches it.
/// </summary>
public class RotationToggle : MonoBehaviour
{
	private UIToggle _toggle;

	/// <summary>
	/// Every picture can be played rotated, so the picture does not change the toggle.
	/// </summary>
	public void Init(DLC.Picture pic)
	{
		_toggle = GetComponent<UIToggle>();
		UIEventListener.Get(gameObject).onClick = OnToggleClick;
	}

	/// <summary>
	/// Applies the saved choice to GameState and to the toggle.
	/// </summary>
	public void OnTogleRotationEnabled()
	{
		GameState.SetRotation(SettingsManager.GetBoolean(SettingsManager.IsRotationEnabled));
		_toggle.value = GameState.GetRotation();
	}

	public void Dispose()
	{
		UIEventListener.Get(gameObject).onClick = null;
	}

	private void OnToggleClick(GameObject sender)
	{
		SettingsManager.SetBoolean(SettingsManager.IsRotationEnabled, !GameState.GetRotation());
		OnTogleRotationEnabled();
	}
}
