/*
 * Drives the pet shop screen for the pet chosen by AnimalCrood.instance.NowID. Reflash fills the
 * name, description and gold labels and shows either the buy or the select button. OpenBuy asks
 * for confirmation and names ProcessBuy as its callback; ProcessBuy spends gold, marks the pet
 * owned and checks pet missions. Home selects the current pet if it is owned, saves and loads the
 * Lobby scene.
 */
using UnityEngine;

public class PetShop : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy, so each visit to the shop scene registers its own
    /// instance.
    /// </summary>
    public static PetShop instance;

    public GameObject fadeOut;
    public TweenAlpha WhiteOut;

    public UILabel labelName;
    public UILabel labelExpl;
    public GameObject selectBTN;
    public GameObject buyBTN;

    /// <summary>
    /// Reflash writes the same gold value to indices 0 and 1, so this array needs at least two
    /// labels.
    /// </summary>
    public UILabel[] labelGold;

    private void Start()
    {
        if (instance == null)
        {
            instance = this;
            IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp("petshop_screen");
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    private void Update()
    {
    }

    public void GoHome()
    {
        fadeOut.active = true;
    }

    /// <summary>
    /// ProcessSelect runs first, so the shown pet, if owned, is saved as the selected pet before
    /// the Lobby scene loads.
    /// </summary>
    public void Home()
    {
        ProcessSelect();

        InGameData.instance.SaveData();
        Application.LoadLevel("Lobby");
    }

    /// <summary>
    /// Everything is read through NowID, so it must be a valid index into both listPetValue and
    /// bPetLock. An unowned pet shows the buy button and gets its price appended to the
    /// description; an owned one shows the select button.
    /// </summary>
    public void Reflash()
    {
        labelName.text = PlayerValues.instance.listPetValue[AnimalCrood.instance.NowID].name;
        labelExpl.text = PlayerValues.instance.listPetValue[AnimalCrood.instance.NowID].expl;

        labelGold[0].text = InGameData.instance.data.Gold.ToString();
        labelGold[1].text = InGameData.instance.data.Gold.ToString();

        if (!InGameData.instance.data.bPetLock[AnimalCrood.instance.NowID])
        {
            buyBTN.active = true;
            selectBTN.active = false;

            labelExpl.text += "\nPrice : " + PlayerValues.instance.listPetValue[AnimalCrood.instance.NowID].cost.ToString();
        }
        else
        {
            buyBTN.active = false;
            selectBTN.active = true;
        }

        InGameData.instance.SaveData();
    }

    public void OpenBuy()
    {
        string content = PlayerValues.instance.listPetValue[AnimalCrood.instance.NowID].name + Language.Instance.GetString(293) + PlayerValues.instance.listPetValue[AnimalCrood.instance.NowID].cost.ToString() + Language.Instance.GetString(294);

        // Passes this component and the method name "ProcessBuy" to the popup; the name is a plain
        // string, so renaming the method does not update it.
        PopupManager.Instance.Open2Button(this, Language.Instance.GetString(231), content, Language.Instance.GetString(228), Language.Instance.GetString(227), "ProcessBuy", CloseType.Self);


    }

    public void ProcessBuy()
    {
        // The pet is flagged as owned before unlockPet, so the count includes it, and Reflash runs
        // afterwards, so the gold labels include any mission reward. With 1200 gold and a cost of
        // 1000, Gold drops to 200 before rewards.
        if (InGameData.instance.data.Gold >= PlayerValues.instance.listPetValue[AnimalCrood.instance.NowID].cost)
        {
            InGameData.instance.data.Gold -= PlayerValues.instance.listPetValue[AnimalCrood.instance.NowID].cost;
            SetWhiteOut();
            InGameData.instance.data.bPetLock[AnimalCrood.instance.NowID] = true;
            PopupManager.Instance.CloseAllPopup();
            PopupManager.Instance.Open1Button(Language.Instance.GetString(224), Language.Instance.GetString(236), Language.Instance.GetString(226));

            MissionChecker.instance.unlockPet();

            Reflash();

            InGameData.instance.SaveData();
        }
        else
        {
            PopupManager.Instance.CloseAllPopup();
            PopupManager.Instance.Open1Button(Language.Instance.GetString(232), Language.Instance.GetString(233), Language.Instance.GetString(226));
            Reflash();
        }
    }

    /// <summary>
    /// Does nothing for a pet that is not yet owned.
    /// </summary>
    public void ProcessSelect()
    {
        if (InGameData.instance.data.bPetLock[AnimalCrood.instance.NowID])
        {
            InGameData.instance.data.selectPet = AnimalCrood.instance.NowID;

            InGameData.instance.SaveData();

            PopupManager.Instance.Open1Button(Language.Instance.GetString(226), Language.Instance.GetString(295), Language.Instance.GetString(226));

            InGameData.instance.SaveData();
        }
    }

    public void SetWhiteOut()
    {
        WhiteOut.enabled = true;
        WhiteOut.ResetToBeginning();
        WhiteOut.Play();
        WhiteOut.gameObject.active = true;
    }
}
