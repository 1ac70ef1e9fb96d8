using UnityEngine;

public class RatingScript : MonoBehaviour {
    public UpgradeController UpgradeController;

	// Use this for initialization
	void Start () {
	
	}

    /// <summary>
    /// Opens an external page, calls BuySkin on the assigned UpgradeController, then hides this
    /// object.
    /// </summary>
    public void RateUs()
    {
        Application.OpenURL("https://www.facebook.com/ironavengergame");

        UpgradeController.BuySkin();

        gameObject.SetActive(false);

    }
}
