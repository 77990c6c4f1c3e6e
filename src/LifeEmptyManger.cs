/*
 * Shows one slot per life lost on each HERO_HURT message, reading the hero's maximum hp once, the
 * first time a message arrives while BattleData's InitMaxHeart flag is false.
 */
using UnityEngine;
using System.Collections.Generic;


public class LifeEmptyManger : MonoBehaviour
{
    public List<GameObject> lifeGroup = new List<GameObject>();

    private int maxHeart = 3;
	// Use this for initialization
    private void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("HERO_HURT", HeroHurt);
    }

	// Use this for initialization
	void Start () 
    {
	}

    private void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("HERO_HURT", HeroHurt);
    }
    private void OnEnable()
    {

    }

    private void OnDisable()
    {
    }

    public void HeroHurt(object data)
    {
        int curHeroLife = (int)data;
		// The flag in BattleData makes this read happen only once; until then maxHeart is 3.
		if(BattleData.GetInstance().InitMaxHeart == false)
        {
			BattleData.GetInstance().InitMaxHeart = true;
			maxHeart = BattleData.GetInstance().hero.MainHeroInfo.m_hp;
        }

        // Slots below the current life are hidden and those from the current life up to maxHeart
        // are shown: with 5 max hp, 3 life and 6 slots, slots 3 and 4 show while 0 to 2 and 5 are
        // hidden.
        for (int i = 0, iMax = lifeGroup.Count; i < iMax; i++ )
        {
			if(i < curHeroLife)
            {
                //隐藏
                lifeGroup[i].SetActive(false);
            }
            else 
            {
                if(i < maxHeart)
                {
                    //展示
                    lifeGroup[i].SetActive(true);
                }
                else
                {
                    lifeGroup[i].SetActive(false);
                }

            }
        }
    }
}
