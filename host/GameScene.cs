// Сцена игры, собранная в коде, как её собрал бы файл сцены: объекты, поля скриптов
// (закрытые [SerializeField] по имени, как их заполняет движок) и события кнопок и ответов.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Build depends on the order of its sections: later sections reuse references made earlier, such
/// as health, inventar, key, canvas, questPanel, dop and settings. Every private field is filled by
/// name through Serialize, so renaming a field in a script breaks only at run time, when Build is
/// called.
/// </summary>
public static class GameScene
{
    public const string Name = "SampleScene";
    /// <summary>
    /// Every AudioSource made through Sound is registered here. Program's show command lists the
    /// ones that are playing and then stops all of them.
    /// </summary>
    public static readonly List<AudioSource> Sounds = new List<AudioSource>();

    public static void Build()
    {
        // The current scene's objects are destroyed first, so Build can run again. Sounds is
        // cleared right after so it holds no sources from destroyed objects.
        SceneManager.LoadScene(Name);
        Sounds.Clear();

        // Игрок: здоровье и счётчики, возврат с провала, порталы, инвентарь
        GameObject player = Solid("Player", "Player", 0, 1, 0, 1, 2, 1);
        player.AddComponent<Rigidbody>();
        zdorove health = player.AddComponent<zdorove>();
        player.AddComponent<Pod_Textur>();
        Portal portal = player.AddComponent<Portal>();
        Lucinventar inventar = player.AddComponent<Lucinventar>();
        // StartRay is parented to the player at offset (0,0.6,0.3). That puts it at (0,1.6,0.3) in
        // the world, and it moves with the player.
        Serialize(inventar, "StartRay", Make("StartRay", player.transform, 0, 0.6f, 0.3f).transform);
        // The portal points have no parent, so (60,1,0) and (60,1,10) are world positions.
        Serialize(portal, "PortalPoint_1", Make("PortalPoint_1", null, 60, 1, 0).transform);
        Serialize(portal, "PortalPoint_2", Make("PortalPoint_2", null, 60, 1, 10).transform);
        health.PanelDostigeniSound = Sound(Make("PanelDostigeniSound", player.transform));

        // Земля, провал под ней, порталы и опасность
        Solid("Terrain", "Terrain", 0, -0.5f, 0, 400, 1, 400);
        // This box lies 20 units below the terrain and has the same 400×400 footprint.
        Solid("PodTextur", "PodTextur", 0, -20, 0, 400, 1, 400);
        Solid("Portal", "Portal", 10, 1, 0, 1, 2, 1);
        Solid("Portal2", "Portal2", 10, 1, 5, 1, 2, 1);
        Solid("GameOwer", "GameOwer", 10, 1, 10, 1, 2, 1);
        // Hit is not null here because AddComponent creates every UnityEvent field. Each Hit calls
        // Damage(25) on the player's health.
        Solid("Hazard", "Untagged", 0, 1, -10, 1, 2, 1).AddComponent<PlayrManager>().Hit.AddListener(() => health.Damage(25));

        // Собираемое: 6 капсул, корзина, 3 бочки и ключ
        for (int i = 0; i < 6; i++)
        {
            // The capsules are named Capsul_1 to Capsul_6 and sit at x = -10, z = 0, 3, …, 15.
            // Their count matches the "0/6 " label below.
            Collectible<Capsul>("Capsul_" + (i + 1), -10, 3 * i);
        }
        Collectible<Basket>("Basket", -15, 0);
        for (int i = 0; i < 3; i++)
        {
            // The three barrels sit at x = -20, z = 0, 3 and 6, which matches "0/3 ".
            Collectible<Barrel>("Barrel_" + (i + 1), -20, 3 * i);
        }
        // The returned Paddle is kept so the UI section can give it KlucPanel.
        Paddle key = Collectible<Paddle>("Paddle", -25, 0);

        // Предметы на земле, куда падает луч StartRay игрока, стоящего на z = 30
        Item("Apple", 0, "Яблоко", "Сочное яблоко", Aiton.ItemCategory.Raw_resources, 5, 2);
        // This item shares Title "Яблоко" with the first apple but has its own object name and
        // quantity (3 rather than 2). Program's hover and drop commands match by Title, so they
        // reach whichever apple comes first in All_Items.
        Item("Apple (1)", 5, "Яблоко", "Сочное яблоко", Aiton.ItemCategory.Raw_resources, 5, 3);
        Item("Potion", 10, "Зелье", "Лечит раны", Aiton.ItemCategory.Potions, 20, 1);
        Item("Iron", 15, "Железо", "Для клинка", Aiton.ItemCategory.Weapon_materials, 15, 4);

        // Интерфейс: здоровье, карма, счётчики, панели победы и ключа, имя под лучом
        Transform canvas = Make("Canvas").transform;
        Slider hp = Ui<Slider>("HP", canvas);
        // Setting the value to 1 starts the health bar full, in line with the "100" label.
        hp.value = 1;
        Serialize(health, "HP", hp);
        Serialize(health, "H", Label("HP_Text", canvas, "100"));
        Serialize(health, "Light_Karma", Ui<Slider>("Light_Karma", canvas));
        Serialize(health, "Light_K", Label("Light_K", canvas, "0"));
        Serialize(health, "Dark_Karma", Ui<Slider>("Dark_Karma", canvas));
        Serialize(health, "Dark_K", Label("Dark_K", canvas, "0"));
        health.CounterCapsul = Label("CounterCapsul", canvas, "0/6 ");
        health.CounterBasket = Label("CounterBasket", canvas, "0/1 ");
        health.CounterBarrel = Label("CounterBarrel", canvas, "0/3 ");
        health.CounterPaddle = Label("CounterPaddle", canvas, "0/1 ");
        health.victoryPanel = Panel("victoryPanel", canvas, false);
        key.KlucPanel = Panel("KlucPanel", canvas, false);
        // The field receives the label's GameObject, not its Text. SetValue throws if the value
        // does not fit the field's declared type.
        Serialize(inventar, "RayObjectText", Label("RayObjectText", canvas).gameObject);

        // Инвентарь: кнопки категорий и слот для предметов; подсказка PanelDop_Inventory
        GameObject inventory = Panel("Inventory", canvas, true);
        // One tab is made per enum name. "General" only calls SelectAllCategory. Every other tab
        // first sets Current_Category and then calls SelectCategoru, because listeners run in the
        // order they are added.
        foreach (string category in System.Enum.GetNames(typeof(Aiton.ItemCategory)))
        {
            Button tab = Button(category, inventory.transform, category);
            if (category == "General")
            {
                tab.onClick.AddListener(inventar.SelectAllCategory);
                continue;
            }
            // Each foreach iteration has its own category variable, so each lambda keeps its own
            // name.
            tab.onClick.AddListener(() => inventar.Current_Category = category);
            tab.onClick.AddListener(inventar.SelectCategoru);
        }
        // Slots is the container object given to the inventory's private Inventory field.
        Serialize(inventar, "Inventory", Make("Slots", inventory.transform));
        // The hint panel is a child of Canvas, not of Inventory. Settings receives its GameObject
        // further down.
        PanelDopInventory dop = Ui<PanelDopInventory>("PanelDop_Inventory", canvas);
        dop.ItemViever = Make("ItemViever", dop.transform);
        Ui<Image>("Icon", dop.ItemViever.transform);
        foreach (string part in new[] { "Title", "Description", "Cost", "Quantity" })
        {
            Label(part, dop.ItemViever.transform);
        }

        // Префаб предмета в инвентаре лежит вне Canvas, как ассет
        GameObject proto = Make("ProtoInventar");
        proto.AddComponent<Image>();
        proto.AddComponent<Aiton>();
        Serialize(inventar, "ProtoInventar", proto.AddComponent<Button>());

        // Диалог: строка NPC и ответы в ScrollView/Viewport/Content; Proto_Dialog — шаблон ответа
        Transform dialogue = Make("BackgroundDialogue", canvas).transform;
        Label("NPC_Line", dialogue).gameObject.SetActive(false);
        // ScrollView starts inactive. Content sits under Viewport inside it.
        GameObject answers = Panel("ScrollView", dialogue, false);
        Make("Content", Make("Viewport", answers.transform).transform);
        Button("Proto_Dialog", canvas, "");

        // Квесты: скрытые кнопки в Scroll View/Viewport/Content
        GameObject questPanel = Panel("Quest_Panel", canvas, false);
        Label("Title", questPanel.transform, "Квесты");
        ScrollRect quests = Ui<ScrollRect>("Scroll View", questPanel.transform);
        quests.content = Make("Content", Make("Viewport", quests.transform).transform).transform;
        // The quest buttons are created in the order Alisia, Anita, Goblin. Each one starts
        // hidden, and so does Quest_Panel, so the click command cannot find them until they are
        // shown.
        Button("Kvest_Alisia", quests.content, "Найти шесть капсул").gameObject.SetActive(false);
        Button("Kvest_Anita", quests.content, "Найти корзину Аниты").gameObject.SetActive(false);
        Button("Kvest_Goblin", quests.content, "Принести три бочки").gameObject.SetActive(false);

        // Имя собеседника: TextWatcher передаёт его Kvest_Activator каждого NPC
        Text npcName = Label("NPC_Name", canvas);
        // Three Kvest_Activator components go on the same NPC_Name object, with indexes 0, 1 and
        // 2. These follow the quest button order above. Their handlers are added to OnTextChanged
        // in that same order.
        TextWatcher watcher = npcName.gameObject.AddComponent<TextWatcher>();
        watcher.OnTextChanged.AddListener(Activator(npcName, 0, questPanel, quests).OnDialogue_Alisia);
        watcher.OnTextChanged.AddListener(Activator(npcName, 1, questPanel, quests).OnDialogue_Anita);
        watcher.OnTextChanged.AddListener(Activator(npcName, 2, questPanel, quests).OnDialogue_Goblin_test);

        // Настройки: меню, выход и вложенные панели
        Setting_Manager_Script settings = Make("Setting_Manager").AddComponent<Setting_Manager_Script>();
        settings.Settings_Panel_Geme = Panel("Settings_Panel", canvas, false);
        Transform settingsPanel = settings.Settings_Panel_Geme.transform;
        settings.Settings_Seve_Geme = Panel("Seve_Panel", settingsPanel, false);
        settings.Settings_Settings_Geme = Panel("Settings_Settings_Panel", settingsPanel, false);
        settings.PanelDop_Inventory = dop.gameObject;
        settings.inventory = inventory;
        settings.Quest_Panel = questPanel;
        Button("Menu", settingsPanel, "В меню", settings.Go_Menu);
        Button("Exit", settingsPanel, "Выход", settings.Exit_Game);
        // The lambdas read the panel fields at click time, not when Build runs.
        Button("Seve", settingsPanel, "Сохранение", () => settings.TogglePanel(settings.Settings_Seve_Geme));
        Button("Settings", settingsPanel, "Настройки", () => settings.TogglePanel(settings.Settings_Settings_Geme));

        // Графика: яркость и контраст постобработки
        Transform grafika = settings.Settings_Settings_Geme.transform;
        GameObject volume = Make("PostProcess");
        PostProcessVolume post = volume.AddComponent<PostProcessVolume>();
        // Both effects are added so that show's TryGetSettings finds ColorGrading.contrast and
        // AutoExposure.keyValue.
        post.profile.AddSettings<ColorGrading>();
        post.profile.AddSettings<AutoExposure>();
        GrafikaControler graphics = volume.AddComponent<GrafikaControler>();
        graphics.Brightness_Slider = Ui<Slider>("Brightness_Slider", grafika);
        // Brightness starts at 1. Contrast is left at its default.
        graphics.Brightness_Slider.value = 1;
        graphics.Contrast_Slider = Ui<Slider>("Contrast_Slider", grafika);
        graphics.BrightnessText = Label("BrightnessText", grafika);
        graphics.ContrastText = Label("ContrastText", grafika);
        graphics.SaveButton = Button("Save", grafika, "Сохранить");

        // NPC: зоны разговора; зона Аниты первая, её находит TextWatcher
        NPC_Dialog_Controller anita = Npc("Anita", 0, canvas, 1, questPanel);
        NPC_Dialog_Controller alisia = Npc("Alisia", 10, canvas, 0, questPanel);
        NPC_Dialog_Controller goblin = Npc("Goblin_test", 20, canvas, 2, questPanel);
        anita.NextReplicaIndex = 2;
        // NextReplicaIndex counts positions in the list given to Talk, so Anita's lines are 0 to
        // 3. Inside one answer, listeners run in order, so karmaCount is set to 10 before Karma_L
        // or Karma_D runs.
        Talk(anita,
            Line("Я Анита. Я потеряла корзину.",
                Answer("Я помогу.", 1, () => health.karmaCount = 10, health.Karma_L, anita.Lait_Cvect, anita.OnActivator_Kvest),
                Answer("Мне всё равно.", 1, () => health.karmaCount = 10, health.Karma_D, anita.Darc_Cvect)),
            Line("Она где-то на западе.", Answer("Понятно.", -1, () => npcName.text = "Anita")),
            Line("Ты нашёл мою корзину!", Answer("Держи.", 3, anita.DeActivate_button_Kvest)),
            Line("Спасибо! Заходи ещё.", Answer("Пока.", -1, anita.ResetExecutionFlag)));
        Talk(alisia,
            Line("Здравствуй, путник.", Answer("Кто ты?", 1, () => npcName.text = "Alisia"), Answer("Прощай.", -1)),
            Line("Я Алиса. Найди шесть капсул.",
                Answer("Найду.", -1, () => health.karmaCount = 5, health.Karma_L),
                Answer("Сам ищи.", -1, () => health.karmaCount = 5, health.Karma_D)));
        Talk(goblin,
            Line("Гр-р! Принеси мне три бочки.",
                Answer("Принесу.", 1, goblin.Goblin_Cvect, goblin.OnActivator_Kvest, () => npcName.text = "Goblin_test"),
                Answer("Нет.", -1, () => health.karmaCount = 5, health.Karma_D)),
            Line("Жду бочки.", Answer("Вот они.", -1, goblin.DeActivate_button_Kvest), Answer("Повтори.", 0)));

        // Облики NPC стоят отдельно от зон; светлая и тёмная Анита и ответ гоблина скрыты
        anita.Anita = Make("Anita", null, 0, 1, 24);
        anita.AnitaLait = Panel("AnitaLait", null, false);
        anita.AnitaDark = Panel("AnitaDark", null, false);
        goblin.Goblin_osn = Make("Goblin_osn", null, 20, 1, 24);
        goblin.Goblin_otvet = Panel("Goblin_otvet", null, false);

        // Враг патрулирует три точки, гонится за игроком и атакует
        GameObject enemy = Make("Enemy", null, 30, 1, -30);
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<Animator>();
        Patrul1 patrol = enemy.AddComponent<Patrul1>();
        patrol.player = player.transform;
        patrol.patrolPoints = new List<Transform>();
        for (int i = 0; i < 3; i++)
        {
            patrol.patrolPoints.Add(Make("PatrolPoint_" + (i + 1), null, 30, 1, -30 + 5 * i).transform);
        }
    }

