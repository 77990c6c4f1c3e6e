/*
 * Listens on the MSGCenter for two messages. One carries an element value: it briefly applies a
 * 0.2 time scale and spawns that element's effect prefabs. The other carries a bool that shows or
 * hides the element word object. Handlers are registered in Awake and removed with the same
 * delegates in OnDestroy. ShowElement stores the element in a field that ShowElementEff reads
 * later from a tween callback.
 */
using UnityEngine;
using DG.Tweening;

public class Battle : BaseSingleSceneSingleton<Battle> {
    public Transform elementParent;
    public GameObject elementword;

    private Attr element;

	// Use this for initialization
    public override void Start() {
        base.Start();

        // Records this object as the current scene root in SceneMgr.
        BaseAllSceneSingleton<SceneMgr>.GetInstance().m_goCurScene = this.gameObject;
	}
	
	// Update is called once per frame
	public override void Update () {
        base.Update();
	}

    public override void Awake() {
        base.Awake();

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHOW_ELEMENT_EFF", ShowElement);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("SHOW_ELEMENT_WORD", ShowElementWord);
    }

    void OnDestroy() {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHOW_ELEMENT_EFF", ShowElement);

        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("SHOW_ELEMENT_WORD", ShowElementWord);
    }

    public void ShowElement(object data) {
        // The payload is unboxed as an int before the enum cast, so a sender must box a value that
        // unboxes as int.
        element = (Attr)((int)data);

        // The time scale stays applied until the last callback runs, so each call pairs one
        // ApplyTimeScale with one RemoveTimeScale.
        GameState.GetInstance().ApplyTimeScale(0.2f);
        
        Sequence seq = DOTween.Sequence();
        seq.AppendInterval(0.1f)
            .AppendCallback(()=>{
                ShowElementEff();
            })
            .AppendInterval(0.3f)
            .AppendCallback(()=>{
                GameState.GetInstance().RemoveTimeScale();
            });

        // Auto-kill releases the sequence once both callbacks have run.
        seq.SetAutoKill(true).Play();
    }

    public void ShowElementWord(object data) {
        bool show = (bool)data;
        elementword.SetActive(show);
    }

    private void ShowElementEff(){
        GameObject e = null;

        Object pb1 = null;
        Object pb2 = null;

        GameObject e2 = null;

        // Each case loads two named prefabs. The first goes under elementParent at local y 306,
        // and the second is left at the scene root. Any other Attr value spawns nothing, and no
        // reference is kept after the method returns.
        switch (element){
            case Attr.FIRE:
                pb1 = Resources.Load("Prefab/battle/fire");
                e = Instantiate(pb1) as GameObject;
                // Reparenting keeps the world position, so the local position is set on the next
                // line.
                e.transform.parent = elementParent;
                e.transform.localPosition = new Vector3(0,306,0);

                pb2 = Resources.Load("Prefab/battle/eff_fire");
                e2 = Instantiate(pb2) as GameObject;
                break;

            case Attr.RAY:
                pb1 = Resources.Load("Prefab/battle/light");
                e = Instantiate(pb1) as GameObject;
                e.transform.parent = elementParent;
                e.transform.localPosition = new Vector3(0,306,0);

                pb2 = Resources.Load("Prefab/battle/eff_lightning");
                e2 = Instantiate(pb2) as GameObject;
                break;

            case Attr.WATER:
                pb1 = Resources.Load("Prefab/battle/water");
                e = Instantiate(pb1) as GameObject;
                e.transform.parent = elementParent;
                e.transform.localPosition = new Vector3(0,306,0);

                pb2 = Resources.Load("Prefab/battle/eff_ice");
                e2 = Instantiate(pb2) as GameObject;
                break;

            case Attr.WIND:
                pb1 = Resources.Load("Prefab/battle/wind");
                e = Instantiate(pb1) as GameObject;
                e.transform.parent = elementParent;
                e.transform.localPosition = new Vector3(0,306,0);

                pb2 = Resources.Load("Prefab/battle/eff_wind");
                e2 = Instantiate(pb2) as GameObject;
                break;
        }
    }
}
