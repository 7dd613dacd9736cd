/*
 * Counts collected garbage, destroying each collected object and refreshing the counter text, then
 * loads LevelTwo at the required count.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GarbageCollector : MonoBehaviour
{
    int garbageCount = 0;
    public int requiredGarbageCount = 7;
    public TMPro.TMP_Text garbageCountTMP;

    void Start()
    {
        UpdateGarbageCountText();
    }

    public void CollectGarbage(GameObject garbage)
    {
        garbageCount++;
        Destroy(garbage);
        UpdateGarbageCountText();

        // ">=" still advances if the count passes the target.
        if (garbageCount >= requiredGarbageCount)
        {
            ProceedToNextStage();
        }
    }

    void UpdateGarbageCountText()
    {
        garbageCountTMP.text = "Garbage Collected: " + garbageCount + "/" + requiredGarbageCount;
    }

    void ProceedToNextStage()
    {
        SceneManager.LoadScene("LevelTwo");
    }
}
