/*
 * Turns the switch On when currentMass reaches triggerMass, and Off when it is below.
 */
using UnityEngine;

public class PressureSwitch : Switch 
{
	public int triggerMass;

	private float _currentMass;
	public float currentMass
	{
		get
		{
			return _currentMass;
		}
		set
		{
			if (value != _currentMass) 
			{
				_currentMass = value;

				// With triggerMass 5, a mass of 5 turns it on and a mass of 4.5 turns it off.
				if(_currentMass >= triggerMass)
				{
					CurrentState = State.On;
				}
				else
				{
					CurrentState = State.Off;
				}
			}
		}
	}
}
