/*
 * A pickup that, once revived with a skill id, shows that skill's icon. When the player touches
 * it, it plays a sound, posts SHOW_TOOLBAR with the tool's name, destroys itself and triggers the
 * configured skill effect on the hero. IsDie is copied into the ItemLife component whenever it
 * changes, so both agree on liveness. Die and Hide return early once IsDie is set, so only the
 * first of them acts. Items that fall far enough below the camera are hidden without posting
 * anything.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tools : MonoBehaviour{
    public int SkillId { get; set; }

    public int AttachSkillId;

    public bool IsDie { get; set; }

    private Transform myTransform;

    private string toolName;

	void Start () {
        myTransform = transform;

        // Requires an ItemLife component on the same object.
        GetComponent<ItemLife>().IsDie = IsDie;
    }
	
	// Update is called once per frame
	void Update () {
        if (!IsDie) {
            // The limit is 1334 × 0.5 × 0.01 + 2.5 = 9.17 units below the camera's y.
            if (myTransform.position.y < Camera.main.transform.position.y - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 2.5f) {// refix here to change range
                Hide();
            }
        }
	}

    public void Die() {
        if (IsDie) {
            return;
        }

        IsDie = true;

        GetComponent<ItemLife>().IsDie = IsDie;

        ToolBarData data = new ToolBarData();
        data.name = toolName;
        data.x = 0;
        data.y = -1;

        BaseAllSceneSingleton<MSGCenter>.GetInstance().RunListener("SHOW_TOOLBAR", data);
        Destroy(gameObject);
    }

    public void Hide() {
        if (IsDie) {
            return;
        }

        IsDie = true;

        GetComponent<ItemLife>().IsDie = IsDie;

        Destroy(gameObject);
    }

    /// <summary>
    /// Resets the item for reuse. A SkillId of 0 leaves the icon unchanged and makes
    /// OnTriggerEnter2D ignore the player.
    /// </summary>
    public void revive(prefabInfo info) {
        IsDie = false;

        GetComponent<ItemLife>().IsDie = IsDie;

        SkillId = info.SkillId;

        if (SkillId != 0) {
            string resName = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(SkillId).m_icon;
            toolName = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(SkillId).m_name;

            if (resName != string.Empty && !string.IsNullOrEmpty(resName)) {
                // The prefab must exist and carry an Image, whose sprite becomes this object's
                // icon.
                GameObject res = Resources.Load("Prefab/skill/" + resName) as GameObject;

                SpriteRenderer icon = GetComponent<SpriteRenderer>();

                Sprite sprite = res.GetComponent<Image>().sprite;

                icon.sprite = sprite;
            }
        }

        // Reset on every revive, whether or not the icon changed.
        transform.localScale = new Vector3(0.65f, 0.65f, 0.65f);
        gameObject.SetActive(true);
    }

    void OnTriggerEnter2D(Collider2D e) {
        if (IsDie || SkillId == 0) {
            return;
        }

        GameObject go = e.gameObject;
        if (go.tag.CompareTo(MyTags.Tag_Player) == 0) {
            SoundManager.GetInstance().PlayEffect(AudioDefine.get_Tool, 1f, false);
            HeroMove hero = e.transform.GetComponent<HeroMove>();

            // Die calls Destroy, which Unity carries out at the end of the frame, so SkillId is
            // still readable for the lookups below.
            Die();

            // Only the first entry of the tool's skill list is triggered, on the hero's HeroMove
            // component.
            int effectID = BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libToolInfo.GetInfoByID(SkillId).m_skillIdList[0];
            hero.TrigSkill(BaseAllSceneSingleton<ConfigMgr>.GetInstance().m_configParse.libSKillEffectInfo.GetInfoByID(effectID));
        }
    }
}
