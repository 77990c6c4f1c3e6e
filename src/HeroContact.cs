/*
 * Handles the hero's 2D trigger contacts. Colliders tagged "trigger" set off the obstacle on their
 * parent, chosen by the parent's tag. "speed" zones raise or lower a count of zones the hero is
 * inside, and Update turns changes of that count between zero and nonzero into
 * BattleData.ExtraFlag plus a SPEED_STATE_CHANGE message, while nudging the camera by the zone
 * speed. Leaving the last counted zone, or a FORCE_INIT_SPEED message, resets that state and the
 * camera; "detec" colliders trigger an Invisible parent.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using Spine;

public class HeroContact : MonoBehaviour {

    private HeroLife lifeCtrl;
    private HeroMove move;
    private CameraCtrl mainCamera;

    //speed obs
    private bool isExatra;
    /// <summary>
    /// Number of speed zones currently counted; OnTriggerExit2D clamps it at 0.
    /// </summary>
    private int slowNum;
    /// <summary>
    /// Value of slowNum before its last change, which Update compares against to detect
    /// transitions.
    /// </summary>
    private int oldNum;
    /// <summary>
    /// Zones counted on entry; exits from zones not in this set are ignored, so zones skipped
    /// because of a defend, weak or rush state never lower the count.
    /// </summary>
    private HashSet<Collider2D> countedZones = new HashSet<Collider2D>();
    /// <summary>
    /// ExtraSpeed of the most recently counted zone; its sign sets ExtraFlag and its size drives
    /// the camera drift.
    /// </summary>
    private float extraSpeed;
    private float extraTime = 0.2f;
    private float extraCounter = 0.2f;
    /// <summary>
    /// Set on the frame a transition is reported and cleared on the next frame, during which no
    /// transition check runs.
    /// </summary>
    private bool extraChange;

	private void Start () {
        lifeCtrl = GetComponent<HeroLife>();
        move = GetComponent<HeroMove>();
        mainCamera = Camera.main.GetComponent<CameraCtrl>();
	}

    private void Awake()
    {
        // Registered in Awake and removed in OnDestroy, so the listener lasts exactly as long as
        // the component.
        MSGCenter.GetInstance().Register("FORCE_INIT_SPEED", ForceInitSpeedExtra);
    }

    private void OnDestroy()
    {
        MSGCenter.GetInstance().Remove("FORCE_INIT_SPEED", ForceInitSpeedExtra);
    }

	public void ForceInitSpeedExtra(object data){
		// data is a string such as "defend: ice|sand"; the text after the first ':' is split on
		// '|', where "ice" (trimmed, any case) sets IsSpeedDefend and any other entry sets
		// IsSlowDefend, so this example sets both; a string with no ':' throws
		// IndexOutOfRangeException.
		string s = (string)data;
 		string str = s.Split(new char[]{':'})[1].Trim();
		string[] strs = str.Split(new char[]{'|'});
		foreach(string st in strs){
			if(st.Trim().ToLower() == "ice"){
				BattleData.GetInstance().IsSpeedDefend = true;
			}else{
				BattleData.GetInstance().IsSlowDefend = true;
			}
		}
		// Flags are only ever set here, never cleared; Reset does nothing unless a zone effect is
		// active.
		Reset();
	}

	private void Update () {
        if (lifeCtrl.IsDie) return;
        if (slowNum > 0) isExatra = true;

        if (!extraChange)
        {
            // Counts never go negative, so these two tests catch a change from nonzero to zero and
            // from zero to nonzero; for example, 0 to 1 is reported but 1 to 2 is not.
            if (oldNum >= 0 && slowNum <= 0 && oldNum != slowNum)
            {
                extraChange = true;
            }
            else if(oldNum <= 0 && slowNum >= 0 && oldNum != slowNum)
            {
                extraChange = true;
            }
            //发消息
            if (extraChange)
            {
                // ExtraFlag is 0 after leaving all zones, and otherwise 1 or -1 by the sign of
                // extraSpeed.
                if (slowNum == 0)
                {
                    BattleData.GetInstance().ExtraFlag = 0;
                }
                else
                {
                    if (extraSpeed > 0)
                    {
                        BattleData.GetInstance().ExtraFlag = 1;
                    }
                    else
                    {
                        BattleData.GetInstance().ExtraFlag = -1;
                    }
                }
                MSGCenter.GetInstance().RunListener("SPEED_STATE_CHANGE", null);
                oldNum = slowNum;
            }
        }
        else
        {
            extraChange = false;
        }

        if (isExatra)
        {
            // The camera length moves opposite to the zone speed: extraSpeed 2 at 0.02 s per frame
            // subtracts 2 × 0.02 × 0.5 × 0.01 = 0.0002 each frame.
            mainCamera.GetComponent<CameraCtrl>().AddOverLenght( - extraSpeed * Time.deltaTime * 0.5f * 0.01f);
        }
	}

    public void Reset()
    {
        // Acts only while a zone effect is active: it releases the camera's Y lock, clears the
        // count, the counted zones and the flag, and notifies listeners before CameraReset.
        if (isExatra)
        {
            mainCamera.GetComponent<CameraCtrl>().brokeMoveY = false;
            isExatra = false;
            oldNum = 0;
            slowNum = 0;
            countedZones.Clear();
            extraTime = 0.2f;
            extraCounter = 0;
            BattleData.GetInstance().ExtraFlag = 0;
            MSGCenter.GetInstance().RunListener("SPEED_STATE_CHANGE", null);
            mainCamera.GetComponent<CameraCtrl>().CameraReset(2.5f);
            
        }
       
    }

	/// <summary>
	/// Same as Reset but leaves the camera where it is.
	/// </summary>
	public void ResetWithoutCamera(){
		if (isExatra)
		{
			mainCamera.GetComponent<CameraCtrl>().brokeMoveY = false;
			isExatra = false;
			oldNum = 0;
			slowNum = 0;
			countedZones.Clear();
			extraTime = 0.2f;
			extraCounter = 0;
			BattleData.GetInstance().ExtraFlag = 0;
			MSGCenter.GetInstance().RunListener("SPEED_STATE_CHANGE", null);
		}
	}

    private void OnTriggerExit2D(Collider2D e)
    {
        if (e.gameObject.tag.CompareTo("speed") == 0)
        {
            Speed sp = e.transform.GetComponent<Speed>();
            // Both signs unwind the same way; a zone with ExtraSpeed 0 is ignored on both entry
            // and exit.
            if (sp.ExtraSpeed < 0)
            {
                if (!countedZones.Remove(e)) return;
                oldNum = slowNum;
                slowNum--;
                slowNum = slowNum <= 0 ? 0 : slowNum;
                // Leaving the last counted zone turns off both hero speed effects and resets
                // camera and flags.
                if (slowNum <= 0)
                {
                    BattleData.GetInstance().hero.speedUp.enabled = false;
                    BattleData.GetInstance().hero.slowDown.enabled = false;
                    Reset();
                }
            }
            else if (sp.ExtraSpeed > 0)
            {
                if (!countedZones.Remove(e)) return;
                oldNum = slowNum;
                slowNum--;
                slowNum = slowNum <= 0 ? 0 : slowNum;
                if (slowNum <= 0)
                {
                    BattleData.GetInstance().hero.speedUp.enabled = false;
                    BattleData.GetInstance().hero.slowDown.enabled = false;
                    Reset();
                }

            }
           
        }
    }

    private void OnTriggerEnter2D(Collider2D e)
    {
        // A dead hero ignores every entry, though exits are still handled.
        if (lifeCtrl.IsDie) return;
        if (e.gameObject.tag.CompareTo("trigger") == 0)
        {
            // The obstacle to trigger is chosen by the parent's tag; any other parent tag does
            // nothing.
            if (e.transform.parent.gameObject.tag.CompareTo("pop") == 0)
            {
                e.transform.parent.gameObject.GetComponent<PopObstacle>().BeTrig();
            }
            else if (e.transform.parent.gameObject.tag.CompareTo("line") == 0)
            {
                e.transform.parent.gameObject.GetComponent<LineMoveObstacle>().BeTrig();
            }
            else if (e.transform.parent.gameObject.tag.CompareTo("curve") == 0)
            {
                e.transform.parent.gameObject.GetComponent<CurveObstacle>().BeTrig();
            }
            else if (e.transform.parent.gameObject.tag.CompareTo("miling") == 0)
            {
                e.transform.parent.gameObject.GetComponent<WindMiling>().BeTrig();
            }
            else if (e.transform.parent.gameObject.tag.CompareTo("lock") == 0)
            {
                e.transform.parent.gameObject.GetComponent<LockObstacle>().BeTrig();
            }
            else if (e.transform.parent.gameObject.tag.CompareTo("bat") == 0)
            {
                e.transform.parent.gameObject.GetComponent<Bat>().BeTrig();
            }
            else if (e.transform.parent.gameObject.tag.CompareTo("meteorites") == 0)
            {
                e.transform.parent.gameObject.GetComponent<Meteorites>().BeTrig();
            }
        }
        else if (e.gameObject.tag.CompareTo("speed") == 0)
        {
            Speed sp = e.transform.GetComponent<Speed>();
            if (sp.ExtraSpeed > 0)
            {
                // No entry is counted when the matching defend flag is set or the hero is weak or
                // rushing, which also keeps the zone out of countedZones.
                if ((BattleData.GetInstance().IsSpeedDefend || move.IsWeak || move.IsRush)) return;
                isExatra = true;
                extraCounter = 0;
                extraSpeed = sp.ExtraSpeed;
                oldNum = slowNum;
                // Each counted zone adds one and overwrites extraSpeed, so the last zone entered
                // sets the direction.
                slowNum++;
                countedZones.Add(e);
                BattleData.GetInstance().hero.speedUp.enabled = true;
                BattleData.GetInstance().hero.slowDown.enabled = false;
                // brokeMoveY stays set until Reset or ResetWithoutCamera clears it.
                mainCamera.GetComponent<CameraCtrl>().brokeMoveY = true;

            }
            else if (sp.ExtraSpeed < 0)
            {
                if ((BattleData.GetInstance().IsSlowDefend || move.IsWeak || move.IsRush)) return;
                isExatra = true;
                extraCounter = 0;
                extraSpeed = sp.ExtraSpeed;
                oldNum = slowNum;
                slowNum++;
                countedZones.Add(e);
                BattleData.GetInstance().hero.speedUp.enabled = false;
                BattleData.GetInstance().hero.slowDown.enabled = true;
                mainCamera.GetComponent<CameraCtrl>().brokeMoveY = true;
            }

        }
        else if (e.gameObject.tag.CompareTo("detec") == 0)
        {
            // The parent of a "detec" collider must carry an Invisible component.
            e.transform.parent.GetComponent<Invisible>().BeTrig();
        }
        else if (e.gameObject.tag.CompareTo("end") == 0 && PlayerData.GetInstance().m_curBattleModel == CombatModel.NORMAL)
        {
            MSGCenter.GetInstance().RunListener("OVER_PAUSE_CAMERA", null);
        }
    }
}
