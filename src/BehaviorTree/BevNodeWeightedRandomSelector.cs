/*
 * keeps a weight for each child in the order added and picks among the children that evaluate true
 * by a weighted roll. Evaluation keeps the running child while it still evaluates true and rolls
 * only otherwise; ticking then moves runningIndex to the choice, transitioning the old child, and
 * both indexes are forgotten once the child finishes or on a transition.
 */
using System.Collections.Generic;

namespace BehaviorTree
{
    /// <summary>
    /// picks one of the children that evaluate true, at random by weight, and keeps it until it finishes
    /// or stops evaluating true
    /// </summary>
    public class BevNodeWeightedRandomSelector : BevNode
    {
        private readonly List<float> weights = new List<float>();
        private int selectedIndex = -1;   // chosen by the last evaluation
        private int runningIndex = -1;    // the child that is running

        public BevNodeWeightedRandomSelector(BevNode parent, BevNodePrecondition precondition = null)
            : base(parent, precondition)
        {
        }

        /// <summary>
        /// adds a child of weight 1
        /// </summary>
        public override BevNode AddChildNode(BevNode node)
        {
            // gives the plain overload weight 1, so each add through this class also adds a weight
            // at the same index.
            return AddChildNode(node, 1.0f);
        }

        public BevNode AddChildNode(BevNode node, float weight)
        {
            base.AddChildNode(node);
            weights.Add(weight);
            return this;
        }

        protected override bool DoEvaluate(object input)
        {
            // keep the running child while it may go on
            if (runningIndex >= 0 && children[runningIndex].Evaluate(input))
            {
                selectedIndex = runningIndex;
                return true;
            }

            selectedIndex = -1;
            List<int> candidates = new List<int>();
            float totalWeight = 0.0f;
            for (int i = 0; i < children.Count; i++)
            {
                // the running child that just failed is left out, as are children of weight 0 or
                // less, which are never picked and not evaluated; every other child is evaluated.
                if (i != runningIndex && weights[i] > 0.0f && children[i].Evaluate(input))
                {
                    candidates.Add(i);
                    totalWeight += weights[i];
                }
            }
            if (candidates.Count == 0)
            {
                return false;
            }

            float roll = UnityEngine.Random.Range(0.0f, totalWeight);
            // the roll lies in [0, totalWeight] with the top included; subtracting weights in
            // order picks the candidate whose span holds it. Weights 1 and 3: roll 0.5 picks the
            // first, 2.5 the second (2.5-1-3 < 0), and 4.0 never goes below 0, so the preset last
            // candidate is kept.
            selectedIndex = candidates[candidates.Count - 1];
            for (int i = 0; i < candidates.Count; i++)
            {
                roll -= weights[candidates[i]];
                if (roll < 0.0f)
                {
                    selectedIndex = candidates[i];
                    break;
                }
            }
            return true;
        }

        protected override void DoTransition(object input)
        {
            if (runningIndex >= 0)
            {
                children[runningIndex].Transition(input);
            }
            runningIndex = -1;
            selectedIndex = -1;
        }

        protected override BevRunningStatus DoTick(object input, object output)
        {
            // unlike the priority selector, a -1 selection here also stops the running child, and
            // the tick returns Finish.
            if (selectedIndex != runningIndex)
            {
                if (runningIndex >= 0)
                {
                    children[runningIndex].Transition(input);
                }
                runningIndex = selectedIndex;
            }

            BevRunningStatus status = BevRunningStatus.k_BRS_Finish;
            if (runningIndex >= 0)
            {
                status = children[runningIndex].Tick(input, output);
                if (status == BevRunningStatus.k_BRS_Finish)
                {
                    // roll again at the next evaluation
                    runningIndex = -1;
                    selectedIndex = -1;
                }
            }
            return status;
        }
    }
}
