/*
 * On press, sends "Heal" to the object named GameController.
 */
using UnityEngine;

[System.Serializable]
public class HealButton : MonoBehaviour
{
    public void OnPress()
    {
        GameObject GameController = GameObject.Find("GameController");
        GameController.SendMessage("Heal");
    }
}
