/*
 * Switches UI panels driven by Animators with an Open bool. OpenPanel records the panel, and the
 * OpenScreen coroutine activates it under the HUD, sets Open, staggers the flag animators from its
 * BasicScreen and selects its first usable control; that panel becomes m_Close. CloseCurrent
 * clears Open on m_Close and, after the flag delays, CloseScreen deactivates it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class ScreenManager : MonoBehaviour {

    // the GUI lates open
    private Animator m_Open;
    private Animator m_Close;

    // init the screen to open at the start
    public Animator initiallyOpen;

    private int m_OpenParameterId;

    // HUD will be used to rearrange the item on Hierarchy to put evrey screen behing it
    public GameObject HUDObject;

    private GameObject m_PreviouslySelected;

    const string k_OpenTransitionName = "Open";
    const string k_ClosedStateName = "Closed";

    /// <summary>
    /// At most 32 flag animators are used; extra ones are ignored and unused slots are null.
    /// </summary>
    private Animator[] flagAnimators = new Animator[32];

    public void OnEnable()
    {
        m_OpenParameterId = Animator.StringToHash(k_OpenTransitionName);

        if (initiallyOpen == null)
            return;

        OpenPanel(initiallyOpen);

    }

    public void closeCanvas()
    {
        // Forgets the open panel so OpenPanel accepts the same animator again.
        if (m_Close!=null)
        {
            m_Open = null;
        }
    }

    public void OpenPanel(Animator anim)
    {
        // Reopening the same panel does nothing.
        if (m_Open == anim)
            return;

        m_Open = anim;
        StartCoroutine(OpenScreen());
    }

    private IEnumerator PlayAnim(Animator tAnim, string tAnimName, float tDelay)
    {
        // Snaps each flag to Closed so all restart their open animation from the same state.
        tAnim.Play(k_ClosedStateName);
        yield return new WaitForSeconds(tDelay);
        tAnim.Play(tAnimName);
    }

    private IEnumerator CloseAnim(Animator tAnim, string tAnimName, float tDelay, bool toClose)
    {
        // Only the call flagged toClose starts CloseScreen.
        yield return new WaitForSeconds(tDelay);

        if (toClose)
        {
            StartCoroutine(CloseScreen());
        }
    }

    private static GameObject FindFirstEnabledSelectable(GameObject gameObject)
    {
        GameObject go = null;
        // Searches inactive children too, but returns the first Selectable that is active and
        // interactable, or null.
        var selectables = gameObject.GetComponentsInChildren<Selectable>(true);
        foreach (var selectable in selectables)
        {
            if (selectable.IsActive() && selectable.IsInteractable())
            {
                go = selectable.gameObject;
                break;
            }
        }
        return go;
    }

    private IEnumerator OpenScreen()
    {
        if (m_Open == null)
            yield break;

        yield return new WaitForSeconds(0f);

        m_Open.gameObject.SetActive(true);

        // Later siblings draw on top, so placing the panel just before the HUD keeps the HUD in
        // front.
        m_Open.transform.SetSiblingIndex(HUDObject.transform.GetSiblingIndex() - 1);

        m_Open.SetBool(m_OpenParameterId, true);

        int teamCount = 0;

        List<Animator> listFlagAnimators = m_Open.gameObject.GetComponent<BasicScreen>().GetAnimators();

        int listCount = listFlagAnimators.Count;

        for (int i = 0; i < flagAnimators.Length; i++)
        {
            if (i < listCount)
            {
                flagAnimators[i] = listFlagAnimators[i];
            }
            else
            {
                flagAnimators[i] = null;
            }
        }

        string animName = k_OpenTransitionName;
        float delay = 0f;
        foreach (Animator flagAnim in flagAnimators)
        {
            if (flagAnim != null)
            {
                // Flags start at 0.35 s and come 0.01 s apart, so the sixteenth starts at 0.50 s.
                delay = 0.35f + teamCount++ * 0.01f;

                StartCoroutine(PlayAnim(flagAnim, animName, delay));
            }
        }

        var go = FindFirstEnabledSelectable(m_Open.gameObject);
        SetSelected(go);

        m_Close = m_Open;
    }

    private IEnumerator CloseScreen()
    {
        yield return new WaitForSeconds(0.6f);
        // Reads m_Close when the wait ends, so it deactivates whichever panel is recorded then.
        m_Close.gameObject.SetActive(false);
    }

    public void CloseCurrent()
    {
        Animator[] flagAnimatorsClose = new Animator[32];

        List<Animator> listFlagAnimators = m_Close.gameObject.GetComponent<BasicScreen>().GetAnimators();

        int listCount = listFlagAnimators.Count;

        for (int i = 0; i < flagAnimatorsClose.Length; i++)
        {
            if (i < listCount)
            {
                flagAnimatorsClose[i] = listFlagAnimators[i];
            }
            else
            {
                flagAnimatorsClose[i] = null;
            }
        }

        string animName = k_OpenTransitionName;
        float delay = 0.01f;
        int countTeams = 0;
        foreach (Animator flagAnim in flagAnimatorsClose)
        {
            if (flagAnim != null)
            {
                delay = countTeams * 0.01f;

                // Only the last listed flag schedules CloseScreen. Example: with 16 flags the last
                // fires at 0.15 s and the panel is deactivated at 0.75 s. With no animators, or
                // more than 32, no call is flagged.
                StartCoroutine(CloseAnim(flagAnim, animName, delay, (countTeams == (listCount - 1))));
                countTeams++;
            }
        }

        m_Close.SetBool(m_OpenParameterId, false);
    }

    private IEnumerator DisablePanelDeleyed(Animator anim)
    {
        bool closedStateReached = false;
        bool wantToClose = true;
        // Polls each end of frame until the base layer settles in Closed or Open is set again, and
        // deactivates the panel only in the first case.
        while (!closedStateReached && wantToClose)
        {
            if (!anim.IsInTransition(0))
                closedStateReached = anim.GetCurrentAnimatorStateInfo(0).IsName(k_ClosedStateName);

            wantToClose = !anim.GetBool(m_OpenParameterId);

            yield return new WaitForEndOfFrame();
        }

        if (wantToClose)
            anim.gameObject.SetActive(false);
    }

    private void SetSelected(GameObject go)
    {
        EventSystem.current.SetSelectedGameObject(go);
        // The selection is kept only with a StandaloneInputModule; otherwise it is cleared.
        var standaloneInputModule = EventSystem.current.currentInputModule as StandaloneInputModule;
        if (standaloneInputModule != null)
            return;

        EventSystem.current.SetSelectedGameObject(null);
    }
}
