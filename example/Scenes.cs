/*
 * Builds each scene and prefab the game loads, as GameObjects with their components and inspector
 * values. Register maps every scene path and prefab name to a builder function. The scene builders
 * assemble cameras, canvases, UI children and gameplay objects. The prefab builders share the
 * helpers Body, Shot, Enemy and Boss, and assign public fields directly and private ones through
 * SetField. Several builders call Resources.Load for other registered prefabs, such as Spear,
 * Comet and the Dragon's fireball, so those loads happen each time the builder runs.
 */
using System;
using System.Reflection;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What Unity would load from the game's scene and prefab files: named objects, their components,
/// inspector values and parents.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Each name becomes a prefab built by Enemy. Names that begin with GhostTribal get a
    /// GhostTribalScript in place of a MoveScript.
    /// </summary>
    static readonly string[] Enemies = { "Tucan", "Moose", "AirGoblin", "Bat", "KnightBow", "KnightSpear", "Centaur", "Wizard",
        "Zombie", "Goblin", "Amazon", "Shroom", "GhostTribal", "GhostTribalStraight", "HulaGhost", "Tribesman", "WizardEndingBoss" };

    public static void Register()
    {
        StandIn.Scene("Scenes/Menu", Menu);
        StandIn.Scene("Scenes/World_Select", WorldSelect);
        // An opening gets its controller type, the dialogue component added to every character,
        // and whether the first character walks in. World one has no walker, so the Princess
        // stands at x -6.
        StandIn.Scene("Scenes/OpeningScene", () => Opening(typeof(OpeningSceneControl), typeof(StoryLinePlayerScript), false, "Princess", "SpeedoKing", "Dragon", "KnightSpearRunner", "Cage"));
        StandIn.Scene("Scenes/OpeningScene_world2", () => Opening(typeof(OpeningSceneWorldTwo), typeof(StoryLinePlayerScriptWorldTwo), true, "WiseTree", "Dragon"));
        StandIn.Scene("Scenes/OpeningScene_world3", () => Opening(typeof(OpeningSceneWorldThree), typeof(StoryLinePlayerScriptWorldThree), true, "Wizard", "Dragon"));
        StandIn.Scene("Scenes/OpeningScene_world4", () => Opening(typeof(OpeningSceneWorldFour), typeof(StoryLinePlayerScriptWorldFour), true, "Shaman", "Dragon"));
        StandIn.Scene("Scenes/OpeningScene_world5", () => Opening(typeof(OpeningSceneWorldFive), typeof(StoryLinePlayerScriptWorldFive), true, "King", "Dragon", "KnightSpear", "KnightSpear (1)"));
        // The two level scenes are built the same way except for the spawner component added last.
        StandIn.Scene("Scenes/level_general", () => Level(typeof(EnemyGenerator)));
        StandIn.Scene("Scenes/level_endless", () => Level(typeof(EnemyPool)));
        StandIn.Scene("Scenes/Ad", () => new GameObject("AdManager", typeof(AdManager)));

        StandIn.Prefab("FadingScore", () => new GameObject("FadingScore", typeof(RectTransform), typeof(Text), typeof(FadingNumberScript)));
        StandIn.Prefab("FloatingTextPro", () => new GameObject("FloatingTextPro", typeof(RectTransform), typeof(TMP_Text), typeof(TeleType)));
        // "Fireball 1" deals 2 damage and the others deal 1. FireballUpwards moves at MoveScript
        // speed (15,15) times direction (1,0.5), which gives a velocity of (15, 7.5).
        StandIn.Prefab("Fireball", () => Shot("Fireball", 1, new Vector2(1, 0)));
        StandIn.Prefab("Fireball 1", () => Shot("Fireball 1", 2, new Vector2(1, 0)));
        StandIn.Prefab("FireballFolder/FireballUpwards", () => Shot("FireballUpwards", 1, new Vector2(1, 0.5f)));
        // The Spear keeps a gravity scale of 1, so it falls as it flies. Its collider is solid,
        // not a trigger.
        StandIn.Prefab("Spear", () => Body("Spear", false, 1, typeof(ShotScript), typeof(SpearScript)));
        StandIn.Prefab("WizardIceSpear", () =>
        {
            // Unlike the Spear, the ice spear's collider is a trigger. Its forces are set on the
            // new instance after Body adds the script.
            GameObject spear = Body("WizardIceSpear", true, 1, typeof(ShotScript), typeof(IceSpearScript));
            spear.GetComponent<IceSpearScript>().leftForce = -500;
            spear.GetComponent<IceSpearScript>().upForce = 300;
            return spear;
        });
        StandIn.Prefab("Comet", () => Body("Comet", false, 1, typeof(Animator), typeof(AudioSource), typeof(CometScipt)));
        // A foreach variable is fresh in each iteration, so each lambda captures and builds its
        // own name.
        foreach (string name in Enemies) StandIn.Prefab(name, () => Enemy(name));
        StandIn.Prefab("AmazonWarrior", () =>
        {
            // AmazonWarrior is built separately from the Enemies list, with hp 2 and speed (3,0).
            GameObject amazon = Body("AmazonWarrior", false, 0, typeof(Animator), typeof(AmazonScript));
            amazon.GetComponent<AmazonScript>().speed = new Vector2(3, 0);
            amazon.GetComponent<AmazonScript>().hp = 2;
            return amazon;
        });
        StandIn.Prefab("Crate", () =>
        {
            // The crate has itemHealth 4 and scrolls with the scenery.
            GameObject crate = Body("Crate", false, 0, typeof(Animator), typeof(ItemScript), typeof(ScrollingObject));
            crate.GetComponent<ItemScript>().itemHealth = 4;
            return crate;
        });
        StandIn.Prefab("Barrel", () =>
        {
            // The barrel's hp of 2 is held in a HealthScript.
            GameObject barrel = Body("Barrel", false, 0, typeof(HealthScript), typeof(ScrollingObject));
            barrel.GetComponent<HealthScript>().hp = 2;
            return barrel;
        });
        // End has no gravity and a solid collider, and it scrolls with the level.
        StandIn.Prefab("End", () => Body("End", false, 0, typeof(EndCollider), typeof(ScrollingObject)));
        StandIn.Prefab("PineTree", () =>
        {
            // The damage sprite is the tree's own SpriteRenderer, which Boss adds.
            PineBoss tree = Boss<PineBoss>("PineTree", 16);
            tree.bossDamageSprite = tree.GetComponent<SpriteRenderer>();
            return tree.gameObject;
        });
        StandIn.Prefab("WizardBoss", () => Boss<WizardBoss>("WizardBoss", 14).gameObject);
        StandIn.Prefab("Shaman", () => Boss<ShamanBoss>("Shaman", 10).gameObject);
        StandIn.Prefab("Volcanator", () =>
        {
            // The WeaponScript is added before Boss adds the rest, and it fires Comet prefabs,
            // loaded when this prefab is built.
            GameObject volcanator = new GameObject("Volcanator", typeof(WeaponScript));
            volcanator.GetComponent<WeaponScript>().shotPrefab = Resources.Load("Comet") as GameObject;
            // This Boss overload reuses the object created above instead of creating a new one.
            Volcanator boss = Boss<Volcanator>(volcanator, 4);
            boss.speed = new Vector2(4, 0);
            return volcanator;
        });
        StandIn.Prefab("King", () => Boss<KingBossScript>("King", 10).gameObject);
        StandIn.Prefab("KingEnding", () =>
        {
            GameObject king = Body("KingEnding", false, 0, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(King_Ending_Script));
            // The scared sound reuses the Sounds/dragon-pain clip that Level gives the Dragon.
            king.GetComponent<King_Ending_Script>().kingScared = Resources.Load<AudioClip>("Sounds/dragon-pain");
            return king;
        });
    }

    /// <summary>
    /// The menu objects are created active and wired into the MenuScreenController. Only then are
    /// the reset canvas and settings panel hidden.
    /// </summary>
    static void Menu()
    {
        new GameObject("GameManager", typeof(GameManager));
        new GameObject("Main Camera", typeof(Camera));
        new GameObject("GameControl", typeof(AudioSource), typeof(GameControl)).GetComponent<GameControl>().isMenuScene = true;
        GameObject resetCanvas = Ui("ResetCanvas", null), settingsPanel = Ui("SettingsPanel", null);
        MenuScreenController menu = new GameObject("MenuController", typeof(MenuScreenController)).GetComponent<MenuScreenController>();
        menu.resetCanvas = resetCanvas;
        menu.settingsPanel = settingsPanel;
        menu.continueButton = Ui("ContinueButton", null);
        // The slider is a child of the settings panel, so it is hidden along with it.
        menu.volumeSlider = Ui("VolumeSlider", settingsPanel, typeof(Slider)).GetComponent<Slider>();
        Ui("NewGameButton", null);
        Ui("Menu_ButtonSettings", null);
        foreach (string name in new[] { "BG_Menu", "FG_Menu" })
        {
            // Both tiles sit at x 0 and change background. FG_Menu loads fg_im and BG_Menu loads
            // bg_im from the same folder.
            Scenery(name, 0, "backgrounds/background_1.1/" + (name == "FG_Menu" ? "fg_im" : "bg_im")).GetComponent<RepeatingBackground>().doesBackgroundChange = true;
        }
        resetCanvas.SetActive(false);
        settingsPanel.SetActive(false);
    }

    static void WorldSelect()
    {
        new GameObject("Main Camera", typeof(Camera));
        Ui("starCountText", null, typeof(Text));
        GameObject popup = Ui("background_menu", null);
        Ui("LevelName", popup, typeof(Text));
        Ui("LevelStatus", popup, typeof(Text));
        GameObject stars = Ui("Stars", popup), scores = Ui("ScorePanel", popup);
        // The star names count from 1 and the score names from 0: i = 0 makes star_1 and score_0.
        for (int i = 0; i <= 2; i++)
        {
            Ui("star_" + (i + 1), stars, typeof(Image));
            Ui("score_" + i, scores, typeof(Text));
        }
        Ui("go_button", popup);
        // Reads GameManager.instance, which this builder does not create. Each icon's name carries
        // its level number, e.g. level_1-1.
        foreach (Level level in GameManager.instance.getLevelList().levels)
        {
            Ui("level_" + level.number, null, typeof(Image), typeof(LevelIconScript)).GetComponent<LevelIconScript>().levelNumber = level.number;
        }
        // The world map sprite is shown by a background-repeating object.
        GameObject tile = new GameObject("MapBackground", typeof(SpriteRenderer), typeof(BackgroundRepeater));
        tile.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("backgrounds/world_map");
        new GameObject("WorldMap", typeof(AudioSource), typeof(WorldMapController));
    }

    /// <summary>An opening scene: its characters, the dialogue, then the controller. A walker, listed first, starts right of the screen.</summary>
    static void Opening(Type controller, Type storyLine, bool walker, params string[] characters)
    {
        new GameObject("Main Camera", typeof(Camera));
        GameObject canvas = Ui("Canvas", null);
        Image head = Ui("Head", canvas, typeof(Image)).GetComponent<Image>();
        Ui("TextDialog", canvas, typeof(TMP_Text), typeof(TeleType));
        // A walker first in the list starts at x 10, and every other character at -6 + 3i. In
        // world five: King 10, Dragon -3, KnightSpear 0, KnightSpear (1) 3.
        for (int i = 0; i < characters.Length; i++)
        {
            GameObject character = new GameObject(characters[i], typeof(Animator), typeof(Rigidbody2D), typeof(SpriteRenderer), storyLine);
            // Gravity is off, so the characters stay at y -2 until their scripts move them.
            character.GetComponent<Rigidbody2D>().gravityScale = 0;
            character.transform.position = new Vector3(i == 0 && walker ? 10 : -6 + 3 * i, -2, 0);
        }
        GameObject control = new GameObject(controller.Name, typeof(AudioSource), controller);
        // Every controller type needs a public instance field named imageHead; GetField returns
        // null otherwise and SetValue then fails.
        controller.GetField("imageHead").SetValue(control.GetComponent(controller), head);
    }

    static void Level(Type spawner)
    {
        new GameObject("Main Camera", typeof(Camera));
        GameObject canvas = Ui("Canvas", null);
        GameObject gameControlObject = new GameObject("GameControl", typeof(AudioSource), typeof(GameControl));
        GameControl gameControl = gameControlObject.GetComponent<GameControl>();
        // The level starts with a countdown; the score text starts at "Score: 0".
        gameControl.doesCountDown = true;
        gameControl.levelSayingBackground = Ui("LevelBanner", canvas, typeof(Image));
        gameControl.levelName = Ui("LevelNameText", canvas, typeof(Text)).GetComponent<Text>();
        gameControl.scoreTxt = Ui("ScoreText", canvas, typeof(Text)).GetComponent<Text>();
        gameControl.scoreTxt.text = "Score: 0";
        gameControl.countDownTxt = Ui("CountDownText", canvas, typeof(Text)).GetComponent<Text>();
        gameControl.redHitCanvas = Ui("RedHit", canvas, typeof(Image)).GetComponent<Image>();
        Scenery("BG_Scenery", 0, null);
        // The second tile starts exactly one tile width (20.48) right of the first, so the two
        // tiles cover the view end to end.
        Scenery("BG_Scenery_1", 20.48f, null);
        new GameObject("Ground", typeof(BoxCollider2D)).transform.position = new Vector3(0, -4.5f, 0);
        for (int i = 1; i <= 3; i++) Ui("heart" + i, canvas, typeof(Image));
        GameObject fireBar = Ui("fireBar", canvas, typeof(BarScript));
        // BarScript's content and fireIcon fields are private, so they are set through SetField.
        SetField(fireBar.GetComponent<BarScript>(), "content", Ui("fireBarContent", fireBar, typeof(Image)).GetComponent<Image>());
        Image fireIcon = Ui("fireIcon", fireBar, typeof(Image)).GetComponent<Image>();
        fireIcon.sprite = Resources.Load<Sprite>("Specials/dragonfire_big");
        SetField(fireBar.GetComponent<BarScript>(), "fireIcon", fireIcon);
        GameObject menu = Ui("world_menu", canvas);
        foreach (string name in new[] { "go_button", "cancel_level_button", "restart_level_button" }) Ui(name, menu);
        foreach (string name in new[] { "TextTotalScore", "TextLevelStatus", "TextEnemiesDefeated" }) Ui(name, menu, typeof(Text));
        GameObject stars = Ui("Stars", menu), scores = Ui("Scores", menu);
        for (int i = 0; i <= 2; i++)
        {
            // Every result star starts with the unfilled sprite.
            Ui("gamestar_" + i, stars, typeof(Image)).GetComponent<Image>().sprite = Resources.Load<Sprite>("menu/star_unfilled");
            Ui("ScoreValue_" + i, scores, typeof(Text));
        }
        GameObject dragonObject = new GameObject("Dragon", typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D), typeof(WeaponScript), typeof(Dragon));
        dragonObject.transform.position = new Vector3(-10, 0, 0);
        dragonObject.GetComponent<Rigidbody2D>().gravityScale = 0;
        // The Dragon starts off-screen left at x -10 with no gravity. Its first shot prefab is
        // whatever prefab name Dragon.NORMAL_FIREBALL holds.
        dragonObject.GetComponent<WeaponScript>().shotPrefab = Resources.Load(Dragon.NORMAL_FIREBALL) as GameObject;
        Dragon dragon = dragonObject.GetComponent<Dragon>();
        dragon.dragonWhoosh = Resources.Load<AudioClip>("Sounds/dragon_whoosh");
        dragon.fireball = Resources.Load<AudioClip>("Sounds/fireball");
        dragon.dragonHit = Resources.Load<AudioClip>("Sounds/dragon-pain");
        // The shield is a child of the Dragon and starts inactive.
        dragon.shieldObject = new GameObject("Shield");
        dragon.shieldObject.transform.SetParent(dragonObject.transform);
        dragon.shieldObject.SetActive(false);
        // The spawner is added last, after GameControl and the Dragon exist.
        new GameObject(spawner.Name, spawner);
    }

    static GameObject Ui(string name, GameObject parent, params Type[] components)
    {
        // The RectTransform comes first, then the components in the given order. With a null
        // parent the object stays at the root.
        GameObject o = new GameObject(name, typeof(RectTransform));
        foreach (Type type in components) o.AddComponent(type);
        // Passing false keeps the child's local transform values rather than its world position.
        if (parent != null) o.transform.SetParent(parent.transform, false);
        return o;
    }

    /// <summary>A scrolling background tile, 20.48 units wide.</summary>
    static GameObject Scenery(string name, float x, string sprite)
    {
        GameObject o = new GameObject(name, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(ScrollingObject), typeof(RepeatingBackground));
        o.transform.position = new Vector3(x, 0, 0);
        o.GetComponent<Rigidbody2D>().gravityScale = 0;
        o.GetComponent<BoxCollider2D>().size = new Vector2(20.48f, 10.8f);
        // A null path leaves the tile with no sprite, as in Level.
        if (sprite != null) o.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(sprite);
        return o;
    }

    /// <summary>A body without gravity unless given, with a box collider, and the given components.</summary>
    static GameObject Body(string name, bool trigger, float gravity, params Type[] components)
    {
        GameObject o = new GameObject(name, typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D));
        // Callers pass the gravity scale: 0 makes a floating body and 1 makes the Spear fall.
        o.GetComponent<Rigidbody2D>().gravityScale = gravity;
        o.GetComponent<BoxCollider2D>().isTrigger = trigger;
        foreach (Type type in components) o.AddComponent(type);
        return o;
    }

    /// <summary>A player's shot: it flies by its own MoveScript.</summary>
    static GameObject Shot(string name, int damage, Vector2 direction)
    {
        GameObject shot = Body(name, true, 0, typeof(ShotScript), typeof(MoveScript));
        shot.GetComponent<ShotScript>().damage = damage;
        // Every shot flies at (15,15) times its direction, so the direction alone sets its path.
        shot.GetComponent<MoveScript>().speed = new Vector2(15, 15);
        shot.GetComponent<MoveScript>().direction = direction;
        return shot;
    }

    static GameObject Enemy(string name)
    {
        // StartsWith covers both GhostTribal and GhostTribalStraight; only the second gets
        // angleSpeed (3,0).
        bool ghost = name.StartsWith("GhostTribal");
        GameObject enemy = Body(name, false, 0, typeof(Animator), typeof(AudioSource), typeof(WeaponScript));
        // Only the Wizard gets a TeleportScript.
        if (name == "Wizard") enemy.AddComponent<TeleportScript>();
        if (ghost)
        {
            GhostTribalScript ghostScript = enemy.AddComponent<GhostTribalScript>();
            ghostScript.speed = new Vector2(4, 0);
            if (name == "GhostTribalStraight") ghostScript.angleSpeed = new Vector2(3, 0);
        }
        else
        {
            enemy.AddComponent<MoveScript>().speed = new Vector2(3, 0);
        }
        // Every enemy built here fires the Spear prefab.
        enemy.GetComponent<WeaponScript>().shotPrefab = Resources.Load("Spear") as GameObject;
        // GeneralEnemyScript is added last, so MoveScript or GhostTribalScript is already present.
        // Only Shroom stays in the scene after dying.
        enemy.AddComponent<GeneralEnemyScript>().isHealthItemOnceDead = name == "Shroom";
        return enemy;
    }

    static T Boss<T>(string name, int hp) where T : EnemyClass => Boss<T>(new GameObject(name), hp);

    static T Boss<T>(GameObject boss, int hp) where T : EnemyClass
    {
        boss.AddComponent<SpriteRenderer>();
        boss.AddComponent<Animator>();
        boss.AddComponent<AudioSource>();
        // Every boss floats, with a gravity scale of 0.
        boss.AddComponent<Rigidbody2D>().gravityScale = 0;
        boss.AddComponent<BoxCollider2D>();
        T script = boss.AddComponent<T>();
        // The hp is set on the new script right after AddComponent, so each boss prefab gets the
        // hp its Register line passes.
        script.hp = hp;
        return script;
    }

    /// <summary>Sets a private [SerializeField] field, as the inspector does.</summary>
    static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
