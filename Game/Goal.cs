/*
 * A trigger volume that sends "Goal" to the GameController-tagged object when a Player-tagged
 * collider enters.
 */
using UnityEngine;

[System.Serializable]
public class Goal : MonoBehaviour
{
    //プレイヤーがゴールしたらメインコントローラにメッセージを送る
    public void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
            GameObject.FindWithTag("GameController").SendMessage("Goal");
    }

}
