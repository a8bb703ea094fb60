/*
 * On every collision, this fires the Hit event and then the Capsul event, with listeners assigned
 * in the Inspector.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

[System.Serializable]

public class PlayrManager : MonoBehaviour
{
    public UnityEvent Hit;
    public UnityEvent Capsul;

    private void OnCollisionEnter(Collision collision)
    {
        Hit.Invoke(); // Срабатывет пользовательское событие
        this.Capsul.Invoke(); // Срабатывает пользовательское событие
    }
}
