using UnityEngine;

/// <summary>
/// Barrel pickup: on player contact it adds one to the barrel count in zdorove and hides itself.
/// </summary>
public class Barrel : MonoBehaviour
{
    private zdorove BarrelCollector;
    public AudioSource collectSound; // Звук, который проигрывается при сборе бочки

    void Start()
    {
        // Ищем скрипт zdorove на сцене
        BarrelCollector = FindObjectOfType<zdorove>();
    }

    /// <summary>
    /// Deactivating the object stops further trigger calls, so each barrel counts once.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Проверяем, что объект - это игрок
        if (other.CompareTag("Player"))
        {
            // Увеличиваем счетчик на скрипте zdorove
            BarrelCollector.BarrelCollector();
            // Воспроизводим звук сбора бочки
            collectSound.Play();
            // Делаем бочку неактивной
            gameObject.SetActive(false);
        }
    }
}
