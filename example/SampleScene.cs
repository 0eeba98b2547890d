// The scene "SampleScene" as the editor's scene holds it, built anew on each load: the cameras, the
// managers, the prefabs, and the menu, game and shop screens with their panels. Art is a blank
// placeholder: a SpriteRenderer with a colour.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What shows together: a camera's screen, or a panel on it that its CanvasGroup opens.
/// </summary>
public class Screen
{
    public string name;
    public Camera camera;
    public CanvasGroup panel;
    /// <summary>
    /// Show prints these behaviours and Reach searches them. One item may belong to several
    /// screens.
    /// </summary>
    public List<Behaviour> items = new List<Behaviour>();

    public bool Shows()
    {
        // Only the interactable flag is read, not alpha. Invest and Stats use the game camera, so
        // they show on top of Game while they are open.
        return camera.gameObject.activeSelf && (panel == null || panel.interactable);
    }
}

public static class SampleScene
{
    /// <summary>
    /// Its order is Menu, Game, Invest, Stats, Shop, and the First calls in Program depend on it.
    /// </summary>
    public static readonly List<Screen> Screens = new List<Screen>();
    /// <summary>
    /// Every colour must be distinct because Symbols uses them as keys. Base and Offset both print
    /// '.'.
    /// </summary>
    private static readonly Color PlayerColor = new Color(0f, 1f, 0f);
    private static readonly Color RushColor = new Color(0.5f, 0f, 0f);
    private static readonly Color ChargeColor = new Color(0.5f, 0f, 0.5f);
    private static readonly Color LColor = new Color(0f, 0.5f, 0.5f);
    private static readonly Color GraveyardColor = new Color(0f, 0f, 0f);
    private static readonly Color EnemyColor = new Color(1f, 0f, 0f);
    private static readonly Color MovableColor = new Color(0f, 0f, 1f);
    private static readonly Color AttackableColor = new Color(1f, 0.5f, 0f);
    private static readonly Color IncomingColor = new Color(1f, 1f, 0f);
    private static readonly Color BaseColor = new Color(0.8f, 0.8f, 0.8f);
    private static readonly Color OffsetColor = new Color(0.6f, 0.6f, 0.6f);

    /// <summary>
    /// The character that the example prints for each colour of a sprite.
    /// </summary>
    public static readonly Dictionary<Color, char> Symbols = new Dictionary<Color, char>
    {
        [PlayerColor] = '@', [RushColor] = 'R', [ChargeColor] = 'C', [LColor] = 'L', [GraveyardColor] = '+',
        [EnemyColor] = 'E', [MovableColor] = 'o', [AttackableColor] = 'x', [IncomingColor] = '!',
        [BaseColor] = '.', [OffsetColor] = '.'
    };

