/*
 * Places a particle effect at the centre of the level portal's collider when a level loads. It
 * parks the effect far off-screen at (1000, 1000, 1000) when the component is enabled and when the
 * completion screen or main menu is shown. The same handler methods are subscribed in OnEnable and
 * unsubscribed in OnDisable.
 */
using UnityEngine;

public class initPortalParticle : MonoBehaviour
{
    private void OnEnable()
    {
        transform.position = Vector3.one * 1000;
        Singleton<EventManager>.Instance.addListener("changeLevelInitParticle", initPosition);
        Singleton<EventManager>.Instance.addListener("showCompleteUI", HideParticle);
        Singleton<EventManager>.Instance.addListener("showMainUI", HideParticle);
    }
    private void OnDisable()
    {
        Singleton<EventManager>.Instance.removeListener("changeLevelInitParticle", initPosition);
        Singleton<EventManager>.Instance.removeListener("showCompleteUI", HideParticle);
        Singleton<EventManager>.Instance.removeListener("showMainUI", HideParticle);
    }
    private void HideParticle(string eventName, object data)
    {
        transform.position = Vector3.one * 1000;
    }
    private void initPosition(string name,object data)
    {

        // The event data must be the level's root GameObject, with the portal at
        // Grid/objects/portal beneath it. A level without that path leaves the particle where it
        // is.
        Transform portal = ((GameObject)data).transform.Find("Grid/objects/portal");
        if (portal != null)
        {
            // Adding the collider offset puts the effect at the trigger's centre rather than at
            // the portal's pivot; the Vector2 sum sets z to 0.
            Vector2 offset = portal.GetComponent<Collider2D>().offset;
            transform.position = (Vector2)portal.position + offset;
        }
        
    }
}
