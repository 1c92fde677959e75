/*
 * Keeps at most one avatar object active, either from index at start when autoSet is true or
 * through SetAvatar.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerAvatar : MonoBehaviour
{
    public List<GameObject> avatarObjs;
    public bool autoSet;
    public int index;


    void Start()
    {
        if (autoSet)
            for (int i = 0; i < avatarObjs.Count; i++)
            {
                avatarObjs[i].SetActive(i == index);
            }
    }

    public void SetAvatar(int avatarIndex)
    {
        // An index outside the list leaves every avatar inactive.
        for (int i = 0; i < avatarObjs.Count; i++)
        {
            avatarObjs[i].SetActive(i == avatarIndex);
        }
    }


    public Animator GetAnimator(int index)
    {
        return avatarObjs[index].GetComponent<Animator>();
    }

    void Update()
    {

    }
}
