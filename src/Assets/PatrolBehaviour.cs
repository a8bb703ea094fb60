using UnityEngine;

/// <summary>
/// Empty state machine behaviour; it can sit on an Animator state but adds no logic.
/// </summary>
public class PatrolBehaviour : StateMachineBehaviour
{

}
