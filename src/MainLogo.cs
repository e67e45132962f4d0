/*
 * Fades the logo title from alpha 0 to 1 over 0.2 seconds, using an iTween value tween that calls
 * Fader on each update, and plays the menu slash sound.
 */
using UnityEngine;

public class MainLogo : MonoBehaviour
{
	private GameObject logoTitle;
	
	void Awake()
	{
		logoTitle = gameObject.transform.FindChild("Logo_Title").gameObject;
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	public void FadeIn()
	{
		iTween.ValueTo(logoTitle,iTween.Hash("from",0f,"to",1f,"time",.2f,"onupdate","Fader","onupdatetarget",gameObject));
	}
	
	void Fader(float alpha)
	{
		logoTitle.GetComponent<UISprite>().alpha = alpha;
	}
	
	public void PlaySound()
	{
		AudioController.Play("anim_menu_slash");
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
