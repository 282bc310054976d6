/*
 * Relays Pause and PlayEffect to whatever delegates other code has put into pauseCall and
 * effectCall; both lists start empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ControlChests : MonoBehaviour
{
	[NonSerialized]
	public Animation anim;

    [NonSerialized]
    public List<EventDelegate> pauseCall=new List<EventDelegate>();
    [NonSerialized]
    public List<EventDelegate> effectCall = new List<EventDelegate>();

	public void Pause(){
        EventDelegate.Execute(pauseCall);
	}

	public void PlayEffect(){
		EventDelegate.Execute(effectCall);
	}
}
