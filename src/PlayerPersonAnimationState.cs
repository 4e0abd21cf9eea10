using UnityEngine;

public class PlayerPersonAnimationState : StateMachineBehaviour
{
    public bool otherAnimation = false;
    public bool loop = false;
    public bool move = false;

    /// <summary>
    /// Set on exit from a move state and cleared on the next enter.
    /// </summary>
    protected bool exitWas = false;
    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Re-entering a move state after leaving it ends the other animation and clears its run
        // flags.
        if (exitWas && move)
        {
            animator.SetBool("OtherAnimationEnd", true);
            animator.SetBool("OtherAnimationRunplay", false);
            animator.SetBool("OtherAnimation", false);

            exitWas = false;
        }
        if (otherAnimation)
        {
            animator.SetBool("OtherAnimation", false);
        }
    }

    // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (move)
        {
            animator.SetBool("OtherAnimationRunplay", true);
            exitWas = true;
        }

        if (loop)
        {
            // LoopOn is only cleared if no other animation is requested.
            if (!animator.GetBool("OtherAnimation"))
                animator.SetBool("LoopOn", false);
        }
    }
}
