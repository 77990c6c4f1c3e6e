/*
 * Shows one slot per remaining life: on each HERO_HURT message the first N slots are turned on and
 * the rest off, where N is the life count carried by the message.
 */
using UnityEngine;
using System.Collections.Generic;


public class LifeManager : MonoBehaviour
{
    public List<GameObject> lifeGroup = new List<GameObject>();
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

        // Zero or negative life turns every slot off.
        if(curHeroLife <= 0)
        {
            //全部死亡
            foreach (var life in lifeGroup)
            {
                life.SetActive(false);
            } 
        }
        //更新details
        else
        {
            // With 2 life and 3 slots, slots 0 and 1 show and slot 2 is hidden; a life above the
            // slot count shows them all.
            for (int i = 0, iMax = lifeGroup.Count; i < iMax; i++ )
            {
                if(i < curHeroLife)
                {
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
