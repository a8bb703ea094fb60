using UnityEngine;

/// <summary>
/// Capsule pickup: on player contact it adds one to the capsule count in zdorove and hides itself.
/// </summary>
public class Capsul : MonoBehaviour
{
    private zdorove capsuleCollector; // Ссылка на скрипт подсчета капсул игрока
    public AudioSource collectSound; // Звук, который проигрывается при сборе капсулы

    void Start()
    {
        // Ищем скрипт с подсчетом капсул
        capsuleCollector = FindObjectOfType<zdorove>();
    }

    /// <summary>
    /// Deactivating the object stops further trigger calls, so each capsule counts once.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        // Проверяем, столкнулся ли игрок с капсулой
        if (other.CompareTag("Player"))
        {
            // Увеличиваем счетчик капсул на скрипте подсчета
            capsuleCollector.CollectCapsule();
            // Воспроизводим звук сбора капсулы
            collectSound.Play();
            // Делаем капсулу неактивной
            gameObject.SetActive(false);
        }
    }

}
