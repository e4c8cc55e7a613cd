/*
 * Feeds each enter notification into the base listener's delay-or-run action path.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class AbstractOnEnterListener : AbstractTriggerListener, IActorTriggerEnterListener
{
	public virtual void OnActorsEnter (List<Actor> actors, int numActorsInTrigger)
	{
		Action(actors, numActorsInTrigger);
	}
}
