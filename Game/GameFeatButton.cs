/*
 * On click, sends "loadGF" to the object named AdController.
 */
using UnityEngine;

[System.Serializable]
public class GameFeatButton : MonoBehaviour
{
    public void OnClick()
    {
        GameObject.Find("AdController").SendMessage("loadGF");
    }
}
