/*
 * Orders characters by how often each has been used, so sorting a list of them puts the least-used
 * character first.
 */
using UnityEngine;
using System;


public class CharacterUsage: IComparable <CharacterUsage>
{
	public PlayerController.playerCharacters playerCharacter;
	
	
	public int CompareTo(CharacterUsage characterUsage)
	{
		// Both counts are read from PlayerData on every comparison rather than stored.
		int numCharacterUsed = PlayerData.GetNumCharacterUsed(this.playerCharacter);
		int numCharacterUsedComp = PlayerData.GetNumCharacterUsed(characterUsage.playerCharacter);
		
		if (numCharacterUsed > numCharacterUsedComp) 
		{
			return 1;
		} 
		else if (numCharacterUsed < numCharacterUsedComp) 
		{
			return -1;
		} 
		else 
		{
			return 0;
		}
	}
}
