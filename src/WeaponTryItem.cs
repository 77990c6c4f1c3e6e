/*
 * Weapon-trial pickup that, on touching the player, plays a sound, destroys itself and broadcasts
 * CHANGE_WEAPON with false. It also destroys itself once it is 6 units below the bottom edge of
 * the screen.
 */
using UnityEngine;

public class WeaponTryItem : MonoBehaviour {

    Transform myTransform;

    private Hero hero;

    public bool IsDie
    {
        get;
        set;
    }

	// Use this for initialization
	void Start () {
        myTransform = transform;
        hero = BattleData.GetInstance().hero;
	}

    // Update is called once per frame
    void Update()
    {
        if (!IsDie)
        {
            if (myTransform.position.y < Camera.main.transform.position.y 
                - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 6f)
            {
                die();
            }
        }
    }

    private void die()
    {
        if (IsDie)
        {
            return;
        }
        IsDie = true;
        // Destroyed outright instead of being returned to a pool.
        Object.Destroy(this.gameObject);
    }


    public void revive(prefabInfo info)
    {
        // revive only marks the item alive and activates it; nothing from info is used.
        IsDie = false;
        this.gameObject.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D e)
    {
        if (IsDie)
        {
            return;
        }
        GameObject go = e.gameObject;
        if (go.tag.CompareTo(MyTags.Tag_Player) == 0)
        {
            SoundManager.GetInstance().PlayEffect(AudioDefine.get_Tool, 1, false);
            // die sets IsDie before the broadcast, so a second trigger in the same frame returns
            // early.
            die();
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("CHANGE_WEAPON", false);
        }
    }

}
