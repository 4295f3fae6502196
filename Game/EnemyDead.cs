/*
 * Waits 0.1 seconds, then disables its Animator, which freezes the pose, and destroys itself 5
 * seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyDead : MonoBehaviour
{
    public IEnumerator Start(){
        yield return new WaitForSeconds(0.1f);
        ((Animator)GetComponent(typeof(Animator))).enabled = false;
        GameObject.Destroy(gameObject, 5);
    }

    public void Update()
    {

    }

}
