/*
 * Drives the pet shop as a player would: clicks, key presses and waits go through LobbyPlay, and
 * scene text is read back through GamePlayer.Show. Every test starts from fresh saved data, and
 * some boot the scene a second time to check what was saved. Data reads the live game data on each
 * access, so it stays correct after a reboot.
 */
using System;
using UnityEngine;
using Xunit;

// Issue 9: the pet shop through the player: browse, buy, select, back to the lobby.
public class PetShopTests : IDisposable
{
	public PetShopTests() { LobbyPlay.NewData(); }

	public void Dispose() { LobbyPlay.End(); }

	static GameData Data { get { return InGameData.instance.data; } }

	[Fact]
	public void TheLobbysPetShopButtonOpensTheShopBrowsedByLeftAndRightWithinThePets()
	{
		GamePlayer.Boot("Lobby");
		LobbyPlay.Click("ClickPetShop");
		LobbyPlay.Wait(1f);
		Assert.Equal("Pets", Application.loadedLevelName);
		string s = GamePlayer.Show();
		Assert.Contains("label PetName: Cat", s);
		Assert.Contains(" ProcessSelect", s);
		// The 24 children are the pets the carousel steps through, indexed 0 to 23.
		Assert.Equal(24, AnimalCrood.instance.transform.childCount);
		Assert.True(AnimalCrood.instance.transform.GetChild(23).GetComponent<Animation>().isPlaying);

		// Left on the first pet does not wrap around, so the index stays 0.
		LobbyPlay.Click("Left");
		Assert.Equal(0, AnimalCrood.instance.NowID);
		// 24 presses from index 0 stop at the last index, 23, with no wrap to 0.
		for (int i = 0; i < 24; i++)
			LobbyPlay.Click("Right");
		Assert.Equal(23, AnimalCrood.instance.NowID);
		s = GamePlayer.Show();
		Assert.Contains("label PetName: " + PlayerValues.instance.listPetValue[23].name, s);
		Assert.Contains("Price : 30000", s);
		Assert.Contains(" OpenBuy", s);
		LobbyPlay.Wait(2f);
		// After two seconds the carousel has slid to the last pet's position, checked to one
		// decimal place.
		Assert.Equal(-46f, AnimalCrood.instance.transform.position.x, 1);
	}

	[Fact]
	public void APetIsBoughtOnlyForItsPriceAndStaysOwnedAfterARestart()
	{
		GamePlayer.Boot("Pets");
		// 999 is one gold short of the 1000 the first Right pet costs, so the purchase must be
		// refused.
		Data.Gold = 999;
		LobbyPlay.Click("Right", "OpenBuy");
		Assert.Contains("Puppy Buy! / You need 1000Golds", GamePlayer.Show());
		LobbyPlay.Click("Button2Ok");
		Assert.Contains("You need more gold", GamePlayer.Show());
		Assert.False(Data.bPetLock[1]);

		Data.Gold = 1500;
		// The refusal popup is closed, the buy popup reopened and the purchase confirmed. 1500 −
		// 1000 leaves the 500 checked below.
		LobbyPlay.Click("Button1Ok", "OpenBuy", "Button2Ok");
		Assert.True(Data.bPetLock[1]);
		Assert.Equal(500f, Data.Gold);
		string s = GamePlayer.Show();
		Assert.Contains("Purchase Complete", s);
		Assert.Contains(" ProcessSelect", s);

		// A reboot reloads from saved data, so ownership and gold must survive it.
		GamePlayer.Boot("Pets");
		Assert.True(Data.bPetLock[1]);
		Assert.Equal(500f, Data.Gold);
	}

	[Fact]
	public void AnOwnedPetIsSelectedAndShownFirstNextTime()
	{
		GamePlayer.Boot("Pets");
		// Ownership is set directly so the select button is offered without buying first.
		Data.bPetLock[2] = true;
		LobbyPlay.Click("Right", "Right", "ProcessSelect");
		Assert.Equal(2, Data.selectPet);
		Assert.Contains("Selected pet!", GamePlayer.Show());

		GamePlayer.Boot("Pets");
		// A short wait lets the carousel move to the saved selection before its index is read.
		LobbyPlay.Wait(0.1f);
		Assert.Equal(2, AnimalCrood.instance.NowID);
		Assert.Contains("label PetName: Happy", GamePlayer.Show());
	}

	[Fact]
	public void HomeAndTheBackKeyGoBackToTheLobby()
	{
		GamePlayer.Boot("Pets");
		LobbyPlay.Click("GoHome");
		LobbyPlay.Wait(1f);
		Assert.Equal("Lobby", Application.loadedLevelName);

		GamePlayer.Boot("Pets");
		// The back key asks first, and only the confirm button leaves for the lobby.
		LobbyPlay.Key();
		Assert.Contains("Do you want to go back to the lobby?", GamePlayer.Show());
		LobbyPlay.Click("Button2Ok");
		Assert.Equal("Lobby", Application.loadedLevelName);
	}
}
