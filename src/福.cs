/*
 * On start, looks up the objects named "脚" and "垃圾桶" and flies from its own position toward child
 * 0 of "脚", with a control point 10 units above their midpoint. After that flight it spins and
 * grows, shows the jiao final score after 1 s, and loads "Select" 2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class 福 : MonoBehaviour
{
    public GameObject rubbishrocket;
    public GameObject endobj;
    private Vector3 start;
    private Vector3 end;
    private Vector3 mid;
    private float jindu;
    private float nowtime;
    public bool flyto;

    // Use this for initialization
    void Start()
    {
        endobj = GameObject.Find("脚");
        rubbishrocket = GameObject.Find("垃圾桶");
        start = transform.position;
        end = endobj.transform.GetChild(0).position;
        mid = (start + end) / 2 + new Vector3(0, 10, 0);
        StartCoroutine(飞行());
    }

    private IEnumerator 飞行()
    {
        
        
        DOTween.To(() => jindu, x => jindu = x, 1f, 1).SetEase(Ease.Linear);
        // The tween is linear over 1 s, so jindu passes 0.5 after about 0.5 s and only the first
        // half of the curve parameter is flown.
        while (jindu <0.5f)
        { 
            transform.position =MyTools.GetBezierPoint(jindu, start, mid, end);
            yield return new WaitForSeconds(Time.deltaTime);
        }
        
        transform.DORotate(new Vector3(0,0,720),2);
        transform.DOScale(2,3);
        
        yield return new WaitForSeconds(1);
        // EndScore is taken from the jiao component on "脚", so that object must carry one.
        endobj.GetComponent<jiao>().EndScore.transform.gameObject.SetActive(true);
        endobj.GetComponent<jiao>().EndScore.text = ("分数:" + endobj.GetComponent<jiao>().score);
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("Select");
    }
}
