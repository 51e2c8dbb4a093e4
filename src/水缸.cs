/*
 * On start, pushes five child rigidbodies once: children 0 to 2 by (10, 5), child 3 by (-50, 5)
 * and child 4 by (-100, 5).
 */
using UnityEngine;

public class 水缸 : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        transform.GetChild(0).GetComponent<Rigidbody2D>().AddForce(new Vector2(10, 5));
        transform.GetChild(1).GetComponent<Rigidbody2D>().AddForce(new Vector2(10, 5));
        transform.GetChild(2).GetComponent<Rigidbody2D>().AddForce(new Vector2(10, 5));
        transform.GetChild(3).GetComponent<Rigidbody2D>().AddForce(new Vector2(-50, 5));
        transform.GetChild(4).GetComponent<Rigidbody2D>().AddForce(new Vector2(-100, 5));
    }
}
