/*
 * Enums of node status codes, and an interface that tests an untyped input and returns a bool.
 */
namespace BehaviorTree
{
    public enum BevRunningStatus
    {
        k_BRS_ERROR_Transition = -1,
        /// <summary>
        /// This value is 0, so it is the default of any BevRunningStatus field.
        /// </summary>
        k_BRS_Executing = 0,
        k_BRS_Finish = 1
    }

    public enum E_ParallelFinishCondition
    {
        k_PFC_OR = 1,
        k_PFC_AND = 2
    }

    public enum E_TerminalNodeStatus
    {
        k_TNS_Ready = 1,
        k_TNS_Running = 2,
        k_TNS_Finish = 3
    }

    public interface BevNodePrecondition
    {
        bool ExternalCondition(object input);
    }
}
