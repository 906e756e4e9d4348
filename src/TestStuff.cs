/*
 * Debug helper kept only in development builds; Awake deactivates it in any other build. Its
 * methods switch the quality level or the time scale.
 */
using UnityEngine;

public class TestStuff : MonoBehaviour
{
    private void Awake()
    {
        
        gameObject.SetActive(Debug.isDebugBuild);
    }

    public void SetGraphicsToLow()
    {
        // The true argument also applies expensive changes, such as anti-aliasing, right away.
        QualitySettings.SetQualityLevel(1, true);
    }

    public void SetGraphicsToMedium()
    {
        QualitySettings.SetQualityLevel(2, true);
    }

    public void SetTimeScale(float scale)
    {
        Time.timeScale = scale;
    }
}
