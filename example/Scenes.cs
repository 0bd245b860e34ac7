// The two scenes, Village (build index 0) and Forest (1), as the editor would have saved them: the
// game's managers, the player, the camera, the battle canvas and the game menu in each, then the
// objects of that place.
using System.Collections.Generic;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Localization.Components;
using UnityEngine.UI;
using static Example.Inspector;

namespace Example
{
    public partial class Scenes
    {
        readonly Assets a;
        GameObject player;

        public static void Register(Assets assets)
        {
            Scenes scenes = new Scenes(assets);
            Host.RegisterScene("Village", 0, scenes.Village);
            Host.RegisterScene("Forest", 1, scenes.Forest);
        }

        Scenes(Assets assets)
        {
            a = assets;
            StoryAssets();
        }

        void Village()
        {
            Managers();
            Obj("SlimeField").At(0, 5).AddComponent<BoxCollider2D>().gameObject.AddComponent<EnemyAreaTrigger>().Set("EnemyArea", a.Meadow);
            Exit("ForestExit", 10, 0, 2, "Forest", "FromVillage");
            Obj("VillageEntrance").At(9, 0).AddComponent<AreaEnterance>().Set("transitionName", "FromForest");
            Story();
        }

        void Forest()
        {
            Managers();
            Exit("VillageExit", -10, 0, 3, "Village", "FromForest");
            Obj("ForestEntrance").At(-9, 0).AddComponent<AreaEnterance>().Set("transitionName", "FromVillage");
            GameObject wolf = Obj("Wolf").At(-4, 0);
            wolf.AddComponent<NavMeshAgent>();
            wolf.AddComponent<EnemyAI>().Set("target", player.transform);
            // A chest that gives a hat once: it closes itself for good (its active state is saved).
            GameObject chest = Obj("Chest").At(-9, 3);
            TriggerEvent open = Trigger(chest, 1);
            Wire(open.Get<UnityEvent>("EventToActivate"), (UnityEngine.Object.FindObjectOfType<Inventory>(), "AddItem", a.Hat), (open, "SetState", false));
        }

        // A way out: the player's touch loads the other scene at its entrance of that name.
        void Exit(string name, float x, float y, int stateId, string scene, string transition)
        {
            GameObject exit = Obj(name).At(x, y);
            AreaExit areaExit = exit.AddComponent<AreaExit>().Set("sceneToLoad", scene).Set("sceneTransitionName", transition);
            Wire(Trigger(exit, stateId).Get<UnityEvent>("EventToActivate"), (areaExit, "OnAreaEnter", null));
        }

        void Managers()
        {
            Obj("GameEventsManager").AddComponent<GameEventsManager>();

            player = Obj("Player");
            player.tag = "Player";
            player.AddComponent<BoxCollider2D>();
            GameObject movePoint = Obj("MovePoint");
            AllyParty party = player.AddComponent<AllyParty>();
            Unit hero = new Unit();
            hero.ChangeUnitSettings(a.Hero);
            foreach (SpellSO spell in a.Spells.spells) hero.UnitSpells.AddSpell(spell);
            party.Units.Add(hero);
            party.AddUnitToParty(a.Companion);
            player.AddComponent<PlayerUnit>().Set("spellDatabase", a.Spells).Set("unitsDatabase", a.Units).Set("AllyParty", party);
            player.AddComponent<PlayerController>().Set("MovePoint", movePoint.transform);

            Obj("Inventory").AddComponent<Inventory>().Set("database", a.Items);
            Obj("SceneManagment").AddComponent<SceneManagment>();
            GameObject sounds = Obj("Sounds");
            sounds.AddComponent<SoundsManager>().Set("audioSource", sounds.AddComponent<AudioSource>());
            GameObject music = Obj("Music");
            music.AddComponent<MusicController>().Set("audioSource", music.AddComponent<AudioSource>()).Set("tracks", a.Music);

            GameObject gameoverPanel = Obj("GameoverPanel", null, false);
            Label("Text", gameoverPanel.transform, "Game over");
            Obj("Gameover").AddComponent<Gameover>().Set("gameoverPanel", gameoverPanel);

            Dialogue();
            Battle();
            Obj("SaveManager").AddComponent<SaveManager>();
            Obj("QuestManager").AddComponent<QuestManager>().Set("loadQuestState", true);

            GameObject camera = Obj("Main Camera");
            camera.tag = "MainCamera";
            camera.AddComponent<CinemachineVirtualCamera>().Follow = player.transform;
            Menu();
        }

