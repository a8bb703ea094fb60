/*
 * Declares an Animator state behaviour whose empty body overrides no callbacks.
 */
using UnityEngine;

public class AttackBehaviour : StateMachineBehaviour
{

}
