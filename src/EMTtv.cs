/*
 * Over a local-network connection, downloads a thumbnail onto this object's material and cycles
 * through six frames of it every two seconds; clicking logs an analytics event and opens a video
 * channel in the browser.
 */
using UnityEngine;
using System.Collections;

public class EMTtv : MonoBehaviour
{
	int animFrame = 1;
	Vector2 offset = Vector2.zero;
	
	void Start() {
		if(Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
		{
			StartCoroutine("DownloadThumbnail");
			InvokeRepeating("AnimateThumbnail", 2.0f, 2.0f);
		}
	}
	
	/// <summary>
	/// A failed download leaves the existing material texture in place.
	/// </summary>
	IEnumerator DownloadThumbnail() {
	    WWW www = new WWW("http://media.foodshow.example/tv-thumbnail.jpg");
	    yield return www;
	    
		if(www.error == null)
			renderer.material.mainTexture = www.texture;
	}
	
	void Clicked() {
		FlurryBinding.logEvent("mainMenu-JalnenorTV");
		Application.OpenURL("http://video.foodshow.example/channel");
	}
	
	void AnimateThumbnail() {
		// Frames 1–6 walk a three-by-two grid left to right, top row then bottom, by shifting the
		// texture offset.
		switch(animFrame) {
			case 1:
				offset.x = 0.0f;
				offset.y = 0.0f;
				break;
			case 2:
				offset.x = 0.293f;
				offset.y = 0.0f;
				break;
			case 3:
				offset.x = 0.586f;
				offset.y = 0.0f;
				break;
			case 4:
				offset.x = 0.0f;
				offset.y = -0.449f;
				break;
			case 5:
				offset.x = 0.293f;
				offset.y = -0.449f;
				break;
			case 6:
				offset.x = 0.586f;
				offset.y = -0.449f;
				break;
		}
		
		renderer.material.mainTextureOffset = offset;
		animFrame = (animFrame < 6) ? ++animFrame : animFrame = 1;
	}
	
	void Update() {
	}
}
