/*
 * Shows and hides a screen GameObject by driving its Animator's "Open" bool and staggering the
 * animators that subclasses return from GetAnimators. openScreen activates the object, sets Open,
 * waits 0.35 s, then restarts each item animator from "Closed" and plays "Open" at 0.01 s steps.
 * closeScreen plays "OpenReverse" on each item at the same steps and clears Open. Update then
 * deactivates the object once the screen animator settles in "Closed". Awake caches the Animator,
 * so it must run before either call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class BasicScreen : MonoBehaviour {
	public GridLayoutGroup gridGroup;


	private Animator screenAnimator;
	/// <summary>
	/// Update only hides the object while this is false, so reopening during a close keeps it
	/// active.
	/// </summary>
	private bool screenIsOpen;

	
	void Awake()
	{
		screenAnimator = GetComponent<Animator>();
	}

	void Start () {
		
	}

	/// <summary>
	/// The base version returns an empty list, so only the screen animator moves unless a subclass
	/// overrides this.
	/// </summary>
	public virtual List<Animator> GetAnimators(){
		return new List<Animator>();
	}

	public void updateScreen(){

	}

	public virtual void openScreen() 
	{

		screenIsOpen = true;
		
		gameObject.SetActive(true);


		StartCoroutine(OpenScreen());
	}

	public virtual void closeScreen() 
	{
		
		screenIsOpen = false;
		CloseScreen();
	}

	

	IEnumerator OpenScreen(){
		
		screenAnimator.SetBool("Open",true);
		
		// Item delays are counted from the end of this wait, not from openScreen.
		yield return new WaitForSeconds(0.35f);
		
		
		Animator[] flagAnimators = new Animator[208];
		int teamCount = 0;
		
		List<Animator> listFlagAnimators = GetAnimators();
		
		int listCount = listFlagAnimators.Count;
		
		if(this.name=="Cup Draw Screen"){
		}
		
		for(int i = 0; i<listCount; i++){
			if(i<listCount){
				flagAnimators[i] = listFlagAnimators[i];
			}
			else{
				flagAnimators[i] = null;
			}
			
		}
		
		string animName = "Open";
		float delay = 0;
		
		foreach(Animator flagAnim in flagAnimators){
			if(flagAnim!=null){
				// Only non-null entries advance the count; the third one gets 0.35 + 2 * 0.01 =
				// 0.37 s, about 0.72 s after openScreen.
				delay = 0.35f+teamCount*0.01f;
				StartCoroutine(PlayAnim(flagAnim,animName,delay));
				teamCount++;
			}
		}
		
	}
	
	private void CloseScreen(){
		
		Animator[] flagAnimators = new Animator[208];
		
		List<Animator> listFlagAnimators = GetAnimators();
		
		int listCount = listFlagAnimators.Count;

		for(int i = 0; i<listCount; i++){
			if(i<listCount){
				flagAnimators[i] = listFlagAnimators[i];
			}
			else{
				flagAnimators[i] = null;
			}
			
		}
		
		string animName = "Open";
		float delay = 0.01f;
		int j=0;
		foreach(Animator flagAnim in flagAnimators){
			if(flagAnim!=null){
				// Closing has no base offset: the third item waits 2 * 0.01 = 0.02 s.
				delay = j*0.01f;
				StartCoroutine(CloseAnim(flagAnim,animName,delay,j==listCount-1));
				
				j++;
			}
		}	
		
		screenAnimator.SetBool("Open",false);
	}
	
	// Update is called once per frame
	void Update () {
		bool screenInClosedState = screenAnimator.GetCurrentAnimatorStateInfo(0).IsName("Closed");
		bool screenObjectIsActivated = this.gameObject.activeSelf;
		
		if (screenInClosedState && !screenAnimator.IsInTransition(0) && screenObjectIsActivated && !screenIsOpen)
		{
			gameObject.SetActive(false);
		}
	}
	
	IEnumerator PlayAnim(Animator tAnim, string tAnimName, float tDelay){
		// Snapping to Closed first makes each item replay Open from its hidden pose, even if it
		// was already open.
		tAnim.Play("Closed");
		yield return new WaitForSeconds(tDelay);
		tAnim.Play(tAnimName);
	}
	
	IEnumerator CloseAnim(Animator tAnim, string tAnimName, float tDelay, bool toClose){
		
		yield return new WaitForSeconds(tDelay);
		
		// With "Open" passed in, each item animator needs a state named "OpenReverse".
		tAnim.Play(tAnimName+"Reverse");
	}
}
