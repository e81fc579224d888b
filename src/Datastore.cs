/*
 * Loads GameDb from GameDb.json in the persistent data folder, or starts a fresh one, and on save
 * writes it back whole. The path is fixed when the Datastore is constructed.
 */
using System.IO;
using UnityEngine;

public class Datastore
{
	public GameDb GameDb;
	private readonly string gameDbPath = Path.Combine(Application.persistentDataPath, "GameDb.json");

	public Datastore()
	{
		GameDb = File.Exists(gameDbPath) ? JsonUtility.FromJson<GameDb>(File.ReadAllText(gameDbPath)) : new GameDb();
	}

	public void SaveGameDbToDisk()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(gameDbPath, JsonUtility.ToJson(GameDb));
	}
}
