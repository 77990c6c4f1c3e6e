/*
 * Shows progress toward fever as distance text and a fill bar. Each frame outside fever it copies
 * FeverCounter and TotalMeter from BattleData into both; a LOCK_FEVER message instead drains the
 * bar from full to empty over 0.6 s and blocks the per-frame refresh for the same 0.6 s so the
 * drain is not overwritten.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FeverProgress : MonoBehaviour
{
    public Image fillBar;
    public Text ProgressNum;

    private bool isLock = false;
    private float lockCounter = 0.0f;

    private void Awake()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Register("LOCK_FEVER", SetFeverCounter);
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
        BaseAllSceneSingleton<MSGCenter>.GetInstance().Remove("LOCK_FEVER", SetFeverCounter);
    }

    private void OnEnable()
    {
    }

    private void OnDisable()
    {
    }

    private void Update()
    {
        if(isLock)
        {
            lockCounter += Time.deltaTime;
            // The frame that ends the lock still returns, so the refresh resumes on the next
            // frame.
            if(lockCounter >= 0.6f)
            {
                isLock = false;
            }
            return;
        }

        if(!BattleData.GetInstance().IsInFever && !isLock)
        {
            int feverCounter = (int)BattleData.GetInstance().FeverCounter;
            // Only the text is clamped: 130 of 120 m shows "120/120m", while the fill gets
            // 130/120, which Image.fillAmount limits to 1.
            if (feverCounter >= (int)BattleData.GetInstance().TotalMeter)
            {
                feverCounter = (int)BattleData.GetInstance().TotalMeter;
            }
            ProgressNum.text = feverCounter.ToString() + "/" + ((int)BattleData.GetInstance().TotalMeter).ToString() + "m";
            fillBar.fillAmount = BattleData.GetInstance().FeverCounter / BattleData.GetInstance().TotalMeter;
        }
    }

    public void SetFeverCounter(object data)
    {
        isLock = true;
        lockCounter = 0.0f;
        ProgressNum.text = "0/" + ((int)BattleData.GetInstance().TotalMeter).ToString() + "m";
        DOTween.To(x =>
        {
            this.fillBar.fillAmount = x;
        }, 1.0f, 0.0f, 0.6f).SetEase(Ease.Linear);
    }
}
