/*
 * Shows a rush button that fades out and hides itself after a set time, and starts a hero rush
 * when tapped. ShowRushButton resets the timer, so each showing gets the full time again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RushButton : MonoBehaviour 
{
	Image image;
	private int rushType = 0; // 加速类型
    public int RushType 
	{
		get { return rushType; }
		set { rushType = value; }
	}
	float counter;
    public float ExsitTime = 5.0f;
	public GameObject acelerate;

	// Use this for initialization
	void Start () 
	{
		image = GetComponent<Image> ();
		ShowRushButton (rushType);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	/// <summary>
	/// Counter grows by the fixed step. Alpha drops to 0.75 at 3 s, 0.5 at 4 s and 0 at 5 s, on
	/// fixed thresholds that do not follow ExsitTime; the button hides once counter reaches
	/// ExsitTime.
	/// </summary>
	void FixedUpdate() 
	{
		if (counter >= ExsitTime)
			gameObject.SetActive (false);
		else
			counter += Time.deltaTime;
		if (counter >= 3.0f && counter < 4.0f)
			image.color = new Color (image.color.r, image.color.g, image.color.b, 0.75f);
		else if (counter >= 4.0f && counter < 5.0f)
			image.color = new Color (image.color.r, image.color.g, image.color.b, 0.5f);
		else if (counter >= 5.0f)
			image.color = new Color (image.color.r, image.color.g, image.color.b, 0.0f);
	}
	void LateUpdate() 
	{
	}
    public void OnClick() 
    {
        // Ignored while NoOption is set; otherwise stores the tool, preferring 500005 when owned,
        // for GameOverCase to consume.
        if (! BattleData.GetInstance().NoOption)
        {
            if (BaseAllSceneSingleton<PlayerData>.GetInstance().m_toolIdList.Contains(500005))
            {
                BattleData.GetInstance().rushToolId = 500005;        // 完美飞弹
            }
            else
            {
                BattleData.GetInstance().rushToolId = 500004;        // 飞弹
            }
            gameObject.SetActive(false);
            BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("HeroRush", BattleData.GetInstance().RushString);
            BattleData.GetInstance().hero.GetHero().GetComponent<HeroAttchEff>().StartRushPause();
        }
	}

	// 展示按钮
	public void ShowRushButton(int num)
	{
		counter = 0;
		rushType = num;
		if (num == 0)
			acelerate.SetActive(true);
		else
			acelerate.SetActive(false);
	}
}
