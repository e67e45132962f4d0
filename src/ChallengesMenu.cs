/*
 * Fills the three challenge rows from the GameManager on the main camera, showing each challenge's
 * description and reward and ticking its checkbox when it is marked done.
 */
using UnityEngine;

public class ChallengesMenu : MonoBehaviour
{
	private GameObject ChallengeWindow;
	private int windowOffset;
	
	public GameObject []ChallengesRow;
	
	void Awake()
	{
		ChallengeWindow = GameObject.Find("ChallengesWindow").gameObject;
		windowOffset = GameReferences.MenuCamera.GetComponent<Menus>().windowOffset;
	}
	
	void Start ()
	{
		// Challenge slots passed to GetChallenge start at 1, so row i shows challenge i+1.
		for(int i=0;i<3;i++)
		{
			challengeData cd = Camera.mainCamera.GetComponent<GameManager>().GetChallenge(i+1);
			ChallengesRow[i].transform.FindChild("Description").gameObject.GetComponent<UILabel>().text = cd.printableDescription;
			ChallengesRow[i].transform.FindChild("Reward").gameObject.GetComponent<UILabel>().text = cd.reward.ToString();
			if(cd.done == 1)
			{
				ChallengesRow[i].transform.FindChild("Checkbox").GetComponent<UICheckbox>().isChecked = true;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
