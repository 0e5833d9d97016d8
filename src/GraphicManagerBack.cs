using UnityEngine;

// The back layer's manager: the front one's work for the animations drawn behind.
public class GraphicManagerBack : GraphicManagerFront
{
	public static new GraphicManagerBack instance;

	public DataType.FRAMESKIP m_lastState = DataType.FRAMESKIP.PLAY;

	protected override void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	public override void OnDestroy()
	{
		instance = null;
	}

	protected override bool DrawFront
	{
		get { return false; }
	}
}
