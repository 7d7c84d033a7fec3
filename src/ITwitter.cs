/*
 * Contract for posting a message with a link and following a user by name.
 */
using UnityEngine;

public interface ITwitter 
{
	void PostMessage(string description, string link);
	void FollowUser(string userName);
}
