/*
 * A coin pickup that removes itself with a dead-coin effect after 20 seconds. While the pet's
 * autoGold flag is 1, coins within MagnetLength of the pet on the ground plane slide toward it at
 * 1.5 times the player's speed. Within 0.3 units a coin is collected for one gold, or two with
 * boosterGold, and plays a sound and refreshes the coin display. The hero running into it collects it too.
 */
using UnityEngine;
using System.Collections;

public class Coin : MonoBehaviour {
	
	public BoxCollider boxCollider;

	// Use this for initialization
	void Start () {
        StartCoroutine(autoDestory());
    }

    IEnumerator autoDestory()
    {
        yield return new WaitForSeconds(20.0f);
        EffectManager.instance.MakeCoinDead(transform.position);
        EmptyBox.instance.AddObject(gameObject);
    }

	// Update is called once per frame
	void Update () {

        // This also keeps the division by timeScale below from running near zero.
        if (Time.timeScale < 0.1f)
        {
            return;
        }
        Vector3 angle = transform.localEulerAngles;
        angle.y += 180.0f * (Time.deltaTime / Time.timeScale);
        transform.localEulerAngles = angle;

        if (PetManager.instance.petValue.autoGold == 1)
        {
            Vector3 length = (transform.position - PetManager.instance.transform.position);
            length.y = 0.0f;
            if (length.magnitude < PlayerValues.instance.MagnetLength)
            {
                // Once the pull starts, nothing here turns the collider back on.
                boxCollider.enabled = false;
                Vector3 tmp = length.normalized * Time.deltaTime * PlayerControl.instance.speed * 1.5f;

                transform.position -= tmp;
            }

            if (length.magnitude < 0.3f)
            {
                Collect();
            }
        }
    }

    // The pet's pull or the hero running into the coin (PlayerControl.OnCollisionEnter) collects it.
    public void Collect()
    {
        SoundControl.instance.MakeEffectItemGet(transform.position);
        InGameData.instance.earnGold++;
        if (PetManager.instance.petValue.boosterGold == 1)
        {
            InGameData.instance.earnGold++;
        }
        EmptyBox.instance.AddObject(gameObject);

        INUIEvent.instance.RenewCoinValue();
    }
}
