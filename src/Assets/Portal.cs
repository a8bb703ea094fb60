/*
 * A collision with a Portal-tagged or Portal2-tagged object moves this object to the matching
 * serialized point. Colliding with a GameOwer-tagged object loads the scene of that name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour
{
    [SerializeField]
    private Transform PortalPoint_1;
    [SerializeField]
    private Transform PortalPoint_2;

    private void OnCollisionEnter(Collision OtherObgect)
    {
        if (OtherObgect.gameObject.tag == "Portal")
        {
            transform.position = PortalPoint_1.position;
        }
        if (OtherObgect.gameObject.tag == "Portal2")
        {
            transform.position = PortalPoint_2.position;
        }
        if(OtherObgect.gameObject.tag == "GameOwer")
        {
            // The scene must be listed in the build settings for LoadScene to find it.
            SceneManager.LoadScene("GameOwer");
        }

    }
}
