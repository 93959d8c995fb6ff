using System;
using Assets.Scripts.Shared.Statistics;
using UnityEngine;

/// <summary>
/// UI of the game scene around the puzzle: tells Statistics when the game chosen in the menu starts,
/// pauses and ends, and shows the congratulations view when the picture is completed.
/// </summary>
public class AssemblePageUIManager : MonoBehaviour
{
	public static AssemblePageUIManager instance;

	private void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// The game recorded in GameState by GameManager.StartGame starts its timer with the scene.
	/// </summary>
	private void Start()
	{
		Statistics.TrackGameStart(GameState.isStartedNewGame, GameState.PictureSetAlias, GameState.GetPiecesCount(GameState.Mode), GameState.GetIndex(), GameState.GetRotation());
	}

	/// <summary>
	/// Time in the background is not play time.
	/// </summary>
	private void OnApplicationPause(bool paused)
	{
		if (paused)
		{
			Statistics.TimerPaused();
		}
		else
		{
			Statistics.TimerResume();
		}
	}

	/// <summary>
	/// Leaving the game scene ends the game's timer.
	/// </summary>
	private void OnDestroy()
	{
		Statistics.TrackGameEnd();
	}

	/// <summary>
	/// Opens the congratulations view with the game's time and the picture's best time for this
	/// mode and rotation; its close button closes it.
	/// </summary>
	public void ShowCongratulationsView(CompleteGameEventArgs args)
	{
		var view = NGUITools.AddChild(gameObject, PrefabsManager.LoadPrefab(PrefabsManager.PREFABS_FEATURES.CONGRATULATIONS_VIEW)).GetComponent<CongratulationsView>();
		var bestTime = new BestGameTime().GetBestTime(args.alias, args.index, GameState._GetNumbersPiecesCount(args.difficulty), args.rotation);

		view.labelTime.text = Statistics.GetGameDurationFormatted();
		view.labelBestTime.text = new TimeSpan(0, 0, bestTime).ToString(@"hh\:mm\:ss");
		UIEventListener.Get(view.btnClose).onClick = sender => Destroy(view.gameObject);
	}
}
