/*
 * After the base open, finds the MatchPlayBox among active children and fills it from GameManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchPlayScreen : BasicScreen {

    private MatchPlayBox matchPlayBox;

    public override void openScreen()
    {
        base.openScreen();
        matchPlayBox = GetComponentInChildren<MatchPlayBox>();
        matchPlayBox.SetMatchPlayInfo();
    }

}
