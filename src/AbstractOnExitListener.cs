/*
 * Feeds each exit notification into the base listener's delay-or-run action path.
 */
using System;
using System.Collections.Generic;

public class AbstractOnExitListener : AbstractTriggerListener, IActorTriggerExitListener
{	
	public void OnActorsExit (List<Actor> actors, int numActorsInTrigger) {
		Action(actors, numActorsInTrigger);
	}
}
