/*
 * Sends this object up and back to where it started in one second, along MyTools.GetBezierPoint.
 * The control point is 10 units above the start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
public class 飞桶 : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(fly());
    }
    IEnumerator fly()
    {
        Vector3 start = this.transform.position;
        Vector3 end = this.transform.position;
        // The Vector2 cast drops z, so the control point sits at z = 0.
        Vector3 mid = (Vector2)end + new Vector2(0, 10);
        float jindu = 0;
        DOTween.To(() => jindu, x => jindu = x, 1, 1);
        while (jindu < 1)//1s走完1
        {
            this.transform.position = MyTools.GetBezierPoint(jindu, start, mid, end);
            yield return new WaitForSeconds(Time.deltaTime);
        }
    }
}
