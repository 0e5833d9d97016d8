/*
 * One row of the pet table (PlayerValues.listPetValue): the shown name and text, the model object's
 * name, the price, and the helps the pet gives in a stage (1 = on): autoGold pulls coins in and
 * picks them up, boosterGold makes each coin worth two, autoHeal heals the hero when HP is low.
 */
public class Pet
{
	public string name;
	public string modelname;
	public string expl;

	public float cost;

	public int autoGold;
	public int boosterGold;
	public int autoHeal;
}
