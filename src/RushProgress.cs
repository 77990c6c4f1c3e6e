/*
 * Keeps a tail marker at the end of a fill bar, and picks the normal or die look once at Start
 * from the hero's readyDie flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RushProgress : MonoBehaviour 
{
	public RectTransform tail;
    public Image fill;
    public GameObject normal;
    public GameObject die;
    void Awake()
    {
        
	}
	// Use this for initialization
	void Start () 
    {
        if(BattleData.GetInstance().hero.GetHero().GetComponent<HeroLife>().readyDie)
        {
            die.SetActive(true);
            normal.SetActive(false);
        }
        else
        {
            die.SetActive(false);
            normal.SetActive(true);
        }
    }

    void OnDestroy()
    {

    }
    void OnEnable()
    {

    }

    void OnDisable()
    {
    }
    // Update is called once per frame
    void Update()
    {
        // Tail x runs linearly from 182 at full fill to -140 when empty: fillAmount 0.5 gives 182
        // - 322 * 0.5 = 21.
        tail.anchoredPosition = new Vector2(182 - (178 + 144) * (1 - fill.fillAmount), tail.anchoredPosition.y);
    }
}
