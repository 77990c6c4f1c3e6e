/*
 * Pooled obstacle that carries an ExtraSpeed value read elsewhere and returns itself to SpeedPool
 * once it drops out of view. revive sets that value, optionally swaps the sprite, resizes the box
 * collider and reactivates the object.
 */
using UnityEngine;

public class Speed : MonoBehaviour {


    public float ExtraSpeed
    {
        get;
        set;
    }
    public bool IsDie
    {
        get;
        set;
    }

    Transform myTransform;
    public float extraSpeed = 0f;

    // Use this for initialization
    void Start()
    {
        myTransform = transform;
    }

    // Update is called once per frame
    void Update()
    {

    }

    void FixedUpdate()
    {
        if (!IsDie)
        {
            // Uses a larger margin of 8.5 units below the bottom edge of the screen, and runs in
            // FixedUpdate rather than Update.
            if (myTransform.position.y < Camera.main.transform.position.y 
                - ScreenAdjust.DesignHeight * 0.5f * ScreenAdjust.Pix2Unit - 8.5f)
            {
                die();
            }
        }
    }

    void LateUpdate()
    {

    }


    /// <summary>
    /// 碎掉
    /// </summary>
    public void die()
    {
        // Repeated calls are ignored, so the object is recycled only once per life.
        if (IsDie)
        {
            return;
        }

        IsDie = true;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;
        PoolRoot.GetInstance().SpeedPool.Recycle(this.gameObject);
    }


    public void revive(prefabInfo info)
    {
        IsDie = false;
        GetComponent<ItemLife>().IsDie = IsDie;
        GetComponent<ItemLife>().Targeted = false;
        this.ExtraSpeed = info.ExtraSpeed;
        // A null or empty Res keeps the current sprite. Otherwise the sprite is copied from the
        // child of MapRoot's obstacles that has that name.
        if (info.Res != string.Empty && info.Res != null)
        {
            var sr = gameObject.GetComponent<SpriteRenderer>();
            sr.sprite = MapRoot.Instance.obstacles.FindChild(info.Res).GetComponent<SpriteRenderer>().sprite;
        }
        GetComponent<BoxCollider2D>().offset = info.Offset;
        GetComponent<BoxCollider2D>().size = info.Size;
        this.gameObject.SetActive(true);
    }
}
