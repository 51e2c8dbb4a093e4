using UnityEngine;
using DG.Tweening;
public class 粪便 : MonoBehaviour
{
    public GameObject s粪便;
    // Start is called before the first frame update
    void Start()
    {
        // s粪便 must be assigned in the Inspector, or Start throws.
        s粪便.SetActive(true);
    }
}
