/*
 * Gives static access to the GameCenter component on the "GameCenter" scene object, finding it
 * once and then caching it.
 */
using UnityEngine;

public static class DataBase
{
    private static GameCenter gc;

    public static GameCenter GC
    {
        get
        {
            if (gc != null)
            {
                return gc;
            }

            return gc = GameObject.Find("GameCenter").GetComponent<GameCenter>();
        }
    }
}
