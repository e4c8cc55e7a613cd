using UnityEngine;

/// <summary>
/// Entity class for conversation lines.
/// </summary>
public class ConversationTable 
{
	#region Properties
	//primary key
	public string Key { get; set; }		
	/// <summary>
	/// Used as the portrait child name when the trigger passes no actor.
	/// </summary>
	public string ActorName { get; set; }
	public string MessageCode { get; set; }
	public ImageOrientationEnum ImageOrientation { get; set; }
	#endregion
}
