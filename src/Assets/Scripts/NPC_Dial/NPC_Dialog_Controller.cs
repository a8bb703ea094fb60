using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
// Класс для хранения ответа игрока
public class HeroAnswer 
{
    public string AnswerText; 
    public UnityEvent AnswerEvent;
    /// <summary>
    /// Any value outside 0 to allLines.Count - 1, for example -1, ends the dialogue.
    /// </summary>
    public int NextReplicaIndex; // Индекс следующей реплики
}

[System.Serializable]
// Класс для хранения реплики, в том числе вариантов ответа игрока
public class Replica
{
    public string NPCLine; // Строчка npc (длина не больше 40-50 символов)
    public List<HeroAnswer> HeroAnswers; // Список вариантов ответа игрока
}
/// <summary>
/// Runs one NPC's branching dialogue in the shared BackgroundDialogue panel. It also counts quest
/// choices and swaps NPC objects when their conditions are met.
/// </summary>
public class NPC_Dialog_Controller : MonoBehaviour
{
    [SerializeField]
    private List<Replica> allLines = new List<Replica>(); // Список всех возможных реплик NPC
    private List<GameObject> answers = new List<GameObject>(); // Список всех ответов игрока
    public int CurrentReplica { get; private set; } // Свойство, хранящее текущую реплику NPC
    private GameObject canvas; // Ссылка на Canvas

    public Text buttonEText; // Ссылка на текст кнопки активации диалога
    private bool isPlayerInRange = false; // Флаг наличия игрока в зоне диалога
    private bool isDialogueActive = false; // Флаг активности диалога

    private bool hasExecuted = false;
    /// <summary>
    /// Raised by answer events through Darc_Cvect, Lait_Cvect and Goblin_Cvect. Only whether each
    /// reaches 1 is checked.
    /// </summary>
    private int DarcCvect = 0;
    private int LaitCvect = 0;
    private int GoblinCvest = 0;
    public GameObject AnitaDark;
    public GameObject AnitaLait;
    public GameObject Anita;

    public GameObject Goblin_osn;
    public GameObject Goblin_otvet;

    public int NextReplicaIndex { get; set; }
    private GameObject backgroundDialogue; // Ссылка на фон диалога
    private GameObject prototypeHeroAnswer; // Ссылка на префаб ответа игрока
    private Transform answersParent; // Ссылка на объект, где хранятся ответы героя

    private zdorove playerHealthScript; // Карма
    private bool hasKarmaChanged = false;  // Флаг, указывающий, изменялась ли карма в текущем диалоге

    public GameObject questPanel; // активация квеста

    public int Kvest_Indecs { get; set; } // Индекс квеста

    /// <summary>
    /// Only the first OnActivator_Kvest call opens the quest panel.
    /// </summary>
    private bool hasTalked; // Флаг наличия диаогла с NPC
    public  void Darc_Cvect()
    {
        
        DarcCvect++;
    }


    public void Lait_Cvect()
    {
        LaitCvect++;
    }

    public void Goblin_Cvect()
    {
        GoblinCvest++;
    }
    /// <summary>
    /// Runs every frame from Update. If both the light and dark counters are set, both branches run
    /// and both Anita variants end up active. The Goblin swap needs at least 3 barrels.
    /// </summary>
    public void ForActivationAnita()  // Функция на смену состояния NPC
    {
        if(LaitCvect >= 1 && playerHealthScript.BasketPer >= 1)
        {
            Anita.SetActive(false);
            AnitaLait.SetActive(true);
        }
        if (DarcCvect >= 1 && playerHealthScript.BasketPer >= 1)
        {
            Anita.SetActive(false);
            AnitaDark.SetActive(true);
        }
        if (GoblinCvest >= 1 && playerHealthScript.BarrelPer >= 3)
        {
            Goblin_osn.SetActive(false);
            Goblin_otvet.SetActive(true);
        }
    }


    public void OnActivator_Kvest()
    {
        if (!hasTalked)
        {
            ActivateQuestPanel(); // Активируем панель квестов
            hasTalked = true; // Устанавливаем флаг, что диалог произошел
        }
    }

    private void ActivateQuestPanel()
    {
        if (questPanel != null)
        {
            questPanel.SetActive(true); // Активируем панель квестов
            // The path 1/0/0 leads to the quest button list, and Kvest_Indecs must be a valid
            // child index there. DeActivate_button_Kvest uses the same path.
            questPanel.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(Kvest_Indecs).gameObject.SetActive(true);
        }
    }
    // Деактивация кнопки квеста
    public void DeActivate_button_Kvest()
        {
            questPanel.transform.GetChild(1).GetChild(0).GetChild(0).GetChild(Kvest_Indecs).gameObject.SetActive(false);
        }

