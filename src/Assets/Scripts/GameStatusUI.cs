/*
 * Shows hunted animals and destroyed nests each frame, reading the static totals
 * EnemySpawner.totalKills and NestHealth.nestKills against fixed targets.
 */
using UnityEngine;

public class GameStatusUI : MonoBehaviour
{
    public TMPro.TextMeshProUGUI statusText;
    private int totalAnimalsRequired = 20; 
    private int totalNestsRequired = 1;

    void Update()
    {
        int totalAnimalsCount = EnemySpawner.totalKills;
        int totalNestsDestroyed = NestHealth.nestKills;

        statusText.text = $"Invasive Animals Hunted {totalAnimalsCount}/{totalAnimalsRequired}\n" +
                          $"Nest Killed {totalNestsDestroyed}/{totalNestsRequired}";
    }
}
