/*
 * Calls the Facebook SDK for the title screen: init, login, the user's name and whether the player
 * likes the fan page, and hands each answer to TitleMenuControl or UI_Facebook.
 */
using System.Text.Json;
using UnityEngine;

public class Unity_Facebook : MonoBehaviour
{
	// The fan page that UI_Facebook.Go_Facebook_Page opens.
	private const string FanPage = "examplepage";

	private TitleMenuControl GetTitleMenuControl()
	{
		return GameObject.Find("TitleMenuControl").GetComponent<TitleMenuControl>();
	}

	public void CallFBInit()
	{
		Debug.Log("CallFBInit");
		FB.Init(OnInitComplete);
	}

	private void OnInitComplete()
	{
		GetTitleMenuControl().Facebook_InitComplete();
	}

	public void CallFBLogin()
	{
		Debug.Log("CallFBLogin");
		FB.Login("public_profile,user_likes", LoginCallback);
	}

	private void LoginCallback(FBResult result)
	{
		if (FB.IsLoggedIn)
		{
			GetTitleMenuControl().Facebook_Login_Successful();
		}
		else
		{
			GetTitleMenuControl().Login_Cancelled();
		}
	}

	public void CallFBAPIGetUserMSG()
	{
		FB.API("/me", HttpMethod.GET, UserMSGCallback);
	}

	private void UserMSGCallback(FBResult result)
	{
		if (result.Error != null)
		{
			Debug.Log("FB /me Error:" + result.Error);
			GetTitleMenuControl().Login_Cancelled();
			return;
		}
		string name = JsonDocument.Parse(result.Text).RootElement.GetProperty("name").GetString();
		GetTitleMenuControl().Facebook_Change_UserName(name);
	}

	public void CallFBAPICheckUserIsLikePage()
	{
		FB.API("/me/likes/" + FanPage, HttpMethod.GET, LikePageCallback);
	}

	private void LikePageCallback(FBResult result)
	{
		bool isFans = result.Error == null && JsonDocument.Parse(result.Text).RootElement.GetProperty("data").GetArrayLength() > 0;
		Debug.Log("FB Like Page:" + isFans);
		GameObject.Find("TitleMenuControl").GetComponent<UI_Facebook>().FeedBack_FB_LikeCheck(isFans);
	}
}