    /// <summary>
    /// GameObject.Find only sees active objects, so BackgroundDialogue, Proto_Dialog, Canvas and
    /// the Player-tagged object must be active at Awake. Answer buttons go under child path 1/0/0
    /// of the background.
    /// </summary>
    private void Awake()
    {
        // ищем объект BackgroundDialogue на сцене
        backgroundDialogue = GameObject.Find("BackgroundDialogue");
        // ищем объект prototypeHeroAnswer на сцене
        prototypeHeroAnswer = GameObject.Find("Proto_Dialog");
        // ищем объект, в котором хранятся ответы игрока, то есть Content
        answersParent = backgroundDialogue.transform.GetChild(1).GetChild(0).GetChild(0);
        // ищем объект, в котором хранится Canvas Scaler (парент) 
        canvas = GameObject.Find("Canvas");
        // получаем доступ к значениям здоровья игрока
        playerHealthScript = GameObject.FindWithTag("Player").GetComponent<zdorove>();
    }
    // Метод для деактивации/активации панелей
    public void ActivateDialoguePanel()
    {
        // Turns on every child of the background, including the NPC line at index 0.
        foreach (Transform item in backgroundDialogue.transform)
        {
            item.gameObject.SetActive(true);
        }
        hasKarmaChanged = false; // Сбрасываем флаг для нового диалога
    }
    public void DeactivateDialoguePanel()
    {
        foreach (Transform item in backgroundDialogue.transform)
        {
            item.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Child 0 of the background must hold the NPC line Text, and child 0 of the prototype must
    /// hold the answer Text.
    /// </summary>
    private void DialogController()
    {
        // если реплика существует (проверка выхода за границы)
        if (CurrentReplica >= 0 && CurrentReplica < allLines.Count)
        {
            // устанавливаем текст реплики диалога
            var textComponent = backgroundDialogue.transform.GetChild(0).GetComponent<Text>();
            textComponent.text = allLines[CurrentReplica].NPCLine;

            // цикл для создания вариантов ответа
            for (int i = 0; i < allLines[CurrentReplica].HeroAnswers.Count; i++)
            {
                // Declared inside the loop, so each listener keeps its own answer.
                HeroAnswer heroAnswer = allLines[CurrentReplica].HeroAnswers[i];

                GameObject newHeroAnswer = Instantiate(prototypeHeroAnswer);
                var answerText = newHeroAnswer.transform.GetChild(0).GetComponent<Text>();
                answerText.text = heroAnswer.AnswerText;
                answers.Add(newHeroAnswer);

                newHeroAnswer.transform.SetParent(answersParent, false);

                // The answer's event runs first; NextReplica then destroys these buttons and
                // builds the next set.
                UnityAction action = () =>
                {
                    heroAnswer.AnswerEvent.Invoke();
                    if (!hasKarmaChanged)
                    {
                        hasKarmaChanged = true; // Устанавливаем флаг на первый вызов чья-либо кармы
                    }
                    NextReplica(heroAnswer.NextReplicaIndex);
                };
                newHeroAnswer.GetComponent<Button>().onClick.AddListener(action);
            }
        }
    }

    private void DialogCleaner() // Очищает список всех вариантов ответов игрока
    {
    // Destroy takes effect at the end of the frame. The list is cleared at once, so a following
    // DialogController starts empty.
    foreach (GameObject item in answers)
        {
            Destroy(item.gameObject); // Уничтожает
        }
        answers.Clear(); // Очищает список
    }
    public void NextReplica(int nextReplicaIndex)
    {
        DialogCleaner();

        // если диалог не закончился
        if (nextReplicaIndex >= 0 && nextReplicaIndex < allLines.Count)
        {
            CurrentReplica = nextReplicaIndex; // меняем номер текущей реплики диалога
            isDialogueActive = true; // меняем состояние диалога на активный
            DialogController(); // запускаем ДиалогКонтроллер
        }
        else
        {
            DeactivateDialoguePanel();
            isDialogueActive = false; // Устанавливаем как false, так как диалог закончен
        }
    }

    public void NextOtherNPCReplica(int nextReplicaIndex)
    {
        // Runs once until ResetExecutionFlag is called. Unlike NextReplica, it sets the replica
        // index but builds no answer buttons.
        if (hasExecuted == true) return;
        DialogCleaner();

        if (nextReplicaIndex >= 0 && nextReplicaIndex < allLines.Count)
        {
            CurrentReplica = nextReplicaIndex; // меняем номер текущей реплики диалога
            isDialogueActive = true; // меняем состояние диалога на активный
        }
        else
        {
            DeactivateDialoguePanel();
            isDialogueActive = false; // Устанавливаем как false, так как диалог закончен
        }
        hasExecuted = true;
    }

    public void ResetExecutionFlag()
    {
        hasExecuted = false;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInRange = true;
            if (!isDialogueActive)
            {
                buttonEText.gameObject.SetActive(true); // Включаем текст, если диалог не активен
            }
        }
    }

    /// <summary>
    /// Leaving the zone ends the dialogue, and CurrentReplica is kept.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            isPlayerInRange = false;
            isDialogueActive = false; // Устанавливаем, что диалог не активен
            DeactivateDialoguePanel();
            DialogCleaner();
            buttonEText.gameObject.SetActive(false); // Выключаем текст за пределами
        }
    }

    private void Update()
    {
        // CurrentReplica is not reset here, so pressing E again resumes at the replica reached
        // last time.
        if (isPlayerInRange && !isDialogueActive && Input.GetKeyDown(KeyCode.E))
        {
            ActivateDialoguePanel();
            DialogController(); // Запуск диалога
            isDialogueActive = true;

            buttonEText.gameObject.SetActive(false);
        }
        ForActivationAnita();
    }
}
