/*
 * On entering the state machine, sets an animator integer to a random value from 1 to Range
 * inclusive.
 */
using UnityEngine;
public class RandomAnimBehavior : StateMachineBehaviour
{
    public int Range;
    public string Parameter = "IDInt";
    public override void OnStateMachineEnter(Animator animator, int stateMachinePathHash)
    {
        animator.SetInteger(Parameter, Random.Range(1, Range + 1));
    }
}
