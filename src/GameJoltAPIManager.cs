/*
 * Keeps one persistent Game Jolt API session. The first instance initializes GJAPI and asks the
 * hosting web page, through ExternalCall, to send back the user's name and token for verification.
 * The verification callback stores the result in GameVar.isGameCenter and shows a greeting on
 * success.
 */
using UnityEngine;

public class GameJoltAPIManager : MonoBehaviour
{
	public int gameID;

	public string privateKey;

	public static GameJoltAPIManager instance;

	private void Awake()
	{
		// Later copies destroy only this component, leaving their GameObject in place.
		if (instance)
		{
			UnityEngine.Object.Destroy(this);
			return;
		}
		instance = this;
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
		GJAPI.Init(gameID, privateKey, true, 1);
		// The page is given this GameObject's name and the method to invoke with its reply.
		Application.ExternalCall("GJAPI_AuthUser", base.gameObject.name, "MyMethodToCall");
	}

	private void Start()
	{
	}

	private void OnGetFromWeb(string name, string token)
	{
		if (name != null || token != null)
		{
			GJAPI.Users.Verify(name, token);
		}
	}

	public void MyMethodToCall(string response)
	{
		// Expects name:token; replies of six characters or fewer, or ones without a colon, are
		// ignored.
		if (response.Length > 6)
		{
			string[] parts = response.Split(':');
			if (parts.Length < 2)
			{
				return;
			}
			string usrName = parts[0];
			string usrToken = parts[1];
			GJAPI.Users.Verify(usrName, usrToken);
		}
	}

	/// <summary>
	/// Pairing this with OnDisable keeps the callback registered only while the component is
	/// enabled.
	/// </summary>
	private void OnEnable()
	{
		GJAPI.Users.VerifyCallback += OnVerifyUser;
	}

	private void OnDisable()
	{
		GJAPI.Users.VerifyCallback -= OnVerifyUser;
	}

	private void OnVerifyUser(bool success)
	{
		if (success)
		{
			GameVar.isGameCenter = true;
			GJAPIHelper.Users.ShowGreetingNotification();
			Debug.Log("Yepee!");
		}
		else
		{
			GameVar.isGameCenter = false;
			Debug.Log("Um... Something went wrong.");
		}
	}
}
