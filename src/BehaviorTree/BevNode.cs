using System.Collections.Generic;

namespace BehaviorTree
{
    /// <summary>
    /// a node of the behaviour tree. The caller evaluates a node, then ticks it while it is chosen;
    /// input is the entity that owns the tree. Constructors take the parent but do not add the node to it.
    /// </summary>
    public abstract class BevNode
    {
        protected readonly List<BevNode> children = new List<BevNode>();
        protected readonly BevNode parent;
        protected readonly BevNodePrecondition precondition;

        public BevNode(BevNode parent, BevNodePrecondition precondition = null)
        {
            this.parent = parent;
            this.precondition = precondition;
        }

        /// <summary>
        /// appends a child; children added first come first where order matters
        /// </summary>
        public virtual BevNode AddChildNode(BevNode node)
        {
            children.Add(node);
            return this;
        }

        /// <summary>
        /// can this node run now
        /// </summary>
        public bool Evaluate(object input)
        {
            return (precondition == null || precondition.ExternalCondition(input)) && DoEvaluate(input);
        }

        /// <summary>
        /// this node loses the selection while it runs: let it clean up
        /// </summary>
        public void Transition(object input)
        {
            DoTransition(input);
        }

        public BevRunningStatus Tick(object input, object output)
        {
            return DoTick(input, output);
        }

        protected virtual bool DoEvaluate(object input)
        {
            return true;
        }

        protected virtual void DoTransition(object input)
        {
        }

        protected abstract BevRunningStatus DoTick(object input, object output);
    }
}
