/*
 * References used by ScamViewController: the parent and prefab for entries, and two close targets.
 */
using Assets.Scripts.Shared.Engine.UI;
using UnityEngine;

namespace Game.UI
{
	public class ScamView : ViewBase
	{	
		public GameObject TexturesStorage;
		public GameObject TexturePrefab;
		public GameObject btnclose;
		public GameObject overlay;
	}
}
