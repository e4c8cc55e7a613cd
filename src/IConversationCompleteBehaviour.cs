/// <summary>
/// Runs when the conversation it is set on is over.
/// </summary>
public interface IConversationCompleteBehaviour
{
    void Execute();
}
