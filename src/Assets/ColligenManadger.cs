/*
 * Declares a component with no members, so attaching it changes no behaviour.
 */
using UnityEngine;

public class ColligenManadger : MonoBehaviour
{

}
