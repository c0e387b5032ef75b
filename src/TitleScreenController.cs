/*
 * Drives the title screen. It starts the title music, routes buttons to scene loads, data
 * clearing, song unlocking and the music and sound options, and quits on Escape. Each option
 * toggle writes the flipped flag to DataManager and then shows a pizza marker while that option is
 * off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class TitleScreenController : MonoBehaviour
{
    public DataManager data;
    public TextMeshProUGUI bottomText;
    public SoundManager sound;
    public AudioClip titleMusic;
    public GameObject musicPizza;
    public GameObject soundPizza;
    public GameObject optionsScreen;
    public void Start()
    {
        sound.PlayMusic(titleMusic);
    }
    public void DeleteEverything()
    {
        data.ClearAllData();
        bottomText.text = "~ ALL DATA CLEARED ~"; 
        bottomText.color = Color.red;
    }
    public void Update()
    {
        // GetKey is true on every frame the key is held, so Quit is requested repeatedly until the
        // application closes.
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
    }
    public void Play()
    {
        // Scenes are loaded by build index: 3 from Play, and 0 from GoToResPicker.
        SceneManager.LoadScene(3);
    }
    public void UNLOCKEVERYTHING()
    {
        sound.PlaySound(sound.click2);
        // Song indexes 0 to 4 are unlocked, one call each. A song at any other index stays locked.
        data.UnlockSong(0);
        data.UnlockSong(1);
        data.UnlockSong(2);
        data.UnlockSong(3);
        data.UnlockSong(4);
        bottomText.text = "EVERYTHING UNLOCKED!!!";
        bottomText.color = Color.red;
        sound.PlaySound(sound.fanfare1);
    }
    public void OpenOptions()
    {
        optionsScreen.SetActive(true);
        musicPizza.SetActive(!data.GetMusicEnabled());
        soundPizza.SetActive(!data.GetSoundEnabled());
        sound.PlaySound(sound.click1);
    }
    public void ToggleMusic()
    {
        // The marker follows the stored value read back after saving. The click plays after the
        // toggle, so switching sound off also silences its own click.
        data.SaveMusicEnabled(!data.GetMusicEnabled());
        musicPizza.SetActive(!data.GetMusicEnabled());
        sound.PlaySound(sound.click1);
    }
    public void ToggleSound()
    {
        data.SaveSoundEnabled(!data.GetSoundEnabled());
        soundPizza.SetActive(!data.GetSoundEnabled());
        sound.PlaySound(sound.click1);
    }
    public void GoToResPicker()
    {
        SceneManager.LoadScene(0);
    }
}
