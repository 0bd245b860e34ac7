/*
 * A computer-controlled unit built from UnitData. Each turn it picks a random weapon or action,
 * and when it dies outside the player's slot it pays out drops and leaves its party.
 */
using UnityEngine;

public class BotUnit : Unit
{
    [SerializeField] private Weapon[] AvailableWeapon;
    [SerializeField] private UnitAction[] AvailableActions;
    [SerializeField] private UnitDrop[] dropItems;

    Party party;
    public int PartyID;

    public BotUnit(UnitData data, int id, Party party)
    {
        ChangeUnitSettings(data);
        AvailableWeapon = data.AvailableWeapon;
        AvailableActions = data.AvailableActions;
        PartyID = id;
        this.party = party;
        dropItems = data.Drop;
    }
    public override bool PrepareForAttack()
    {
        // One roll covers the weapons and then the actions. With 2 weapons and 3 actions, Range(0,
        // 5) yields 0–4: 0–1 equip that weapon and continue to the base attack, while 2–4 map to
        // actions 0–2.
        int i = UnityEngine.Random.Range(0, AvailableWeapon.Length + AvailableActions.Length);
        if (i >= AvailableWeapon.Length)
        {
             // The action runs only if its cost can be paid, and that cost is charged as Physical
             // points; either way the method returns false.
             if (SpendUnitPoints(AvailableActions[i-AvailableWeapon.Length].ActionPointCost, WeaponType.Physical))
            {
                AvailableActions[i - AvailableWeapon.Length].UseAction(this);
                BattleUnit.PlayShineAnim();
            }
            return false;
        }
        else
        {
            SwapWeapon(AvailableWeapon[i]);
        }
        return base.PrepareForAttack();
    }

    protected override void OnUnitDead()
    {
        base.OnUnitDead();
        // In this method the player's own unit is neither looted nor removed from the party.
        if (this != PlayerUnit.Instance.AllyParty.PlayerUnit)
        {
            int id = party.GetUnitID(this);
            GiveDrop();
            party.UnitLost(id);
        }
    }

    private void GiveDrop()
    {
        for (int i=0; i < dropItems.Length; i++)
        {
            // Range over ints excludes 100, so a Chance of 30 succeeds on rolls 0–29, which is
            // 30%; each success adds count copies of the item.
            int RND = UnityEngine.Random.Range(0, 100);
            if(RND < dropItems[i].Chance)
            {
                for (int j = 0; j < dropItems[i].count; j++)
                {
                    Inventory.Instance.AddItem(dropItems[i].item);
                }
            }
        }
    }
}