    /// <summary>
    /// Runs inside Engine.Frame after the scene list is cleared. Every object made here joins the
    /// new scene and gets Awake once Build returns.
    /// </summary>
    public static void Build()
    {
        // Screens is static, so without this a reload would keep the last scene's screens and
        // their old items.
        Screens.Clear();
        var menuCamera = Add<Camera>("MenuCamera");
        var gameCamera = Add<Camera>("GameCamera");
        var shopCamera = Add<Camera>("ShopCamera");
        // Only the menu camera starts active, so Menu is the first screen printed.
        gameCamera.gameObject.SetActive(false);
        shopCamera.gameObject.SetActive(false);
        var menu = AddScreen("Menu", menuCamera, null);
        var game = AddScreen("Game", gameCamera, null);
        // Each panel's CanvasGroup sits on its own scene object, and AddScreen closes it.
        var invest = AddScreen("Invest", gameCamera, Add<CanvasGroup>("InvestPanel"));
        var stats = AddScreen("Stats", gameCamera, Add<CanvasGroup>("StatsPanel"));
        var shop = AddScreen("Shop", shopCamera, null);
        var hp = AddLabel(game, "HP", "3");
        var money = AddLabel(game, "Money", "0");
        // The same label object is used on both screens, so one change to it shows on both.
        shop.items.Add(money);

        // Prefabs come from Engine.Asset and stay out of the scene, so FindObjectsOfType never
        // returns them and they never get Start or Update.
        var tile = Prefab<Tile>("Tile", BaseColor);
        // tileRenderer points at the prefab's own renderer. Instantiate remaps it to the clone's
        // renderer, so each tile colours itself.
        Set(tile, "tileRenderer", tile.GetComponent<SpriteRenderer>(), "baseColor", BaseColor, "offsetColor", OffsetColor,
            "movableColor", MovableColor, "attackableColor", AttackableColor, "enemyColor", EnemyColor, "incomingColor", IncomingColor);
        // Field names are strings that must match the script's fields exactly. For a wrong name
        // GetField gives null and SetValue throws.
        Add<GameManager>("GameManager", "texthp", hp, "blood", Prefab<GraveyardShow>("Graveyard", GraveyardColor));
        Add<GridManager>("GridManager", "tile", tile, "gameCamera", gameCamera.transform);
        Add<PlayerManager>("PlayerManager", "player", Prefab<Player>("Player", PlayerColor));
        Add<EnemyManager>("EnemyManager", "RushEnemy", Prefab<RushEnemy>("RushEnemy", RushColor),
            "ChargeEnemy", Prefab<ChargeEnemy>("ChargeEnemy", ChargeColor), "LEnemy", Prefab<LEnemy>("LEnemy", LColor));
        Add<LevelManager>("LevelManager");

        // On places the script on the button's object and fills its Button field, and Set then
        // fills the rest.
        Set(On<StartButtonScript>(AddButton(menu, "Start")), "MenuCamera", menuCamera, "GameCamera", gameCamera,
            "MoneyLabel", money, "GameHealthLabel", hp);
        On<ExitButtonScript>(AddButton(menu, "Exit"));

        Set(On<OpenShopTest>(AddButton(game, "Shop")), "ShopCamera", shopCamera, "GameCamera", gameCamera);
        // Screen.Shows reads this group's interactable flag, so the example sees the panel open
        // only once a script sets that flag.
        On<InvestOpenButton>(AddButton(game, "Invest")).canvasGroup = invest.panel;
        Set(On<StatsOpenButton>(AddButton(game, "Stats")), "canvasGroup", stats.panel,
            "Health", AddLabel(stats, "StatHealth", ""), "Damage", AddLabel(stats, "StatDamage", ""),
            "Range", AddLabel(stats, "StatRange", ""), "Luck", AddLabel(stats, "StatLuck", ""));
        Set(On<MenuButtonScript>(AddButton(game, "Menu")), "MenuCamera", menuCamera, "GameCamera", gameCamera);

        // The market script sits on the Invest panel's own object.
        Set(invest.panel.gameObject.AddComponent<InvestmentMarketScript>(), "MoneyLabel", money,
            "InvestAmount", AddItem<TMP_InputField>(invest, "InvestAmount"),
            "CashoutAmount", AddItem<TMP_InputField>(invest, "CashoutAmount"),
            "InvestButton", AddButton(invest, "Invest"), "CashoutButton", AddButton(invest, "Cashout"),
            "InvestedBalanceLabel", AddLabel(invest, "Invested", "0"), "BalanceLabel", AddLabel(invest, "Balance", "0"),
            "ThisTurnLabel", AddLabel(invest, "ThisTurn", "0"), "TurnLabel1", AddLabel(invest, "Turn1", "0"),
            "TurnsLabel2", AddLabel(invest, "Turn2", "0"), "TurnsLabel3", AddLabel(invest, "Turn3", "0"),
            "TurnsLabel4", AddLabel(invest, "Turn4", "0"), "ArrowImage", AddItem<RawImage>(invest, "Arrow"),
            "GreenImage", new Texture { name = "green" }, "RedImage", new Texture { name = "red" });
        On<CloseInvestMarket>(AddButton(invest, "Close")).canvasGroup = invest.panel;
        On<ClosePlayerStats>(AddButton(stats, "Close")).canvasGroup = stats.panel;

        // The starting texts are the reset values. The costs 10, 10, 20, 5 and 10 match what
        // MenuResetsTheRunAndBuildsTheSceneAnew expects from ShopScript.
        Set(Add<ShopScript>("ShopScript"), "MoneyLabel", money, "HealthLabel", AddLabel(shop, "Health", "3"),
            "DamageLabel", AddLabel(shop, "Damage", "1"), "RangeLabel", AddLabel(shop, "Range", "1"),
            "LuckLabel", AddLabel(shop, "Luck", "0"), "HealthCostLabel", AddLabel(shop, "HealthCost", "10"),
            "DamageCostLabel", AddLabel(shop, "DamageCost", "10"), "RangeCostLabel", AddLabel(shop, "RangeCost", "20"),
            "LuckCostLabel", AddLabel(shop, "LuckCost", "5"), "HealCostLabel", AddLabel(shop, "HealCost", "10"),
            "BuyHealth", AddButton(shop, "BuyHealth"), "BuyDamage", AddButton(shop, "BuyDamage"),
            "BuyRange", AddButton(shop, "BuyRange"), "BuyLuck", AddButton(shop, "BuyLuck"), "BuyHeal", AddButton(shop, "BuyHeal"));
        Set(On<ShopCloseButton>(AddButton(shop, "Close")), "ShopCamera", shopCamera, "GameCamera", gameCamera,
            "MoneyLabel", money, "GameHealthLabel", hp);
    }

