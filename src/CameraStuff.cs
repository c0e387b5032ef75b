using DG.Tweening;
using UnityEngine;

public class CameraStuff : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }
}
