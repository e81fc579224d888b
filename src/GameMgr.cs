/*
 * Holds the current stage and the Tuner, reachable through the static Instance. Awake needs
 * TechMgr's Datastore to exist already. UnLockNextStage moves, for example, from stage 3 to 4 and
 * saves 4 as the highest reached.
 */
using UnityEngine;

public class GameMgr : MonoBehaviour
{
	public static GameMgr Instance;
	public Tuner Tuner;
	public Audios Audios;
	public int CurStageOrder;

	private void Awake()
	{
		Instance = this;
		Tuner = new Tuner();
		CurStageOrder = TechMgr.Datastore.GameDb.HighestStageReached;
		Tuner.SetWhichOneToUse(TechMgr.Datastore.GameDb.TuningSetNumber);
	}

	public void UnLockNextStage()
	{
		CurStageOrder++;
		TechMgr.Datastore.GameDb.HighestStageReached = CurStageOrder;
		TechMgr.Datastore.SaveGameDbToDisk();
	}
}