        void Dialogue()
        {
            GameObject panel = Obj("DialoguePanel", null, false);
            LocalizeStringEvent speaker = Localized("Speaker", panel.transform);
            LocalizeStringEvent line = Localized("Line", panel.transform);
            Obj("DialogueManager").AddComponent<DialogueManager>().Set("database", dialogues)
                .Set("dialogueObject", panel).Set("DialogueLineStringEvent", line).Set("SpeakerStringEvent", speaker)
                .Set("SpeakerNameText", speaker.GetComponent<TextMeshProUGUI>()).Set("DialogueLineText", line.GetComponent<TextMeshProUGUI>())
                .Set("SpeakerImage", Obj("SpeakerImage", panel.transform).AddComponent<Image>())
                .Set("AnswersParent", Obj("Answers", panel.transform).transform).Set("AnswerPrefab", a.Answer);
        }

        UnitInfoHUD Hud(string name, Transform parent)
        {
            Transform hud = Obj(name, parent).transform;
            LocalizeStringEvent unitName = Localized("Name", hud);
            return hud.gameObject.AddComponent<UnitInfoHUD>()
                .Set("unitNameText", unitName.GetComponent<TextMeshProUGUI>()).Set("unitNameEvent", unitName)
                .Set("unitLVLText", Label("Level", hud)).Set("unitHPText", Label("HP", hud))
                .Set("unitHPSlider", Obj("HPSlider", hud).AddComponent<Slider>()).Set("UnitImage", Obj("Portrait", hud).AddComponent<Image>())
                .Set("EffectGridTransform", Obj("Effects", hud).transform).Set("EffectCellPrefab", a.EffectCell);
        }

        void Battle()
        {
            GameObject handlerObject = Obj("BattleHandler");
            BattleHandler handler = handlerObject.AddComponent<BattleHandler>();
            BattleUI ui = handlerObject.AddComponent<BattleUI>();
            handlerObject.AddComponent<BattleAreaManager>();
            BattleTooltipUI tooltip = handlerObject.AddComponent<BattleTooltipUI>();
            SpellsUI spells = handlerObject.AddComponent<SpellsUI>();

            Transform field = Obj("BattleField").At(100, 0).transform;
            Transform[] allies = new Transform[4], enemies = new Transform[4];
            for (int i = 0; i < 4; i++)
            {
                allies[i] = Obj("AllyStation" + i, field).At(96, 2 - i).transform;
                enemies[i] = Obj("EnemyStation" + i, field).At(104, 2 - i).transform;
            }
            handler.Set("allyBattleStation", allies).Set("enemyBattleStation", enemies).Set("BattlePosition", field).Set("UI", ui);

            GameObject canvas = Obj("BattleCanvas");
            canvas.tag = "BattleUI";
            GameObject transition = Obj("Transition", canvas.transform);
            transition.AddComponent<Image>();
            Animator animator = transition.AddComponent<Animator>();
            TransitionImage transitionImage = transition.AddComponent<TransitionImage>();
            animator.AddEvent("active", 0.5f, "OnTransitionCovered");

            Transform panel = Obj("BattlePanel", canvas.transform, false).transform;
            LocalizeStringEvent info = Localized("Info", panel);
            GameObject main = Obj("MainMenu", panel);
            Button attack = Button("AttackButton", main.transform, ui, "OnAttackButton");
            Button spellsButton = Button("SpellsButton", main.transform, ui, "ShowBattleMenu", "Spells");
            spellsButton.onClick.AddPersistentListener(spells, "ShowSpells");
            Button("SkipButton", main.transform, handler, "OnSkipButton");
            Button("EscapeButton", main.transform, handler, "OnEscapeButton");
            GameObject spellsMenu = Obj("SpellsMenu", panel, false);
            Transform grid = Obj("SpellGrid", spellsMenu.transform).transform;
            Button back = Button("BackButton", spellsMenu.transform, ui, "ShowBattleMenu", "Main");
            spells.Set("SpellPrefab", a.SpellCell).Set("GridParent", grid).Set("BattleUnitCellPrefab", a.TargetCell);

            GameObject tip = Obj("Tooltip", panel, false);
            tooltip.ObjectNameText = Localized("Name", tip.transform);
            tooltip.ObjectDescriptionText = Localized("Description", tip.transform);
            tooltip.ObjectImage = Obj("Icon", tip.transform).AddComponent<Image>();
            tooltip.TooltipObject = tip;

            ui.Set("menus", new[]
            {
                new BattleUIMenu { MenuName = "Main", Menu = main, FirstSelectable = attack, state = BattleUIState.Main },
                new BattleUIMenu { MenuName = "Spells", Menu = spellsMenu, FirstSelectable = back, state = BattleUIState.Spells },
            })
                .Set("BattleUIObject", panel.gameObject).Set("playerHUD", Hud("PlayerHUD", panel)).Set("enemyHUD", Hud("EnemyHUD", panel))
                .Set("battleInfoText", info.GetComponent<TextMeshProUGUI>()).Set("battleInfoStringEvent", info)
                .Set("ManaCellParent", Obj("ManaPoints", panel).transform).Set("ManaCellPrefab", a.PointCell)
                .Set("ActionCellPrefab", a.PointCell).Set("ActionCellParent", Obj("ActionPoints", panel).transform)
                .Set("EnemyInfoPanelPrefab", a.EnemyPanel).Set("EnemyInfoPanelParent", Obj("Targets", panel).transform)
                .Set("TransitionPanelAnimator", animator).Set("TransitionImage", transitionImage);
        }

