/*
 * Drives the quest log panel. While enabled, it listens for quest state changes and creates or
 * updates one list button per quest, whose select action fills the detail panel. It also listens
 * for locale changes, which rerun the selected button's action to redraw the text. selectedButton
 * is the shared state: the first quest seen becomes the default, each displayed quest becomes the
 * current one, and OnShowUI selects it again or empties the panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class QuestLogUI : MonoBehaviour
{
    [Header("Components")] 
    [SerializeField] private GameObject contentParent;
    [SerializeField] private QuestLogScrollingList scrollingList;
    [SerializeField] private TextMeshProUGUI questDisplayNameText;
    [SerializeField] private TextMeshProUGUI questStatusText;
    [SerializeField] private TextMeshProUGUI experienceRewardText;
    [SerializeField] private TextMeshProUGUI levelRequirementsText;
    [SerializeField] private TextMeshProUGUI questRequirementsText;
    [Header("Reward")] 
    [SerializeField] private Transform ItemRewardParent;
    [SerializeField] private GameObject ItemRewardPrefab;

    [Header("Headers")]
    [SerializeField] GameObject RewardsGameObject;
    [SerializeField] GameObject RequirementsGameObject;

    [SerializeField] private UnityEngine.Localization.LocalizedString LevelRequiredString;
    /// <summary>
    /// The button whose quest is on display; it is chosen again when the panel reopens or the
    /// language changes.
    /// </summary>
    private SelectableButton selectedButton;
    private void OnEnable()//zareiestruvati 
    {
        // Because subscribing happens here and unsubscribing in OnDisable, a hidden log gets no
        // quest or locale events.
        GameEventsManager.Instance.questEvents.onQuestStateChange += QuestStateChange; 
        LocalizationSettings.SelectedLocaleChanged += OnSwitchLocale;
    }

    
    private void OnDisable()//bryti registraciy 
    {
        GameEventsManager.Instance.questEvents.onQuestStateChange -= QuestStateChange;
        LocalizationSettings.SelectedLocaleChanged -= OnSwitchLocale;
       
    }
    private void OnSwitchLocale(Locale locale)
    {
       // Rerunning the select action rebuilds every text with the new locale's strings.
       if (selectedButton != null)
           selectedButton.onSelectAction.Invoke();
    }
    public void OnShowUI()
    {
     
        // With nothing selected yet, the first button is used, and an inactive first button is
        // treated as an empty log.
        if (selectedButton == null)
        {
            selectedButton = (scrollingList.GetFirstButton());
            if (!selectedButton.gameObject.activeSelf)
            {
                SetEmptyQuestLogInfo();
                return;
            }
            scrollingList.GetFirstButton().Select();
            scrollingList.GetFirstButton().onSelectAction();
            return;
        }
        
        
        // A stored button that has since been deactivated also leaves the panel empty.
        if (!selectedButton.gameObject.activeSelf)
        {
            SetEmptyQuestLogInfo();
            return;
        }
        selectedButton.Select(); 
        selectedButton.onSelectAction();
    }
    
    private void QuestStateChange(Quest quest)
    {
        // CreateButtonIfNotExist returns the existing button for a known quest, so repeated state
        // changes update one button and do not add more.
        SelectableButton questLogButton =
            scrollingList.CreateButtonIfNotExist(quest, () => { SetQuestLogInfo(quest); }); //creating button IfNotExist 
        // Only the first quest to report a state change becomes the default selection.
        if (selectedButton == null)
        {
           selectedButton = questLogButton;
        }
        scrollingList.SetButtonState(quest.state, questLogButton);
    }
    
    
    void SetQuestLogInfo(Quest quest)
    {
        // Looking the button up again and storing it makes this quest the one shown again by
        // OnShowUI and OnSwitchLocale.
        SelectableButton questLogButton = scrollingList.CreateButtonIfNotExist(quest, () => { SetQuestLogInfo(quest); });
        selectedButton = questLogButton;
        questDisplayNameText.text = quest.info.localizedString.GetLocalizedString();
        ClearRewardItems();
        IntVariable Level = new IntVariable();
        Level.Value = quest.info.levelRequirement;
        // The "level" variable is removed before it is added, so each call replaces the previous
        // quest's value.
        LevelRequiredString.Remove("level");
        LevelRequiredString.Add("level", Level);
        levelRequirementsText.text = LevelRequiredString.GetLocalizedString();
        questStatusText.text = quest.GetFullStatusText();
        // Cleared first because each prerequisite name is appended on its own line.
        questRequirementsText.text = "";
        foreach (QuestInfoSO questPrerequisite in quest.info.questPrerequisites)
        {
            questRequirementsText.text += questPrerequisite.localizedString.GetLocalizedString() + "\n";
        }

        foreach (ItemQuestReward rewardQuestReward in quest.info.itemsReward)
        {
            // One entry is spawned per item reward; earlier entries were destroyed by
            // ClearRewardItems above.
            GameObject itemrewardInstance = Instantiate(ItemRewardPrefab, ItemRewardParent);
            QuestItemRewardUI priceReward = itemrewardInstance.GetComponent<QuestItemRewardUI>();
            priceReward.ItemImage.sprite = rewardQuestReward.item.Sprite;

            priceReward.ItemLocalString.StringReference = rewardQuestReward.item.NameLocalizedString;
            rewardQuestReward.item.NameLocalizedString.RefreshString();

            priceReward.CountText.text = rewardQuestReward.Count.ToString();
        }

        experienceRewardText.text = quest.info.experienceReward.ToString() + " EXP";
        
        // Shows the headers again after SetEmptyQuestLogInfo may have hidden them.
        RewardsGameObject.SetActive(true);
        RequirementsGameObject.SetActive(true);
        
    }

    void SetEmptyQuestLogInfo()
    {
        questDisplayNameText.text = "";
        levelRequirementsText.text  = "";
        questStatusText.text = "";
        questRequirementsText.text = "";
        questRequirementsText.text = "";
        experienceRewardText.text = "";
        RewardsGameObject.SetActive(false);
        RequirementsGameObject.SetActive(false);
        
    }

    
    void ClearRewardItems()
    {
        // Destroy takes effect at the end of the frame, so childCount stays fixed during the loop
        // and every index stays valid.
        for (int i = 0; i < ItemRewardParent.childCount; i++)
        {
            Destroy(ItemRewardParent.GetChild(i).gameObject);
        }
    }
}
