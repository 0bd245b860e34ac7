/*
 * Quest definition asset: id and name, level and prerequisite quests, prefabs for regular and fail
 * steps, and experience and item rewards.
 */
using UnityEngine;
using UnityEngine.Localization;

[CreateAssetMenu(fileName = "QuestInfoSO", menuName = "Quest/QuestInfoSO")]
public class QuestInfoSO : ScriptableObject
{
    public string id;
    public LocalizedString localizedString;

    [Header("Requirements")]
    public int levelRequirement;
    public QuestInfoSO[] questPrerequisites;

    [Header("Steps")]
    public GameObject[] questStepsPrefabs;
    public GameObject[] failQuestPrefabs;

    [Header("Rewards")]
    public int experienceReward;
    public ItemQuestReward[] itemsReward;
}
