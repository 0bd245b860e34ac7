/*
 * Keeps the quest log's buttons under content, one per quest id, each made on first request and
 * reused afterwards. A button shows the quest's localized name as it is at creation and calls back
 * when selected; SetButtonState hides the buttons of quests not yet started.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class QuestLogScrollingList : MonoBehaviour
{
    [SerializeField] private Transform content;
    [SerializeField] private GameObject questLogButtonPrefab;

    private Dictionary<string, SelectableButton> idToButtonMap = new Dictionary<string, SelectableButton>();

    /// <summary>
    /// One button per quest id; selecting it runs onSelect.
    /// </summary>
    public SelectableButton CreateButtonIfNotExist(Quest quest, UnityAction onSelect)
    {
        // A repeated id returns the existing button, and the new onSelect is ignored.
        if (idToButtonMap.ContainsKey(quest.info.id))
        {
            return idToButtonMap[quest.info.id];
        }

        SelectableButton questLogButton = Instantiate(questLogButtonPrefab, content).GetComponent<SelectableButton>();
        questLogButton.GetComponentInChildren<TextMeshProUGUI>().text = quest.info.localizedString.GetLocalizedString();
        questLogButton.onSelectAction = () => onSelect();
        idToButtonMap.Add(quest.info.id, questLogButton);
        return questLogButton;
    }

    public SelectableButton GetFirstButton()
    {
        // Returns content's first child even if it is hidden; with no children, GetChild throws.
        return content.GetChild(0).GetComponent<SelectableButton>();
    }

    /// <summary>
    /// A quest not yet started keeps its button hidden.
    /// </summary>
    public void SetButtonState(QuestState state, SelectableButton button)
    {
        button.gameObject.SetActive(state != QuestState.REQUIREMENTS_NOT_MET && state != QuestState.CAN_START);
    }
}
