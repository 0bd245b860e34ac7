/*
 * A Button that runs optional callbacks when it gains or loses selection, after Unity's own
 * handling; the quest log uses selection to show a quest.
 */
using System;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectableButton : Button
{
    public Action onSelectAction;
    public Action onDeselectAction;

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        if (onSelectAction != null)
        {
            onSelectAction();
        }
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        base.OnDeselect(eventData);
        if (onDeselectAction != null)
        {
            onDeselectAction();
        }
    }
}
