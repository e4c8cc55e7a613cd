using UnityEngine;

/// <summary>
/// Hides its targets, or itself when none are set, once a conversation completes.
/// </summary>
public class HideOnConversationCompletion : AbstractHide, IConversationCompleteBehaviour 
{
	public void Execute()
    {
        Hide();
    }
}
