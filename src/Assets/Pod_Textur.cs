/*
 * This saves the object's position each time it touches a Terrain-tagged collider. On hitting a
 * PodTextur-tagged one, it moves back 3 units above that position.
 */
using UnityEngine;

public class Pod_Textur : MonoBehaviour
{
    /// <summary>
    /// This stays at the origin until the first Terrain contact.
    /// </summary>
    private Vector3 lastTerrainPosition; // Последняя позиция игрока с меткой "Terrain"

    private void OnCollisionEnter(Collision OtherObject)
    {
        if (OtherObject.gameObject.tag == "Terrain")
        {
            lastTerrainPosition = transform.position;
        }
        else if (OtherObject.gameObject.tag == "PodTextur")
        {
            transform.position = lastTerrainPosition + new Vector3(0, 3, 0);
        }
    }
}
