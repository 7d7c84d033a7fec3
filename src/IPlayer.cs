/*
 * Contract for a player moved by UserInput that announces death through onPlayerIsDead.
 */
using UnityEngine;

public interface IPlayer
{
	event PlayerIsDead onPlayerIsDead;
	
	void Move (UserInput input);

    void TriggerPlayerIsDeadEvent();
}
