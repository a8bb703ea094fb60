// Игра через сцену хоста: каждая проверка строит сцену, ходит, жмёт клавиши и кнопки,
// играет кадры и смотрит, что видит игрок. Сцена одна, поэтому проверки идут по очереди.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test class. The constructor gives PlayerPrefs a fresh temp file and builds the
/// scene, and Dispose deletes that file. The helpers look objects up by name with GameObject.Find,
/// so a name Find cannot return makes Label, Value and Position throw, while Shown simply gives
/// false.
/// </summary>
public abstract class Play : IDisposable
{
    // Свой файл настроек на каждую проверку: чужих не читаем и своих не оставляем
    protected Play()
    {
        // The path is set before Start, so the scene built there is pointed at this test's new
        // file rather than one left by another test.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
        Start();
    }

    /// <summary>
    /// File.Delete does not throw for a missing file, so a test that never wrote settings still
    /// disposes without error.
    /// </summary>
    public void Dispose() => File.Delete(PlayerPrefs.path);

    /// <summary>
    /// Builds the scene and plays one frame before any command runs. SettingsTests calls it again
    /// after saving to imitate a relaunch.
    /// </summary>
    protected static void Start()
    {
        GameScene.Build();
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Commands run in the given order. Any non-empty reply fails the test at that command, and the
    /// reply is shown as the actual value.
    /// </summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            Assert.Equal("", Commands.Run(command));
        }
    }

    protected static string Label(string name) => GameObject.Find(name).GetComponent<Text>().text;
    protected static bool Shown(string name) => GameObject.Find(name) != null;
    /// <summary>
    /// Single throws when no sound, or more than one, has that name, so a renamed sound fails the
    /// test instead of reading as silent.
    /// </summary>
    protected static bool Sound(string name) => GameScene.Sounds.Single(s => s.name == name).isPlaying;
    protected static float Value(string slider) => GameObject.Find(slider).GetComponent<Slider>().value;
    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static Lucinventar Inventar => Object.FindObjectOfType<Lucinventar>();
    protected static Vector3 Position => GameObject.Find("Player").transform.position;
}

public class CollectingTests : Play
{
    [Fact]
    public void CapsulesCountAndTheSixthShowsTheVictoryPanel()
    {
        // Capsule i is reached at x -10, z 3*i. On the third pass (i = 2) the move is to z 6 and
        // the checks expect "3/6 " with its trailing space and Capsul_3 playing. The victory panel
        // must stay hidden before each of the six steps.
        for (int i = 0; i < 6; i++)
        {
            Assert.False(Shown("victoryPanel"));
            Do($"move -10 1 {3 * i}");
            Assert.Equal($"{i + 1}/6 ", Label("CounterCapsul"));
            Assert.True(Sound("Capsul_" + (i + 1)));
        }
        Assert.True(Shown("victoryPanel"));
        Assert.True(Sound("PanelDostigeniSound"));
    }

    [Fact]
    public void BasketCountsWithTheAchievementSound()
    {
        Do("move -15 1 0");
        Assert.Equal("1/1 ", Label("CounterBasket"));
        Assert.True(Sound("Basket"));
        Assert.True(Sound("PanelDostigeniSound"));
    }

    [Fact]
    public void BarrelsCountAndTheThirdPlaysTheAchievementSound()
    {
        for (int i = 0; i < 3; i++)
        {
            Do($"move -20 1 {3 * i}");
            Assert.Equal($"{i + 1}/3 ", Label("CounterBarrel"));
            // Equal(i == 2, ...) requires the achievement sound to be silent after the first two
            // barrels and playing after the third.
            Assert.Equal(i == 2, Sound("PanelDostigeniSound"));
        }
    }

    [Fact]
    public void KeyCountsAndShowsItsPanel()
    {
        Do("move -25 1 0");
        Assert.Equal("1/1 ", Label("CounterPaddle"));
        Assert.True(Shown("KlucPanel"));
    }

    [Fact]
    public void HazardLowersHealthUntilGameOwer()
    {
        // Three rounds expect 75, 50 and 25, falling by 25 each round. The slider holds the same
        // number over 100, so 50 gives 0.5. One more move to z -10 must then load GameOwer.
        for (int hp = 75; hp > 0; hp -= 25)
        {
            Do("move 0 1 -10", "move 0 1 -5");
            Assert.Equal(hp.ToString(), Label("HP_Text"));
            Assert.Equal(hp / 100f, Value("HP"));
        }
        Do("move 0 1 -10");
        Assert.Equal("GameOwer", Scene);
    }

