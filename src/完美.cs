/*
 * Tweens to scale 0.6 over 0.3 s, then destroys itself after 1 s.
 */
using DG.Tweening;
using UnityEngine;

public class 完美 : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.3f);
        Destroy(gameObject,1);
    }
}
