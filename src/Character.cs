/*
 * Drives the player character's animation clips and face texture, and passes food that touches it
 * to the GameplayController on its parent. Every state change goes through the AnimState setter,
 * which plays the matching clip and shows either the closed-mouth or the open-mouth face. Each
 * frame, Update opens the mouth when food is near. When a clip ends, it falls back to an idle clip
 * for the current game state. Collisions with Food-layer objects become eaten food or the start of
 * a meal.
 */
using UnityEngine;

public class Character : MonoBehaviour {
    private GameObject character;
    private GameplayController gpc;
    private CharacterAnimation animState;
    private bool hasHat = true;

	private void Awake () {
        transform.GetComponent<UIAnchor>().uiCamera = Camera.mainCamera;
	    character = transform.GetChild(0).gameObject;
        gpc = transform.parent.GetComponent<GameplayController>();
        AnimState = CharacterAnimation.intro;
	}

    /// <summary>
    /// Setting this plays the clip and updates the face before storing the value. While the sick
    /// clip is still playing, every new state except death is ignored, so the sick reaction cannot
    /// be cut short.
    /// </summary>
    public CharacterAnimation AnimState
    {
        get { return animState; }
        set {
            
            if (animState == CharacterAnimation.sick && character.animation.isPlaying && value != CharacterAnimation.death)
                return;
                

		    switch (value) {
                case CharacterAnimation.attitude:
                    character.GetComponent<Animation>().Play("attitude");
                    break;
                case CharacterAnimation.eating:
                    Harley_Normal();
                    character.GetComponent<Animation>().Play("eating");
                    break;
                case CharacterAnimation.idleclose:
                    character.GetComponent<Animation>().Play("idle");
                    Harley_Normal();
                    break;
                case CharacterAnimation.death:
                    character.GetComponent<Animation>().Play("death");
                    Harley_Normal();
                    break;
                case CharacterAnimation.idleopen:
                    // Cancelling first restarts the one-second close timer, so the mouth stays
                    // open for as long as food keeps being found each frame.
                    CancelInvoke("CheckClose");
                    Invoke("CheckClose",1);
                    character.GetComponent<Animation>().Play("mouth_open");
                    Harley_Open();
                    break;
                case CharacterAnimation.intro:
                    Harley_Normal();
                    character.GetComponent<Animation>().Play("intro");
                    break;
                case CharacterAnimation.sick:
                    Harley_Normal();
                    // OnTriggerEnter drops any food that touches the character while gpc.avoidAll
                    // is set; this call starts that period.
                    gpc.AvoidAllFor(2);
                    character.GetComponent<Animation>().Play("sick");
                    break;
                case CharacterAnimation.swallow:
                    character.GetComponent<Animation>().Play("swallow");
                    break;
                case CharacterAnimation.mealidle:
                    character.GetComponent<Animation>().Play("meals_idle");
                    Harley_Open();
                    break;
                case CharacterAnimation.mealshake:
                    character.GetComponent<Animation>().Play("meals_shake");
                    Harley_Open();
                    break;
                case CharacterAnimation.mealend:
                    character.GetComponent<Animation>().Play("meals_end");
                    Harley_Normal();
                    break;
            }
		    animState = value;
	    }
    }

    private void Update() {
        if (AnimState == CharacterAnimation.death)
            return;

        CheckFood();
        // When a clip ends, the character returns to the closed idle clip in normal play or to the
        // meal idle clip at mealtime; in other game states nothing new is started.
        if(!character.animation.isPlaying && gpc.GameState == GameplayState.playing)
            AnimState = CharacterAnimation.idleclose;
        else if(!character.animation.isPlaying && gpc.GameState == GameplayState.mealtime)
            AnimState = CharacterAnimation.mealidle;
    }

    private void CheckClose() {
        // The mouth only closes if nothing changed the state during the delay, so a later eating
        // or sick clip is not interrupted.
        if (AnimState == CharacterAnimation.idleopen)
        {
            AnimState = CharacterAnimation.idleclose;
        }
            
    }

    #region Texture Helper
    /// <summary>
    /// The face texture is read in 0.5 offset steps: x picks the closed (0) or open (0.5) mouth,
    /// and y picks the face with a hat (0) or without one (0.5).
    /// </summary>
    public void Harley_Normal() {
        Vector2 offset = Vector2.zero;
        if (!hasHat) {
            offset.y = 0.5f;
        }
        character.transform.FindChild("harley_faces").renderer.material.mainTextureOffset = offset;
    }

    public void Harley_Open() {
        Vector2 offset = new Vector2(0.5f, 0);
        if (!hasHat)
            offset.y = 0.5f;
        character.transform.FindChild("harley_faces").renderer.material.mainTextureOffset = offset;
    }

    public void SetSwag(Swag swag) {
        if (swag == Swag.none)
        {
            // hasHat only shows at the next face update; this branch redraws the face right away,
            // but the hat branches do not.
            hasHat = false;
            character.transform.FindChild("harley_caps").renderer.enabled = false;
            character.transform.FindChild("harley_stovepipe").renderer.enabled = false;
            Harley_Normal();
        }
        else {
            hasHat = true;
            if (swag == Swag.gentleman)
            {
                character.transform.FindChild("harley_caps").renderer.enabled = false;
                character.transform.FindChild("harley_stovepipe").renderer.enabled = true;
            }
            else {
                character.transform.FindChild("harley_stovepipe").renderer.enabled = false;
                character.transform.FindChild("harley_caps").renderer.enabled = true;
                // Any swag other than none and gentleman is drawn on the cap mesh with a texture
                // loaded from Resources at Swag/<enum name>, so each such value needs a matching
                // asset.
                character.transform.FindChild("harley_caps").renderer.material.mainTexture = (Texture2D)Resources.Load("Swag/" + swag.ToString());
            }
            
        }

        
    }
    #endregion

    #region Detection
    private void OnTriggerEnter(Collider other) {
        if (gpc.GameState != GameplayState.playing)
            return;
        if (other.gameObject.layer != LayerMask.NameToLayer("Food"))
            return;
        if (gpc.avoidAll)
            return;

        // Objects tagged Meal start the meal sequence; any other food is processed with its name
        // and tag.
        if (other.gameObject.tag != "Meal")
            gpc.ProcessFood(other.gameObject, other.name, other.tag);
        else
            gpc.StartMeal(other.gameObject);
    }

    private void CheckFood() {
        if (AnimState == CharacterAnimation.idleclose || AnimState == CharacterAnimation.idleopen) {
            // is there food?
            Collider[] itemsInRange = Physics.OverlapSphere(new Vector3(transform.position.x,transform.position.y, transform.position.z-450), 250 , 1 << LayerMask.NameToLayer("Food"));
            if (itemsInRange.Length > 0) {
                AnimState = CharacterAnimation.idleopen;
            } else if (gpc.hook.GetComponent<HingeJoint>().connectedBody != null) {
                if (character.animation.isPlaying && AnimState == CharacterAnimation.idleopen && gpc.hook.GetComponent<HingeJoint>().connectedBody.rigidbody.gameObject.tag != "Meat")
                {
                }
            } else {
                if (character.animation.isPlaying && (AnimState != CharacterAnimation.sick && AnimState != CharacterAnimation.eating))
                    return;
            }
        }
        
    }
    #endregion
}
