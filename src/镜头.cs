/*
 * Follows the player along x. Once the player is more than 4 units ahead, this object moves at ten
 * times the extra gap: 6 ahead gives 20 units per second.
 */
using UnityEngine;
using DG.Tweening;
public class 镜头 : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Following stops once this object reaches the finish object's x.
        if (this.transform.position.x < DataBase.GC.终点.transform.position.x)
        {
            if (DataBase.GC.player.transform.position.x - 4 > this.transform.position.x)
            {
                float length = DataBase.GC.player.transform.position.x - this.transform.position.x - 4;
                this.transform.Translate(new Vector3(Time.deltaTime * length * 10, 0, 0));
            }
        }
    }
}
