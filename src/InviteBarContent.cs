/*
 * Fills a scroll list with ten invite rows cloned from a template row. Awake hides the template,
 * and Start clones it, registers each clone with the size fitter and activates it.
 */
using UnityEngine;

public class InviteBarContent : MonoBehaviour {

    public InviteBar m_itemBar;
    public ScrollRectSizeFit m_sizeFit;

    void Awake()
    {
        // The template stays inactive so that only the clones show. Clones copy its inactive state
        // and are switched on in the loop.
        m_itemBar.gameObject.SetActive(false);
    }

    void Start()
    {
        InitView();
    }

    void InitView()
    {
        int num = 10;
        for (int i = 0; i < num; i++)
        {
            GameObject go = GameObject.Instantiate(m_itemBar.gameObject);
            InviteBar itemBar = go.GetComponent<InviteBar>();
            // Each clone is added to the size fitter before it is activated and initialised.
            m_sizeFit.AddItem(go);
            go.SetActive(true);
            itemBar.InitView();
        }
    }
}
