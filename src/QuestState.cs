/// <summary>
/// Quest lifecycle: unmet requirements, can start, in progress, can finish, finished or failed.
/// </summary>
public enum QuestState
{
    REQUIREMENTS_NOT_MET,
    CAN_START,
    IN_PROGRESS,
    CAN_FINISH,
    FINISHED,
    FAILED
}
