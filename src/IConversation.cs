/// <summary>
/// A conversation that the panel completes once its last line is over.
/// </summary>
public interface IConversation
{
    void CompleteConversation();
}
