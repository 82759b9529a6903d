/*
 * Lays out the five platforms of one section from a value array: -1 gap, 0 lose, 1 safe, 2
 * warning. Init builds a random layout from the current level's chances and checks Level's last
 * gap so a lose platform sits right below it only by chance; InitLast builds a fixed layout. Both
 * update Level.lastGapPosition and spawnedSections.
 */
using System.Collections.Generic;
using UnityEngine;

public class Section : MonoBehaviour
{

    public GameObject[] platforms;
    public GameObject pointCollider;

    public void Init(bool safe = false)
    {
        // Re-arming the point collider lets a recycled section score again.
        pointCollider.SetActive(true);
        //-1 = null | 0 = losePlatform | 1 = safePlatform
        int[] newValues;
        if (safe)
        {
            // The safe layout has a single safe platform in the middle.
            newValues = new int[] { -1, -1, 1, -1, -1};
        }
        else
        {
            // Slot 4 becomes a warning platform with the level's yellow chance, before the shuffle
            // moves it anywhere.
            newValues = new int[] { -1, 0, 1, 1, 1};
            newValues[4] = Random.value < GameData.Instance.GetCurrentLevelProbabilityYellow() ? 2 :  1;

            newValues = reshuffle(newValues);

            // A lose platform landing where the previous gap was is kept only with the gap-lose
            // chance; otherwise the array rotates left one step, so with lastGap 1, [1,0,-1,1,2]
            // becomes [0,-1,1,2,1].
            if (Random.value > GameData.Instance.GetCurrentLevelProbabilityGapLose() && newValues[Level.Instance.lastGapPosition] == 0)
            {
                int _value = newValues[0];
                for (int i = 0; i < newValues.Length - 1; i++)
                {
                    newValues[i] = newValues[i + 1];
                }
                newValues[newValues.Length - 1] = _value;
            }
            
        }
        List<int> okPositions = new List<int>();
        
        // Assumes platforms holds exactly five entries to match newValues.
        for (int i = 0; i < platforms.Length; i++)
        {
            platforms[i].GetComponent<Platform>().bonus.SetActive(false);

            if (newValues[i] == -1)
            {
                platforms[i].SetActive(false);
                Level.Instance.lastGapPosition = i;
            }
            else
            {
                platforms[i].SetActive(true);
                platforms[i].GetComponent<Platform>().SetValue(newValues[i]);

                if (newValues[i] == 1)
                {
                    okPositions.Add(i);
                }
            } 
        }
        
        if(!safe && Random.value > .5f)
        {
            // Half of non-safe sections get a bonus on a random safe platform; at least two exist,
            // so the list is never empty.
            platforms[okPositions[Random.Range(0, okPositions.Count)]].GetComponent<Platform>().bonus.SetActive(true);
        }

        Level.Instance.spawnedSections++;
    }

    public void InitLast()
    {
        pointCollider.SetActive(true);
        //-1 = null | 0 = losePlatform | 1 = safePlatform
        int[] newValues;

        newValues = new int[] {1,
                               1,
                               -1,
                               1,
                               1 };

       
        for (int i = 0; i < platforms.Length; i++)
        {
            
            platforms[i].GetComponent<Platform>().bonus.SetActive(false);
            if (newValues[i] == -1)
            {
                platforms[i].SetActive(false);
                Level.Instance.lastGapPosition = i;
            }
            else
            {
                platforms[i].SetActive(true);
                platforms[i].GetComponent<Platform>().SetValue(newValues[i]);
            }
            
        }

        Level.Instance.spawnedSections++;

    }

    int[] reshuffle(int[] values)
    {
        for (int t = 0; t < values.Length; t++)
        {
            int tmp = values[t];
            int r = Random.Range(t, values.Length);
            values[t] = values[r];
            values[r] = tmp;
        }

        return values;

    }
}
