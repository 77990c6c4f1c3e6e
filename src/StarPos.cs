/*
 * Shows a row of up to five filled and five empty star images. SetStar turns on the first num
 * filled stars, and SetNoStar turns on the first maxNum empty ones. When centering, SetNoStar
 * shifts the row right by the gap for each unused slot, measured from the position saved in Awake.
 * Both lists need at least five entries.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class StarPos : MonoBehaviour
{
    public List<Image> m_starList;
    public List<Image> m_noStarList;

    private Vector3 _oldCTStarPos;
    private GameObject _goCtStar;

    void Awake()
    {
        // The starting position is saved so repeated centering starts from the same base instead
        // of drifting.
        _oldCTStarPos = transform.localPosition;
    }

    public void SetStar(int num)
    {
        for (int i = 0; i < 5; i++)
        {
            // A num of zero or less hides every filled star, and five or more shows all five.
            if (i < num)
                m_starList[i].gameObject.SetActive(true);
            else
                m_starList[i].gameObject.SetActive(false);
        }
    }

    public void SetNoStar(int maxNum, float gap = 16, bool PosToCenter = true, bool useComponent = false)
    {
        for (int i = 0; i < 5; i++)
        {
            if (i >= maxNum)
            {
                m_noStarList[i].gameObject.SetActive(false);
            }
            else
            {
                m_noStarList[i].gameObject.SetActive(true);
            }
        }

        if (!useComponent && PosToCenter)
        {
            transform.localPosition = _oldCTStarPos;
            // The row shifts right by (5 - maxNum) × gap: for 3 stars with a gap of 16 that is 32.
            // The two-argument vector sets z to 0.
            transform.localPosition = new Vector3(transform.localPosition.x + (5 - maxNum) * gap, transform.localPosition.y);
        }
    }
}
