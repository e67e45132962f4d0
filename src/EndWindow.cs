/*
 * Fades the end window's yellow header and its text from transparent to opaque over 0.05 s, resets
 * both to transparent for a restart, and plays the stamp sound on request. Start must run first to
 * find the two header objects.
 */
using UnityEngine;

public class EndWindow : MonoBehaviour
{
	GameObject YellowHeader, YellowHeaderText;
	
	void Start() {
		YellowHeader = gameObject.transform.FindChild("EndYellowHeader_Parent/EndYellowHeader").gameObject;
		YellowHeaderText = gameObject.transform.FindChild("EndYellowHeader_Parent/EndYellowHeaderText").gameObject;
	}
	
	public void EndStamp() {
		AudioController.Play("endscreen_stamp");
	}
	
	public void FadeIn() {
		// Both tweens call back into this component, which sets each alpha directly.
		iTween.ValueTo(YellowHeader, iTween.Hash("from", 0f, "to", 1f, "time", 0.05f, "onupdate", "Fader", "onupdatetarget", gameObject));
		iTween.ValueTo(YellowHeaderText, iTween.Hash("from", 0f, "to", 1f, "time", 0.05f, "onupdate", "FaderText", "onupdatetarget", gameObject));
	}
	
	void Fader(float alpha) {
		YellowHeader.GetComponent<UITexture>().alpha = alpha;
	}
	
	void FaderText(float alpha) {
		YellowHeaderText.GetComponent<UILabel>().alpha = alpha;
	}
	
	void FaderShadow(float alpha) {
	}
	
	public void ResetAlpha() {
		YellowHeader.GetComponent<UITexture>().alpha = 0f;
		YellowHeaderText.GetComponent<UILabel>().alpha = 0f;
	}
}
