/*
 * Holds the head image and text references for one invite row, which InviteBarContent clones.
 */
using UnityEngine;
using UnityEngine.UI;

public class InviteBar : MonoBehaviour {

    public Image m_headIcon;
    public Text m_tfLevel;
    public Text m_tfFight;
    public Text m_tfName;
    public Text m_tfPrice;

    public void InitView () {
	
	}
}
