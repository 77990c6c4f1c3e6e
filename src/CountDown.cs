using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 继续游戏倒计时：暂停或复活后显示 3、2、1，然后继续游戏。
/// The counter layer of the battle UI. Showing it (with Count set to 0) starts the count; it runs on
/// unscaled time because the game may still be paused. At the end it hides itself and sends
/// ResumeGame, which lifts the pause and revives a dead hero (BattleManager.ResumGame).
/// BattleData.IsInCoundown is true while it runs.
/// </summary>
public class CountDown : MonoBehaviour
{
    public Text txt;
    /// <summary>
    /// Seconds counted down.
    /// </summary>
    public int CountTime = 3;

    private int count;
    private float counter;

    /// <summary>
    /// Whole seconds already counted; setting it restarts the current second.
    /// </summary>
    public int Count
    {
        get { return count; }
        set
        {
            count = value;
            counter = 0f;
            txt.text = (CountTime - count).ToString();
        }
    }

    void OnEnable()
    {
        BattleData.GetInstance().IsInCoundown = true;
    }

    void Update()
    {
        counter += Time.unscaledDeltaTime;
        if (counter < 1f)
        {
            return;
        }
        counter -= 1f;
        count++;
        if (count >= CountTime)
        {
            BattleData.GetInstance().IsInCoundown = false;
            gameObject.SetActive(false);
            MSGCenter.GetInstance().RunListener("ResumeGame", null);
            return;
        }
        txt.text = (CountTime - count).ToString();
    }
}
