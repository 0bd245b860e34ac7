/*
 * Runs turn-based battles. StartBattle keeps the enemy party, and once the UI transition calls
 * back, SetupBattle spawns every unit at its station, binds the HUDs and gives the player the
 * first turn. The player acts through the button handlers. Skipping starts AllyTurn, which walks
 * the allies by index, and then EnemyTurn walks the enemies; running past the last enemy returns
 * the turn to the player. Each unit's strikes run in UnitAttackCoroutine, which queues itself
 * again through animation callbacks until the unit can no longer pay. The state field gates the
 * buttons and this chain, and EndBattle sets it back to START.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;

public class BattleHandler : Singleton<BattleHandler>
{
    [Header("States")]
    public BattleState state;
    public BattleUIState BattleUIState;

    /// <summary>
    /// Station i hosts unit i of its party, so SetupBattle needs each array to be at least as long
    /// as that party.
    /// </summary>
    [SerializeField] private Transform[] allyBattleStation;
    [SerializeField] private Transform[] enemyBattleStation;
    [SerializeField] private Transform BattlePosition;


    private AllyParty AllyParty;
    private EnemyParty enemyParty;

    [Header("UI")]
    [SerializeField] BattleUI UI;
    public BattleUI ui { get => UI; } 
    /// <summary>
    /// Index into enemyParty.Units of the enemy the player targets and inspects.
    /// </summary>
    int selectedEnemyUnit;

    public EnemyParty EnemyParty{ get => enemyParty; }


    /// <summary>
    /// Setup waits for the transition image's start callback instead of running at once.
    /// </summary>
    public void StartBattle(EnemyParty party)
    {
        enemyParty = party;
        UI.TransitionImageSetStartEvent(delegate ()
        {
            StartCoroutine(SetupBattle());
        });
    }

    /// <summary>
    /// Clears child 0 of the station, spawns the unit's prefab under it, and links the unit to that
    /// object, its HUD and its BattleUnit component; enemies get flipX set, and allies have it
    /// cleared.
    /// </summary>
    private void CreateBattleUnit(Unit unit, Transform BattlePosition, bool isAlly)
    {
        //destroy old unit
        if (BattlePosition.childCount != 0)
        {
            Destroy(BattlePosition.GetChild(0).gameObject);
        }

        //create new unit
        GameObject currentUnit = Instantiate(unit.UnitPrefab, BattlePosition);
        unit.UnitGameObject = currentUnit;

        //set unit HUD
        if (isAlly)
        {
            currentUnit.GetComponent<SpriteRenderer>().flipX = false;
            unit.unitHUD = UI.getPlayerHUD();
        } 
        else
        {
            currentUnit.GetComponent<SpriteRenderer>().flipX = true;
            unit.unitHUD = UI.getEnemyHUD();
        }

        unit.BattleUnit = currentUnit.GetComponent<BattleUnit>();
    }
    /// <summary>
    /// Unity defers Destroy to the end of the frame, so childCount does not shrink inside these
    /// loops, and indexing by j reaches every child.
    /// </summary>
    private void DestroyAllBattleUnits()
    {
        for (int i = 0; i < allyBattleStation.Length; i++)
        {
            for (int j = 0; j < allyBattleStation[i].childCount; j++)
            {
                Destroy(allyBattleStation[i].GetChild(j).gameObject);
            }
        }
        for (int i = 0; i < enemyBattleStation.Length; i++)
        {
            for (int j = 0; j < enemyBattleStation[i].childCount; j++)
            {
                Destroy(enemyBattleStation[i].GetChild(j).gameObject);
            }
        }
    }

    private IEnumerator SetupBattle()
    {
        // START during setup keeps the buttons inert, since they need PLAYERTURN, until the 2
        // second pause below ends.
        state = BattleState.START;

        Singleton<MusicController>.Instance.PlayMusic("Combat");

        PlayerController player = Singleton<PlayerUnit>.Instance.GetComponent<PlayerController>();
        // Leaving Walk stops BattleAreaManager from rolling another encounter during the battle.
        player.SetState(PlayerControllerState.Battle);

        AllyParty = Singleton<PlayerUnit>.Instance.AllyParty;

        UI.StartBattleUI(BattlePosition);

        for (int i = 0; i < AllyParty.Units.Count; i++)
        {
            CreateBattleUnit(AllyParty.Units[i], allyBattleStation[i], isAlly: true);
        }

        enemyParty.InitEnemies();

        for (int i = 0; i < enemyParty.Units.Count; i++)
        {
            CreateBattleUnit(enemyParty.Units[i], enemyBattleStation[i], isAlly: false);
        }

        AllyParty.PlayerUnit.unitHUD.UpdateHUD(AllyParty.PlayerUnit);
        // The first enemy is selected, whatever was selected in the previous battle.
        selectedEnemyUnit = 0;
        enemyParty.Units[selectedEnemyUnit].unitHUD.UpdateHUD(enemyParty.Units[selectedEnemyUnit]);

        LocalizedString battleBeginString = new LocalizedString("BattleUI", "BattleBegin");
        battleBeginString.Add("PartyName", enemyParty.PartyString);
        UI.UpdateTextLocalizedString(battleBeginString);

        AllyParty.PlayerUnit.UpdateAvaiablePoints();

        UI.UpdateUnitPoints(AllyParty.PlayerUnit);
        yield return new WaitForSeconds(2f);
        state = BattleState.PLAYERTURN;
        UI.ShowBattleMenu("Main");
        SetPlayerTurn();
    }

    /// <summary>
    /// Only acts when isDead. Every unit other than the player unit, ally or enemy, takes the first
    /// branch: after 1 second the selection moves to the first enemy whose HP is not 0, and the
    /// battle ends if all enemies are lost. The player unit's death ends the battle at once as
    /// LOST.
    /// </summary>
    public IEnumerator OnUnitDead(bool isDead, Unit unit)
    {
        if (isDead)
        {
            LocalizedString unitDead = new LocalizedString("BattleUI", "UnitDead");
            unitDead.Add("UnitName", unit.UnitNameString);
            UI.UpdateTextLocalizedString(unitDead);
            unit.unitHUD.UpdateHUD(unit);
            if (unit != AllyParty.PlayerUnit)
            {
                yield return new WaitForSeconds(1f);
                selectedEnemyUnit = OnSelectedEnemyIdChange(GetFirstEnemy());
                // A battle that the turn chain has already ended is not ended again.
                if (enemyParty.IsAllUnitsLost() && state != BattleState.START)
                {
                    EndBattle();
                }
            } 
            else
            {
                state = BattleState.LOST;
                EndBattle();
            }

        }
    }


    void PlayerAttack()
    {
        // WAIT keeps the buttons inert while the animation runs.
        state = BattleState.WAIT;
        LocalizedString attackString = new LocalizedString("BattleUI", "UnitAttackKey");
        attackString.Add("Unit_name", AllyParty.PlayerUnit.UnitNameString);
        attackString.Add("Weapon_name", AllyParty.PlayerUnit.UnitEquipment.UnitWeapon.NameLocalizedString);
        UI.UpdateTextLocalizedString(attackString);
        Unit enemyUnit = enemyParty.Units[selectedEnemyUnit];
        bool isDead = false;
        // The two callbacks share isDead: the hit callback sets it from the weapon and the finish
        // callback reads it, so the hit has to run first.
        AllyParty.PlayerUnit.BattleUnit.Attack(delegate ()
        {
            // enemyUnit is passed by ref, so the unit the weapon leaves there is the one whose HUD
            // is updated and the one OnUnitDead receives.
            isDead = AllyParty.PlayerUnit.UnitEquipment.UnitWeapon.Attack(AllyParty.PlayerUnit, ref enemyUnit);
            enemyUnit.unitHUD.UpdateHUD(enemyUnit);
            LocalizedString battleString = new LocalizedString("BattleUI", "AttackSuccsesfulKey");
            UI.UpdateTextLocalizedString(battleString);
        }, delegate () {
            StartCoroutine(OnUnitDead(isDead, enemyUnit));
            // StartCoroutine returns at OnUnitDead's first wait, so the menu reopens before the 1
            // second wait for a killed enemy ends.
            PlayerTurn();
        },
        enemyUnit,
        AllyParty.PlayerUnit.UnitEquipment.UnitWeapon);
    }





    private void UnitAttack(int PartyID, Unit unit, Party attackedParty)
    {
        StartCoroutine(UnitAttackCoroutine(PartyID, unit, attackedParty));
    }

    /// <summary>
    /// Makes one strike by unit per pass. When PrepareForAttack refuses but IsPointsCanSpend still
    /// accepts the weapon cost, it retries after 1 second; when neither holds, the next unit on the
    /// attacker's side takes its turn. The attacker's side is read from the attacked party's type.
    /// </summary>
    private IEnumerator UnitAttackCoroutine(int PartyID, Unit unit, Party attackedParty)
    {
        // The chain stops once the battle has ended.
        if (state == BattleState.START)
            yield break;
        if (unit.PrepareForAttack())
        {
            // Checked before picking a target: with no units, Random.Range(0, 0) returns 0, and
            // Units[0] would not exist.
            if (attackedParty.IsAllUnitsLost())
            {
                EndBattle();
                yield break;
            }
            // The int overload excludes the upper bound, so three units give 0, 1 or 2.
            int rndAttackedId = Random.Range(0, attackedParty.Units.Count);
            var AttackedUnit = attackedParty.Units[rndAttackedId];
            SelectBattleUnit(rndAttackedId, attackedParty);
            AttackedUnit.unitHUD.UpdateHUD(AttackedUnit);
            bool AttackedUnitDead = false;

            LocalizedString attackString = new LocalizedString("BattleUI", "UnitAttackKey");
            attackString.Add("Unit_name", unit.UnitNameString);
            attackString.Add("Weapon_name", unit.UnitEquipment.UnitWeapon.NameLocalizedString);
            UI.UpdateTextLocalizedString(attackString);

            //animation
            unit.BattleUnit.Attack(delegate () {
                AttackedUnitDead = unit.UnitEquipment.UnitWeapon.Attack(unit, ref AttackedUnit);
                AttackedUnit.unitHUD.UpdateHUD(AttackedUnit);
                // An attacker left at 0 HP or below by its own strike passes the turn on at the
                // same PartyID rather than at PartyID + 1.
                if (unit.CurrentHP <= 0)
                {
                    if (attackedParty is EnemyParty)
                    {
                        AllyTurn(PartyID);
                    } else if (attackedParty is AllyParty)
                    {
                        EnemyTurn(PartyID);
                    }
                }
            }, delegate ()
            {
                StartCoroutine(OnUnitDead(AttackedUnitDead, AttackedUnit));
                // The same unit keeps attacking until it runs out of points; a unit that died in its
                // own strike has already handed its turn on.
                if (unit.CurrentHP > 0)
                    UnitAttack(PartyID, unit, attackedParty);
            },
            AttackedUnit,
            unit.UnitEquipment.UnitWeapon);

        } else

        if (unit.IsPointsCanSpend(unit.UnitEquipment.UnitWeapon.PointsCost))
        {
            yield return new WaitForSeconds(1f);
            UnitAttack(PartyID, unit, attackedParty);
        } else
        {
            // The unit is out of points, so the turn moves on; for example, ally 1 hands over to
            // ally 2, and enemy 2 to enemy 3.
            if (attackedParty is EnemyParty)
            {
                AllyTurn(PartyID + 1);
            } else
            if (attackedParty is AllyParty)
            {
                EnemyTurn(PartyID + 1);
            }
        }
    }



    void EnemyTurn(int EnemyPartyID)
    {
        // Past the last enemy, for example index 3 with three enemies, the round ends: the player
        // gets a new turn, and then a lost enemy party makes the battle WON.
        if (EnemyPartyID > enemyParty.Units.Count - 1)
        {
            SetPlayerTurn();
            if (enemyParty.IsAllUnitsLost())
            {
                state = BattleState.WON;
                EndBattle();
            }
            return;
        }

        Unit enemy = enemyParty.Units[EnemyPartyID];
        // SetUnitTurn returns true when the unit's effects killed it; a dead enemy has left its
        // party, so the same index now holds the next one.
        if (!enemy.SetUnitTurn())
        {
            SelectBattleUnit(EnemyPartyID, enemyParty);
            UnitAttack(EnemyPartyID, enemy, AllyParty);
        } else
        {
            if (enemyParty.IsAllUnitsLost())
            {
                state = BattleState.WON;
                EndBattle();
                return;
            }
            EnemyTurn(EnemyPartyID);
        }
    }

    void AllyTurn(int AllyPartyID)
    {
        // After the last ally, the enemy chain starts at the first enemy whose HP is not 0.
        if (AllyPartyID >= AllyParty.Units.Count)
        {
            state = BattleState.ENEMYTURN;
            EnemyTurn(GetFirstEnemy());
            return;
        }
        var ally = AllyParty.Units[AllyPartyID];
        bool isDead = ally.SetUnitTurn();
        SelectBattleUnit(AllyPartyID, AllyParty);
        if (!isDead)
        {
            UnitAttack(AllyPartyID, ally, enemyParty);
        } else
        {
            // With only the player left in the party, a dead ally hands over to enemy 0.
            if (AllyParty.Units.Count <= 1)
            {
                state = BattleState.ENEMYTURN;
                EnemyTurn(0);
                return;
            }
            // A dead ally has left its party, so the same index now holds the next one.
            AllyTurn(AllyPartyID);
        }
    }

    /// <summary>
    /// For example, HPs {0, 5, 3} give 1; with every HP at 0, the current selection is returned.
    /// </summary>
    int GetFirstEnemy()
    {
        for (int i = 0; i < enemyParty.Units.Count; i++)
        {
            if (enemyParty.Units[i].CurrentHP != 0)
            {
                return i;
            }
        }
        return selectedEnemyUnit;
    }


    /// <summary>
    /// Starts a fresh turn for the player unit and shows its points; PlayerTurn alone reopens the
    /// menu within the current turn, as it does after each player attack.
    /// </summary>
    public void SetPlayerTurn()
    {
        AllyParty.PlayerUnit.SetUnitTurn();
        UI.UpdateUnitPoints(AllyParty.PlayerUnit);
        PlayerTurn();
    }

    public void PlayerTurn()
    {
        state = BattleState.PLAYERTURN;
        UI.ShowBattleMenu("Main");
        // Index 0 of the ally party is treated as the player unit, and enemy 0 is reselected each
        // time.
        SelectBattleUnit(0, AllyParty);
        selectedEnemyUnit = OnSelectedEnemyIdChange(0);
        LocalizedString battleString = new LocalizedString("BattleUI", "ChooseActionKey");
        UI.UpdateTextLocalizedString(battleString);
    }

    void EndBattle()
    {
        // Party losses override the incoming state, allies first, so both sides lost gives LOST;
        // with neither side lost, a state such as ESCAPE stands.
        if (AllyParty.IsAllUnitsLost())
        {

            state = BattleState.LOST;
        }
        else if (enemyParty.IsAllUnitsLost())
        {
            state = BattleState.WON;
        }

        switch (state)
        {
            case BattleState.WON:
                LocalizedString wonS = new LocalizedString("BattleUI", "WonKey");
                UI.UpdateTextLocalizedString(wonS);
                // The experience is taken before enemyParty.ClearUnits runs further down.
                AllyParty.PlayerUnit.AddExp(enemyParty.GetExp());
                break;
            case BattleState.LOST:
                LocalizedString loseS = new LocalizedString("BattleUI", "DefeatKey");
                UI.UpdateTextLocalizedString(loseS);
                Singleton<Gameover>.Instance.SetGameover();
                break;
            case BattleState.ESCAPE:
                LocalizedString escapeS = new LocalizedString("BattleUI", "EscapeKey");
                UI.UpdateTextLocalizedString(escapeS);
                break;
        }

        GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>().SetState(PlayerControllerState.Walk);
        for (int i = 0; i < AllyParty.Units.Count; i++)
        {
            AllyParty.Units[i].ResetUnitBattleProperties();
        }
        // UI teardown and unit destruction wait for the transition's end callback, while the code
        // below runs at once.
        UI.TransitionImageSetEndEvent(delegate () {
            UI.EndBattleUI();
            DestroyAllBattleUnits();
        });

        enemyParty.ClearUnits();
        // START stops UnitAttackCoroutine and keeps OnUnitDead from ending the battle again; with
        // the player back in Walk, BattleAreaManager may roll again.
        state = BattleState.START;

        Singleton<MusicController>.Instance.PlayMusic("Peaceful");
    }


    /// <summary>
    /// Refreshes and highlights the enemy at value, then returns value so callers can assign the
    /// selection in one step; with no enemies, it only returns value.
    /// </summary>
    int OnSelectedEnemyIdChange(int value)
    {
        if (enemyParty.Units.Count != 0)
        {
            enemyParty.Units[value].unitHUD.UpdateHUD(enemyParty.Units[value]);
            SelectBattleUnit(value, enemyParty);
        }
        return value;
    }

    public void ShowEnemy(int value)
    {
        selectedEnemyUnit = OnSelectedEnemyIdChange(value);
    }



    /// <summary>
    /// Stores id as the party's selection and refreshes that unit's HUD if it has one. Every unit
    /// of the party keeps its RGB; the chosen one is drawn at alpha 1 and the rest at 0.8.
    /// </summary>
    public void SelectBattleUnit(int id, Party party)
    {
        party.SelectedUnit = id;
        if (party.Units[id].unitHUD != null)
        {
            party.Units[id].unitHUD.UpdateHUD(party.Units[id]);
        }

        for (int i = 0; i < party.Units.Count; i++)
        {
            SpriteRenderer unitSprite = party.Units[i].BattleUnit.GetComponent<SpriteRenderer>();
            if (i == id)
            {
                unitSprite.color = new Color(unitSprite.color.r, unitSprite.color.g, unitSprite.color.b, 1);
            }
            else
            {
                unitSprite.color = new Color(unitSprite.color.r, unitSprite.color.g, unitSprite.color.b, 0.8f);
            }
        }
    }


    /*========== BUTTONS ==========*/
    #region BUTTONS
    public void OnAttackButton()
    {
        if (state != BattleState.PLAYERTURN)
            return;
        UI.ShowBattleMenu("Main");
        // When SpendUnitPoints returns false, no attack happens and a message chosen by weapon
        // type shows for 1 second; any other weapon type gets no message.
        if (AllyParty.PlayerUnit.SpendUnitPoints(AllyParty.PlayerUnit.UnitEquipment.UnitWeapon.PointsCost))
        {
            UI.UpdateUnitPoints(AllyParty.PlayerUnit);
            PlayerAttack();
        }
        else
        {            
            switch (AllyParty.PlayerUnit.UnitEquipment.UnitWeapon.WeaponType)
            {
                case WeaponType.Physical:
                    StartCoroutine(DisplayBattleInfoTextPlayerTurn(new LocalizedString("BattleUI", "NotEnoughActionPoints")));
                    break;
                case WeaponType.Magic:
                    StartCoroutine(DisplayBattleInfoTextPlayerTurn(new LocalizedString("BattleUI", "NotEnoughManaPoints")));
                    break;
            }
        }
    }

    /// <summary>
    /// Only pays the stamina and refreshes the points display; the weapon itself is not changed
    /// here, and the result tells the caller whether the payment went through.
    /// </summary>
    public bool OnSwapWeapon()
    {
        if (AllyParty.PlayerUnit.SpendStaminaForSwapWeapon())
        {
            UI.UpdateUnitPoints(AllyParty.PlayerUnit);
            return true;
        }
        return false;
    }

    public void OnSkipButton()
    {
        if (state != BattleState.PLAYERTURN)
            return;
        state = BattleState.ALLYTURN;
        // PlayerTurn treats index 0 as the player unit, so skipping starts the ally chain at 1.
        AllyTurn(1);
    }

    public void OnEscapeButton()
    {
        if (state != BattleState.PLAYERTURN)
            return;
        if (!enemyParty.CanEscape)
            return;
        // ESCAPE stands in EndBattle unless a party is already lost.
        state = BattleState.ESCAPE;
        EndBattle();
    }

    public void OnShowEnemyParty()
    {
        UI.DisplayEnemyInfoPanels(enemyParty, selectedEnemyUnit);
    }

    /// <summary>
    /// Setting WAIT for one second blocks the buttons, and a message requested outside the player's
    /// turn is dropped.
    /// </summary>
    private IEnumerator DisplayBattleInfoTextPlayerTurn(LocalizedString Localstring)
    {
        if (state == BattleState.PLAYERTURN)
        {
            state = BattleState.WAIT;
            UI.UpdateTextLocalizedString(Localstring);
            yield return new WaitForSeconds(1f);
            PlayerTurn();
        }
    }
    #endregion
}
