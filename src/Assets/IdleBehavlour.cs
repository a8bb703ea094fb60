using UnityEngine;

public class IdleBehavlour : StateMachineBehaviour
{

}
