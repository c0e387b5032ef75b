using TMPro;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Scale grows linearly to 1.05 over 4 s. Character spacing grows 0.03 per frame with no cap, so at
/// 60 fps it gains 1.8 per second.
/// </summary>
public class stretchytext : MonoBehaviour
{
	// Start is called before the first frame update
	void Start()
    {
		transform.GetComponent<TextMeshProUGUI>().transform.DOScale(1.05f, 4).SetEase(Ease.Linear);
	}

    // Update is called once per frame
    void Update()
    {
		TextMeshProUGUI text = GetComponent<TextMeshProUGUI>();
		text.characterSpacing += .03f;
    }
}
