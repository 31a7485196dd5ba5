/*
 * After the base open, fills the result box on gridGroup and recolors both jersey thumbnails, true
 * for the player's club and false for its opponent.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchInScreen : BasicScreen {
        
    private MatchInScreenBox matchInScreenBox;

    public GameObject selectedJerseyThumb;
    public GameObject opponentJerseyThumb;

    public override void openScreen()
    {
        base.openScreen();
        matchInScreenBox = gridGroup.GetComponent<MatchInScreenBox>();
        matchInScreenBox.SetMatchInInfo();

        selectedJerseyThumb.GetComponent<JerseyThumbCustomization>().SetJersey(true);
        opponentJerseyThumb.GetComponent<JerseyThumbCustomization>().SetJersey(false);
    }
}
