// Stands in for NGUI's controls (UIWidgetContainer, UIGrid, UIToggle, UIProgressBar, UIButtonColor, UIButton).
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	/// <summary>Lays the active children out in one row (or column), one cell apart, in child order.</summary>
	public void Reposition()
	{
		int slot = 0;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.active) continue;
			child.localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(slot * cellWidth, 0f, child.localPosition.z)
				: new Vector3(0f, -slot * cellHeight, child.localPosition.z);
			slot++;
		}
	}
}

public class UIToggle : UIWidgetContainer
{
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] bool state;

	/// <summary>Checked or not; once started, a change runs onChange.</summary>
	public bool value
	{
		get { return state; }
		set { if (state == value) return; state = value; if (started) EventDelegate.Execute(onChange, gameObject); }
	}

	// NGUI's toggle reports its state when it starts.
	void Start()
	{
		EventDelegate.Execute(onChange, gameObject);
	}
}

public class UIProgressBar : UIWidgetContainer
{
	public float value;
}

public class UIButtonColor : UIWidgetContainer
{
	public enum State { Normal, Hover, Pressed, Disabled }

	public State state = State.Normal;

	public void SetState(State state, bool instant) { this.state = state; }
}

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	/// <summary>What a tap on the button does: runs onClick, handing this button's object to methods that take one.</summary>
	public void Click() { EventDelegate.Execute(onClick, gameObject); }
}
