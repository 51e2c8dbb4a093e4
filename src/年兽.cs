/*
 * Moves this chaser along the x axis toward DataBase.GC.player in FixedUpdate, and sets
 * DataBase.GC.UI.Gameover to false when it gets close. A coroutine repeats a cycle every 15
 * seconds. It sprints by setting BeginClose, waits until the player is less than 2 units ahead,
 * then retreats for 3 seconds by setting back. Nothing moves while GameStop is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class 年兽 : MonoBehaviour
{
    public bool BeginClose;
    public bool back;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(计时());
    }
	private void FixedUpdate()
	{
        if (!DataBase.GC.GameStop)
        {
            Vector2 head = DataBase.GC.player.transform.position - transform.position;
            // Speed is half the x gap with a floor of 2: a 10-unit gap gives 5, and a 2-unit gap
            // gives 1, which is raised to 2.
            float speed = Mathf.Abs(head.x) / 2;
            speed = speed < 2 ? 2 : speed;//至少有2
            if (BeginClose)
            {
                speed = DataBase.GC.player.GetComponent<Rigidbody2D>().velocity.x+5;
            }
            if (back)
            {
                // back is checked after BeginClose, so if both are set the retreat speed wins.
                speed = DataBase.GC.player.GetComponent<Rigidbody2D>().velocity.x-10;//让年兽倒退
            }
            this.transform.Translate(new Vector3(Time.deltaTime * speed, 0, 0));
            // While sprinting, contact does not end the game.
            if (Mathf.Abs(head.x) < 2&&!BeginClose&&Mathf.Abs(head.y)<3)
            {
                DataBase.GC.UI.Gameover = false;//结束
            }
        }
    }
    IEnumerator 计时()
    {
        while(true)
        {
            yield return new WaitForSeconds(15);//每隔15秒发起冲刺
            BeginClose = true;
            追逐玩家();
            while (DataBase.GC.player.transform.position.x - this.transform.position.x >= 2)
            {
                yield return new WaitForSeconds(0.1f);
            }
            BeginClose = false;
            back = true;
            yield return new WaitForSeconds(3);
            back = false;
        }
    }
    private void 追逐玩家()
    {
        if (DataBase.GC.player.transform.position.x - this.transform.position.x > 15)
        {
            // A chaser more than 15 units behind is moved to 16 units behind the player before
            // sprinting.
            this.transform.position = new Vector3(DataBase.GC.player.transform.position.x-16, this.transform.position.y, this.transform.position.z);
        }
    }
}
