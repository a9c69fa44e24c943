/*
 * Plays the game's sound effects and background track through one AudioSource on an object that
 * outlives scene loads. Clips are set in the Inspector, and each parameterless PlayAudio method
 * fires its clip with PlayOneShot, so effects overlap instead of cutting each other off. The
 * overloads that take a room id play only when that id matches the static currentSelectedRoomId.
 * SetVolume scales the background and the one-shots together because they share the source. Awake
 * must run before any other method here, since audio is unset until then.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SoundsManager : MonoBehaviour {
	/// <summary>
	/// Shared by every instance and writable from any code; while it is empty, every room-scoped
	/// overload stays silent.
	/// </summary>
	public static string currentSelectedRoomId = string.Empty;

	[SerializeField]
	private AudioClip	audio_myturn;
	[SerializeField]
	private AudioClip	audio_btn;
	[SerializeField]
	private AudioClip	audio_chip;
	[SerializeField]
	private AudioClip	audio_check;
	[SerializeField]
	private AudioClip	audio_dealing1;
	[SerializeField]
	private AudioClip	audio_dealing2;
	[SerializeField]
	private AudioClip	audio_gift;
	[SerializeField]
	private AudioClip	audio_won;
	[SerializeField]
	private AudioClip	audio_next;
	[SerializeField]
	private AudioClip	audio_progress;
	[SerializeField]
	private AudioClip	audio_raiseMax;
	[SerializeField]
	private AudioClip	audio_tab;
	[SerializeField]
	private AudioClip	audio_uncover;

    [SerializeField]
    private AudioClip audio_anotherWin;

	/// <summary>
	/// Holds the background clip that CheckBgm starts and stops, and also carries every one-shot
	/// effect.
	/// </summary>
	private AudioSource	audio;

	private void Awake()
	{
		// Keeps this object and its source alive across scenes, so CheckBgm can be called again
		// after each load.
		DontDestroyOnLoad (gameObject);
		// Assigned in Awake, which runs before any Start, so GameSystem.Start can apply the volume.
		audio = GetComponent<AudioSource> ();
	}

	public void CheckBgm()
	{
		// The background plays only in the scene named "Scene0_Loading"; any other active scene
		// stops it.
		if (SceneManager.GetActiveScene().name.Equals("Scene0_Loading")) 
		{
			audio.Play ();
		} 
		else 
		{
			audio.Stop ();
		}
	}

	public void SetVolume(bool tf)
	{
		// Muting by volume leaves playback running, so one-shots still fire but are scaled to
		// silence; true restores full volume.
		if (tf) {
			audio.volume = 1f;
		} else {
			audio.volume = 0f;
		}
	}

	public void PlayAudioBtn()
	{
		audio.PlayOneShot (audio_btn);
	}

	public void PlayAudioChip()
	{
		audio.PlayOneShot (audio_chip);
	}

	public void PlayAudioCheck()
	{
		audio.PlayOneShot (audio_check);
	}

	public void PlayAudioDealing1()
	{
		audio.PlayOneShot (audio_dealing1);
	}

	public void PlayAudioDealing2()
	{
		audio.PlayOneShot (audio_dealing2);
	}

	public void PlayAudioGift()
	{
		audio.PlayOneShot (audio_gift);
	}

	public void PlayAudioWon()
	{
		audio.PlayOneShot (audio_won);
	}

	public void PlayAudioNext()
	{
		audio.PlayOneShot (audio_next);
	}

	public void PlayAudioProgress()
	{
		audio.PlayOneShot (audio_progress);
	}

	public void PlayAudioRaiseMax()
	{
		// This is the only effect paired with a device vibration, which fires just before the
		// sound.
		Utils.Vibrate ();
		audio.PlayOneShot (audio_raiseMax);
	}

	public void PlayAudioTab()
	{
		audio.PlayOneShot (audio_tab);
	}

	public void PlayAudioUncover()
	{
		audio.PlayOneShot (audio_uncover);
	}

    public void PlayAudioAnotherWin()
    {
        audio.PlayOneShot (audio_anotherWin);
    }

	public void PlayAudioMyturn(string roomId)
	{
		// With "A" selected, a call for "A" plays and a call for "B" or null stays silent. With
		// nothing selected, nothing plays, even for an empty room id.
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_myturn);
		}
	}

	public void PlayAudioBtn(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_btn);
		}
	}

	public void PlayAudioChip(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_chip);
		}
	}

	public void PlayAudioCheck(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_check);
		}
	}

	public void PlayAudioDealing1(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_dealing1);
		}
	}

	public void PlayAudioDealing2(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_dealing2);
		}
	}

	public void PlayAudioGift(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_gift);
		}
	}

	public void PlayAudioWon(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_won);
		}
	}

	public void PlayAudioNext(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_next);
		}
	}

	public void PlayAudioProgress(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_progress);
		}
	}

	public void PlayAudioRaiseMax(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			// The vibration is gated by the same room match as the sound.
			Utils.Vibrate ();
			audio.PlayOneShot (audio_raiseMax);
		}
	}

	public void PlayAudioTab(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_tab);
		}
	}

	public void PlayAudioUncover(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_uncover);
		}
	}

	/// <summary>
	/// Same room gate as the overloads above.
	/// </summary>
	public void PlayAudioAnotherWin(string roomId)
	{
		if (currentSelectedRoomId != string.Empty && currentSelectedRoomId.Equals (roomId)) {
			audio.PlayOneShot (audio_anotherWin);
		}
	}
}
