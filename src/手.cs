/*
 * A swinging launcher. FixedUpdate rotates it back and forth at 70 degrees per second between the
 * ±75 limits read through MyTools, unless a throw is underway. Holding the press runs 用力, which
 * stretches the object and builds power until release or the cap, then spawns a copy of child 1
 * and hands it to 发射. 发射 flies the copy along a curve whose reach grows with power and tilt,
 * destroys the nearest intact target within 2 units, and loads "twopass" once the target list is
 * empty.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class 手 : MonoBehaviour
{
    public List<目标物> 所有物品;
    /// <summary>
    /// Swing direction, flipped at the limits in FixedUpdate; 发射 declares its own local dir.
    /// </summary>
    private int dir = 1;
    /// <summary>
    /// While this is set, FixedUpdate stops the swing, so the aim angle is frozen during charging.
    /// </summary>
    private bool isthrow;
    private bool Throwing;
    private float trowpower;
    public GameObject boomfx;
    public bool touchdown;

    private void Update()
    {
        if ( touchdown)
        {
            // Throwing stops a second charge from starting while one is running or the button is still
            // held after a throw at full power. Releasing clears it, which ends the charge loop and fires.
            if (!Throwing)
            {
                isthrow = true;
                StartCoroutine(用力()); 
            }
        }
        else
        {
            Throwing = false;
        }
    }

    private IEnumerator 用力()
    {
        Throwing = true;
        while (Throwing)
        {

            // Power caps at 1 after 50 waits of one fixed step; at 60 frames a second each wait
            // takes two frames, so that is about 1.7 s of holding.
            if (trowpower >= 1)
            {
                break;
            }

            // The object stretches by the frame time on each pass as a visual charge; after
            // release, Y is tweened to 0.3 and then to 0.5.
            transform.localScale =
                new Vector3(transform.localScale.x, transform.localScale.y + Time.deltaTime, transform.localScale.z);
            trowpower += Time.fixedDeltaTime;

            yield return new WaitForSeconds(Time.fixedDeltaTime);
        }
        Tweener tweener = transform.DOScaleY(0.3f, 0.1f);
        yield return tweener.WaitForCompletion();
        tweener =transform.DOScaleY(0.5f, 0.1f);
        // The copy becomes the projectile while the original child 1 is hidden for 0.6 s.
        GameObject bullet = Instantiate(transform.GetChild(1).gameObject);
        bullet.transform.position = transform.GetChild(1).position;
        bullet.transform.localScale = new Vector3(0.478f,0.478f,0.478f);
        bullet.transform.DOScale(0.2f, 1);
        // trowpower is passed by value before it is reset, so the flight keeps the charged amount.
        StartCoroutine(发射(bullet,trowpower));
        isthrow = false;
        trowpower = 0;
        transform.GetChild(1).gameObject.SetActive(false);
        yield return new WaitForSeconds(0.6f);
        transform.GetChild(1).gameObject.SetActive(true);
    }

    private IEnumerator 发射(GameObject bullet,float power)
    {
        // With tilt 30 and power 1, the angle is 105 and digree is 30, so the reach is 1 × 3 ×
        // 30/15 = 6 units; a tilt of 0 gives a reach of 0.
        float eulerangles = MyTools.GetInspectorRotationValueMethod(transform).z + 75;
        float r = eulerangles * Mathf.PI / 180;
        Vector2 dir = new Vector2(Mathf.Cos(r), Mathf.Sin(r));
        float digree = Mathf.Abs(eulerangles - 75);
        
        Vector3 start = bullet.transform.position;
       
        Vector3 end = (Vector2)start + dir * power * 3* (digree/15);
       
        // The control point sits 10 units above the landing point, which lifts the path into an
        // arc.
        Vector3 mid = (Vector2)end + new Vector2(0,10);
       
        float jindu = 0;
        // The tween drives jindu from 0 to 1 over 1 s, and the loop samples the curve until jindu
        // reaches 1.
        DOTween.To(()=>jindu, x => jindu = x, 1f, 1);
        while (jindu < 1)
        {
            bullet.transform.position =MyTools.GetBezierPoint(jindu, start, mid, end);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        // When no target qualifies, Remove receives null and finds nothing to remove, so the list
        // is unchanged.
        目标物 wupin = GetNearest(bullet.transform.position);
        所有物品.Remove(wupin);
        if (wupin != null)//如果距离小于2m
        {
            wupin.破坏();
            
        }

        GameObject sfx = Instantiate(boomfx);//爆炸动画
        sfx.transform.position = new Vector3(bullet.transform.position.x, bullet.transform.position.y, -20);
        Destroy(sfx,0.2f);
        Destroy(bullet);
        // The scene changes only once every target has been removed from the list.
        if (所有物品.Count <= 0)
        {
            SceneManager.LoadScene("twopass");
        }
    }

    /// <summary>
    /// Scans targets not flagged isdestroy for the smallest 2D distance, then drops the result if
    /// it lies beyond 2 units; e.g. a nearest target at 1.5 is returned, while one at 2.5 gives
    /// null.
    /// </summary>
    public 目标物 GetNearest(Vector3 pos)
    {
        目标物 目标 = null;
        foreach (var 物品 in 所有物品)//找到最近的，
        {
            if (!物品.isdestroy)
            {
                if (目标 == null)
                {
                    目标 = 物品;
                }
                else
                {
                    if (Vector2.Distance(物品.transform.position, pos) < Vector2.Distance(目标.transform.position, pos))
                    {
                        目标 = 物品;
                    }
                }
            }
        }

        if (目标 != null)//如果距离小于2
        {
            float distance = Vector2.Distance(目标.transform.position, pos);
            print("距离:" +distance );
            if (distance > 2 )
            {
                目标 = null;
            }
        }

        return 目标;
    }

    private void FixedUpdate()
    {
        // Below -75 sets dir to 1 and above 75 sets it to -1, so the swing bounces between the
        // limits; a full 150-degree sweep takes about 2.1 s.
        if (MyTools.GetInspectorRotationValueMethod(transform).z < -75)
        {
            dir = 1;
        }

        if (MyTools.GetInspectorRotationValueMethod(transform).z > 75)
        {
            dir = -1;
        }
        if (!isthrow)
        {
            transform.Rotate(0, 0, Time.deltaTime * dir * 70);  
        }
        
    }
    
    
    public void PressDown()
    {
        touchdown = true;
    } 
	
    public void PressUp()
    {
        touchdown = false;
    }
}
