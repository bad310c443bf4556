/*
 * Animator state behaviour overriding no callbacks, so it adds no behaviour.
 */
using UnityEngine;

public class JumpUp : StateMachineBehaviour
{
}
