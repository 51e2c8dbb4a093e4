/*
 * A foot trigger. While it touches anything whose tag contains "Ground", it clears that side's up
 * flag and calls the player's 发力, provided that side's power flag is false.
 */
using UnityEngine;

public class leg : MonoBehaviour
{
    public bool left;
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag.Contains("Ground"))
        {
            
            if (left)
            {
                if (DataBase.GC.player.Leftup)
                {
                    if (DataBase.GC.player.leftpower == false)
                    {
                        // Clearing Leftup before the call makes later stay events skip until the
                        // player sets it again, so one lift gives one push.
                        DataBase.GC.player.Leftup = false;
                        DataBase.GC.player.发力();   
                    }
                }
                
            }
            else
            {
                if (DataBase.GC.player.Rightup)
                {
                    if (DataBase.GC.player.rightpower == false)
                    {
                        DataBase.GC.player.Rightup = false;
                        DataBase.GC.player.发力();  
                    }
                }
                
            }
        }
    }
}