    [Fact]
    public void AnswersRaiseLightAndDarkKarmaByKarmaCount()
    {
        // The helping answer to the first NPC sets light karma to 10. Refusing the second NPC sets
        // dark karma to 5 and leaves light karma at 10.
        Do("move 0 1 20", "press E", "click Я помогу.");
        Assert.Equal("10", Label("Light_K"));
        Do("move 20 1 20", "press E", "click Нет.");
        Assert.Equal("5", Label("Dark_K"));
        Assert.Equal("10", Label("Light_K"));
    }
}

public class WorldTests : Play
{
    [Fact]
    public void PortalsMoveThePlayerAndGameOwerLoadsGameOwer()
    {
        // The portal at z 0 sends the player to (60, 1, 0). The portal at z 5 lands at z 10, so it
        // does not keep the entry z. Stepping on z 10 loads GameOwer.
        Do("move 10 1 0");
        Assert.Equal("(60.00, 1.00, 0.00)", Position.ToString());
        Do("move 10 1 5");
        Assert.Equal("(60.00, 1.00, 10.00)", Position.ToString());
        Do("move 10 1 10");
        Assert.Equal("GameOwer", Scene);
    }

    [Fact]
    public void FallPutsThePlayerThreeAboveWhereItLastMetTheTerrain()
    {
        // Trace: the player is moved to y 5, then to (7, 1, 3), then dropped to y -20. It must
        // come back at x 7, z 3 and y 1 + 3 = 4.
        Do("move 0 5 0", "move 7 1 3", "move 0 -20 0");
        Assert.Equal("(7.00, 4.00, 3.00)", Position.ToString());
    }

    [Fact]
    public void EnemyPatrolsThroughItsPointsAndBackThenChasesAndAttacks()
    {
        Transform enemy = GameObject.Find("Enemy").transform;
        Animator animator = enemy.GetComponent<Animator>();
        // Starts at -30, so any z the enemy reaches above that raises it. Over 200 single frames
        // the peak must be -20 within 0.01. Afterwards the enemy must be back below -21 and still
        // patrolling.
        float farthest = -30;
        for (int i = 0; i < 200; i++)
        {
            Do("frames 1");
            farthest = Math.Max(farthest, enemy.position.z);
        }
        Assert.Equal(-20f, farthest, 0.01f);
        Assert.True(enemy.position.z < -21);
        Assert.True(animator.GetBool("isPatroling"));

        // Puts the player at x 36 on the enemy's current z. The animator must switch from patrol
        // to chase, and after 100 frames it must attack from within 1 unit of the player.
        Do($"move 36 1 {enemy.position.z}");
        Assert.True(animator.GetBool("isChaseg"));
        Assert.False(animator.GetBool("isPatroling"));
        Do("frames 100");
        Assert.True(animator.GetBool("isAttacks"));
        Assert.False(animator.GetBool("isChaseg"));
        Assert.True(Vector3.Distance(enemy.position, Position) <= 1);
    }
}

public class InventoryTests : Play
{
    [Fact]
    public void RayNamesTheItemAndFPicksItUpAddingToTheSameTitle()
    {
        // F with nothing under the ray picks up nothing. At (0, 1, 30) the ray label shows the
        // object name "Apple", and after F that object is gone.
        Do("press F");
        Assert.Empty(Inventar.All_Items);
        Do("move 0 1 30");
        Assert.Equal("Apple", Label("RayObjectText"));
        Do("press F");
        Assert.False(Shown("Apple"));
        // A second apple at x 5 joins the existing entry instead of adding one, giving a quantity
        // of 5. A frame is played before the entry's parent is checked. The ray label is empty
        // once nothing is in view.
        Do("move 5 1 30", "press F", "frames 1");
        Aiton apple = Assert.Single(Inventar.All_Items);
        Assert.Equal(5, apple.Quantity);
        Assert.Equal("Slots", apple.transform.parent.name);
        Assert.Equal("", Label("RayObjectText"));
    }

