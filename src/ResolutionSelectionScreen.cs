/*
 * A start screen that picks the desktop window resolution. Mobile platforms go straight to scene
 * 1. Other platforms apply the saved index into the resolutions array and show the saved
 * don't-remind checkbox. SetRes1 to SetRes4 map onto indexes 0 to 3, and each applies and saves
 * its choice.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ResolutionSelectionScreen : MonoBehaviour
{
    public DataManager data;
    public GameObject dontRemindX;
    public Vector2[] resolutions;

    // Start is called before the first frame update
    void Start()
    {
        if(isMobile())
        {
            NextScene();
            return;
        }
        
        Screen.SetResolution(432, 768, false);
        // A saved index of 1 to 3 picks that entry; 0 or any other value falls back to the first
        // resolution.
        switch (data.GETRESOLUTION())
        {
            case 1:
                SetRes2();
                break;
            case 2:
                SetRes3();
                break;
            case 3:
                SetRes4();
                break;
            default:
                SetRes1();
                break;

        }

        UpdateDontRemind();
    }

    void UpdateDontRemind()
    {
        dontRemindX.SetActive(data.GET_DONTREMIND());
    }

    public void CheckDontRemind()
    {
        // The visibility of the checkbox mark is the stored value, so each click flips it and
        // saves the new state.
        dontRemindX.SetActive(!dontRemindX.activeSelf);
        data.SETDONTREMIND(dontRemindX.activeSelf);
    }

    public void SetRes1()
    {
        SetTheResolution(0);
    }

    public void SetRes2()
    {
        SetTheResolution(1);
    }

    public void SetRes3()
    {
        SetTheResolution(2);
    }

    public void SetRes4()
    {
        SetTheResolution(3);
    }

    void SetTheResolution(int i)
    {
        // resolutions must hold at least four entries, and each component is truncated to whole
        // pixels.
        Screen.SetResolution((int)resolutions[i].x, (int)resolutions[i].y, false);
        data.SETRESOLUTION(i);
    }

    bool isMobile()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return true;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return true;
        }

        return false;
    }

    public void NextScene()
    {
        SceneManager.LoadScene(1);
    }
}
