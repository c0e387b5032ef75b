/*
 * Base for per-song effects. Every hook is empty, so subclasses override only the ones they need.
 */
using UnityEngine;

public class SongBehavior : MonoBehaviour
{
    public virtual void MyActions()
    {

    }

    public virtual void PowerUpActions()
    {

    }

    public virtual void ExitActions()
    {
        
    }

    public virtual void Tick()
    {
        
    }
}
