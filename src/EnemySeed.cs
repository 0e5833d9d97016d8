/// <summary>
/// Carries float stats that enemies copy into Hp, Speed, Power and Exp.
/// </summary>
public class EnemySeed
{
	public float Hp_Rate;
	public float Speed_Rate;
	public float Power_Rate;
	public float Exp_Rate;
	public EnemySeed()
	{
	}
}