        void Menu()
        {
            GameObject menu = Obj("GameMenu");
            Transform buttons = Obj("MenuButtons", menu.transform).transform;

            GameObject statsPage = Obj("StatsPage", menu.transform, false);
            Transform page = statsPage.transform;
            UnitMenuUI stats = statsPage.AddComponent<UnitMenuUI>();
            PlayerUpgrade upgrade = statsPage.AddComponent<PlayerUpgrade>();
            foreach (string stat in new[] { "LVL", "Exp", "ExpToNextLVL", "Stamina", "Reaction", "Aura", "Discernment",
                "PhysicalStrenght", "PhysicalDefence", "MagicStrenght", "MagicDefence", "UpgradePoints" })
                stats.Set(stat + "StringEvent", Localized(stat, page, Text("GameMenuUI", "stats" + stat)));
            stats.Set("UnitHpText", Label("HP", page)).Set("UnitHealthSlider", Obj("HPSlider", page).AddComponent<Slider>());
            foreach (string slot in new[] { "Weapon", "Hat", "Clothes", "Boots", "Accesory" })
            {
                Transform cell = Obj(slot, page).transform;
                stats.Set("Unit" + slot, new UnitEquipedCellUI { ItemImage = Obj("Icon", cell).AddComponent<Image>(), LocalizedString = Localized("Name", cell) });
            }
            foreach (StatToChange stat in new[] { StatToChange.MaxHealth, StatToChange.MaxStamina, StatToChange.Reaction, StatToChange.MaxAura,
                StatToChange.Discernment, StatToChange.PhysicalDefence, StatToChange.MagicalDefence, StatToChange.PhysicalDefencePercent, StatToChange.MagicalDefencePercent })
                Button("Upgrade" + stat, page, upgrade, "UpgradePlayerCharacteristic", (int)stat).onClick.AddPersistentListener(stats, "UpdatePlayerInfo");
            MenuPanel statsPanel = Obj("StatsMenu", menu.transform).AddComponent<MenuPanel>().Set("PanelName", "Stats").Set("PanelGameObject", statsPage);
            Button("StatsButton", buttons, statsPanel, "OpenPanel");
            Button("CloseButton", page, statsPanel, "ClosePanel");
            statsPanel.Get<UnityEvent>("OnPanelOpen").AddPersistentListener(stats, "UpdatePlayerInfo");
            QuestLog(menu, buttons);
        }
    }
}
