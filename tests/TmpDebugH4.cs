using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class TmpDebugH4
{
	readonly ITestOutputHelper o;
	public TmpDebugH4(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Dbg()
	{
		Settings.DataDir = "/tmp/h4/d3"; System.IO.Directory.CreateDirectory("/tmp/h4/d3");
		GamePlayer.Boot("Lobby");
		o.WriteLine(GamePlayer.Exec("click OpenRankSelecter"));
		o.WriteLine(GamePlayer.Exec("wait 1"));
		GameObject go = Engine.FindNewestActive("OpenRank1");
		o.WriteLine("go " + go + " parent " + go.transform.parent.name);
		UIButton b = go.GetComponent<UIButton>();
		o.WriteLine("delegates " + b.onClick.Count);
		o.WriteLine("click: " + GamePlayer.Exec("click OpenRank1"));
		o.WriteLine("waiting " + PopupObjects.Instance.waiting.active);
		o.WriteLine(GamePlayer.Exec("wait 0.5"));
	}
}
