/*
 * Opens the url field through Application.OpenURL whenever GoToURL is called.
 */
using UnityEngine;

public class VisitURL : MonoBehaviour {
    public string url;
	public void GoToURL()
    {
        Application.OpenURL(url);
    }
}
