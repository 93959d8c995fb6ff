using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

/// <summary>
/// Widget references for the popup shown when a picture is completed.
/// </summary>
public class CongratulationsView : ViewBase
{
	public GameObject btnClose;
	public UILabel labelTime;
	public UILabel labelBestTime;
}
