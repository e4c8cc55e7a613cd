/*
 * Shows conversation lines in a UI panel driven by its Animator. When AbstractConversation raises
 * ConversationTriggered, the handler loads the lines for the key from a ReadTable, shows the first
 * one, enables the click catcher and opens the panel through the Animator's Conversation bool.
 * Clicks go to ContinueConversation, which is ignored until AllowSkipToNext has been called, and
 * which then either fires the Next trigger or clears the bool on the last line.
 * ShowNextConversationLine advances to the next line and shows it. EndConversation hides the click
 * catcher, reports completion to the trigger and raises ConversationEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

[RequireComponent (typeof (Animator))]
[RequireComponent (typeof (AudioSource))]
public class ConversationPanelController : MonoBehaviour 
{
	#region public properties
	[Space (8)]
	public Localization localization;
	[Space (8)]
	public GameObject clickCatcher;
	public Transform listLeft;
	public Transform listRight;
	[Space (8)]
	public AudioClip clip;
	#endregion

	#region events
	public static event Action <string> ConversationBegin;
	public static event Action <string> ConversationEnd;
	#endregion

	#region private members
	private Text conversationText;
	private AudioSource source;
	private Animator anim;

	private string currentConvoKey = string.Empty;
	private IConversation currentTrigger;
	private int convoIndex;
	private List <ConversationTable> convoLines;
	private ReadTable readTable;
	private bool areClicksAllowed;
	#endregion

	void Awake()
	{
		anim = GetComponent <Animator>();
		if (anim == null)
			Debug.LogError ("No Animator found on " + this.name);

		source = GetComponent <AudioSource>();
		if (source == null)
			Debug.LogError ("No AudioSource found on " + this.name);

		conversationText = GetComponentInChildren <Text>();
		if (conversationText == null)
			Debug.LogError ("No Text object found in children of " + this.name);

		readTable = new ReadTable ("conversation");
	}

	#region helper methods
	public void ContinueConversation()
	{
		// Each AllowSkipToNext allows exactly one click, so further clicks are ignored until it is
		// called again.
		if(!areClicksAllowed)
			return;

		areClicksAllowed = false;

		// With 3 lines, convoIndex 2 is the last one, so the panel closes instead of advancing.
		if (convoIndex == convoLines.Count - 1)
			anim.SetBool ("Conversation", false);
		else
			anim.SetTrigger ("Next");
	}

	public void ShowNextConversationLine()
	{
		// Stops at the last line, so an extra call leaves the index and the text unchanged.
		if (convoIndex < convoLines.Count - 1) {
			convoIndex++;
			UpdateContent ();
			PlayConversationSound ();
		}
	}

	public void AllowSkipToNext()
	{
		areClicksAllowed = true;
	}

	public void EndConversation()
	{
		if (clickCatcher != null)
			clickCatcher.SetActive (false);

		if (currentTrigger != null)
		{
			currentTrigger.CompleteConversation();
			currentTrigger = null;
		}

		if (ConversationEnd != null)
			ConversationEnd (currentConvoKey);
	}
	#endregion

	#region registration of EventHandlers
	private void OnEnable()
	{
		AbstractConversation.ConversationTriggered += HandleConversationTriggered;
	}

	private void OnDisable()
	{
		AbstractConversation.ConversationTriggered -= HandleConversationTriggered;
	}
	#endregion

	#region EventHandlers
	private void HandleConversationTriggered (string key, IConversation trigger, Actor.Name actorName) 
	{
		// An empty key is ignored and leaves any running conversation as it is.
		if (key == string.Empty)
			return;

		currentTrigger = trigger;
		currentConvoKey = key;
		convoLines = readTable.ReadConversation (key);

		convoIndex = 0;
		// Only the first line uses the passed actor name; later lines are shown with the defaults
		// and take the name from the table's ActorName.
		UpdateContent (actorName);

		if (clickCatcher != null)
			clickCatcher.SetActive (true);

		anim.SetBool ("Conversation", true);

		if (ConversationBegin != null)
			ConversationBegin (currentConvoKey);

		PlayConversationSound ();
	}
	#endregion

	#region updating UI
	private void UpdateContent(Actor.Name actorName = Actor.Name.None, int index = -1)
	{
		ConversationTable conversationLine = GetConversationTable (index);
		conversationText.text = localization.Translate (conversationLine.MessageCode);

		// Actor.Name.None means there is no override.
		string actor = (actorName != Actor.Name.None) ? actorName.ToString () : conversationLine.ActorName;

		// The speaker's portrait goes on the side given by the line, and the other side is
		// cleared.
		if (conversationLine.ImageOrientation == ImageOrientationEnum.Left) {
			ShowPortrait (listLeft, actor);
			ShowPortrait (listRight);
		} else {
			ShowPortrait (listLeft);
			ShowPortrait (listRight, actor);
		}
	}

	private void ShowPortrait (Transform listParent, string name = "")
	{
		if (listParent == null)
			return;

		Transform child;

		for (int i = 0; i < listParent.childCount; i++) {
			child = listParent.GetChild (i);
			// Only the child whose name matches stays active; an empty name hides every child.
			child.gameObject.SetActive (name != string.Empty ? (child.name == name) : false);
		}
	}

	private ConversationTable GetConversationTable(int index = -1)
	{
		if (convoLines != null) {
			// Indexes outside the list, including the default -1, fall back to convoIndex; for
			// example, index 5 with 3 lines reads the line at convoIndex.
			index = (index >= 0 && index < convoLines.Count) ? index : convoIndex;
			return convoLines [index];
		}
		return null;
	}

	private void PlayConversationSound()
	{
		if (source != null && clip != null)
			source.PlayOneShot (clip);
	}

	void OnDestroy()
	{
		source.Stop ();
		source.clip = null;
		Destroy (source);
	}
	#endregion

}
