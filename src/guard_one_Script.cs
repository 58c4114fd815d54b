/*
 * Loops the Animator's walk and turn flags: walk for 7 seconds, both off for 7, then turn for 5,
 * which stays set through the next walk; each cycle restarts itself as a new coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class guard_one_Script : MonoBehaviour
{
    private Animator anim;
    private void Start()
    {
        anim = GetComponent<Animator>();
        StartCoroutine(startAnimationHandler());
    }
   IEnumerator startAnimationHandler()
    {
        anim.SetBool("walk", true);
        yield return new WaitForSeconds(7);
        anim.SetBool("walk", false);
        anim.SetBool("turn", false);
        yield return new WaitForSeconds(7);
        anim.SetBool("turn", true);
      
        yield return new WaitForSeconds(5);
        StartCoroutine(startAnimationHandler());
    }
}
