/*
 * This holds an integer LoadNumber that nothing in this class reads, since Start and Update are
 * empty.
 */
using UnityEngine;


public class SceneConnector : MonoBehaviour
{
    public int LoadNumber { get; set; }

    void Start()
    {

    }


    void Update()
    {

    }
}
