/*
 * Counts collected weapons, destroys each picked-up object, keeps a progress label current, and
 * loads the scene named LevelThree once the count reaches requiredWeaponCount.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class WeaponCollector : MonoBehaviour
{
    public TMP_Text weaponCountTMP;
    private int weaponCount;
    public int requiredWeaponCount = 1;

    void Start()
    {
        UpdateWeaponCountText();
    }

    public void CollectWeapon(GameObject weapon)
    {
   
        weaponCount++;
        Destroy(weapon); 
        UpdateWeaponCountText();

        // With the default of 1, the first pickup loads the next scene.
        if (weaponCount >= requiredWeaponCount)
        {
            ProceedToNextStage();
        }
    }

    void UpdateWeaponCountText()
    {
        // weaponCount starts at 0, so Start shows 0/1 with the defaults.
        weaponCountTMP.text = "Weapons Collected: " + weaponCount + "/" + requiredWeaponCount;
    }

    void ProceedToNextStage()
    {
        SceneManager.LoadScene("LevelThree");
    }
}