    [Fact]
    public void CategoriesFilterAndDropTakesTheItemOffTheList()
    {
        // Picks up the items at x 0, 10 and 15. Potions leaves only Зелье active and General
        // activates all three. Dropping Зелье removes it from All_Items and keeps the other two in
        // pickup order.
        Do("move 0 1 30", "press F", "move 10 1 30", "press F", "move 15 1 30", "press F", "click Potions");
        Assert.Equal(new[] { "Зелье" }, Inventar.All_Items.Where(a => a.gameObject.activeSelf).Select(a => a.Title));
        Do("click General");
        Assert.Equal(3, Inventar.All_Items.Count(a => a.gameObject.activeSelf));
        Do("drop Зелье");
        Assert.Equal(new[] { "Яблоко", "Железо" }, Inventar.All_Items.Select(a => a.Title));
    }

    [Fact]
    public void HoverFillsTheTooltip()
    {
        // Hovering the potion fills the tooltip: the icon sprite, the title, the description, the
        // cost with "монет" and the quantity with "шт".
        Do("move 10 1 30", "press F", "hover Зелье");
        Assert.Equal("Potion", GameObject.Find("Icon").GetComponent<Image>().sprite.name);
        Assert.Equal("Зелье", Label("Title"));
        Assert.Equal("Лечит раны", Label("Description"));
        Assert.Equal("20 монет", Label("Cost"));
        Assert.Equal("1 шт", Label("Quantity"));
    }
}

public class DialogueTests : Play
{
    /// <summary>
    /// Reads the texts under child 1, then 0, then 0 of BackgroundDialogue. The true argument
    /// includes inactive ones, so an empty result means no answer texts exist there at all, not
    /// just hidden ones.
    /// </summary>
    static string[] Answers() => GameObject.Find("BackgroundDialogue").transform.GetChild(1).GetChild(0).GetChild(0)
        .GetComponentsInChildren<Text>(true).Select(t => t.text).ToArray();

    static NPC_Dialog_Controller Anita => Object.FindObjectOfType<NPC_Dialog_Controller>();

    [Fact]
    public void EOpensTheDialogueAndAnswersLeadOnUntilItCloses()
    {
        // Trace: the E prompt appears near the NPC at (10, 1, 20). Each click replaces the line
        // and its answers, and "Найду." closes the dialogue. E there reopens it, but E at (10, 1,
        // 30) opens nothing.
        Do("move 10 1 20");
        Assert.True(Shown("E_Alisia"));
        Do("press E");
        Assert.Equal("Здравствуй, путник.", Label("NPC_Line"));
        Assert.Equal(new[] { "Кто ты?", "Прощай." }, Answers());
        Do("click Кто ты?");
        Assert.Equal("Я Алиса. Найди шесть капсул.", Label("NPC_Line"));
        Assert.Equal(new[] { "Найду.", "Сам ищи." }, Answers());
        Do("click Найду.");
        Assert.False(Shown("NPC_Line"));
        Do("press E");
        Assert.NotEmpty(Answers());
        Do("move 10 1 30", "press E");
        Assert.False(Shown("NPC_Line"));
        Assert.Empty(Answers());
    }

    [Theory]
    [InlineData("Я помогу.", "AnitaLait")]
    [InlineData("Мне всё равно.", "AnitaDark")]
    public void NpcLooksChangeOnceChosenAndTheirItemsFound(string answer, string look)
    {
        // Trace: the chosen answer leaves Anita unchanged until the basket at x -15 is taken,
        // which swaps her for the matching look. After accepting the goblin's request, the barrels
        // at z 0 and 3 keep Goblin_osn. The third barrel at z 6 swaps it for Goblin_otvet.
        Do("move 0 1 20", "press E", "click " + answer);
        Assert.True(Shown("Anita"));
        Do("move -15 1 0");
        Assert.True(Shown(look));
        Assert.False(Shown("Anita"));
        Do("move 20 1 20", "press E", "click Принесу.", "move -20 1 0", "move -20 1 3");
        Assert.True(Shown("Goblin_osn"));
        Do("move -20 1 6");
        Assert.True(Shown("Goblin_otvet"));
        Assert.False(Shown("Goblin_osn"));
    }

