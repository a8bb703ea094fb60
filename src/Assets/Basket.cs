using UnityEngine;

/// <summary>
/// Basket pickup: on player contact it adds one to the basket count in zdorove and hides itself.
/// </summary>
public class Basket : MonoBehaviour
{
    private zdorove BasketCollector;
    public AudioSource collectSound; // Звук, который проигрывается при сборе корзины

    void Start()
    {
        // Ищем скрипт zdorove на сцене
        BasketCollector = FindObjectOfType<zdorove>();
    }

    /// <summary>
    /// Deactivating the object stops further trigger calls, so each basket counts once.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        // Проверяем, что объект - это игрок
        if (other.CompareTag("Player"))
        {
            // Увеличиваем счетчик на скрипте zdorove
            BasketCollector.BasketCollector();
            // Воспроизводим звук сбора корзины
            collectSound.Play();
            // Делаем корзину неактивной
            gameObject.SetActive(false);
        }
    }
}
