/*
 * A state machine behaviour that overrides nothing, adding no state logic.
 */
using UnityEngine;

public class IdleBehaviour : StateMachineBehaviour
{

}
