/*
 * Holds scene-wide references, each found by object name on first use and then cached, plus a
 * running game clock. Start launches a coroutine that adds 0.1 to GameTime every 0.1 seconds and
 * writes it into the 计时 text until GameStop becomes true.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameCenter : MonoBehaviour
{
    private Player pl;
    private BaseUi ui;
    public Player player
    {
        get
        { 
            // Unity's overloaded null check also treats a destroyed component as null, so the
            // lookup runs again in that case.
            if (pl == null)
            {
                pl = GameObject.Find("童子").GetComponent<Player>();  
            }

            return pl;
        }
    }

    public BaseUi UI
    {
        get
        {
            if (ui == null)
            {
                ui = GameObject.Find("菜单").GetComponent<BaseUi>();
            }

            return ui;
        }
    }

    public bool GameStop;
    public float GameTime;
    public Text 计时;
    private GameObject end;
    
    
    public GameObject 终点
    {
        get
        {
            if (end == null)
            {
                end = GameObject.Find("老房子");
            }

            return end;
        }
    }
    // Use this for initialization
    void Start()
    {
        StartCoroutine(时间开始());
    }


    private IEnumerator 时间开始()
    {
        // GameStop is read only between waits, so setting it stops the clock after at most one
        // more tick.
        while (!GameStop)
        {
            yield return new WaitForSeconds(0.1f);
            GameTime += 0.1f;
            计时.text = GameTime + "";
        }
    }
}
