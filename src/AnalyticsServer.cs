using System;
using System.Net.Http;
using System.Text;
using UnityEngine;

public class AnalyticsServer
{
	public string Url;

	/// <summary>
	/// Sends every entry not yet sent. Only an accepted post empties the list, so a failed one is
	/// sent again with the next.
	/// </summary>
	public void PostDataToServer()
	{
		GameDb gameDb = TechMgr.Datastore.GameDb;
		try
		{
			using HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(3) };
			StringContent content = new StringContent(JsonUtility.ToJson(gameDb.StageModeAnalyticsDataList), Encoding.UTF8, "application/json");
			client.PostAsync(Url, content).Result.EnsureSuccessStatusCode();
		}
		catch (Exception e)
		{
			Debug.Log("analytics not sent: " + e.GetBaseException().Message);
			return;
		}
		gameDb.StageModeAnalyticsDataList.Clear();
		TechMgr.Datastore.SaveGameDbToDisk();
	}
}
