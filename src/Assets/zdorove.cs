using UnityEngine;
using UnityEngine.SceneManagement; // Подключаем для загрузки сцены
using UnityEngine.UI;


/// <summary>
/// Player health, karma and pickup counters. Pickup scripts and dialogues reach it through
/// FindObjectOfType or the Player tag.
/// </summary>
public class zdorove : MonoBehaviour
{
    [SerializeField]
    private Slider HP; // Слайдер для отображения здоровья
    public float Zd; // Текущее состояние здоровья
    [SerializeField]
    private Text H; // Текст для отображения здоровья
    /// <summary>
    /// Static, so it survives scene loads; Start resets it to false.
    /// </summary>
    public static bool gameOver; // Флаг для конца игры

    public int karmaCount { get; set; }// Счетчик Кармы
    // Подсчет Капсул
    public Text CounterCapsul;
    public int CapsulPer;
    // Подсчет Корзины
    public Text CounterBasket;
    public int BasketPer;
    // Подсчет Бочек
    public Text CounterBarrel;
    public int BarrelPer;
    // Подсчет Ключа
    public Text CounterPaddle;
    public int PaddlePer;
    // Панель завершения уровня
    public GameObject victoryPanel;
    public AudioSource PanelDostigeniSound;

    // Карма
    [SerializeField]
    private Slider Light_Karma;
    [SerializeField]
    private Slider Dark_Karma;
    [SerializeField]
    private Text Light_K;
    [SerializeField]
    private Text Dark_K;
    private float Li_K; // Переменная карма света
    private float Da_K; // Переменная карма тьмы


    /// <summary>
    /// Divisor for the health slider, so the slider runs from 0 to 1.
    /// </summary>
    private const float MaxHealth = 100; // Максимальное значение здоровья

    public NPC_Dialog_Controller playerDialogScript;

    void Start()
    {
        Zd = MaxHealth; // Устанавливаем начальное здоровье
        gameOver = false; // Сбрасываем флаг конца игры
        Li_K = 0; // Начальное значение для отображения кармы свету
        Da_K = 0; // Начальное значение для отображения кармы тьме
    }

    /// <summary>
    /// Mathf.Round rounds halves to even, so 2.5 shows as "2". While gameOver is true, the scene
    /// load is requested every frame.
    /// </summary>
    void Update()
    {
        // Обновляем отображение здоровья
        H.text = Mathf.Round(Zd).ToString();
        // Обновление слота кармы света
        Light_K.text = Mathf.Round(Li_K).ToString();
        // Обновление слота кармы тьмы
        Dark_K.text = Mathf.Round(Da_K).ToString();

        // Если здоровье закончилось, загружаем сцену конца игры
        if (gameOver)
        {
            SceneManager.LoadScene("GameOwer");
        }
    }

    // Метод для увеличения счетчика при определенных действиях
    public void Karma_L()
    {
        // karmaCount is the step size and must be set before this call; with 0 the karma does not
        // change.
        Li_K += karmaCount;
    }
    // Метод для увеличения тьмы за действия
    public void Karma_D()
    {
        Da_K += karmaCount;
    }
    // Метод для увеличения счетчика на одну единицу

    public void CollectCapsule()
    {
        CapsulPer++; // Увеличиваем счетчик капсул
        // Shows, for example, "3/6 ". From the sixth capsule on, every further capsule shows the
        // panel again and replays the sound.
        CounterCapsul.text = CapsulPer.ToString() + "/6 "; // Обновляем текст с количеством капсул
        // Проверяем, собраны ли все 6 капсул
        if (CapsulPer >= 6)
        {
            // Активируем панель завершения уровня
            victoryPanel.SetActive(true);
            PanelDostigeniSound.Play();
        }
    }
    public void BasketCollector()
    {
        BasketPer++; // Увеличиваем счетчик
        CounterBasket.text = BasketPer.ToString() + "/1 "; // Обновляем
        // Reached on every basket once the count is 1 or more, so the sound plays on each pickup.
        if (BasketPer >= 1)
        {
            PanelDostigeniSound.Play();

        }
    }
    public void BarrelCollector()
    {
        BarrelPer++; // Увеличиваем счетчик
        CounterBarrel.text = BarrelPer.ToString() + "/3 "; // Обновляем
        if (BarrelPer >= 3)
        {
            PanelDostigeniSound.Play();
        }
    }
    public void PaddleCollector()
    {
        PaddlePer++; // Увеличиваем счетчик
        CounterPaddle.text = PaddlePer.ToString() + "/1 "; // Обновляем
    }

    // Метод для нанесения урона
    public void Damage(int damagCount)
    {
        // Health is not clamped: 10 damage at 5 gives -5. The slider gets Zd / 100, so 75 gives
        // 0.75.
        Zd -= damagCount; // Уменьшаем здоровье

        // Проверяем, закончилась ли жизнь
        if (Zd <= 0)
        {
            gameOver = true;
        }

        // Обновляем значение слайдера
        HP.value = Zd / MaxHealth;
        // Обновляем значение текста
        H.text = Mathf.Round(Zd).ToString();
    }
    public float GetZd()
    {
        return Zd;
    }
}
