using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a one-second neon animation at random, on about one frame in every ten thousand.
/// </summary>
public class NeonAnimation : MonoBehaviour
{
    private Animator anim;
    private int roll;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Random.Range with ints leaves out the upper bound, so each frame has a one in 10000
        // chance.
        roll = Random.Range(0, 10000);
        if (roll == 1)
        {
            StartCoroutine(PL1Anim());
        }
    }

    private IEnumerator PL1Anim()
    {
        anim.SetBool("NeonPL1", true);
        yield return new WaitForSeconds(1);
        anim.SetBool("NeonPL1", false);
    }
}
