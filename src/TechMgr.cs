/*
 * Awake creates the static Datastore, Stats and AnalyticsServer. Code that uses them must run
 * after this Awake.
 */
using UnityEngine;

public class TechMgr : MonoBehaviour
{
	public static Datastore Datastore;
	public static OGStats Stats;
	public static AnalyticsServer AnalyticsServer;

	private void Awake()
	{
		Datastore = new Datastore();
		Stats = new OGStats();
		AnalyticsServer = new AnalyticsServer();
	}
}
