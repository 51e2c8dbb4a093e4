/*
 * Runs a timing game in one coroutine. Each round, the hand tweens toward a fixed point, and the
 * gap between its child 1 and the woman's child 0 is polled. A press while that gap is between 0.4
 * and 0.6 scores, sends the hand back, plays "refuse" and speeds up the next round. If the gap
 * reaches 0.4 with no scoring press, the woman plays "get", the money total is shown, and scene
 * "第四关" loads 3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameCenter3 : MonoBehaviour
{
    public GameObject Hand;
    public GameObject Woman;
    public GameObject 完美;
    public float RedPacketSpeed = 4;
    public float speedscale = 1;
    public bool GameOver;
    public float distance;
    public int Money = 100;
    public GameObject 钱;
    public int nowlevel;
    //数据
    public List<Vector2> 所有速度数据 = new List<Vector2>()
    {
        new Vector2(2f,1.5f),
    };
    /// <summary>
    /// Set by PressDown and cleared by PressUp or one fixed step later, so a tap counts as a press
    /// for about one physics step.
    /// </summary>
    private bool touchdown;

    // Use this for initialization
    void Start()
    {
        nowlevel = 0;
        StartCoroutine(开始游戏());
        StartCoroutine(循环递红包());
    }

    private void FixedUpdate()
    {
        // Runs every physics step, so any speed set directly on the animator elsewhere lasts only
        // until the next step.
        Woman.GetComponent<Animator>().speed = speedscale;
    }

    /// <summary>
    /// x of an entry becomes the hand's tween duration and y the animator speed. With the single
    /// entry, the first refusal sets 2 s and 1.5; later refusals keep those values while nowlevel
    /// keeps counting.
    /// </summary>
    private void SetAnimationSpeed()//每次拒绝都会变快
    {
        if (nowlevel < 所有速度数据.Count)
        {
            speedscale = 所有速度数据[nowlevel].y;
            RedPacketSpeed = 所有速度数据[nowlevel].x;
        }
        nowlevel++;
    }



    private IEnumerator 开始游戏()
    {
        yield return new WaitForSeconds(1);
    }

    private IEnumerator 循环递红包()
    {
        while (true)//红包递送核心循环，当红包到达的时候就判断是不是在最佳时期收红包
        {
            // Each round starts a fresh approach tween. Its duration, RedPacketSpeed, defaults to
            // 4 and drops to 2 after the first refusal.
            Tweener tweener = Hand.transform.DOMove(new Vector3(-2.71f, 0.57f, -7.23f), RedPacketSpeed).SetEase(Ease.Linear);
            bool Isnormalover = true;
            // The loop ends either through a scoring break or when the gap falls to 0.4 or less.
            while (Vector2.Distance(Hand.transform.GetChild(1).position,  Woman.transform.GetChild(0).position) > 0.4f)//当距离小于偏差值时往下走
            {
                if (Input.GetKey(KeyCode.Space) || touchdown)
                {
                    if (Vector2.Distance(Hand.transform.GetChild(1).position,  Woman.transform.GetChild(0).position) > 0.4f)
                    {
                        // With a gap of 0.45, a press adds 200; with 0.55 it adds 100; with 0.7
                        // nothing happens, so a held key simply waits for the window.
                        if (Vector2.Distance(Hand.transform.GetChild(1).position,  Woman.transform.GetChild(0).position) < 0.5f)//判断是不是绝对完美
                        {
                            Instantiate(this.完美);
                            tweener.Kill();
                            Isnormalover = false;
                            Money += 200;
                            break;
                        }else if (Vector2.Distance(Hand.transform.GetChild(1).position,  Woman.transform.GetChild(0).position) < 0.6f)//就是普通收红包状态
                        {
                            Isnormalover = false;
                            tweener.Kill();
                            Money += 100;
                            break;
                        }
                    }
                    else
                    {
                        print(Vector2.Distance(Hand.transform.GetChild(1).position,  Woman.transform.GetChild(0).position));
                    }
                }

                distance = Vector2.Distance(Hand.transform.GetChild(1).position,  Woman.transform.GetChild(0).position);
                // distance keeps the latest gap public, and the wait lasts about one frame before
                // the next poll.
                yield return new WaitForSeconds(Time.deltaTime);
               
            }

            // The flag is still true only when the hand reached the woman without a scoring press.
            if (Isnormalover)//如果正常收红包游戏结束
            {
                Woman.GetComponent<Animator>().Play("get");
                Woman.GetComponent<Animator>().speed = 1;
                Hand.transform.GetChild(0).gameObject.SetActive(false);
                // The return tween lasts one second less than the approach, e.g. 3 s at the
                // default speed of 4.
                tweener = Hand.transform.DOMove(new Vector3(-5.95f, 0.09f, -7.23f), RedPacketSpeed-1).SetEase(Ease.Linear);
                GameOver = true;
                break;
            }
            else//如果不是
            {
                tweener = Hand.transform.DOMove(new Vector3(-5.95f, 0.09f, -7.23f), RedPacketSpeed-1).SetEase(Ease.Linear);
                Woman.GetComponent<Animator>().Play("refuse",0,0);
                print("refuse");
                SetAnimationSpeed();
                // Waiting for the return tween keeps the next approach from starting while the
                // hand is still moving back.
                yield return tweener.WaitForCompletion();//等待动画加载完成是为了阻止外循环
            }
           
        }
        // This point is reached only after a missed round; the total grows to scale 1.2 over 3 s
        // before the scene changes.
        钱.SetActive(true);
        钱.transform.GetChild(0).gameObject.GetComponent<Text>().text = Money + "元";
        钱.transform.GetChild(0).gameObject.GetComponent<RectTransform>().DOScale(new Vector3(1.2f,1.2f,1.2f),3);
        GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(3);
        SceneManager.LoadScene("第四关");
    }

    public void PressDown()
    {
        touchdown = true;
        // A one-step DOTween sequence clears touchdown after Time.fixedDeltaTime, so a tap
        // registers briefly even without PressUp.
        Sequence sequence = DOTween.Sequence();
        sequence.AppendInterval(Time.fixedDeltaTime);
        sequence.AppendCallback(()=>touchdown = false);
    }

    public void PressUp()
    {
        touchdown = false;
    }
}
