/*
 * Shows a short-lived info panel for the main hero: name, two passive skill names from the config,
 * and coin and score bonus ratios. After backTime seconds it sets the Animator's "back" flag, and
 * after stayTime seconds it deactivates and destroys itself.
 */
using UnityEngine;


using System.Collections.Generic;
using UnityEngine.UI;

public class HeroShortInfo : MonoBehaviour
{
    private float counter = 0f;
    private float backCounter = 0f;
    public float stayTime = 4f;
    public float backTime = 3.4f;
    private Animator anim;
    public Text Name;
    public Text score;
    public Text coin;
    public Text Skill1;
    public Text Skill2;
    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        // The first two entries are used, so the list must hold at least two names or the indexing
        // throws.
        List<string> sList = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libHeroInfo.GetBeiDongSkillNameList(BattleData.GetInstance().hero.MainHeroInfo.m_id);
        Name.text = BattleData.GetInstance().hero.MainHeroInfo.m_name;
        Skill1.text = sList[0];
        Skill2.text = sList[1];

        // The cast truncates the ratio, so 12.9 becomes "12" and is shown as "12%".
        string c = ((int)BattleData.GetInstance().heroCoinRatio).ToString();
        string s = ((int)BattleData.GetInstance().heroScoreRatio).ToString();
        score.text = s + "%";
        coin.text = c + "%";
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        // Both counters advance in the same steps. With the defaults, "back" is set once at about
        // 3.4 s, and the panel is removed at about 4 s.
        if (counter < stayTime)
        {
            counter += Time.deltaTime;
            if (backCounter < backTime)
            {
                backCounter += Time.deltaTime;
                if (backCounter >= backTime)
                {
                    anim.SetBool("back", true);
                }
            }
            if (counter >= stayTime)
            {
                gameObject.SetActive(false);
                GameObject.Destroy(gameObject);
            }
        }
    }

    void LateUpdate()
    {
    }
}
