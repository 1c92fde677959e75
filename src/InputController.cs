/*
 * Forwards the start of the first touch to GameManager.TouchOnScreen, ignoring input for the first
 * 0.1 s and after game over.
 */
using UnityEngine;

public class InputController : MonoBehaviour
{
    float timeOut = .1f;

    void Start()
    {

    }

    void Update()
    {
        if (timeOut > 0)
        {
            timeOut -= Time.deltaTime;
            return;
        }
        if (GameManager.instance.state == GameManager.GameStates.gameover)
            return;



        if (Input.touchCount > 0)
        {

            var touch = Input.touches[0];
            if (touch.phase == TouchPhase.Began)
            {
                GameManager.instance.TouchOnScreen();
            }
        }
    }
}
