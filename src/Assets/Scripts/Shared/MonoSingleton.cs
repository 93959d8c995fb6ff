/*
 * Gives each component type T one shared instance: Instance reuses one found in the scene or
 * creates a persistent GameObject holding a new T, and OnDestroy clears the cached reference.
 */
using System;
using UnityEngine;

namespace Assets.Scripts.Shared {
	public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		public static T Instance
		{
			get
			{
				// The static fields are separate for each T; after any OnDestroy sets this flag,
				// Instance returns null from then on instead of creating T again.
				if (s_IsDestroyed) {
					return null;
				}
				
				if (s_Instance == null) {
					s_Instance = FindObjectOfType(typeof(T)) as T;
					if (s_Instance == null) {
						var obj = new GameObject(typeof(T).Name);
						DontDestroyOnLoad(obj);
						s_Instance = obj.AddComponent(typeof(T)) as T;
					}
				}
				return s_Instance;
			}
		}

		private static T s_Instance;
		private static Boolean s_IsDestroyed;

		public virtual void OnDestroy() {
			if (s_Instance) {
				Destroy (s_Instance);
			}

			s_Instance = null;
			s_IsDestroyed = true;
		}
	}
}
