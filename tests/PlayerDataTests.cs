/*
 * Checks three pieces on their own: that PlayerData values go to the prefs file encrypted and read
 * back from it, that the character usage list is ordered by use, and that the static model pool
 * hands out and takes back its items.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class PlayerDataTests
{
	[Fact]
	public void SavedValueIsEncryptedAndReadsBackFromTheFile()
	{
		Game.Start();
		// The setter writes through to the file at once, since the file is read on the next line
		// without any save call.
		PlayerData.highestScore = 424242;

		string saved = File.ReadAllText(Game.prefsFile);
		Assert.Contains("highestScore=", saved);
		Assert.DoesNotContain("424242", saved);

		// Reloading from the file shows the value comes back from disk, not from a cached copy.
		PlayerPrefs.Load();
		Assert.Equal(424242, PlayerData.highestScore);
	}

	[Fact]
	public void UseageCharListIsOrderedByUse()
	{
		Game.Start();
		// numCharacterUsed is set for whichever character is current, so each pair records a count
		// for one character.
		PlayerData.currentCharacter = PlayerController.playerCharacters.lizard;
		PlayerData.numCharacterUsed = 9;
		PlayerData.currentCharacter = PlayerController.playerCharacters.panda;
		PlayerData.numCharacterUsed = 4;
		PlayerData.currentCharacter = PlayerController.playerCharacters.penguin;
		PlayerData.numCharacterUsed = 6;

		List<CharacterUsage> list = PlayerData.GetUseageCharList();

		// Ascending by count: panda 4, penguin 6, lizard 9.
		Assert.Equal(new[] { PlayerController.playerCharacters.panda, PlayerController.playerCharacters.penguin, PlayerController.playerCharacters.lizard },
			list.ConvertAll(u => u.playerCharacter).ToArray());
	}

	[Fact]
	public void PoolHandsOutFreeItemsUntilExhaustedAndReleaseFreesThem()
	{
		// No game start is needed; the pool is built on its own in an emptied engine.
		Engine.Unload();
		StaticModel_Pool pool = new StaticModel_Pool();
		pool.initialise(2, GameObject.CreatePrefab("Tile"));

		IPoolItem first = pool.fetch(), second = pool.fetch();
		Assert.NotNull(first);
		Assert.NotSame(first, second);
		// A pool of two returns null on the third fetch instead of growing.
		Assert.Null(pool.fetch());
		Assert.Equal(0, pool.itemsFree);

		pool.release(first);
		Assert.Same(first, pool.fetch());

		pool.releaseAll();
		Assert.Equal(2, pool.itemsFree);
		// A released item is parked at a height of 1000, away from the road.
		Assert.Equal(1000f, second.prefabInstance.transform.position.y);
	}
}
