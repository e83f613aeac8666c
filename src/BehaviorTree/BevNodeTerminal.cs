/*
 * drives a leaf through enter, execute and exit in status: the first tick calls DoEnter, each tick
 * calls DoExecute, and any result other than Executing, errors included, ends the run with DoExit
 * and a return to Ready within that same tick. needExit pairs each DoEnter with one DoExit, made
 * either at the end of the run with its result or by DoTransition with k_BRS_ERROR_Transition.
 */
namespace BehaviorTree
{
    /// <summary>
    /// a leaf that does the work: entered once, executed each tick until it finishes, then exited
    /// </summary>
    public abstract class BevNodeTerminal : BevNode
    {
        private E_TerminalNodeStatus status = E_TerminalNodeStatus.k_TNS_Ready;
        private bool needExit;

        public BevNodeTerminal(BevNode parent, BevNodePrecondition precondition = null)
            : base(parent, precondition)
        {
        }

        protected override void DoTransition(object input)
        {
            // a transition on a Ready leaf calls no DoExit, since nothing was entered.
            if (needExit)
            {
                DoExit(input, BevRunningStatus.k_BRS_ERROR_Transition);
            }
            needExit = false;
            status = E_TerminalNodeStatus.k_TNS_Ready;
        }

        protected override BevRunningStatus DoTick(object input, object output)
        {
            BevRunningStatus result = BevRunningStatus.k_BRS_Finish;

            if (status == E_TerminalNodeStatus.k_TNS_Ready)
            {
                DoEnter(input);
                needExit = true;
                status = E_TerminalNodeStatus.k_TNS_Running;
            }

            if (status == E_TerminalNodeStatus.k_TNS_Running)
            {
                // a leaf that finishes on its first execution enters, executes and exits in one
                // tick.
                result = DoExecute(input, output);
                if (result != BevRunningStatus.k_BRS_Executing)
                {
                    status = E_TerminalNodeStatus.k_TNS_Finish;
                }
            }

            if (status == E_TerminalNodeStatus.k_TNS_Finish)
            {
                if (needExit)
                {
                    DoExit(input, result);
                }
                needExit = false;
                status = E_TerminalNodeStatus.k_TNS_Ready;
            }
            return result;
        }

        protected virtual void DoEnter(object input)
        {
        }

        protected abstract BevRunningStatus DoExecute(object input, object output);

        protected virtual void DoExit(object input, BevRunningStatus exitStatus)
        {
        }
    }
}
