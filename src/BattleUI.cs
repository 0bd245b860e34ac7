/*
 * Drives the battle screen: the transition animation, moving the camera between the battle
 * position and the player, the info text, the point cells, menu switching and enemy target panels.
 * Its buttons call back into BattleHandler.Instance, so menus and target clicks depend on that
 * handler. The action and mana cells are rebuilt through onChangeActionPoints, which this
 * component subscribes to only while it is enabled.
 */
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class BattleUI : MonoBehaviour
{
    public delegate void OnChangeActionPoints(Unit playerUnit);
    public OnChangeActionPoints onChangeActionPoints;

    [SerializeField] private BattleUIMenu[] menus;
    [SerializeField] private GameObject BattleUIObject;

    [Header("HUD")]
    [SerializeField] private UnitInfoHUD playerHUD;
    [SerializeField] private UnitInfoHUD enemyHUD;

    [Header("MainPanel")]
    [SerializeField] private TextMeshProUGUI battleInfoText;
    [SerializeField] private LocalizeStringEvent battleInfoStringEvent;

    [SerializeField] private Transform ManaCellParent;
    [SerializeField] private GameObject ManaCellPrefab;
    [SerializeField] private GameObject ActionCellPrefab;
    [SerializeField] private Transform ActionCellParent;

    [Header("EnemySelectPanel")]
    [SerializeField] private GameObject EnemyInfoPanelPrefab;
    [SerializeField] private Transform EnemyInfoPanelParent;

    [Header("TransitionImage")]
    [SerializeField] private Animator TransitionPanelAnimator;
    [SerializeField] private TransitionImage TransitionImage;

    private void OnEnable()
    {
        onChangeActionPoints += UpdateUnitPoints;
    }
    private void OnDisable()
    {
        onChangeActionPoints -= UpdateUnitPoints;
    }

    /// <summary>
    /// Starts the transition animation and hands the callback to TransitionImage.
    /// </summary>
    public void TransitionImageSetStartEvent(UnityAction OnBattleStart)
    {
        TransitionPanelAnimator.SetTrigger("active");
            TransitionImage.SetEvent(OnBattleStart);
    }
    public void TransitionImageSetEndEvent(UnityAction OnBattleEnd)
    {
        TransitionPanelAnimator.SetTrigger("active");
        // Wraps the callback so the 'active' trigger is cleared after it runs, in case the
        // animator has not consumed it.
        TransitionImage.SetEvent(() =>
        {
            OnBattleEnd();
            TransitionPanelAnimator.ResetTrigger("active");
        });
    }

    /// <summary>
    /// Clears any leftover trigger, detaches the camera from its follow target and parks it on the
    /// battle position; the Vector2 assignment puts the camera at z 0.
    /// </summary>
    public void StartBattleUI(Transform BattlePosition)
    {
        TransitionPanelAnimator.ResetTrigger("active");

        CinemachineVirtualCamera vcam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CinemachineVirtualCamera>();
        vcam.Follow = null;
        vcam.transform.position = new Vector2(BattlePosition.position.x, BattlePosition.position.y);
        BattleUIObject.SetActive(true);
    }
    /// <summary>
    /// Reverses StartBattleUI: it snaps the camera to the player, again at z 0 through the Vector2,
    /// before following the player again, then hides the battle UI.
    /// </summary>
    public void EndBattleUI()
    {
        Transform Player = GameObject.FindGameObjectWithTag("Player").transform;
        CinemachineVirtualCamera vcam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CinemachineVirtualCamera>();

        vcam.transform.position = new Vector2(Player.position.x, Player.position.y); 

        vcam.Follow = Player;

        BattleUIObject.SetActive(false);
    }

    public void UpdateBattleInfoText(string text)
    {
        battleInfoText.text = text;
    }

    /// <summary>
    /// Setting StringReference lets the event refresh the text on later locale changes; the direct
    /// write shows the current translation at once.
    /// </summary>
    public void UpdateTextLocalizedString(UnityEngine.Localization.LocalizedString Localstring)
    {
        battleInfoStringEvent.StringReference = Localstring;
        battleInfoText.text = Localstring.GetLocalizedString();
    }

    public void UpdateUnitPoints(Unit unit)
    {
        // Destroy is deferred to the end of the frame, so the child count stays fixed while these
        // loops walk it.
        for (int i = 0; i < ActionCellParent.childCount; i++)
        {
            Destroy(ActionCellParent.GetChild(i).gameObject);
        }
        for (int i = 0; i < ManaCellParent.childCount; i++)
        {
            Destroy(ManaCellParent.GetChild(i).gameObject);
        }
        // Makes one action cell per entry of AvaiableUnitPoints and one mana cell per entry of
        // AvaiableUnitManaPoints, each showing its value; an empty array leaves its row empty.
        for (int i = 0; i < unit.AvaiableUnitPoints.Length; i++)
        {
            GameObject cell = Instantiate(ActionCellPrefab, ActionCellParent);
            BattleCellActionUI cellUI = cell.GetComponent<BattleCellActionUI>();

            cellUI.pointsText.text = unit.AvaiableUnitPoints[i].ToString();
        }
        for (int i = 0; i < unit.AvaiableUnitManaPoints.Length; i++)
        {
            GameObject Manacell = Instantiate(ManaCellPrefab, ManaCellParent);
            BattleCellActionUI ManacellUI = Manacell.GetComponent<BattleCellActionUI>();

            ManacellUI.pointsText.text = unit.AvaiableUnitManaPoints[i].ToString();

        }
    }

    public void ShowBattleMenu(string MenuName)
    {
        // Menus can be switched only on the player's turn.
        if (BattleHandler.Instance.state != BattleState.PLAYERTURN)
            return;
        // Every menu whose name matches is shown, has its first control selected and sets
        // BattleUIState; all others are hidden. With duplicate names, the state of the last match
        // is the one kept.
        for (int i=0; i < menus.Length; i++)
        {
            if(menus[i].MenuName == MenuName)
            {
                BattleHandler.Instance.BattleUIState = menus[i].state;
                menus[i].FirstSelectable.Select();
                menus[i].Menu.SetActive(true);
            }
            else
                menus[i].Menu.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds the target list from scratch: old panels are destroyed, then one panel is made per
    /// enemy, with its list index as id.
    /// </summary>
    public void DisplayEnemyInfoPanels(EnemyParty party, int SelectedEnemyID)
    {
        ClearTargetEnemies();

        for (int i = 0; i < party.Units.Count; i++)
        {
            CreateEnemyInfoPanel(party.Units[i], i);
        }
    }
    private void CreateEnemyInfoPanel(Unit unit, int id)
    {
        GameObject panel = Instantiate(EnemyInfoPanelPrefab, EnemyInfoPanelParent);

        BattleUICell EnemyUI = panel.GetComponent<BattleUICell>();

        EnemyUI.LocalString.StringReference = unit.UnitNameString;
        EnemyUI.LocalString.RefreshString();
        EnemyUI.Image.sprite = unit.BattleUnit.UnitHUDSprite;

        SelectableButton button = panel.GetComponent<SelectableButton>();

        // Click listeners run in the order they were added: the attack starts first, then the
        // target panels are removed.
        button.onClick.AddListener(() =>
        {
            BattleHandler.Instance.OnAttackButton();
        });

        button.onClick.AddListener(() =>
        {
            ClearTargetEnemies();
        });

        // Selecting a panel, not just clicking it, previews the enemy at the index captured when
        // the panel was built.
        button.onSelectAction += () =>
        {
            BattleHandler.Instance.ShowEnemy(id);
        };

    }

    #region HelpFunc
    public UnitInfoHUD getPlayerHUD()
    {
        return playerHUD;
    }
    public UnitInfoHUD getEnemyHUD()
    {
        return enemyHUD;
    }
    #endregion

    public void OnAttackButton()
    {
        BattleHandler.Instance.OnShowEnemyParty();
    }

    public void ClearTargetEnemies()
    {
        for (int i = 0; i < EnemyInfoPanelParent.childCount; i++)
        {
            Destroy(EnemyInfoPanelParent.GetChild(i).gameObject);
        }
    }

    public void OnCloseTargetSelectionPanel()
    {
        ClearTargetEnemies();
    }


}
/// <summary>
/// Inspector entry linking a menu name to its panel, the control to select when it opens and the UI
/// state to set.
/// </summary>
[System.Serializable]
public class BattleUIMenu
{
    public string MenuName;
    public GameObject Menu;
    public Selectable FirstSelectable;
    public BattleUIState state;
}
