/*
 * Connects the game to the social service: after init, when a login is already kept, or after a
 * fresh login, it fetches the player's app requests and builds one UI row per request under
 * challengeList, keyed by request id so a later delete can remove that row. Scores, challenges and
 * results are sent through static or instance helpers whose callbacks only log an error. The rows
 * dictionary is emptied and rebuilt on every read, so reading at init and again after login leaves
 * no duplicate rows.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Facebook.MiniJSON;

/// <summary>
/// Login, scores and challenges. A challenge is an app request whose data is "challenge,goals"; the
/// answer goes back as one whose data is "result,theirGoals,myGoals". Requests are read at start when
/// already logged in, and after login, into rows under the challenges panel.
/// </summary>
public class FacebookInterface : MonoBehaviour {

	public MenuManager menus;
	public TapToShoot tapToShoot;

	public Transform challengeList;
	public GameObject challengeRowPrefab;
	public GameObject resultsRowPrefab;

	private Dictionary<string, GameObject> rows = new Dictionary<string, GameObject>();

	void Awake(){
		FB.Init(OnInitComplete);
	}

	private void OnInitComplete(){
		if(FB.IsLoggedIn){
			ReadAppRequests();
		}
	}

	private static void LogError(FBResult result){
		if(result.Error != null){
			Debug.LogWarning("Facebook: " + result.Error);
		}
	}

	public static void CallFBAPIScore(int score){
		if(!FB.IsLoggedIn){
			return;
		}

		var form = new Dictionary<string, string>();
		form.Add("score", score.ToString());
		FB.API("/me/scores", HttpMethod.POST, LogError, form);
	}

	/// <summary>
	/// The sprite covers the whole texture with a centred pivot; on an error the image keeps
	/// whatever sprite it had.
	/// </summary>
	public static void SmallPic(string fbid, Image image){
		FB.API("/" + fbid + "/picture?type=small", HttpMethod.GET, delegate(FBResult result) {
			if(result.Error == null){
				image.sprite = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
			}
		});
	}

	public void CallFBLogin(){
		FB.Login("public_profile,user_friends,publish_actions", OnLogin);
	}

	private void OnLogin(FBResult result){
		if(FB.IsLoggedIn){
			menus.EnsureLeaderboardsActive();
			ReadAppRequests();
		}
	}

	public void CallFBLogout(){
		FB.Logout();
	}

	public void StartChallenge(int score){
		FB.AppRequest("I kicked " + score + " goals. Can you beat that?", null, "challenge," + score, "Challenge", LogError);
	}

	public void SendResults(int myscore, int theirscore, string senderFbId){
		FB.AppRequest("I answered your challenge: " + myscore + " to " + theirscore + ".", new string[] { senderFbId }, "result," + myscore + "," + theirscore, "Challenge results", LogError);
	}

	private void ReadAppRequests(){
		FB.API("/me/apprequests", HttpMethod.GET, OnAppRequests);
	}

	private void OnAppRequests(FBResult result){
		if(result.Error != null){
			LogError(result);
			return;
		}

		foreach(GameObject row in rows.Values){
			Destroy(row);
		}
		rows.Clear();

		// Expects a JSON object whose data array holds requests with id, data, message and a from
		// object carrying id and name.
		var requests = (List<object>)((Dictionary<string, object>)Json.Deserialize(result.Text))["data"];

		foreach(object item in requests){
			var request = (Dictionary<string, object>)item;
			var from = (Dictionary<string, object>)request["from"];
			string id = (string)request["id"];
			string[] data = ((string)request["data"]).Split(',');
			GameObject row;

			// Any data whose first part is not challenge becomes a results row.
			if(data[0] == "challenge"){
				row = Instantiate(challengeRowPrefab) as GameObject;
				row.GetComponent<ChallengeData>().SetData((string)from["name"], int.Parse(data[1]), id, tapToShoot, (string)from["id"]);
			}
			else{
				row = Instantiate(resultsRowPrefab) as GameObject;
				// Passes data[2] before data[1]: for SendResults(9, 7, id) the data is result,9,7
				// and the receiver's row gets 7 then 9, its own count first.
				row.GetComponent<ResultsData>().SetData((string)from["name"], int.Parse(data[2]), int.Parse(data[1]), (string)request["message"], id, tapToShoot, (string)from["id"]);
			}

			row.transform.SetParent(challengeList);
			rows.Add(id, row);
		}
	}

	/// <summary>
	/// The row goes at once, without waiting for the delete's callback; an id with no row only
	/// sends the delete.
	/// </summary>
	public void DeleteAppRequest(string id){
		FB.API("/" + id, HttpMethod.DELETE, LogError);

		if(rows.ContainsKey(id)){
			Destroy(rows[id]);
			rows.Remove(id);
		}
	}

	public void DeleteResults(string id){
		DeleteAppRequest(id);
	}
}