    /// <summary>
    /// The item of that name and type on a panel or screen that shows, else null. Panels lie on top.
    /// </summary>
    public static T Reach<T>(string name) where T : Behaviour
    {
        // OrderBy on panel == null puts false first, and the sort is stable, so open panels are
        // searched before camera screens. With Invest open, "click Invest" finds the panel's
        // Invest button rather than the Game screen's.
        return Screens.Where(s => s.Shows()).OrderBy(s => s.panel == null).SelectMany(s => s.items).OfType<T>().FirstOrDefault(i => i.name == name);
    }

    private static Screen AddScreen(string name, Camera camera, CanvasGroup panel)
    {
        // Panels start hidden and closed, so after a load only camera screens show.
        if (panel != null)
        {
            panel.alpha = 0f;
            panel.interactable = false;
        }
        var screen = new Screen { name = name, camera = camera, panel = panel };
        Screens.Add(screen);
        return screen;
    }

    private static T AddItem<T>(Screen screen, string name) where T : Behaviour, new()
    {
        var item = Add<T>(name);
        screen.items.Add(item);
        return item;
    }

    private static TMP_Text AddLabel(Screen screen, string name, string text)
    {
        var label = AddItem<TMP_Text>(screen, name);
        label.text = text;
        return label;
    }

    private static Button AddButton(Screen screen, string name)
    {
        return AddItem<Button>(screen, name);
    }

    /// <summary>
    /// A script on a button's own object, with its button field pointing at it.
    /// </summary>
    private static T On<T>(Button button) where T : Component, new()
    {
        var script = button.gameObject.AddComponent<T>();
        // GetFields returns only public fields. The first Button field it yields is set, and a
        // script with none is left as it is.
        var field = typeof(T).GetFields().FirstOrDefault(f => f.FieldType == typeof(Button));
        field?.SetValue(script, button);
        return script;
    }

    private static T Add<T>(string name, params object[] fields) where T : Component, new()
    {
        // The GameObject constructor adds the object to Engine.scene, so every object made by Add
        // is live.
        return Set(new GameObject(name).AddComponent<T>(), fields);
    }

    private static T Prefab<T>(string name, Color color) where T : Component, new()
    {
        // Asset takes the object out of the scene before the renderer and script are added.
        var asset = Engine.Asset(name);
        asset.AddComponent<SpriteRenderer>().color = color;
        return asset.AddComponent<T>();
    }

    /// <summary>
    /// Sets serialized fields by name, private ones too, as the engine's loader does.
    /// </summary>
    private static T Set<T>(T target, params object[] fields)
    {
        // The arguments alternate name and value, as in ("texthp", hp, "blood", graveyard). An odd
        // count throws at fields[i + 1].
        for (var i = 0; i < fields.Length; i += 2)
        {
            // The lookup uses the static type T. Private fields declared on a base class of T are
            // not found.
            typeof(T).GetField((string) fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .SetValue(target, fields[i + 1]);
        }
        return target;
    }
}
