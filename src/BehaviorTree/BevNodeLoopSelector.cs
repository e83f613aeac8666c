/*
 * repeats the child chosen by the priority selector: each finish adds to currentCount and is
 * reported as Executing until loopCount finishes have passed. With resetCount the count returns to
 * 0 after the last loop or an interruption; without it the node stops evaluating true.
 */
namespace BehaviorTree
{
    /// <summary>
    /// a priority selector that runs its chosen child again until the child has finished loopCount times
    /// </summary>
    public class BevNodeLoopSelector : BevNodePrioritySelector
    {
        private readonly int loopCount;
        private readonly bool resetCount;   // start counting again once the loop finishes or is interrupted
        private int currentCount;

        public BevNodeLoopSelector(BevNode parent, int loopCount, bool resetCount, BevNodePrecondition precondition = null)
            : base(parent, precondition)
        {
            this.loopCount = loopCount;
            this.resetCount = resetCount;
        }

        protected override bool DoEvaluate(object input)
        {
            // reached only without resetCount, or at once when loopCount is 0 or less.
            if (currentCount >= loopCount)
            {
                return false;
            }
            return base.DoEvaluate(input);
        }

        protected override void DoTransition(object input)
        {
            base.DoTransition(input);
            if (resetCount)
            {
                currentCount = 0;
            }
        }

        protected override BevRunningStatus DoTick(object input, object output)
        {
            BevRunningStatus status = base.DoTick(input, output);
            if (status == BevRunningStatus.k_BRS_Finish)
            {
                currentCount++;
                // loopCount 3: finishes one and two report Executing, the third passes Finish up;
                // the base has cleared lastSelectedIndex, so the next tick starts the selected
                // child afresh.
                if (currentCount < loopCount)
                {
                    return BevRunningStatus.k_BRS_Executing;
                }
                if (resetCount)
                {
                    currentCount = 0;
                }
            }
            return status;
        }
    }
}
