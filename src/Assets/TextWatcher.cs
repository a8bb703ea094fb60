using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// Polls a Text every frame because Text raises no change event. Each change fires OnTextChanged
/// and then may advance the dialogue.
/// </summary>
[RequireComponent(typeof(Text))]
public class TextWatcher : MonoBehaviour
{
    public UnityEvent<string> OnTextChanged; // Событие, вызываемое при изменении текста
    private Text _textComponent;            // Ссылка на компонент Text
    private string _lastText; // Последний зафиксированный текст

    private zdorove PlayerScript; // Получение ссылки на скрипт игрока

    private NPC_Dialog_Controller nPC_Dialog_Controller; // Получение ссылки на контроллер диалогов
    void Awake()
    {
        _textComponent = GetComponent<Text>();
        // Recording the starting text means no event fires for it.
        _lastText = _textComponent.text; // Инициализация начальным текстом

        // Получение скриптов Игрока и контроллера диалогов
        PlayerScript = FindObjectOfType<zdorove>();
        nPC_Dialog_Controller = FindObjectOfType<NPC_Dialog_Controller>();
    }

    void Update()
    {
        // Проверка на изменение текста
        if (_textComponent.text != _lastText)
        {
            _lastText = _textComponent.text; // Обновление последнего текста
            OnTextChanged?.Invoke(_lastText); // Вызов события изменения текста
            AnswerEvent();
        }
    }

    private void AnswerEvent()
    {
        // Only at exactly one basket. NextOtherNPCReplica itself blocks repeat calls until its
        // flag is reset. The first NPC_Dialog_Controller found is used.
        if (PlayerScript.BasketPer == 1)
        {
            nPC_Dialog_Controller.NextOtherNPCReplica(nPC_Dialog_Controller.NextReplicaIndex);
        }
    }

}
