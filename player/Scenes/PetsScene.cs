// The "Pets" scene (pet shop) as Unity's scene holds it: AnimalCrood with one model per pet of the pet table (named
// by its modelname, with the idle clips it plays), PetShop with its labels, buy/select buttons and fades, Left/Right,
// the popups, and the game's singletons when the shop is entered directly.
using UnityEngine;
using static SceneKit;

public static class PetsScene
{
	public static void Build()
	{
		PlayerValues values = LobbyScene.Globals();
		GameObject root = Obj("UI Root");
		LobbyScene.Popups(root);

		AnimalCrood row = Obj<AnimalCrood>("AnimalCrood");
		foreach (Pet pet in values.listPetValue)
		{
			Animation anim = Add<Animation>(Obj(pet.modelname, row.gameObject, false));
			foreach (string clip in new[] { "idle_01", "idle_02", "idle_03", "wash", "shaking", "digging" })
				anim.AddClip(clip, 1f);
		}
		Button(root, null, row, "Left");
		Button(root, null, row, "Right");

		PetShop shop = Obj<PetShop>("PetShop", root);
		shop.labelName = Label(root, "PetName", "");
		shop.labelExpl = Label(root, "PetExpl", "");
		shop.labelGold = new[] { Label(root, "Gold", ""), Label(root, "Gold", "") };
		shop.buyBTN = Button(root, null, shop, "OpenBuy").gameObject;
		shop.selectBTN = Button(root, null, shop, "ProcessSelect").gameObject;
		Button(root, null, shop, "GoHome");
		shop.fadeOut = Tween<TweenAlpha>(Art("FadeOut", root, false), 1f, shop, "Home").gameObject;
		shop.fadeOut.GetComponent<TweenAlpha>().from = 0f;
		shop.WhiteOut = Tween<TweenAlpha>(Art("WhiteOut", root, false), 0.5f);
		shop.WhiteOut.to = 0f;
		Add<BlindChecker>(shop.WhiteOut.gameObject);
	}
}
