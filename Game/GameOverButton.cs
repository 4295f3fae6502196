/*
 * On press, sends "GameOver" to the object named GameController.
 */
using UnityEngine;

[System.Serializable]
public class GameOverButton : MonoBehaviour
{
    public void OnPress()
    {
        GameObject GameController = GameObject.Find("GameController");
        GameController.SendMessage("GameOver");
    }
}
