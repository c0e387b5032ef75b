/*
 * A selectable song entry in a song list. Init fills its labels from a Song and starts it locked,
 * and Unlock removes the lock overlay. ClickMe then either plays a shake-and-fade on the locked
 * text, or previews the song through the scene's SoundManager and asks the PlaylistManager to add
 * it. The check mark appears only when that add reports success. Init must run before ClickMe,
 * because ClickMe reads mySong and playlistManager.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class SongSelector : MonoBehaviour
{
    public GameObject lockedImage;
    public PlaylistManager playlistManager;
	public TextMeshProUGUI properName;
	public TextMeshProUGUI description;
	public TextMeshProUGUI lengthandvolume;
	public TextMeshProUGUI lockedCost;
	public GameObject checkMark;
	public GameObject LOCKEDTEXT;
	public Song mySong;
	public GameController gc;
	private bool locked = true;

	/// <summary>
	/// Every Init resets the entry to locked, so Unlock must be called after Init for songs that
	/// should be playable.
	/// </summary>
	public void Init(Song newSong, PlaylistManager newPlayListManager)
	{
		mySong = newSong;
		playlistManager = newPlayListManager;
		locked = true;
		lockedImage.SetActive(true);
		properName.text = newSong.properName;
		description.text = newSong.description;
		lockedCost.text = newSong.starCost.ToString();
		SetLengthVolumeText();
	}
	public void Unlock()
	{
		locked = false;
		lockedImage.SetActive(false);
	}
	public void ClickMe()
	{
		if (locked)
		{
			PlayLockedEffect();
		}
		else
		{
			// The song is previewed even when the playlist then refuses it.
			FindObjectOfType<SoundManager>().PlayMusic(mySong.myMusic);
			// Only a true result shows the check. A false one leaves the check mark as it already
			// was, so an earlier check is not cleared here.
			if (playlistManager.AddSongToPlaylist(mySong))
			{
				SetCheck(true);
			}
		}
	}
	void PlayLockedEffect()
	{
		// Keeps the text's RGB and tweens only alpha to 0 over 1.5 s, alongside a 0.5 s scale
		// shake, then the normal colour comes back. A fade still running ends first.
		LOCKEDTEXT.GetComponent<TextMeshProUGUI>().DOKill(true);
		Color normalColor = LOCKEDTEXT.GetComponent<TextMeshProUGUI>().color;
		LOCKEDTEXT.GetComponent<TextMeshProUGUI>().DOColor(new Color(normalColor.r, normalColor.g, normalColor.b, 0), 1.5f).OnComplete(() => LOCKEDTEXT.GetComponent<TextMeshProUGUI>().color = normalColor);
		LOCKEDTEXT.transform.DOShakeScale(0.5f, 1, 5, 60, true);
	}
	public void SetCheck(bool on)
	{
		checkMark.SetActive(on);
		if (on)
		{
			checkMark.transform.DOPunchScale(new Vector3(1.1f, 1.1f, 1f), 0.4f, 1, 0.2f);
		}
	}
	private void SetLengthVolumeText()
	{
		string l = string.Empty;
		string v = string.Empty;
		// length and volume are read only as -1 or 1, and any other value gives no word. For
		// example, length -1 with volume 0 gives "SHORT", and length 1 with volume 1 gives "LONG,
		// LOUD".
		if (mySong.length == -1)
		{
			l = "SHORT";
		}
		if (mySong.length == 1)
		{
			l = "LONG";
		}
		if (mySong.volume == -1)
		{
			v = "QUIET";
		}
		if (mySong.volume == 1)
		{
			v = "LOUD";
		}

        if (l.Length > 0 && v.Length > 0)
        {
			lengthandvolume.text = l + ", " + v;
		}
		else if (l.Length > 0)
        {
			lengthandvolume.text = l;
        }
		else if (v.Length > 0)
        {
			lengthandvolume.text = v;
		}
        else
        {
			lengthandvolume.text = string.Empty;
		}
	}

}
