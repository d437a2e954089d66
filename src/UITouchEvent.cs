/*
 * A pointer press on this object switches to the game view, then reports a panel click.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UITouchEvent : MonoBehaviour, IPointerDownHandler
{
    public void OnPointerDown(PointerEventData eventData)
    {
        UIManager.GetInstance().SwitchToGameView();
        GameGlobal.GameOnPanelClicked();
    }
}
