/*
 * Popup that shows the score breakdown of the last battle from BattleData: Awake registers bg as
 * the target of the enter animation, Start writes each score into its Text, and a click on the
 * panel plays the exit animation on the same bg.
 */
using UnityEngine;
using UnityEngine.UI;


public class DetailPanel : PopPanelBase
{
    public Transform bg;
    public Text distanceScore;
    public Text fruitScore;
    public Text obstacleScore;
    public Text weaponScore;
    public Text heroScore;
    public Text totalScore;

    public override void Awake()
    {
        base.Awake();
        this.SetHasEnterAct(true, this.bg);
    }

    public override void Start()
    {
        base.Start();

        //计分板
        distanceScore.text = ((int)BattleData.GetInstance().distanceScore).ToString();
        // The first three scores are cast to int before display, which truncates, so 12.9 shows as
        // "12"; the other three come from BattleData getters.
        fruitScore.text = ((int)BattleData.GetInstance().fruitScore).ToString();
        obstacleScore.text = ((int)BattleData.GetInstance().obstacleScore).ToString();
        weaponScore.text = BattleData.GetInstance().GetWeaponScore().ToString();
        heroScore.text = BattleData.GetInstance().GetHeroScore().ToString();
        totalScore.text = BattleData.GetInstance().GetTotalScoreWithRatio().ToString();
    }

    private void OnDestroy()
    {

    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    public void OnClickPanel()
    {
        this.PlayOutAct(false,bg);
    }

}
