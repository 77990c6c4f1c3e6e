/*
 * Turns a tap or left click into a hero jump, but only when a hero can act. Input over UI is
 * ignored, as is input while BattleData's NoOption or StartNoOption is set or the game is paused.
 * Android reads the first touch, and other platforms read the mouse.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TouchManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
    /// <summary>
    /// Counts as over UI only when the pointer is over an EventSystem object and some object is
    /// currently selected.
    /// </summary>
    private bool IsPointerOverGameObject(int fingerId)
    {
        EventSystem eventSystem = EventSystem.current;
        //鼠标 如果这样这样判断，如果点击在碰撞物体上会无效
        return eventSystem.IsPointerOverGameObject(fingerId) && eventSystem.currentSelectedGameObject != null;
    }
	// Update is called once per frame
	void Update () {
        // This check comes first, so no input is read while no hero can act.
        if (!BattleData.GetInstance().hero.AnyHeroAble())
        {
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                // Only the first touch, in its Began phase, triggers a jump, so a held or moving
                // finger jumps once.
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    if (IsPointerOverGameObject(Input.GetTouch(0).fingerId))
                    {
                        return;
                    }
                    else
                    {
                        if (!BattleData.GetInstance().NoOption && !BattleData.GetInstance().StartNoOption && !GameState.GetInstance().IsPause())
                        {
                            BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().Jump();
                        }
                    }
                }
            }
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                // On non-Android platforms any UI under the mouse blocks the jump, with no
                // selected-object check.
                if (EventSystem.current.IsPointerOverGameObject())
                {
                    return;
                }
                else
                {
                    if (!BattleData.GetInstance().NoOption && !BattleData.GetInstance().StartNoOption && !GameState.GetInstance().IsPause())
                    {
                        // The jump goes to the HeroMove component on the current hero object.
                        BattleData.GetInstance().hero.GetHero().GetComponent<HeroMove>().Jump();
                    }
                }
            }
        }
	}
}
