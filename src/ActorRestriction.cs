using UnityEngine;

/*
 * Small behaviour that valídates a certain actor on request. 
 */ 
public class ActorRestriction : MonoBehaviour {

    public Actor.Name[] actors;

    /// <summary>
    /// True only if the actor's name is listed. An empty list rejects every actor.
    /// </summary>
    public bool ValidateActor(Actor actor)
    {
        return (System.Array.IndexOf(actors,actor.actorName) > -1);
    }
}
