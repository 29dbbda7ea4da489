using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

/// <summary>
/// This class handles a movie scene that will transition to another scene after the movie has played.
/// </summary>
public class MovieSceneHandler : MonoBehaviour
{
	private VideoPlayer m_videoPlayer;
	private bool m_bHasStartedMovie;

	public string m_SceneToLoadWhenMovieEnds = null;
	public List<GameObject> m_listObjectsToEnableWhenMovieEnds;
	public bool m_PlayOncePerGameSession;

	private static bool g_hasMoviePlayed;

	void Awake()
    {
		m_videoPlayer = GetComponent<VideoPlayer>();

		// On a repeat visit with play-once set, the handover happens immediately in Awake and the
		// listed objects are never disabled first.
		if (g_hasMoviePlayed && m_PlayOncePerGameSession)
		{
			m_videoPlayer.Stop();
			onEndOfVideo();

			return;
		}

		if (m_listObjectsToEnableWhenMovieEnds != null)
		{
			foreach (GameObject go in m_listObjectsToEnableWhenMovieEnds)
			{
				go.SetActive(false);
			}
		}
    }

	// Start is called before the first frame update
	void Start()
	{
		SaveAndLoadPrefs.ApplySettings(SaveAndLoadPrefs.LoadOptions());
		m_bHasStartedMovie = true;
	}

	// Update is called once per frame
	void Update()
    {
		if (m_bHasStartedMovie)
		{
			// check if we're at the end of the video and must transition to the main menu, either
			// from the video not being the last frames, or from
			if ((int)m_videoPlayer.frame >= (int)m_videoPlayer.frameCount - 1 || Input.anyKeyDown)
			{
				onEndOfVideo();
			}
		}

		// Update the audio level of the audio sources
		if (m_videoPlayer != null)
		{
			// Audio track 0 follows the global music volume every frame so option changes apply
			// during playback.
			m_videoPlayer.SetDirectAudioVolume(0, MusicSystem.Global_Volume);
		}
	}

	void onEndOfVideo()
	{
		// Set before loading so a later instance in the same session can skip.
		g_hasMoviePlayed = true;

		// Transition to the main menu
		if (m_SceneToLoadWhenMovieEnds != null && m_SceneToLoadWhenMovieEnds != "")
			SceneManager.LoadScene(m_SceneToLoadWhenMovieEnds);

		if (m_listObjectsToEnableWhenMovieEnds != null)
		{
			foreach (GameObject go in m_listObjectsToEnableWhenMovieEnds)
			{
				go.SetActive(true);
			}
		}

		// The handler destroys itself so Update cannot trigger the handover twice.
		Destroy(this.gameObject);
	}
}
