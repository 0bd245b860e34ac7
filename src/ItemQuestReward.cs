/*
 * Pairs an item with how many copies a quest awards.
 */
using System;

[Serializable]
public class ItemQuestReward
{
    public ItemData item;
    public int Count;
}
