/*
 * Makes a level cell on the level-choose screen respond to the pointer. Hovering enlarges the
 * cell's parent, and clicking reads the level number from the parent's name. The click then tries
 * to load that level and reports either comingSoon or startGameLevel.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ChooseLevel : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hover scale is 1.7, against the resting 1.5 that level cells are given when they are
        // created.
        transform.parent.localScale = Vector3.one * 1.7f;
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        transform.parent.localScale = Vector3.one * 1.5f;
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Skips the five characters of the "level" prefix, so "level12" gives 12; a name without a
        // number after the prefix makes int.Parse throw.
        int levelNum = int.Parse(transform.parent.name.Substring(5));
        transform.parent.localScale = Vector3.one*1.5f;
        // A null result means no level exists for that number, so the coming-soon hint is raised
        // in place of starting a level.
        if (UnitySingleton<GameManagerClass>.Instance.loadLevel(levelNum) == null)
        {
            Singleton<EventManager>.Instance.dispatchEvent("comingSoon",null);
        }
        else
        {
            Singleton<EventManager>.Instance.dispatchEvent("startGameLevel", null);
        }
        UnitySingleton<SoundsManager>.Instance.playGameEffect("click02");
    }
}
