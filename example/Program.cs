using System;
using UnityEngine;

/// <summary>
/// Plays one small level as a player would, doing the engine's part: Melissa walks into a
/// conversation that is clicked through, the actors are switched and switched back, Melissa takes
/// the key and opens the door, and the level exit loads the next level. The game's log is printed.
/// </summary>
public static class Program
{
    private static readonly Level level = new Level();

    public static void Main()
    {
        Actor melissa = level.AddActor(Actor.Name.Melissa, 0f);
        level.AddActor(Actor.Name.Achim, -2f);

        GameObject talk = Level.Obj("ConversationZone", null, x: 2f);
        Conversation conversation = Level.Add<Conversation>(talk, c => c.key = "Example");
        PlayConversationOnEnter onEnter = Level.Add<PlayConversationOnEnter>(talk, p => p.conversation = conversation);
        Level.Add<PlayerTrigger>(talk, t => t.listeners = new MonoBehaviour[] { onEnter });
        BoxCollider2D talkZone = Level.Add<BoxCollider2D>(talk, b => b.isTrigger = true);

        GameObject keyObject = Level.Obj("Key", null, x: 4f);
        Level.Add<SpriteRenderer>(keyObject);
        BoxCollider2D key = Level.Add<BoxCollider2D>(keyObject, b => b.isTrigger = true);
        Level.Add<DoorKey>(keyObject, k => { k.targetLock = Door.Lock.One; k.keyCollectSound = new[] { Level.Clip("key") }; });

        GameObject completeSound = Level.Obj("LevelCompleteSound");
        GameObject doorObject = Level.Obj("Door", null, x: 6f);
        BoxCollider2D door = Level.Add<BoxCollider2D>(doorObject, b => b.isTrigger = true);
        Level.Add<Door>(doorObject, d =>
        {
            d.myLock = Door.Lock.One;
            d.levelToLoad = "P1.2";
            d.openDoorClip = Level.Clip("door opens");
            d.LevelCompleteSource = Level.Add<AudioSource>(completeSound, s => s.clip = Level.Clip("level complete", 1f));
        });
        foreach (GameObject go in new[] { talk, keyObject, completeSound, doorObject }) go.SetActive(true);

        Application.LoadLevel("P1.1");
        level.Start();

        Say("Melissa walks right");
        Walk(melissa, 2f);
        Level.Enter(melissa, talkZone);
        ClickThroughConversation();

        Say("The player switches to Achim and back");
        level.actorMenu.SelectAchim();
        Level.Run(1f);
        Say("Camera at " + level.camera.transform.position);
        level.actorMenu.SelectMelissa();
        Level.Run(1f);
        Say("Camera at " + level.camera.transform.position);

        Say("Melissa takes the key");
        Walk(melissa, 4f);
        Level.Enter(melissa, key);
        Act();
        Level.Exit(melissa, key);

        Say("Melissa opens the door");
        Walk(melissa, 6f);
        Level.Enter(melissa, door);
        Act();
        Level.Run(5f);
        Say("Loaded level: " + Application.loadedLevelName);

        Engine.UnloadAll();
    }

    private static void Say(string text)
    {
        Console.WriteLine("== " + text);
    }

    /// <summary>Holds the walk key until the actor reaches x, moving it by its velocity as physics would.</summary>
    private static void Walk(Actor actor, float x)
    {
        while (actor.transform.position.x < x)
        {
            Input.SetAxis("Horizontal", 1f);
            Engine.Step();
            actor.transform.position = actor.transform.position + (Vector3)(actor.rigidbody2D.velocity * Time.deltaTime);
        }
        Engine.Step();
        Say(actor.actorName + " stands at " + actor.transform.position);
    }

    private static void Act()
    {
        Input.PressButton("Fire1");
        Engine.Step();
    }

    /// <summary>Clicks through the conversation, calling what the panel's animation events call.</summary>
    private static void ClickThroughConversation()
    {
        Animator panelAnimator = level.panel.GetComponent<Animator>();
        level.panel.AllowSkipToNext();
        while (panelAnimator.GetBool("Conversation"))
        {
            Say("Conversation: " + level.line.text);
            level.panel.ContinueConversation();
            if (panelAnimator.GetBool("Conversation"))
            {
                level.panel.ShowNextConversationLine();
                level.panel.AllowSkipToNext();
            }
        }
        level.panel.EndConversation();
    }
}
