/*
 * Pairs a sound name with an AudioSource, which is null when omitted.
 */
using UnityEngine;

public class SpecialSounds{
	public string name;
	public AudioSource audioSource;
	public SpecialSounds(string _name,AudioSource _audioSource = null){
		name = _name;
		audioSource = _audioSource;
	}
}
