/*
 * Copies the stored nickname into the input field at start and writes the field back through
 * CustomProfile when saveChanges runs; image selection is passed straight to CustomProfile.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomProfileTab : MonoBehaviour {

	CustomProfile profile;
	
	void Start () {

		profile = CustomProfile.getInstance ();

		this.transform.GetChild (2).GetChild (0).GetComponent<InputField> ().text = profile.getNick ();

	}

	public void saveChanges(){
	
		profile.setNick (this.transform.GetChild (2).GetChild (0).GetComponent<InputField> ().text);

	}

	public void openImageDialog(){
	
		profile.openImageDialog ();
	
	}
	

}
