/*
 * Makes a collider-based object act as a button. On mouse-up it sends MethodName to ControllerOBJ
 * through SendMessage, plays a click sound and briefly shrinks. It can also pulse its scale while
 * idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class JPUIButton : MonoBehaviour
{
    [SerializeField]
    GameObject ControllerOBJ;

    [SerializeField]
    string MethodName;

    public bool isTapButtonSounds;

    bool clicked;

    public bool isAutoChangeScale;
    bool isIncreateScale;

    [SerializeField]
    bool changeScaleWhenClick = true;

    Vector3 scale = Vector3.one;
    float scaleTimes = 1;

    // Use this for initialization
    void Start()
    {
        scale = transform.localScale;
    }

    void Update()
    {
        ChangScale();
    }

    void ChangScale()
    {
        if (isAutoChangeScale && !clicked)
        {
            // scaleTimes moves 0.25 per second between 1 and 1.2, so each half of the pulse takes
            // about 0.8 s.
            if (scaleTimes <= 1f && !isIncreateScale) isIncreateScale = true;
            else if (scaleTimes >= 1.2f && isIncreateScale) isIncreateScale = false;

            if (isIncreateScale) scaleTimes += Time.deltaTime / 4;
            else scaleTimes -= Time.deltaTime / 4;

            transform.localScale = scale * scaleTimes;
        }
    }

    void OnMouseUp()
    {
        Debug.Log("Click " + gameObject.name);
        if (clicked)
            return;
        // clicked blocks repeated clicks and pauses the pulse until WhiteClick restores the scale
        // 0.2 s later. The button shows at 0.8x size in the meantime.
        clicked = true;
        if (ControllerOBJ != null && MethodName != null)
            ControllerOBJ.SendMessage(MethodName);
        if (SoundsController.instance != null)
            SoundsController.instance.click_Sound.Play();

        if (changeScaleWhenClick)
            StartCoroutine(WhiteClick());
        else
            clicked = false;
    }

    IEnumerator WhiteClick()
    {
        transform.localScale = scale / 1.25f;
        yield return new WaitForSeconds(0.2f);
        transform.localScale = scale;
        clicked = false;
    }
}
