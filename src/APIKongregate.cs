/*
 * Keeps a single persistent instance that asks the host web page to start its Kongregate API, then
 * stores the user id, name and token sent back.
 */
using UnityEngine;

public class APIKongregate : MonoBehaviour {

	public static APIKongregate instance = null;

	private int userId;
	private string username = "Guest";
	private string gameAuthToken = string.Empty;

	private void Awake(){
		if(instance){
			Destroy(this);
		}
		else{
			instance = this;
			DontDestroyOnLoad(this.gameObject);

			Application.ExternalEval(
				"if(typeof(kongregateUnitySupport) != 'undefined'){" +
				" kongregateUnitySupport.initAPI('MyUnityObject', 'OnKongregateAPILoaded');" +
				"};"
			);

		}
	}

	void OnKongregateAPILoaded(string userInfoString){

		GameVar.isGameCenter = true;

		// Expects at least three '|'-separated fields with a numeric first one; fewer fields or a
		// non-numeric id throws.
		string[] parameters = userInfoString.Split("|"[0]);
		userId = int.Parse(parameters[0]);
		username = parameters[1];
		gameAuthToken = parameters[2];
	}
}
