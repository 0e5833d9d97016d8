using System;
using System.IO;
using UnityEngine;
using Xunit;
public class ScratchH3
{
	[Fact]
	public void Dump()
	{
		Settings.DataDir = Path.Combine(Path.GetTempPath(), "hero-" + Guid.NewGuid().ToString("N"));
		string o = "";
		GamePlayer.Boot("NewGame");
		o += GamePlayer.Exec("wait 0.1");
		PlayerControl hero = PlayerControl.instance;
		o += "gold " + InGameData.instance.data.Gold + "\n";
		o += GamePlayer.Exec("pause") + "ts=" + Time.timeScale + "\n" + GamePlayer.Show();
		o += GamePlayer.Exec("click CloseAllPopup") + "ts=" + Time.timeScale + "\n";
		o += GamePlayer.Exec("wait 0.5") + "ts=" + Time.timeScale + "\n";
		hero.AddExp(hero.NextExp);
		o += GamePlayer.Show();
		throw new Exception(o);
	}
}
