/*
 * On Awake, sets every clip in the assigned Animation to animationSpeed, and does nothing when
 * none is assigned.
 */
using UnityEngine;

public class AnimationSpeed : MonoBehaviour
{
	public float animationSpeed;
	public Animation anim;

	// Use this for initialization
	void Awake ()
	{
		if(anim == null){
			return;
		}
		
		foreach(AnimationState state in anim){
			state.speed = animationSpeed;
		}
	}
}
