using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class UII : MonoBehaviour
{
    Animator anim;

    int roll;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // This gives a 1 in 10000 chance per frame to play the neon animation, so how often it
        // plays depends on the frame rate.
        roll = UnityEngine.Random.Range(0, 10000);

        if (roll == 1)
        {
            StartCoroutine(UIAnim()); //コルーチンの始まり
        }

    }


    private IEnumerator UIAnim()
    {
        anim.SetBool("NeonUI", true);
        // NeonUI stays true for one second, then the bool goes back to false.
        yield return new WaitForSeconds(1f);//1秒待機
        anim.SetBool("NeonUI", false);
    }
}
