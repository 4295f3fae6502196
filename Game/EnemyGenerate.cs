/*
 * Waits 1 second, spawns the Resources prefab "Enemy/Zombie" at its own position with no rotation,
 * then destroys itself 3 seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyGenerate : MonoBehaviour
{
    public IEnumerator Start(){
        yield return new WaitForSeconds(1); 
        Instantiate(Resources.Load("Enemy/Zombie"), transform.position, Quaternion.identity);
        yield return new WaitForSeconds(3); 
        GameObject.Destroy(gameObject);
    }

    public void Update()
    {

    }
}
