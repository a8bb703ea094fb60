using UnityEngine;

/// <summary>
/// Key pickup: on player contact it counts the key in zdorove, hides itself and shows KlucPanel.
/// </summary>
public class Paddle : MonoBehaviour
{
    private zdorove PaddleCollector;
    public AudioSource collectSound; // Звук, который проигрывается при сборе ключа
    public GameObject KlucPanel;

    void Start()
    {
        // Ищем скрипт zdorove на сцене
        PaddleCollector = FindObjectOfType<zdorove>();
    }

    /// <summary>
    /// Deactivating the object stops further trigger calls, so each key counts once.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Проверяем, что объект - это игрок
        if (other.CompareTag("Player"))
        {
            // Увеличиваем счетчик на скрипте zdorove
            PaddleCollector.PaddleCollector();
            // Воспроизводим звук сбора ключа
            collectSound.Play();
            // Делаем ключ неактивным
            gameObject.SetActive(false);
            // Активация панели ключа
            KlucPanel.SetActive(true);
        }
    }
}
