/*
 * Flies this object along a curve from its spawn point to a child of "脚", where the curve peaks 10
 * units above the midpoint. Progress runs linearly from 0 to 1 over one second. While flying, a
 * Space press or the jiao Touchpress flag scores the kick by distance. A kick then starts 被踢,
 * which carries the object to "垃圾桶", shrinks it, plays a sound and destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class rubbish : MonoBehaviour
{
    //贝塞尔曲线控制的路径，从起点到终点
    Vector3 start;
    Vector3 end;
    Vector3 mid;


    public GameObject rubbishrocket;//垃圾桶
    public GameObject endobj;//终点
    float jindu;//进度
    float nowtime;//现在时间
    public bool flyto;
    //创建路径
    // Start is called before the first frame update
    void Start()
    {
        endobj = GameObject.Find("脚");
        rubbishrocket = GameObject.Find("垃圾桶");
        start = this.transform.position;
        end = endobj.transform.GetChild(0).position;
        mid = ((start + end) / 2) + new Vector3(0, 10, 0);
        StartCoroutine(飞行());
    }
    //每次改变进度，依次取得当前坐标
    IEnumerator 飞行()
    {
        // The tween writes jindu from 0 to 1 over one second, and the loop below samples the curve
        // at each value.
        DOTween.To(() => jindu, x => jindu = x, 1, 1).SetEase(Ease.Linear);//让jindu从0变成1
        while (jindu < 1)
        {
            this.transform.position = MyTools.GetBezierPoint(jindu, start, mid, end);
            //平均速度飞行

            if (Input.GetKeyDown(KeyCode.Space)|| endobj.GetComponent<jiao>().Touchpress)
            {
                // Distance to the foot's child 1 picks the score: 1.0 gives 200, 1.5 gives 100,
                // and 2.0 gives nothing, so the flight continues.
                if (Vector3.Distance(this.transform.position, endobj.transform.GetChild(1).position) < 1.3f)
                {//200分
                    // Only a 200-point kick also calls ShowScore.
                    endobj.GetComponent<jiao>().score += 200;
                    StartCoroutine(被踢());
                    endobj.GetComponent<jiao>().ShowScore();
                    endobj.GetComponent<jiao>().SetScore();
                    break;

                }
                else if (Vector3.Distance(this.transform.position, endobj.transform.GetChild(1).position) < 1.9f)
                {//100分
                    endobj.GetComponent<jiao>().score += 100;
                    StartCoroutine(被踢());

                    endobj.GetComponent<jiao>().SetScore();
                    break;
                }
            }
            if (flyto)
            {
                break;
            }
            // Waiting one frame, not deltaTime seconds, checks every frame's one-frame key press.
            yield return null;
        }
    }
    IEnumerator 被踢()
    {
        // Setting flyto stops 飞行's loop in case it reaches its check again.
        flyto = true;
        start = endobj.transform.GetChild(1).position;
        end = rubbishrocket.transform.position;
        mid = ((start + end) / 2) + new Vector3(0, 10, 0);
        // A local jindu shadows the field, so this second flight tweens its own progress from 0.
        float jindu = 0;
        this.transform.DOScale(0.2f, 1);
        DOTween.To(() => jindu, x => jindu = x, 1, 1).SetEase(Ease.Linear);//让jindu从0变成1
        while (jindu < 1)
        {
            this.transform.position = MyTools.GetBezierPoint(jindu, start, mid, end);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        endobj.GetComponent<jiao>().AC.PlaySound("7600");
        Destroy(this.gameObject);
    }
}
