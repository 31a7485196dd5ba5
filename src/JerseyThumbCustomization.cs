/*
 * Colors a jersey thumbnail from the player's club or its opponent as stored on GameManager: one
 * numbered jersey sprite is shown and tinted, and the shirt and shorts base images take the club's
 * base and shorts colors.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class JerseyThumbCustomization : MonoBehaviour {

    public GameObject gameManager;
    private GameManager gameManagerScript;

    private void Start()
    {
        gameManagerScript = gameManager.GetComponent<GameManager>();
    }

    public void SetJersey(bool _selected)
    {
        ClubObject tempCObj;
        if (_selected)
        {
            tempCObj = gameManagerScript.selectedTeamObject;
        }
        else
        {
            tempCObj = gameManagerScript.opponentTeamObject;
        }
        Image[] childs = GetComponentsInChildren<Image>();
        // Called before dressType and the colors are read; Start must already have cached
        // GameManager.
        tempCObj.parseColorsCode(true);

        foreach (Image child in childs)
        {
            if (child.sprite.name.IndexOf("jersey_") != -1)
            {
                // dressType is formatted with two digits, so 3 selects jersey_03 and every other
                // jersey_ image is hidden.
                string jerseyName = "jersey_" + tempCObj.dressType.ToString("00");
                if (child.sprite.name == jerseyName)
                {
                    child.enabled = true;
                    child.color = tempCObj.stripesColor;
                }
                else
                {
                    child.enabled = false;
                }
            }
            else
            {
                if (child.sprite.name == "shorts_base")
                {
                    child.color = tempCObj.shortsColor;
                }
                if (child.sprite.name == "shirt_base")
                {
                    child.color = tempCObj.baseColor;
                }
            }
        }
    }
}
