/*
 * Item kinds the hero can be under. PlayerControl.itemState holds one; monsters skip their hit on
 * the hero while it is Unbeatable (set by the big-mode skill).
 */
public class Item
{
	public enum TYPE
	{
		None, Unbeatable
	}
}
