/*
 * Handles a native boolean message by loading the menu scene asynchronously when the message is
 * true and the active scene is not loading.
 */
using UnityEngine;
using System;
using Assets.Scripts.Shared.Loading;
using Assets.Scripts.Shared;
using Tacticsoft;
using UnityEngine.EventSystems;

namespace Utils {
	public class SharingListener : MonoBehaviour {
		public void LoadMenuScene(string NativeMessage)
		{
			// A null message gives false; any other text must read true or false, ignoring case,
			// or this throws FormatException.
			var activity = Convert.ToBoolean(NativeMessage);
			var scene = Assets.Scripts.Shared.SceneManager.ActiveSceneName;
			if (!scene.Equals("loading") && activity)
			{
				Assets.Scripts.Shared.SceneManager.LoadSceneAsync (URLManager.MENU_SCENE);
			}
		}
	}
}
