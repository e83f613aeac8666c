/*
 * evaluation records the first child that evaluates true in currentSelectedIndex; ticking runs
 * lastSelectedIndex, switching to the new choice first and transitioning the old child when they
 * differ. A finished child is forgotten, so the next tick starts the chosen child again.
 */
namespace BehaviorTree
{
    /// <summary>
    /// runs the first child, in the order they were added, that evaluates true
    /// </summary>
    public class BevNodePrioritySelector : BevNode
    {
        protected int currentSelectedIndex = -1;   // chosen by the last evaluation
        protected int lastSelectedIndex = -1;      // the child that is running

        public BevNodePrioritySelector(BevNode parent, BevNodePrecondition precondition = null)
            : base(parent, precondition)
        {
        }

        protected override bool DoEvaluate(object input)
        {
            // cleared first so that a failed evaluation leaves -1 rather than a stale choice.
            currentSelectedIndex = -1;
            for (int i = 0; i < children.Count; i++)
            {
                if (children[i].Evaluate(input))
                {
                    currentSelectedIndex = i;
                    return true;
                }
            }
            return false;
        }

        protected override void DoTransition(object input)
        {
            if (lastSelectedIndex >= 0)
            {
                children[lastSelectedIndex].Transition(input);
            }
            lastSelectedIndex = -1;
        }

        protected override BevRunningStatus DoTick(object input, object output)
        {
            // Finish also when nothing is selected or running.
            BevRunningStatus status = BevRunningStatus.k_BRS_Finish;

            // a -1 choice leaves the running child as it is. E.g. A running at 0 and evaluation
            // picks 1: A is transitioned, B becomes lastSelectedIndex and is ticked in this same
            // call.
            if (currentSelectedIndex >= 0 && currentSelectedIndex != lastSelectedIndex)
            {
                // the selection changed: stop the child that was running
                if (lastSelectedIndex >= 0)
                {
                    children[lastSelectedIndex].Transition(input);
                }
                lastSelectedIndex = currentSelectedIndex;
            }

            if (lastSelectedIndex >= 0)
            {
                status = children[lastSelectedIndex].Tick(input, output);
                if (status == BevRunningStatus.k_BRS_Finish)
                {
                    lastSelectedIndex = -1;
                }
            }
            return status;
        }
    }
}
