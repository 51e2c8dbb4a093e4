/*
 * Schedules a broom sweep for each time in 出现时间, starting each one 0.24 s early, and plays
 * audioSource after 0.8 s. Each sweep rotates to -24.97 degrees over 0.3 s, spawns rubbish at
 * child 0, then rotates back to -6.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class 扫把 : MonoBehaviour
{
    public GameObject endpos;
    public string eventID;
    public List<GameObject> rabish;
    public List<float> 出现时间;
    public AudioSource audioSource;
    private int showid = 4;
    private int sweepcount;

    // Use this for initialization
    void Start()
    {
        StartCoroutine(扫垃圾());
    }

    private IEnumerator 扫垃圾()
    {
        //循环执行出现垃圾
        foreach (var 时间 in 出现时间)
        {
            Sequence sequence = DOTween.Sequence();
            // A listed time of 2 starts the sweep at 1.76 and spawns rubbish at about 2.06, once
            // the 0.3 s rotation finishes.
            sequence.AppendInterval(时间-0.24f);
            sequence.AppendCallback(() => StartCoroutine(出现垃圾()));
        }

        yield return new WaitForSeconds(0.8f);
        audioSource.Play();
    }

    private IEnumerator 出现垃圾()
    {
        Tweener tweener = transform.DORotate(new Vector3(0, 0, -24.97f), 0.3f);
        yield return tweener.WaitForCompletion();
        // The first 109 sweeps pass -1, which picks rabish[0] to rabish[3] at random; later sweeps
        // spawn rabish[4], rabish[5] and so on in order.
        if (sweepcount < 109)
        {
            垃圾(-1);
        }
        else
        {
            垃圾(showid);
            showid++;
        }

        sweepcount++;
        transform.DORotate(new Vector3(0, 0, -6f), 0.3f);
    }

    private void 垃圾(int rubbishid)
    {
        GameObject obj;
        if (rubbishid == -1)
        {
             // The integer Random.Range excludes its maximum, so index 4 is never picked here.
             obj = Instantiate(rabish[Random.Range(0, 4)]);
        }
        else
        {
             obj = Instantiate(rabish[rubbishid]);
        }
        print(rubbishid);
        obj.transform.position = transform.GetChild(0).transform.position;
        
    }
}
