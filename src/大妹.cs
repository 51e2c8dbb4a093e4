/*
 * Plays the "refuse2" state on this object's Animator when PlayNormal is called.
 */
using UnityEngine;

public class 大妹 : MonoBehaviour
{
    public void PlayNormal()
    {
        GetComponent<Animator>().Play("refuse2");
    }
}
