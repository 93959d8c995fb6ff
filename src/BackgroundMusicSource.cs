/*
 * Keeps one music player across scenes and exposes its AudioSource statically. The source and its
 * main theme clip are set in Start, so Source() returns null before then.
 */
using UnityEngine;

public class BackgroundMusicSource : MonoBehaviour {

	private static AudioSource source;
	private static BackgroundMusicSource instance;

	void Awake ()
	{

		if(instance != null && instance != this)
		{
			Destroy( gameObject );
		}
		else
		{
			DontDestroyOnLoad( gameObject );
		}

	}

	void Start () {

		instance = this;

		
		source = GetComponent<AudioSource>();
		source.clip = Resources.Load("Music/main_theme_android") as AudioClip;

	}

	public static AudioSource Source() {
		return source;
	}

	void Update () {

	}

}
