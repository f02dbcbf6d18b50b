/*
 * Looks up a quest by exact title and returns the first match in array order, or logs an error and
 * returns null.
 */
using UnityEngine;

[System.Serializable]
public class QuestDatabase : MonoBehaviour
{
    [Header("QUEST DATABASE")]
    public Quest[] quests;
    public Quest FindByTitle(string name)
    {
        foreach(var q in quests) 
        {
            if(q.title == name)
            {
                return q; 
            }
        }

        Debug.LogError("The Quest name: " + name + ", has not been found in the database");
        return null; 
    }
}