    [Fact]
    public void QuestsOpenOnceCloseAndFollowTheNameLabel()
    {
        Do("move 0 1 20", "press E", "click Я помогу.");
        Assert.True(Shown("Kvest_Anita"));
        Assert.False(Shown("Kvest_Alisia"));
        Do("move 10 1 20", "press E", "click Кто ты?");
        Assert.True(Shown("Kvest_Alisia"));
        Assert.False(Shown("Kvest_Goblin"));
        Assert.Equal(1, Anita.CurrentReplica); // без корзины Анита не перескакивает
        Do("move 20 1 20", "press E", "click Принесу.");
        Assert.True(Shown("Kvest_Goblin"));
        // "Вот они." closes the goblin quest. Accepting it again afterwards must not reopen it.
        Do("click Вот они.");
        Assert.False(Shown("Kvest_Goblin"));
        Do("press E", "click Повтори.", "click Принесу.");
        Assert.False(Shown("Kvest_Goblin"));
    }

    [Fact]
    public void WithTheBasketAnitaJumpsToHerNextReplicaOnceUntilReset()
    {
        // With the basket taken first, the talk with Anita ends at replica 2. Leaving and coming
        // back opens on the basket line. After talking to Alisia it must be 3, and after the
        // goblin accepts it must be back at 2.
        Do("move -15 1 0", "move 0 1 20", "press E", "click Я помогу.", "click Понятно.");
        Assert.Equal(2, Anita.CurrentReplica);
        Do("move 0 1 10", "move 0 1 20", "press E");
        Assert.Equal("Ты нашёл мою корзину!", Label("NPC_Line"));
        Do("click Держи.", "move 10 1 20", "press E", "click Кто ты?");
        Assert.Equal(3, Anita.CurrentReplica);
        Do("move 0 1 20", "press E", "click Пока.", "move 20 1 20", "press E", "click Принесу.");
        Assert.Equal(2, Anita.CurrentReplica);
    }
}

public class SettingsTests : Play
{
    [Fact]
    public void KeysToggleThePanelsAndTheButtonsLeave()
    {
        Do("press Escape", "click Seve", "click Settings");
        Assert.True(Shown("Seve_Panel"));
        Do("press Escape");
        Assert.False(Shown("Settings_Panel"));
        Do("press Escape");
        Assert.True(Shown("Settings_Panel"));
        Assert.False(Shown("Seve_Panel"));
        Assert.False(Shown("Settings_Settings_Panel"));
        Do("press C");
        Assert.True(Shown("Quest_Panel"));
        Do("press C", "press I");
        Assert.False(Shown("Quest_Panel"));
        Assert.False(Shown("Inventory"));
        Do("press I");
        Assert.True(Shown("Inventory"));
        Assert.False(Shown("PanelDop_Inventory"));
        bool quit = false;
        // Quitting is only observable through Application.quitting, so the flag is hooked up
        // before Exit is clicked.
        Application.quitting += () => quit = true;
        Do("click Exit");
        Assert.True(quit);
        Do("click Menu");
        Assert.Equal("New_Menu", Scene);
    }

    [Fact]
    public void GraphicsSlidersSetTheEffectsAndSaveKeepsThemForTheNextStart()
    {
        // Slider values reach their labels with two decimals. Contrast goes into
        // ColorGrading.contrast and brightness into AutoExposure.keyValue of the volume's profile.
        Do("press Escape", "click Settings", "slide Brightness_Slider 0.5", "slide Contrast_Slider 20");
        Assert.Equal("Brightness: 0.50", Label("BrightnessText"));
        Assert.Equal("Contrast: 20.00", Label("ContrastText"));
        PostProcessProfile profile = Object.FindObjectOfType<PostProcessVolume>().profile;
        profile.TryGetSettings(out ColorGrading grading);
        profile.TryGetSettings(out AutoExposure exposure);
        Assert.Equal(20f, grading.contrast.value);
        Assert.Equal(0.5f, exposure.keyValue.value);
        Do("click Save");

        PlayerPrefs.path = PlayerPrefs.path; // новый запуск читает настройки из файла
        // Rebuilds the scene, so the slider values checked next belong to new objects rather than
        // the ones just moved.
        Start();
        Do("press Escape", "click Settings");
        Assert.Equal(0.5f, Value("Brightness_Slider"));
        Assert.Equal(20f, Value("Contrast_Slider"));
        Assert.Equal("Contrast: 20.00", Label("ContrastText"));
    }
}
