using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the player 3 neon animation for one second, on about one frame in every ten thousand.
/// </summary>
public class PL3 : MonoBehaviour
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
        // The upper bound is excluded, so the chance of matching 1 is one in 10000 per frame.
        roll = Random.Range(0, 10000);
        if (roll == 1)
        {
            StartCoroutine(PL3Anim());
        }
    }

    private IEnumerator PL3Anim()
    {
        anim.SetBool("NeonPL3", true);
        yield return new WaitForSeconds(1);
        anim.SetBool("NeonPL3", false);
    }
}