    /// <summary>
    /// Without a parent, the offset is the world position. With one, the object sits at the
    /// parent's position plus the offset. For example, the parent at (0,1,0) plus (0,0.6,0.3) gives
    /// (0,1.6,0.3).
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent);
        made.transform.position = (parent == null ? new Vector3() : parent.position) + new Vector3(x, y, z);
        return made;
    }

    static GameObject Panel(string name, Transform parent, bool active)
    {
        GameObject panel = Make(name, parent);
        panel.SetActive(active);
        return panel;
    }

    /// <summary>
    /// The collider size is the box's full width, height and depth. The tag is always set
    /// explicitly, and the collider is solid unless trigger is true.
    /// </summary>
    static GameObject Solid(string name, string tag, float x, float y, float z, float width, float height, float depth, bool trigger = false)
    {
        GameObject solid = Make(name, null, x, y, z);
        solid.tag = tag;
        Collider collider = solid.AddComponent<Collider>();
        collider.size = new Vector3(width, height, depth);
        collider.isTrigger = trigger;
        return solid;
    }

    /// <summary>
    /// Only fields declared on the script's own type are found, public or private. A private field
    /// of a base class, or a wrong name, gives null from GetField and therefore a
    /// NullReferenceException.
    /// </summary>
    static void Serialize(object script, string field, object value)
    {
        script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
    }

    static AudioSource Sound(GameObject owner)
    {
        AudioSource sound = owner.AddComponent<AudioSource>();
        Sounds.Add(sound);
        return sound;
    }

    /// <summary>
    /// A 1×1×1 trigger at y = 1 gets its own registered sound. T must declare a collectSound field
    /// for Serialize to work.
    /// </summary>
    static T Collectible<T>(string name, float x, float z) where T : MonoBehaviour, new()
    {
        GameObject thing = Solid(name, "Untagged", x, 1, z, 1, 1, 1, true);
        AudioSource sound = Sound(thing);
        T script = thing.AddComponent<T>();
        Serialize(script, "collectSound", sound);
        return script;
    }

    static void Item(string name, float x, string title, string description, Aiton.ItemCategory category, int cost, int quantity)
    {
        // Every item sits at y = 0.5, z = 31.5 as a solid box, not a trigger. Only x differs
        // between items.
        GameObject thing = Solid(name, "Untagged", x, 0.5f, 31.5f, 1, 1, 1);
        Aiton item = thing.AddComponent<Aiton>();
        item.Title = title;
        item.Description = description;
        // The sprite is named after the object, so it can be told apart.
        item.Icon = new Sprite { name = name };
        item.Object = thing;
        item.Category = category;
        item.Cost = cost;
        item.Quantity = quantity;
    }

    static T Ui<T>(string name, Transform parent) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Ui<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The child Text is always named "Text". Program's click command matches a button either by
    /// its own name or by this label's text. Calls are added in the order given.
    /// </summary>
    static Button Button(string name, Transform parent, string text, params UnityAction[] calls)
    {
        Button button = Ui<Button>(name, parent);
        Label("Text", button.transform, text);
        foreach (UnityAction call in calls)
        {
            button.onClick.AddListener(call);
        }
        return button;
    }

    static Kvest_Activator Activator(Text owner, int quest, GameObject questPanel, ScrollRect quests)
    {
        // All activators are attached to the owner label's object, so several can share one
        // GameObject.
        Kvest_Activator activator = owner.gameObject.AddComponent<Kvest_Activator>();
        activator.questPanel = questPanel;
        activator.scrollView = quests;
        activator.Kvest_Indecs = quest;
        return activator;
    }

    static NPC_Dialog_Controller Npc(string name, float x, Transform canvas, int quest, GameObject questPanel)
    {
        // Each zone is named "Zone_" plus the NPC name. Its prompt label "E_" plus the name starts
        // inactive.
        NPC_Dialog_Controller npc = Solid("Zone_" + name, "Untagged", x, 1, 20, 4, 2, 4, true).AddComponent<NPC_Dialog_Controller>();
        npc.buttonEText = Label("E_" + name, canvas, "E — поговорить");
        npc.buttonEText.gameObject.SetActive(false);
        npc.questPanel = questPanel;
        npc.Kvest_Indecs = quest;
        return npc;
    }

    static void Talk(NPC_Dialog_Controller npc, params Replica[] lines)
    {
        // The list replaces allLines as a whole. Its order fixes the indexes that answers name in
        // NextReplicaIndex.
        Serialize(npc, "allLines", new List<Replica>(lines));
    }

    static Replica Line(string npcLine, params HeroAnswer[] answers)
    {
        return new Replica { NPCLine = npcLine, HeroAnswers = new List<HeroAnswer>(answers) };
    }

    static HeroAnswer Answer(string text, int next, params UnityAction[] calls)
    {
        // AnswerEvent is created here because HeroAnswer is not added through AddComponent, so
        // nothing else fills its UnityEvent.
        HeroAnswer answer = new HeroAnswer { AnswerText = text, NextReplicaIndex = next, AnswerEvent = new UnityEvent() };
        foreach (UnityAction call in calls)
        {
            answer.AnswerEvent.AddListener(call);
        }
        return answer;
    }
}
